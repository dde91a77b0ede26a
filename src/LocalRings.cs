/*
 * Colours its ring red, or blue when the ring is named 14. On the first pass of the aircraft
 * collider it reports its name to the parent, turns green and disables its own collider.
 */
using UnityEngine;

public class LocalRings : MonoBehaviour {

	private MeshRenderer _renderer;

	private bool _broadCast;
	// Use this for initialization
	void Start () {

		_renderer = GetComponent<MeshRenderer> ();

		_renderer.material.color = gameObject.name == "14" ? Color.blue : Color.red ; 
	
	}
	
	void OnTriggerEnter (Collider  other) {

		if (other.gameObject.transform.parent.name == "Aeroplane-Collider" && !_broadCast) {

			transform.parent.BroadcastMessage ("BroadCastReceiver", this.gameObject.name);

			gameObject.GetComponent<Collider> ().enabled = false;

			_renderer.material.color = Color.green;

			_broadCast = true;
		}
	
	}
}

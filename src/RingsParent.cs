/*
 * Counts the ring passes reported by child LocalRings scripts and plays the first clip for each
 * one. When every ring has been passed, or ring 14 has, it asks the Gamemanager object to switch
 * to the glider.
 */
using UnityEngine;

public class RingsParent : MonoBehaviour {

	private AudioSource _audio;
	public AudioClip[] _clips;

	#region PUBLIC_VARS

	public int _totalRings;


	#endregion

	#region PRIVATE_VARS

	private int _localRingsCount;

	private GameObject _gameManager;
	#endregion

	public GameObject[] _rings;
	#region UNITY_CALLS

	void Awake()
	{

		_gameManager = GameObject.Find ("Gamemanager");

		_audio = GetComponent<AudioSource> ();
	}

	#endregion

	public void BroadCastReceiver(string _name)
	{

		_localRingsCount +=1;

		_audio.PlayOneShot (_clips [0]);


		if (_localRingsCount == _totalRings ||_name == "14") {

			BroadCastSender ();

		}
	
	}

	void OnRingClear()
	{
		_rings [_localRingsCount].SetActive (true);

	}

	void BroadCastSender()
	{
		_gameManager.BroadcastMessage ("ActiveGlidder");

	}
}

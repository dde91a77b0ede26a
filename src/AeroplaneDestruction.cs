/*
 * Ends the aircraft stage when the plane touches anything tagged Environment, by solid collision
 * or by trigger. Both paths run the same one-time sequence: stop this object's audio, play the
 * crash clip, switch off the flight controller and propeller animation, freeze the rigidbody,
 * blacken the plane's second material and start the particle effect. One second later it reports a
 * loss to the Gamemanager object through GameDecision.
 */
using UnityEngine;

public class AeroplaneDestruction : MonoBehaviour {


	public GameObject _aeroplane;

	#region PUBLIC_VARS

	public AudioClip _destructionClip;

	/// <summary>
	/// Set by the first Environment hit, so the collision and trigger handlers together run the
	/// crash sequence only once.
	/// </summary>
	private bool _destructionCollision;

	public ParticleSystem _particleSystem;
	#endregion

	#region PRIVATE_VARS

	private GameObject _gameManager;
	#endregion

	#region UNITY_CALLS

	void Awake()
	{
		_gameManager = GameObject.Find ("Gamemanager");
	}




	void muteAudioSources()
	{
		AudioSource[] _audioControls = GetComponents<AudioSource> ();

		foreach (AudioSource _items in _audioControls) {
			_items.Stop ();
		}

	}

	void OnCollisionEnter(Collision other)

	{

		if (other.gameObject.tag == "Environment" && !_destructionCollision) {

			muteAudioSources ();

			// A new AudioSource is added because muteAudioSources has just stopped every existing
			// source on this object.
			this.gameObject.AddComponent<AudioSource> ().PlayOneShot(_destructionClip);

			GetComponent<UnityStandardAssets.Vehicles.Aeroplane.AeroplaneController> ().enabled = false;

			GetComponent<UnityStandardAssets.Vehicles.Aeroplane.AeroplanePropellerAnimator> ().enabled = false;
		
			GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
			GetComponent<Rigidbody> ().AddForceAtPosition (transform.up, Vector3.zero, ForceMode.Impulse);

			_aeroplane.GetComponent<MeshRenderer> ().materials [1].color = Color.black;

			_particleSystem.Play (true);

			_destructionCollision = true;

			// Invoke counts scaled time, so this one-second delay stretches while Time.timeScale
			// is 0.
			Invoke ("GlobalBroadCast", 1);

		}
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Environment" && !_destructionCollision) {

			muteAudioSources ();

			this.gameObject.AddComponent<AudioSource> ().PlayOneShot(_destructionClip);

			GetComponent<UnityStandardAssets.Vehicles.Aeroplane.AeroplaneController> ().enabled = false;

			GetComponent<UnityStandardAssets.Vehicles.Aeroplane.AeroplanePropellerAnimator> ().enabled = false;

			GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
			GetComponent<Rigidbody> ().AddForceAtPosition (transform.up, Vector3.zero, ForceMode.Impulse);

			_aeroplane.GetComponent<MeshRenderer> ().materials [1].color = Color.black;

			_particleSystem.Play (true);

			_destructionCollision = true;

			Invoke ("GlobalBroadCast", 1);

		}
	}

	public void GlobalBroadCast()
	{
		_gameManager.BroadcastMessage ("GameDecision", Gamemanager.GameStatus.Lose);


	
	}

	#endregion
}

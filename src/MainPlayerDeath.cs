/*
 * Decides the glider stage once: hitting Environment is a loss, and entering the Dropzone trigger
 * is a win only if the parachute is open, otherwise a loss.
 */
using UnityEngine;

public class MainPlayerDeath : MonoBehaviour {

	#region PRIVATE_VARS

	private GameObject _gameManager;

	/// <summary>
	/// Blocks later hits after the first result has been sent to the Gamemanager object.
	/// </summary>
	private bool _gameDecision;

	private GlidderController _glidderController;

	#endregion

	#region UNITY_CALLS

	void Awake()
	{

		_gameManager = GameObject.Find ("Gamemanager");

		_glidderController = GetComponent<GlidderController> ();
	}

	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Environment" && !_gameDecision) {

			_gameManager.BroadcastMessage ("GameDecision", Gamemanager.GameStatus.Lose);

			_gameDecision = true;
		}

	}

	void OnTriggerEnter(Collider other)
	{

		if (other.gameObject.tag == "Dropzone" && !_gameDecision) {

			if (_glidderController._parachuteStatus) {

				_gameManager.BroadcastMessage ("GameDecision", Gamemanager.GameStatus.Win);

			} 

			else {

				_gameManager.BroadcastMessage ("GameDecision", Gamemanager.GameStatus.Lose);
			}


			_gameDecision = true;

		}
	}

	#endregion

}

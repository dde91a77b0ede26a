/*
 * Runs the gameplay scene. On load it spawns the level stored under the Level preference, sets the
 * audio volumes and shows help once. Play starts with the aircraft controls. ActiveGlidder swaps
 * in the glider set and OnGlide opens the parachute. GameDecision, reached by BroadcastMessage
 * from other scripts, shuts all controls and shows the win or lose dialog. The pause, help,
 * restart, menu and next buttons drive Time.timeScale, AudioListener.pause and scene loads.
 */
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;


using AddsHandlerReference;
public class Gamemanager : MonoBehaviour {

	#region REFERENCES


	private GlidderController _glidderController;
	#endregion

	#region ENUM

	public enum GameStatus{Win,Lose};

	private GameStatus _gameStauts;
	#endregion

	#region PRIVATE_VARS

	private AudioSource _audio;

	private AudioSource _interfaceAudio;

	public AudioClip[] _clips;

	private TiltInput _planeVertical;

	private GameObject _camera;
	#endregion

	#region PUBLIC_VARS

	public GameObject[] _dialogs;

	public GameObject[] _disableButtons;

	/// <summary>
	/// Latches after the first GameDecision, so the dialog, sounds and unlock update happen once
	/// even when more results arrive.
	/// </summary>
	private bool _gameDecision;

	// Cameras

	public GameObject _player, _playerCamera, _airCraft, _airCraftCamera;

	// Interface Controls

	public GameObject[] _gliderControls, _airCraftControls;

	// Levels Instantiation

	public GameObject[] _levels;

	public GameObject _loading;

	// Parachute In Game Hooks

	public GameObject[] _hooks;

	public GameObject _nextButton;
	#endregion

	#region HELP_PANEL

	public GameObject _helpPanel;

	public GameObject _helpButton;
	#endregion

	#region UNITY_CALLS

	void Awake()
	{

		// ANALYTICS LEVEL SENT

		AddsHandler.AnalyticsCalls ("Level Played :: "+PlayerPrefs.GetInt ("Level", 1).ToString ());
		AddsHandler.DestroyBannerAdd();

		_audio = GetComponent<AudioSource> ();

		_interfaceAudio = GameObject.Find ("Player-Controls-Interface").GetComponent<AudioSource> ();

		// Both sources ignore AudioListener.pause, so interface sounds still play after OnPause or
		// OnHelp has paused the listener.
		_audio.ignoreListenerPause = true;

		_interfaceAudio.ignoreListenerPause = true;

		_audio.volume = PlayerPrefs.GetFloat ("Sound", 1);

		_interfaceAudio.volume = PlayerPrefs.GetFloat ("Sound", 1);

		_camera = GameObject.Find ("Cameras").transform.GetChild (0).gameObject;



		instantiateLevel ();

		_helpPanel.SetActive (PlayerPrefs.GetInt ("Help", 1) == 1 ? true : false);

		// Both branches store 0, so once the key exists the help panel no longer opens by itself
		// on later loads.
		PlayerPrefs.SetInt ("Help", PlayerPrefs.GetInt ("Help", 1) == 1 ? 0 : 0);

		Invoke ("CloseHelp",15f);

	}

	#endregion

	public void CloseHelp()
	{
		_helpPanel.SetActive (false);


	}

	public void instantiateLevel()
	{
		// Levels are numbered from 1 in preferences and indexed from 0 here, so Level 3 spawns
		// _levels[2].
		Instantiate (_levels [PlayerPrefs.GetInt ("Level", 1) -1], Vector3.zero, Quaternion.identity);
	}

	#region PUBLIC_METHODS

	// Game over
	public void GameDecision(GameStatus _status)
	{
		// The disabling below runs on every call; only the two dialog branches are guarded by
		// _gameDecision.
		_helpButton.SetActive (false);

		disableButtonAction ();

		disableGlidderControls ();

		disableAeroplaneControls ();

		AddsHandler.gameOverUpdate2();

		// Victory

		if (_status == GameStatus.Win && !_gameDecision) {

			// Next is hidden once Level is 10 or more.
			_nextButton.SetActive (PlayerPrefs.GetInt ("Level", 1) >= 10 ? false : true);
			
			_dialogs [0].SetActive (true);

			_camera.SetActive (true);

			GameOverSounds ();

			// Raises the unlock mark only when it has not passed the current level: Unlock-Level 3
			// on Level 3 becomes 4, while Unlock-Level 5 on Level 3 stays 5.
			PlayerPrefs.SetInt ("Unlock-Level", PlayerPrefs.GetInt ("Unlock-Level", 1) <=  PlayerPrefs.GetInt ("Level", 1) ? PlayerPrefs.GetInt ("Level", 1)+1 : PlayerPrefs.GetInt ("Unlock-Level", 1));

			print ("Victory");


		} 

		// Lost

		if (_status == GameStatus.Lose && !_gameDecision) {

			AddsHandler.ShowBannerAdd();

			_dialogs [1].SetActive (true);

			_camera.SetActive (true);

			GameOverSounds ();

			print ("Lost");
		}


		_gameDecision = true;
	}

	void disableButtonAction()
	{
		foreach (GameObject _items in _disableButtons) {

			_items.SetActive (false);
		}
	}

	// Disable Aero-Plane Controls

	void disableAeroplaneControls()
	{

		foreach (GameObject _items in _airCraftControls) {
			_items.SetActive (false);
		}

		_airCraft.SetActive (false);

		_airCraftCamera.SetActive (false);


	}

	// Disable Glidder Controls

	void disableGlidderControls()
	{
		foreach (GameObject _items in _gliderControls) {
			_items.SetActive (false);
		}

		_player.SetActive (false);

		_playerCamera.SetActive (false);
	}

	// Active Glidder Controls

	public void ActiveGlidder()
	{
		// The glider phase replaces the aircraft, so the aircraft's controls, model and camera are
		// switched off first.
		disableAeroplaneControls ();

		foreach (GameObject _items in _gliderControls) {
			_items.SetActive (true);
		}

		_player.SetActive (true);

		_playerCamera.SetActive (true);

	}

	public void OnGlide(GameObject _glide)
	{
		foreach (GameObject _holder in _hooks) {
			_holder.SetActive (true);
		}



		// Finds the glider controller on first use and caches it; GameObject.Find only sees active
		// objects, so this must run after the player object is active.
		CheckGlideInstance ();

		_glidderController.parachutingPositioning(true);

		_glide.SetActive (false);
	}


	void GameOverSounds()
	{
		_audio.Play ();

	}

	void CheckGlideInstance()
	{
		if (_glidderController == null) {

			_glidderController = GameObject.Find ("Player-AirBorne-Model").GetComponent<GlidderController> ();

		}
	}

	// ------- Interface Action--------///

	public void OnReset()
	{
		if (_planeVertical == null) {

			_planeVertical = GameObject.FindGameObjectWithTag ("Plane Vertical").GetComponent<TiltInput> ();

		}

		// Takes the current device tilt as the new neutral pitch: acceleration (0,-1,0), held
		// upright, gives 0 degrees, and (0,0,-1), lying flat face up, gives 90.
		float _offsetAngle = Mathf.Abs(Mathf.Atan2 (Input.acceleration.z, -Input.acceleration.y) * Mathf.Rad2Deg);

		_planeVertical.centreAngleOffset = _offsetAngle;


	}

	public void OnPause(GameObject _dialog)
	{

		AddsHandler.GamePauseAddsCircle();

		AudioListener.pause = true;

		// A timeScale of 0 freezes physics and scaled-time updates, while ignoreListenerPause
		// still lets _audio play during the pause.
		Time.timeScale = 0;

		_dialog.SetActive (true);

		_interfaceAudio.PlayOneShot (_clips [0]);

		_audio.Play ();

	}

	public void OnResume(GameObject _dialog)
	{
		AudioListener.pause = false;

		Time.timeScale = 1;

		_dialog.SetActive (false);

		_interfaceAudio.PlayOneShot (_clips [0]);

		_audio.Pause ();
	}

	public void OnRestart()
	{

		AudioListener.pause = false;

		_loading.SetActive (true);

		AddsHandler.gameRestartUpdate1();

		Time.timeScale = 1;

		_interfaceAudio.PlayOneShot (_clips [0]);

		Application.LoadLevel("Gameplay");
	}

	public void OnMainMenu()
	{
		AudioListener.pause = false;

		Time.timeScale = 1;

		_interfaceAudio.PlayOneShot (_clips [0]);

		Application.LoadLevel("Main Menu");

	}

	// Next level

	public void OnNext()
	{
		AudioListener.pause = false;

		Time.timeScale = 1;

		// Raising the stored Level makes Awake in the reloaded scene spawn the next prefab.
		PlayerPrefs.SetInt ("Level", PlayerPrefs.GetInt ("Level", 1) + 1);

		Application.LoadLevel ("Gameplay");

		_interfaceAudio.PlayOneShot (_clips [0]);
	}


	// Help

	public void OnHelp()
	{

		_helpPanel.SetActive (true);

		AudioListener.pause = true;

		Time.timeScale = 0;

		_interfaceAudio.PlayOneShot (_clips [0]);

		_audio.Play ();

	}

	public void OnCancelHelp()
	{

		AudioListener.pause = false;

		Time.timeScale = 1;

		_helpPanel.SetActive (false);

		_interfaceAudio.PlayOneShot (_clips [0]);

		_audio.Pause ();
	}


	#endregion
}

/*
 * Checks the game end to end: builds the example scenes, calls script handlers or sends trigger
 * and collision messages, then steps FrameLoop and reads the objects' state. xUnit makes a fresh
 * instance for each test, and its constructor resets the static state that outlives a scene:
 * PlayerPrefs, time scale, listener pause and scene builder. Load queues a scene and runs one 0.02
 * s step, so asserted timings count in steps; e.g. Run (2.98f) and then one Step make 150 steps, 3
 * s.
 */
using System;
using System.IO;
using System.Linq;
using AddsHandlerReference;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Aeroplane;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, through the scripts as the host's scenes join them.
/// </summary>
public class GameTests {

	public GameTests ()
	{
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		AudioListener.pause = false;
		FrameLoop._sceneBuilder = Scenes.Build;
	}

	#region HELPERS

	/// <summary>
	/// LoadLevel only queues the scene. The one Step builds it, runs Awake, Start and one frame,
	/// and leaves the clock at 0.02 s.
	/// </summary>
	static void Load (string scene)
	{
		Application.LoadLevel (scene);
		FrameLoop.Step ();
	}

	static T Get<T> (string name)
	{
		return Program.Find (name).GetComponent<T> ();
	}

	static bool Active (string name)
	{
		return Program.Find (name).activeInHierarchy;
	}

	static StringWriter Output ()
	{
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		return output;
	}

	static GameObject Glide ()
	{
		Load ("Gameplay");
		// GameObject.Find skips the inactive templates, so this is ring 14 of the active level
		// copy, the ring that swaps plane for glider.
		GameObject.Find ("14").SendMessage ("OnTriggerEnter", Get<Collider> ("Aeroplane-Body"));
		FrameLoop.Step ();
		return Program.Find ("Player-AirBorne-Model");
	}

	static void Land (bool parachute)
	{
		GameObject glider = Glide ();
		if (parachute) {
			// Opening the parachute before touching the dropzone makes the landing a win; the same
			// landing without it loses.
			Get<Gamemanager> ("Gamemanager").OnGlide (Program.Find ("Glide"));
		}
		glider.SendMessage ("OnTriggerEnter", Get<Collider> ("Dropzone"));
	}
	#endregion

	[Fact]
	public void SplashLoadsTheMainMenuAfterTenSeconds ()
	{
		Load ("Splash");
		// Load left the clock at 0.02 s and 498 more steps bring it to 9.98 s, so a call due at 10
		// s has not fired. The next step reaches 10.00 s, within the 0.001 tolerance that
		// FrameLoop allows for summed float steps.
		FrameLoop.Run (9.96f);
		Assert.Null (FrameLoop._pendingScene);
		FrameLoop.Step ();
		Assert.Equal ("Main Menu", FrameLoop._pendingScene);
	}

	[Fact]
	public void SoundTogglesAndIsRestoredOnTheNextStart ()
	{
		Load ("Main Menu");
		Get<MenuManager> ("MenuManager").OnSound ();
		// The sound setting is stored as 0 after one toggle and outlives the reload, which
		// rebuilds the menu from it.
		Assert.Equal (0, PlayerPrefs.GetFloat ("Sound", 1));
		Load ("Main Menu");
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal ("Sound-Off", Get<Image> ("Sound").sprite.name);
		Get<MenuManager> ("MenuManager").OnSound ();
		Assert.Equal (1, AudioListener.volume);
		Assert.Equal ("Sound-On", Get<Image> ("Sound").sprite.name);
	}

	[Fact]
	public void PlayOpensTheLevelPanelAndBackClosesIt ()
	{
		Load ("Main Menu");
		MenuManager menu = Get<MenuManager> ("MenuManager");
		menu.OnPlay (Program.Find ("Back"));
		Assert.False (Active ("Play"));
		Assert.True (Active ("Loading"));
		// 149 steps after OnPlay is 2.98 s; the panel and Back change on the 150th step, at 3 s.
		FrameLoop.Run (2.98f);
		Assert.False (Active ("Level-Panel"));
		FrameLoop.Step ();
		Assert.True (Active ("Back"));
		Assert.False (Active ("Loading"));
		Transform levels = Program.Find ("Inner-Level-Container").transform;
		// Only Level-1 is interactable, matching the single unlocked level that Scenes sets.
		Assert.Equal (Enumerable.Range (0, 10).Select (level => level < 1), Enumerable.Range (0, 10).Select (level => levels.GetChild (level).GetComponent<Button> ().interactable));
		menu.OnBack ();
		Assert.True (Active ("Play"));
		// The panel stays up for 49 steps and is hidden on the 50th, at 1 s, the Level-Selection
		// clip's length.
		FrameLoop.Run (0.98f);
		Assert.True (Active ("Level-Panel"));
		FrameLoop.Step ();
		Assert.False (Active ("Level-Panel"));
	}

	[Fact]
	public void ALockedLevelWaitsForTheVideoAndAnUnlockedOneLoads ()
	{
		Load ("Main Menu");
		MenuManager menu = Get<MenuManager> ("MenuManager");
		menu.OnPlay (null);
		FrameLoop.Run (3);
		// Child 5 is Level-6. The menu's lists start with a null, so their index 6 is also
		// Level-6.
		Button sixth = Program.Find ("Inner-Level-Container").transform.GetChild (5).GetComponent<Button> ();
		menu.OnLevelSelection (6);
		Assert.Null (FrameLoop._pendingScene);
		Assert.False (sixth.interactable);
		DXAdTool.Instance._videoLoaded = true;
		menu.OnLevelSelection (6);
		Assert.True (sixth.interactable);
		Assert.False (menu.levelImage [6].gameObject.activeSelf || menu.levelbtnOb [6].gameObject.activeSelf);
		Assert.Null (FrameLoop._pendingScene);
		menu.OnLevelSelection (2);
		Assert.Equal (2, PlayerPrefs.GetInt ("Level", 1));
		FrameLoop.Step ();
		Assert.Equal ("Gameplay", FrameLoop._loadedScene);
		// The played level is a copy of a template; the stub appends (Clone) to a copy made
		// without a parent.
		Assert.NotNull (GameObject.Find ("Level-2(Clone)"));
	}

	[Fact]
	public void LinksOpenTheGivenAddress ()
	{
		Load ("Main Menu");
		StringWriter output = Output ();
		Get<MenuManager> ("MenuManager").OnLinks ("https://example.com/game");
		Assert.Contains ("OpenURL: https://example.com/game", output.ToString ());
	}

	[Fact]
	public void HelpShowsOnTheFirstStartOnlyAndStopsTime ()
	{
		Load ("Gameplay");
		// Together with the Load step this makes 15 s: Help is still shown, and the next step
		// hides it.
		FrameLoop.Run (14.96f);
		Assert.True (Active ("Help"));
		FrameLoop.Step ();
		Assert.False (Active ("Help"));
		Gamemanager manager = Get<Gamemanager> ("Gamemanager");
		manager.OnHelp ();
		Assert.Equal (0, Time.timeScale);
		manager.OnCancelHelp ();
		Assert.Equal (1, Time.timeScale);
		Assert.False (Active ("Help"));
		// PlayerPrefs survive the reload, so the second build sees what the first one stored.
		Load ("Gameplay");
		Assert.False (Active ("Help"));
	}

	[Fact]
	public void PauseStopsTimeAndTheListenerUntilResume ()
	{
		Load ("Gameplay");
		Gamemanager manager = Get<Gamemanager> ("Gamemanager");
		manager.OnPause (Program.Find ("Pause-Dialog"));
		Assert.True (Active ("Pause-Dialog") && AudioListener.pause);
		Assert.Equal (0, Time.timeScale);
		manager.OnResume (Program.Find ("Pause-Dialog"));
		Assert.False (Active ("Pause-Dialog") || AudioListener.pause);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void RingsCountOnceAndTheLastOrBlueRingSwitchesToTheGlider ()
	{
		Load ("Gameplay");
		// Lowered to 2, so two distinct rings finish the course.
		Get<RingsParent> ("Rings")._totalRings = 2;
		GameObject third = GameObject.Find ("3");
		// The glider's collider marks the ring red. The aeroplane's collider turns it green and
		// disables the ring's collider, so the repeated hit counts once.
		third.SendMessage ("OnTriggerEnter", Get<Collider> ("Player-AirBorne-Model"));
		Assert.Equal (Color.red, third.GetComponent<MeshRenderer> ().material.color);
		third.SendMessage ("OnTriggerEnter", Get<Collider> ("Aeroplane-Body"));
		third.SendMessage ("OnTriggerEnter", Get<Collider> ("Aeroplane-Body"));
		Assert.Equal (Color.green, third.GetComponent<MeshRenderer> ().material.color);
		Assert.False (third.GetComponent<Collider> ().enabled);
		Assert.False (Active ("Player"));
		// The second distinct ring reaches the lowered total and brings in the player.
		GameObject.Find ("5").SendMessage ("OnTriggerEnter", Get<Collider> ("Aeroplane-Body"));
		Assert.True (Active ("Player"));
		Load ("Gameplay");
		// Ring 14 of a fresh level is blue. Touching it swaps the plane, its camera and its
		// controls for the player, the player's camera and the Glide button.
		Assert.Equal (Color.blue, Get<MeshRenderer> ("14").material.color);
		GameObject.Find ("14").SendMessage ("OnTriggerEnter", Get<Collider> ("Aeroplane-Body"));
		Assert.True (Active ("Glide") && Active ("Player") && Active ("Player-Camera"));
		Assert.False (Active ("Aeroplane") || Active ("Aeroplane-Camera") || Active ("Plane-Controls"));
	}

	[Fact]
	public void CrashStopsThePlaneAndLosesOneSecondLater ()
	{
		Load ("Gameplay");
		GameObject aeroplane = GameObject.Find ("Aeroplane");
		StringWriter output = Output ();
		// Both the collision and the trigger are sent. The asserts show one crash: exactly one
		// AudioSource ends up on the aeroplane, where Scenes put none.
		aeroplane.SendMessage ("OnCollisionEnter", new Collision { gameObject = Program.Find ("Ground") });
		aeroplane.SendMessage ("OnTriggerEnter", Get<Collider> ("Ground"));
		Assert.False (aeroplane.GetComponent<AeroplaneController> ().enabled || aeroplane.GetComponent<AeroplanePropellerAnimator> ().enabled);
		Assert.Equal (RigidbodyConstraints.FreezeAll, aeroplane.GetComponent<Rigidbody> ().constraints);
		Assert.Equal (Color.black, aeroplane.GetComponent<MeshRenderer> ().materials [1].color);
		Assert.True (Get<ParticleSystem> ("Explosion").isPlaying);
		Assert.Single (aeroplane.GetComponents<AudioSource> ());
		// 49 steps after the crash the lose dialog is still hidden; it opens on the 50th step, one
		// second later.
		FrameLoop.Run (0.98f);
		Assert.False (Active ("Lose-Dialog"));
		FrameLoop.Step ();
		Assert.True (Active ("Lose-Dialog"));
		Assert.Contains ("ShowBannerAdd", output.ToString ());
	}

	[Fact]
	public void JumpingGlidesAndSteeringStartsTwoSecondsLater ()
	{
		GameObject glider = Glide ();
		GameObject player = GameObject.Find ("Player");
		CrossPlatformInputManager.SetAxis ("Vertical-Axis", 1);
		CrossPlatformInputManager.SetAxis ("Horizontal-Axis", 0.5f);
		player.GetComponent<Animator> ().SetFloat (AnimatorHashes.__forwardMotionParameter, 5);
		FrameLoop.Step ();
		Assert.Equal (-0.12f, glider.GetComponent<Rigidbody> ().velocity.y, 4);
		Assert.Equal (0.2f, glider.GetComponent<Rigidbody> ().velocity.z, 4);
		Animator limbs = Get<Animator> ("Ik-Animations");
		Assert.Equal (0.2f, limbs.GetFloat (AnimatorHashes._verticalInput), 4);
		Assert.Equal (-0.1f, limbs.GetFloat (AnimatorHashes._horizontalInput), 4);
		Assert.Equal (0.1f, player.transform.position.z, 4);
		// Leaving the jump bounds starts the glide: on the next step the Glide trigger is set and
		// the hands get full IK weight.
		player.SendMessage ("OnTriggerExit", Get<Collider> ("Jump-Bounds"));
		FrameLoop.Step ();
		Assert.Contains (AnimatorHashes._glideParameter, player.GetComponent<Animator> ()._triggers);
		Assert.Equal (1, player.GetComponent<Animator> ().GetIKPositionWeight (AvatarIKGoal.LeftHand));
		// That step and 99 more make 2 s with the pitch still level; the 101st step is the first
		// to tilt it.
		FrameLoop.Run (1.98f);
		Assert.Equal (0, glider.transform.eulerAngles.x);
		FrameLoop.Step ();
		Assert.True (glider.transform.eulerAngles.x > 0);
		CrossPlatformInputManager.SetAxis ("Vertical-Axis", -1);
		FrameLoop.Run (0.1f);
		CrossPlatformInputManager.SetAxis ("Vertical-Axis", 1);
		FrameLoop.Step ();
		// Angles come back wrapped into [0, 360), so a pitch of -0.6 reads as 359.4.
		Assert.Equal (359.4f, glider.transform.eulerAngles.x, 3);
	}

	[Fact]
	public void GlideOpensTheParachuteWithinThePitchBounds ()
	{
		GameObject glider = Glide ();
		GameObject.Find ("Player").SendMessage ("OnTriggerExit", Get<Collider> ("Jump-Bounds"));
		FrameLoop.Run (2);
		Get<Gamemanager> ("Gamemanager").OnGlide (Program.Find ("Glide"));
		Assert.True (Active ("Hook-Left") && Active ("Hook-Right"));
		Assert.False (Active ("Glide"));
		Assert.True (glider.GetComponent<GlidderController> ()._parachuteStatus);
		Assert.Contains (AnimatorHashes._shoot, Get<Animator> ("Ik-Animations")._triggers);
		CrossPlatformInputManager.SetAxis ("Vertical-Axis", 1);
		FrameLoop.Run (1);
		Assert.True (Get<Animation> ("Parachute").IsPlaying ("Parachute") && Active ("Parachute"));
		// Pitch stops at 40 and at 340, which is -20 wrapped: the glider's _maxY and _minY from
		// Scenes.
		Assert.Equal (40, glider.transform.eulerAngles.x, 3);
		CrossPlatformInputManager.SetAxis ("Vertical-Axis", -1);
		FrameLoop.Run (1);
		Assert.Equal (340, glider.transform.eulerAngles.x, 3);
		Program.Find ("Parachute").transform.position = new Vector3 (1, 2, 3);
		FrameLoop.Step ();
		// After one frame, the hook's line ends at the parachute's position.
		Assert.Equal (new Vector3 (1, 2, 3), Get<LineRenderer> ("Hook-Left").GetPosition (1));
	}

	[Fact]
	public void LandingDecidesTheGameOnce ()
	{
		// Level 10 is the last level, so winning it hides Next and stores 11 as the unlocked
		// level.
		PlayerPrefs.SetInt ("Level", 10);
		Land (true);
		Assert.True (Active ("Win-Dialog") && Active ("Game-Over-Camera"));
		Assert.False (Program.Find ("Next").activeSelf);
		Assert.Equal (11, PlayerPrefs.GetInt ("Unlock-Level", 1));
		// A later decision is ignored once the game is decided.
		GameObject.Find ("Gamemanager").BroadcastMessage ("GameDecision", Gamemanager.GameStatus.Lose);
		Assert.False (Active ("Lose-Dialog"));
		PlayerPrefs.SetInt ("Level", 2);
		Land (true);
		Assert.True (Active ("Next"));
		// Winning level 2 leaves the higher stored unlock at 11.
		Assert.Equal (11, PlayerPrefs.GetInt ("Unlock-Level", 1));
		Land (false);
		Assert.True (Active ("Lose-Dialog") && !Active ("Win-Dialog"));
		// Each Land or Glide reloads Gameplay, so the dialogs start hidden. A ground hit after the
		// lost landing keeps the loss.
		Glide ().SendMessage ("OnCollisionEnter", new Collision { gameObject = Program.Find ("Ground") });
		Assert.True (Active ("Lose-Dialog") && !Active ("Win-Dialog"));
	}

	[Fact]
	public void NextRestartAndMainMenuReloadWithTimeRunning ()
	{
		foreach (string choice in new[] { "OnNext", "OnRestart", "OnMainMenu" }) {
			Load ("Gameplay");
			Gamemanager manager = Get<Gamemanager> ("Gamemanager");
			manager.OnPause (Program.Find ("Pause-Dialog"));
			manager.gameObject.SendMessage (choice);
			// Each choice is made while paused, and each one must restore time and the listener.
			Assert.Equal (choice == "OnMainMenu" ? "Main Menu" : "Gameplay", FrameLoop._pendingScene);
			Assert.False (AudioListener.pause);
			Assert.Equal (1, Time.timeScale);
			Assert.Equal (choice == "OnRestart", Active ("Loading"));
		}
		// Starting from the default 1, the stored level ends at 2 after the three choices.
		Assert.Equal (2, PlayerPrefs.GetInt ("Level", 1));
	}

	[Fact]
	public void ResetTakesTheTiltAsTheNeutralAngle ()
	{
		Load ("Gameplay");
		Input.acceleration = new Vector3 (0, -0.5f, -0.5f);
		Get<Gamemanager> ("Gamemanager").OnReset ();
		// The tilt's y and z are equal, so the expected neutral angle is 45 degrees.
		Assert.Equal (45, Get<TiltInput> ("Plane-Vertical").centreAngleOffset, 3);
	}

	[Fact]
	public void CameraFollowsBehindItsTargetAtTheSmoothedHeight ()
	{
		Load ("Gameplay");
		Transform camera = GameObject.Find ("Aeroplane-Camera").transform;
		CameraFollow follow = camera.GetComponent<CameraFollow> ();
		follow._playerTarget.position = new Vector3 (0, 10, 0);
		FrameLoop.Step ();
		// One step moves the height 0.02 × 2 = 0.04 of the way to 10, i.e. to 0.4, while the
		// camera sits 10 behind.
		Assert.Equal (new Vector3 (0, 10 * 0.02f * follow._heightSmoothing, -follow._cameraDistance).ToString (), camera.position.ToString ());
		Vector3 ahead = camera.position + camera.forward * MathF.Sqrt (MathF.Pow (10 - camera.position.y, 2) + 100);
		Assert.Equal (10, ahead.y, 3);
		Assert.Equal (0, ahead.z, 3);
		follow._playerTarget.eulerAngles = new Vector3 (0, 350, 0);
		FrameLoop.Step ();
		// Heading 350 is reached the short way: 0 + (-10) × 0.04 = -0.4, which reads as 359.6.
		Assert.Equal (359.6f, camera.eulerAngles.y, 3);
		FrameLoop.Run (5);
		// After 5 s the camera sits 10 units behind a target facing 350 degrees: -10 × (sin 350°,
		// cos 350°) gives (1.736, -9.848).
		Assert.Equal (1.736f, camera.position.x, 2);
		Assert.Equal (-9.848f, camera.position.z, 2);
		string stayed = camera.position.ToString ();
		// With no target, the camera stays where it was.
		follow._playerTarget = null;
		FrameLoop.Step ();
		Assert.Equal (stayed, camera.position.ToString ());
	}
}

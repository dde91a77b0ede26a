/*
 * Builds each scene's object tree in code when FrameLoop loads it, and wires the game scripts'
 * fields to the objects, components and named placeholder assets they use. Build picks Splash,
 * Main Menu or Gameplay by exact name and builds nothing for any other name. Every object is made
 * through Node, so it joins FrameLoop's list and its scripts wake on the next step. Gameplay
 * builds the controls, the aeroplane, the player and ten level templates under an inactive parent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Aeroplane;

/// <summary>
/// Builds each scene's objects in code, in place of the engine's scene files: only what the scripts
/// look up or are handed. Clips and sprites are blank placeholders with names.
/// </summary>
public static class Scenes {

	/// <summary>
	/// One clip array, whose single clip is named Click, shared by every script here that takes
	/// clips.
	/// </summary>
	private static AudioClip[] _clips = { new AudioClip { name = "Click" } };

	public static void Build (string scene)
	{
		if (scene == "Splash") {
			Node ("Splash").AddComponent<Splash> ();
		}
		if (scene == "Main Menu") {
			MainMenu ();
		}
		if (scene == "Gameplay") {
			Gameplay ();
		}
	}

	#region MAIN_MENU

	static void MainMenu ()
	{
		MenuManager menu = Node ("MenuManager").AddComponent<MenuManager> ();
		menu.gameObject.AddComponent<AudioSource> ();
		menu._clips = _clips;
		menu._sounds = new[] { new Sprite { name = "Sound-Off" }, new Sprite { name = "Sound-On" } };
		// One unlocked level: the Play test expects only Level-1's button to become interactable.
		menu._unlockNumberofLevels = 1;
		menu._backButton = Node ("Back", null, false);
		menu._loading = Node ("Loading", null, false);
		Node ("Play");
		Node ("Sound").AddComponent<Image> ();
		GameObject selection = Node ("Level Selection");
		Node ("Title", selection);
		GameObject panel = Node ("Level-Panel", selection, false);
		// The clip's length of 1 s becomes the state's length. The state is stored under
		// Level-Selection-Animation, not under the clip's own name.
		panel.AddComponent<Animation> ().AddClip (new AnimationClip { name = "Level-Selection", length = 1 }, "Level-Selection-Animation");
		GameObject container = Node ("Inner-Level-Container", panel);
		// Index 0 holds null, so entry N belongs to level N.
		menu.levelImage = new List<Image> { null };
		menu.levelbtnOb = new List<Image> { null };
		for (int level = 1; level <= 10; level++) {
			GameObject button = Node ("Level-" + level, container);
			button.AddComponent<Button> ().interactable = false;
			// Lock and Video start shown only for levels 6 to 10.
			menu.levelImage.Add (Node ("Lock", button, level >= 6).AddComponent<Image> ());
			menu.levelbtnOb.Add (Node ("Video", button, level >= 6).AddComponent<Image> ());
		}
	}
	#endregion

	#region GAMEPLAY

	static void Gameplay ()
	{
		Gamemanager manager = Node ("Gamemanager").AddComponent<Gamemanager> ();
		manager.gameObject.AddComponent<AudioSource> ();
		manager._clips = _clips;
		Controls (manager);
		GameObject cameras = Node ("Cameras");
		Node ("Game-Over-Camera", cameras, false);
		manager._airCraft = Aeroplane ();
		manager._airCraftCamera = Follow (Node ("Aeroplane-Camera", cameras), manager._airCraft);
		// Jump-Bounds is only a collider. In the tests, the player leaving it starts the glide.
		Node ("Jump-Bounds").AddComponent<Collider> ();
		Player (manager, cameras);
		// The level templates sit under an inactive parent, so their ring scripts do not run and
		// GameObject.Find skips them. A level is played from an active copy.
		GameObject levels = Node ("Levels", null, false);
		// Index 0 is Level-1 and index 9 is Level-10.
		manager._levels = Enumerable.Range (1, 10).Select (level => Level ("Level-" + level, levels)).ToArray ();
	}

	static void Controls (Gamemanager manager)
	{
		GameObject controls = Node ("Player-Controls-Interface");
		controls.AddComponent<AudioSource> ();
		GameObject win = Node ("Win-Dialog", controls, false);
		manager._nextButton = Node ("Next", win);
		// Win first, lose second.
		manager._dialogs = new[] { win, Node ("Lose-Dialog", controls, false) };
		manager._disableButtons = new[] { Node ("Pause-Button", controls) };
		Node ("Pause-Dialog", controls, false);
		manager._helpPanel = Node ("Help", controls);
		manager._helpButton = Node ("Help-Button", controls);
		manager._loading = Node ("Loading", controls, false);
		manager._gliderControls = new[] { Node ("Glide", controls, false) };
		manager._airCraftControls = new[] { Node ("Plane-Controls", controls) };
		GameObject vertical = Node ("Plane-Vertical", manager._airCraftControls [0]);
		// Tagged so a tag lookup can find it. Its parent Plane-Controls is active, so
		// FindGameObjectWithTag sees it.
		vertical.tag = "Plane Vertical";
		vertical.AddComponent<TiltInput> ();
	}

	static GameObject Aeroplane ()
	{
		GameObject aeroplane = Node ("Aeroplane");
		aeroplane.AddComponent<AeroplaneController> ();
		aeroplane.AddComponent<AeroplanePropellerAnimator> ();
		aeroplane.AddComponent<Rigidbody> ();
		// Two materials; the crash test reads the second one's colour.
		aeroplane.AddComponent<MeshRenderer> ().materials = new[] { new Material (), new Material () };
		AeroplaneDestruction destruction = aeroplane.AddComponent<AeroplaneDestruction> ();
		destruction._aeroplane = aeroplane;
		destruction._destructionClip = new AudioClip { name = "Explosion" };
		destruction._particleSystem = Node ("Explosion", aeroplane).AddComponent<ParticleSystem> ();
		// This collider, two levels under the aeroplane, is the body that rings and tests treat as
		// the plane.
		Node ("Aeroplane-Body", Node ("Aeroplane-Collider", aeroplane)).AddComponent<Collider> ();
		return aeroplane;
	}

	static void Player (Gamemanager manager, GameObject cameras)
	{
		// The player starts inactive, so its scripts wake only when it is shown.
		manager._player = Node ("Player", null, false);
		manager._player.AddComponent<Animator> ();
		manager._player.AddComponent<AnimatorMotion> ();
		manager._player.AddComponent<Collider> ();
		GameObject airborne = Node ("Player-AirBorne-Model", manager._player);
		airborne.AddComponent<Rigidbody> ();
		airborne.AddComponent<Collider> ();
		airborne.AddComponent<MainPlayerDeath> ();
		Glider (airborne.AddComponent<GlidderController> ());
		GameObject limbs = Node ("Ik-Animations", manager._player);
		limbs.AddComponent<Animator> ();
		// FrameLoop sends OnAnimatorMove and OnAnimatorIK only to scripts on objects that have an
		// Animator, which Player has.
		PlayerIkPositioningControl ik = manager._player.AddComponent<PlayerIkPositioningControl> ();
		ik._leftHand = Node ("Left-Hand", limbs).transform;
		ik._rightHand = Node ("Right-Hand", limbs).transform;
		ik._leftLeg = Node ("Left-Leg", limbs).transform;
		ik._rightLeg = Node ("Right-Leg", limbs).transform;
		ik._body = airborne.transform;
		GameObject model = Node ("Model", manager._player);
		Node ("pasted__Man 1", model);
		GameObject parachute = Node ("Parachute", model, false);
		parachute.AddComponent<Animation> ().AddClip (new AnimationClip { name = "Parachute" }, "Parachute");
		// Both hooks start hidden and draw toward the parachute's transform.
		manager._hooks = new[] { Hook ("Hook-Left", manager._player, parachute), Hook ("Hook-Right", manager._player, parachute) };
		manager._playerCamera = Follow (Node ("Player-Camera", cameras, false), airborne);
	}

	static void Glider (GlidderController glider)
	{
		// Both forward references are the glider's own transform.
		glider._forwardTarget = glider._realForward = glider.transform;
		glider._forwardForce = 5;
		glider._gravityRatio = 3;
		glider._rotationalForce = 30;
		glider._smoothingFactor = 10;
		glider._parachutesmoothingFactor = 2;
		// Pitch bounds; the parachute test reads them back as 40 and 340 (-20 wrapped).
		glider._minY = -20;
		glider._maxY = 40;
		glider._xSpeed = glider._ySpeed = 100;
		glider._clips = _clips;
	}

	static GameObject Hook (string name, GameObject player, GameObject parachute)
	{
		GameObject hook = Node (name, player, false);
		hook.AddComponent<LineRenderer> ();
		hook.AddComponent<LineControl> ()._hook = parachute.transform;
		return hook;
	}

	/// <summary>
	/// Distance 10 and smoothing 2 give the camera test's height of 0.4 after one step and its
	/// place 10 units behind.
	/// </summary>
	static GameObject Follow (GameObject camera, GameObject target)
	{
		CameraFollow follow = camera.AddComponent<CameraFollow> ();
		follow._playerTarget = target.transform;
		follow._cameraDistance = 10;
		follow._rotationSmoothing = follow._heightSmoothing = 2;
		return camera;
	}

	static GameObject Level (string name, GameObject levels)
	{
		GameObject level = Node (name, levels);
		GameObject rings = Node ("Rings", level);
		rings.AddComponent<AudioSource> ();
		RingsParent ringsParent = rings.AddComponent<RingsParent> ();
		ringsParent._clips = _clips;
		// Matches the 15 rings built below, named 1 to 15.
		ringsParent._totalRings = 15;
		for (int ring = 1; ring <= 15; ring++) {
			GameObject hoop = Node (ring.ToString (), rings);
			// Each ring gets its own Material, so a colour change stays on that ring.
			hoop.AddComponent<MeshRenderer> ().materials = new[] { new Material () };
			hoop.AddComponent<Collider> ();
			hoop.AddComponent<LocalRings> ();
		}
		// Tagged Dropzone for the landing target and Environment for the ground.
		Surface ("Dropzone", "Dropzone", level);
		Surface ("Ground", "Environment", level);
		return level;
	}

	static void Surface (string name, string tag, GameObject level)
	{
		GameObject surface = Node (name, level);
		surface.tag = tag;
		surface.AddComponent<Collider> ();
	}
	#endregion

	static GameObject Node (string name, GameObject parent = null, bool active = true)
	{
		// The constructor registers the object with FrameLoop, which is how it joins the scene.
		GameObject node = new GameObject (name);
		node.transform.parent = parent?.transform;
		// SetActive (false) wakes no scripts, so a hidden object stays unawakened until it is
		// shown.
		if (!active) {
			node.SetActive (false);
		}
		return node;
	}
}

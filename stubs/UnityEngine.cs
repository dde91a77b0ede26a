// Stand-in for the Unity engine's objects, scripts and frame loop: a plain replacement that lets
// the game's scripts run here. It renders nothing and detects no collisions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {

	public virtual string name { get; set; }

	public static implicit operator bool (Object exists)
	{
		// Only a null check; Unity also reports a destroyed object as false.
		return exists != null;
	}

	public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
	{
		GameObject copy = original.Copy (null);
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return copy;
	}
}

public class GameObject : Object {

	#region PRIVATE_VARS

	private List<Component> _components = new List<Component> ();

	private bool _active = true;
	#endregion

	#region PUBLIC_VARS

	public string tag = "Untagged";

	public Transform transform;
	#endregion

	public GameObject (string name)
	{
		this.name = name;
		transform = AddComponent<Transform> ();
		FrameLoop._objects.Add (this);
	}

	#region PROPERTIES

	public GameObject gameObject => this;

	public bool activeSelf => _active;

	public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	#endregion

	#region PUBLIC_METHODS

	public static GameObject Find (string name)
	{
		return FrameLoop._objects.FirstOrDefault (found => found.activeInHierarchy && found.name == name);
	}

	public static GameObject FindGameObjectWithTag (string tag)
	{
		return FrameLoop._objects.FirstOrDefault (found => found.activeInHierarchy && found.tag == tag);
	}

	public void SetActive (bool value)
	{
		_active = value;
		if (value) {
			FrameLoop.Awaken ();
		}
	}

	public T AddComponent<T> () where T : Component, new ()
	{
		// Awake waits for the next FrameLoop.Awaken, which runs from a step or from SetActive
		// (true). Unity calls Awake inside AddComponent on an active object.
		T component = new T { gameObject = this };
		_components.Add (component);
		return component;
	}

	public T GetComponent<T> ()
	{
		return _components.OfType<T> ().FirstOrDefault ();
	}

	public T[] GetComponents<T> ()
	{
		return _components.OfType<T> ().ToArray ();
	}

	public void SendMessage (string methodName, object value = null)
	{
		// Scripts without the method are skipped silently, and inactive objects get the message
		// too. Unity sends nothing to inactive objects, and by default it logs an error when no
		// script receives the message.
		foreach (MonoBehaviour script in GetComponents<MonoBehaviour> ()) {
			script.Call (methodName, value);
		}
	}

	public void BroadcastMessage (string methodName, object parameter = null)
	{
		SendMessage (methodName, parameter);
		foreach (Transform child in transform._children.ToArray ()) {
			child.gameObject.BroadcastMessage (methodName, parameter);
		}
	}
	#endregion

	internal GameObject Copy (Transform parent)
	{
		// The top copy is always active. Unity's Instantiate keeps the original's active state.
		// Children keep their state and names, and the copied scripts start over at Awake.
		GameObject copy = new GameObject (parent == null ? name + "(Clone)" : name) { tag = tag, _active = _active || parent == null };
		copy.transform.parent = parent;
		copy.transform.position = transform.position;
		copy.transform.rotation = transform.rotation;
		foreach (Component component in _components.Skip (1)) {
			Component clone = component.Clone ();
			clone.gameObject = copy;
			copy._components.Add (clone);
		}
		foreach (Transform child in transform._children) {
			child.gameObject.Copy (copy.transform);
		}
		return copy;
	}
}

public class Component : Object {

	public GameObject gameObject;

	public Transform transform => gameObject.transform;

	public override string name { get => gameObject.name; set => gameObject.name = value; }

	public T GetComponent<T> ()
	{
		return gameObject.GetComponent<T> ();
	}

	public T[] GetComponents<T> ()
	{
		return gameObject.GetComponents<T> ();
	}

	public void BroadcastMessage (string methodName, object parameter)
	{
		gameObject.BroadcastMessage (methodName, parameter);
	}

	internal Component Clone ()
	{
		Component clone = (Component) MemberwiseClone ();
		if (clone is MonoBehaviour script) {
			script._stage = 0;
		}
		return clone;
	}
}

public class Behaviour : Component {

	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {

	// 0 before Awake, 1 before Start, 2 once started.
	internal int _stage;

	public static void print (object message)
	{
		Debug.Log (message);
	}

	public void Invoke (string methodName, float time)
	{
		FrameLoop._invokes.Add ((this, methodName, FrameLoop._time + time));
	}

	internal void Call (string methodName, object value = null)
	{
		MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		method?.Invoke (this, method.GetParameters ().Length == 0 ? null : new[] { value });
	}
}

public class Transform : Component {

	#region PRIVATE_VARS

	internal List<Transform> _children = new List<Transform> ();

	private Transform _parent;
	#endregion

	#region PUBLIC_VARS

	// World values: moving a parent does not carry its children.
	public Vector3 position;

	public Quaternion rotation;
	#endregion

	#region PROPERTIES

	public Transform parent {
		get => _parent;
		set {
			_parent?._children.Remove (this);
			_parent = value;
			value?._children.Add (this);
		}
	}

	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value.x, value.y, value.z); }

	public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

	public Vector3 forward => rotation * Vector3.forward;

	public Vector3 up => rotation * new Vector3 (0, 1, 0);
	#endregion

	#region PUBLIC_METHODS

	public Transform GetChild (int index)
	{
		return _children [index];
	}

	public void Rotate (float xAngle, float yAngle, float zAngle)
	{
		eulerAngles += new Vector3 (xAngle, yAngle, zAngle);
	}

	public void LookAt (Transform target)
	{
		Vector3 direction = target.position - position;
		float flat = MathF.Sqrt (direction.x * direction.x + direction.z * direction.z);
		rotation = Quaternion.Euler (Mathf.Atan2 (-direction.y, flat) * Mathf.Rad2Deg, Mathf.Atan2 (direction.x, direction.z) * Mathf.Rad2Deg, 0);
	}
	#endregion
}

/// <summary>
/// The engine's loop, run by the host one step of 0.02 s at a time.
/// </summary>
public static class FrameLoop {

	#region PUBLIC_VARS

	public static Action<string> _sceneBuilder;

	public static string _loadedScene;

	public static List<GameObject> _objects = new List<GameObject> ();
	#endregion

	#region PRIVATE_VARS

	internal static string _pendingScene;

	internal static double _time;

	internal static List<(MonoBehaviour script, string methodName, double due)> _invokes = new List<(MonoBehaviour, string, double)> ();
	#endregion

	#region PUBLIC_METHODS

	public static void Run (float seconds)
	{
		for (int steps = (int) MathF.Round (seconds / 0.02f); steps > 0; steps--) {
			Step ();
		}
	}

	public static void Step ()
	{
		if (_pendingScene != null) {
			Load ();
		}
		Awaken ();
		foreach (MonoBehaviour script in Scripts ().Where (waiting => waiting._stage == 1 && waiting.enabled)) {
			script._stage = 2;
			script.Call ("Start");
		}
		if (Time.timeScale > 0) {
			Each ("FixedUpdate");
			foreach (GameObject active in Active ()) {
				active.GetComponent<Rigidbody> ()?.Integrate ();
			}
		}
		Each ("Update");
		_time += Time.deltaTime;
		foreach (var invoke in _invokes.Where (due => due.due <= _time + 0.001).ToArray ()) {
			_invokes.Remove (invoke);
			invoke.script.Call (invoke.methodName);
		}
		Each ("OnAnimatorMove", true);
		Each ("OnAnimatorIK", true, 0);
		Each ("LateUpdate");
	}
	#endregion

	#region PRIVATE_METHODS

	static void Load ()
	{
		_objects.Clear ();
		_invokes.Clear ();
		_loadedScene = _pendingScene;
		_pendingScene = null;
		_sceneBuilder (_loadedScene);
	}

	internal static void Awaken ()
	{
		MonoBehaviour script;
		while ((script = Scripts ().FirstOrDefault (sleeping => sleeping._stage == 0)) != null) {
			script._stage = 1;
			script.Call ("Awake");
		}
	}

	static MonoBehaviour[] Scripts ()
	{
		return Active ().SelectMany (found => found.GetComponents<MonoBehaviour> ()).ToArray ();
	}

	static GameObject[] Active ()
	{
		return _objects.Where (found => found.activeInHierarchy).ToArray ();
	}

	static void Each (string methodName, bool animated = false, object value = null)
	{
		foreach (MonoBehaviour script in Scripts ()) {
			if (script.enabled && script.gameObject.activeInHierarchy && (!animated || script.GetComponent<Animator> ())) {
				script.Call (methodName, value);
			}
		}
	}
	#endregion
}

// Stand-in for the Unity engine's values, services and components that the scripts use: each keeps
// the state its name says and does the plain work on it; no sound, picture or device is behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector3 {

	public float x, y, z;

	public Vector3 (float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 zero => default;

	public static Vector3 down => new Vector3 (0, -1, 0);

	public static Vector3 forward => new Vector3 (0, 0, 1);

	public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

	public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;

	public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

	public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

/// <summary>
/// A rotation kept as its Euler angles, applied Z first, then X, then Y as the engine does.
/// </summary>
public struct Quaternion {

	private Vector3 _euler;

	public static Quaternion identity => default;

	public Vector3 eulerAngles => new Vector3 (Wrap (_euler.x), Wrap (_euler.y), Wrap (_euler.z));

	public static Quaternion Euler (float x, float y, float z) => new Quaternion { _euler = new Vector3 (x, y, z) };

	public static Vector3 operator * (Quaternion rotation, Vector3 point)
	{
		Turn (ref point.x, ref point.y, rotation._euler.z);
		Turn (ref point.y, ref point.z, rotation._euler.x);
		Turn (ref point.z, ref point.x, rotation._euler.y);
		return point;
	}

	static void Turn (ref float a, ref float b, float degrees)
	{
		float cos = MathF.Cos (degrees * Mathf.Deg2Rad), sin = MathF.Sin (degrees * Mathf.Deg2Rad);
		(a, b) = (a * cos - b * sin, a * sin + b * cos);
	}

	static float Wrap (float angle) => (angle % 360 + 360) % 360;

	/// <summary>
	/// Prints the wrapped Euler angles; Unity prints the x, y, z and w components.
	/// </summary>
	public override string ToString () => eulerAngles.ToString ();
}

public struct Color {

	public float r, g, b, a;

	public Color (float r, float g, float b)
	{
		this.r = r;
		this.g = g;
		this.b = b;
		a = 1;
	}

	public static Color black => new Color (0, 0, 0);

	public static Color red => new Color (1, 0, 0);

	public static Color green => new Color (0, 1, 0);

	public static Color blue => new Color (0, 0, 1);

	public override string ToString () => $"RGBA({r}, {g}, {b}, {a})";
}

public static class Mathf {

	public const float Rad2Deg = 180 / MathF.PI, Deg2Rad = MathF.PI / 180;

	public static float Abs (float f) => Math.Abs (f);

	public static float Atan2 (float y, float x) => MathF.Atan2 (y, x);

	public static float Clamp (float value, float min, float max) => Math.Min (Math.Max (value, min), max);

	public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0, 1);

	public static float DeltaAngle (float current, float target) => ((target - current) % 360 + 540) % 360 - 180;

	public static float LerpAngle (float a, float b, float t) => Lerp (a, a + DeltaAngle (a, b), t);
}

public static class Time {

	public static float timeScale = 1;

	/// <summary>
	/// A fixed 0.02 s frame scaled by timeScale; Unity measures the real frame time.
	/// </summary>
	public static float deltaTime => 0.02f * timeScale;

	public static float smoothDeltaTime => deltaTime;
}

public static class Input {

	/// <summary>
	/// Set by the host here; in Unity it is read-only and comes from the device.
	/// </summary>
	public static Vector3 acceleration;
}

public static class Debug {

	public static void Log (object message) => Console.WriteLine (message ?? "Null");
}

/// <summary>
/// Kept in memory for the run.
/// </summary>
public static class PlayerPrefs {

	private static Dictionary<string, object> _values = new Dictionary<string, object> ();

	public static float GetFloat (string key, float defaultValue) => _values.GetValueOrDefault (key) is float stored ? stored : defaultValue;

	public static int GetInt (string key, int defaultValue) => _values.GetValueOrDefault (key) is int stored ? stored : defaultValue;

	public static void SetFloat (string key, float value) => _values [key] = value;

	public static void SetInt (string key, int value) => _values [key] = value;

	public static void DeleteAll () => _values.Clear ();
}

public static class Application {

	public static void LoadLevel (string name)
	{
		Debug.Log ("LoadLevel: " + name);
		FrameLoop._pendingScene = name;
	}

	public static void OpenURL (string url) => Debug.Log ("OpenURL: " + url);
}

public class AudioClip : Object {
}

public class Sprite : Object {
}

public class Material {

	public Color color;
}

public static class AudioListener {

	public static float volume = 1;

	public static bool pause;
}

public class AudioSource : Behaviour {

	public float volume = 1;

	public bool ignoreListenerPause;

	public bool isPlaying { get; private set; }

	public void Play () => isPlaying = true;

	public void PlayOneShot (AudioClip clip) => Play ();

	public void Pause () => isPlaying = false;

	public void Stop () => Pause ();
}

public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

public class Animator : Behaviour {

	#region PRIVATE_VARS

	private Dictionary<int, float> _floats = new Dictionary<int, float> ();

	private Dictionary<AvatarIKGoal, float> _ikWeights = new Dictionary<AvatarIKGoal, float> ();

	private Dictionary<AvatarIKGoal, Vector3> _ikPositions = new Dictionary<AvatarIKGoal, Vector3> ();

	internal List<int> _triggers = new List<int> ();
	#endregion

	#region PUBLIC_VARS

	public Vector3 bodyPosition;

	public Quaternion bodyRotation;
	#endregion

	#region PUBLIC_METHODS

	/// <summary>
	/// string.GetHashCode differs from Unity's hash and, on .NET Core, changes between runs, so
	/// compare only ids made in the same run.
	/// </summary>
	public static int StringToHash (string name) => name.GetHashCode ();

	public float GetFloat (int id) => _floats.GetValueOrDefault (id);

	public void SetFloat (int id, float value) => _floats [id] = value;

	/// <summary>
	/// Triggers pile up and are never consumed; in Unity a transition resets them.
	/// </summary>
	public void SetTrigger (int id) => _triggers.Add (id);

	public float GetIKPositionWeight (AvatarIKGoal goal) => _ikWeights.GetValueOrDefault (goal);

	public void SetIKPositionWeight (AvatarIKGoal goal, float value) => _ikWeights [goal] = value;

	public Vector3 GetIKPosition (AvatarIKGoal goal) => _ikPositions.GetValueOrDefault (goal);

	public void SetIKPosition (AvatarIKGoal goal, Vector3 goalPosition) => _ikPositions [goal] = goalPosition;
	#endregion
}

public class AnimationClip : Object {

	public float length;
}

public class AnimationState {

	public float speed = 1, time, length;
}

public class Animation : Behaviour {

	private Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState> ();

	private string _playing;

	public AnimationState this [string name] => _states [name];

	public void AddClip (AnimationClip clip, string newName) => _states [newName] = new AnimationState { length = clip.length };

	public void CrossFade (string animation) => _playing = animation;

	public bool IsPlaying (string name) => _playing == name;
}

public enum ForceMode { Force, Impulse }

public enum RigidbodyConstraints { None, FreezeAll = 126 }

/// <summary>
/// A body of mass 1 with no gravity of its own.
/// </summary>
public class Rigidbody : Component {

	private Vector3 _force;

	public Vector3 velocity;

	public RigidbodyConstraints constraints;

	public void AddForce (Vector3 force, ForceMode mode)
	{
		if (constraints == RigidbodyConstraints.FreezeAll) {
			return;
		}
		if (mode == ForceMode.Impulse) {
			velocity += force;
		} else {
			_force += force;
		}
	}

	/// <summary>
	/// The position is ignored, so no torque results, unlike Unity.
	/// </summary>
	public void AddForceAtPosition (Vector3 force, Vector3 position, ForceMode mode) => AddForce (force, mode);

	internal void Integrate ()
	{
		velocity = constraints == RigidbodyConstraints.FreezeAll ? Vector3.zero : velocity + _force * Time.deltaTime;
		_force = Vector3.zero;
		transform.position += velocity * Time.deltaTime;
	}
}

public class Collider : Behaviour {
}

public class Collision {

	public GameObject gameObject;
}

public class ParticleSystem : Component {

	public bool isPlaying { get; private set; }

	public void Play (bool withChildren) => isPlaying = true;
}

public class MeshRenderer : Component {

	public Material[] materials;

	/// <summary>
	/// Returns the shared first material itself; Unity's material gives the renderer its own
	/// instance.
	/// </summary>
	public Material material => materials [0];
}

public class LineRenderer : Component {

	private Vector3[] _positions = new Vector3[2];

	public Vector3 GetPosition (int index) => _positions [index];

	public void SetPosition (int index, Vector3 position) => _positions [index] = position;
}

[AttributeUsage (AttributeTargets.Class)]
public class RequireComponent : Attribute {

	/// <summary>
	/// The type is ignored. Unity adds the required component when the script is added; nothing
	/// does so here.
	/// </summary>
	public RequireComponent (Type requiredComponent)
	{
	}
}

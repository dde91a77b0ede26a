/*
 * Runs the game from standard input, one command a line, and a failing command prints the
 * innermost exception's message instead of ending the loop. Main installs Scenes.Build as
 * FrameLoop's scene builder and queues Splash, which is only built once the first wait runs a
 * frame. wait advances FrameLoop, axis and tilt set the input values, send calls a script method
 * with a typed argument, and show prints an object's components and their readable values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Plays the engine's part: loads the scenes, runs the frames, and delivers the user's clicks, input
/// and the physics engine's collisions as typed commands, one a line.
/// </summary>
public static class Program {

	public static void Main ()
	{
		FrameLoop._sceneBuilder = Scenes.Build;
		Application.LoadLevel ("Splash");
		for (string line; (line = Console.ReadLine ()) != null;) {
			try {
				Command (line);
			} catch (Exception error) {
				Console.WriteLine (error.GetBaseException ().Message);
			}
		}
	}

	/// <summary>
	/// An active object of that name first, else any object that the scene built.
	/// </summary>
	public static GameObject Find (string name)
	{
		// GameObject.Find sees only objects active in the hierarchy, so the fallback scans every
		// object FrameLoop registered, inactive ones included; with duplicate names the first
		// registered wins.
		return GameObject.Find (name) ?? FrameLoop._objects.FirstOrDefault (built => built.name == name) ?? throw new ArgumentException ("Unknown object: " + name);
	}

	#region COMMANDS

	static void Command (string line)
	{
		// At most four parts, so the argument of send keeps its spaces. Too few words throw
		// IndexOutOfRangeException, which Main reports.
		string[] words = line.Split (' ', 4);
		switch (words [0]) {
		case "wait":
			FrameLoop.Run (Number (words [1]));
			break;
		case "send":
			Send (Find (words [1]), words [2], words.Length > 3 ? words [3] : null);
			break;
		case "axis":
			CrossPlatformInputManager.SetAxis (words [1], Number (words [2]));
			break;
		case "tilt":
			Input.acceleration = new Vector3 (Number (words [1]), Number (words [2]), Number (words [3]));
			break;
		case "show":
			// Takes the rest of the line after "show ", so names with spaces such as "pasted__Man
			// 1" work.
			Show (Find (line.Substring (5)));
			break;
		default:
			Console.WriteLine ("Unknown command: " + line);
			break;
		}
	}

	static void Send (GameObject target, string methodName, string argument)
	{
		// Only the first script that declares the method decides the parameter type; SendMessage
		// then calls every script on the object that has a method of that name.
		MethodInfo method = target.GetComponents<MonoBehaviour> ()
			.Select (script => script.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.FirstOrDefault (found => found != null) ?? throw new ArgumentException ("Unknown method: " + methodName);
		target.SendMessage (methodName, Argument (method.GetParameters ().FirstOrDefault ()?.ParameterType, argument));
	}

	static object Argument (Type type, string argument)
	{
		if (type == typeof (GameObject)) {
			return Find (argument);
		}
		if (type == typeof (Collider)) {
			return Find (argument).GetComponent<Collider> ();
		}
		if (type == typeof (Collision)) {
			return new Collision { gameObject = Find (argument) };
		}
		// Other types are parsed with the invariant culture, e.g. "2" for an int. A method with no
		// parameters gets null.
		return type == null ? null : Convert.ChangeType (argument, type, CultureInfo.InvariantCulture);
	}

	static void Show (GameObject target)
	{
		Console.WriteLine (target.name + (target.activeInHierarchy ? ": active" : ": inactive"));
		foreach (Component component in target.GetComponents<Component> ()) {
			// Skips members declared on Component itself, indexers, and values Plain cannot print.
			IEnumerable<string> values = from member in component.GetType ().GetMembers ()
				where member.DeclaringType != typeof (Component)
				let value = Plain (Value (member, component))
				where value != null
				select member.Name + " " + value;
			Console.WriteLine ("  " + component.GetType ().Name + ": " + string.Join (", ", values));
		}
	}
	#endregion

	static object Value (MemberInfo member, Component component)
	{
		return member switch {
			FieldInfo field => field.GetValue (component),
			PropertyInfo property when property.GetIndexParameters ().Length == 0 => property.GetValue (component),
			_ => null
		};
	}

	static string Plain (object value)
	{
		// Order matters: engine objects print their name before the value checks run. Material is
		// not an engine Object here, so it prints its colour. Anything else gives null and is left
		// out.
		return value switch {
			UnityEngine.Object named => named.name,
			Material material => material.color.ToString (),
			IConvertible or Vector3 or Quaternion or Color => Convert.ToString (value, CultureInfo.InvariantCulture),
			_ => null
		};
	}

	static float Number (string text)
	{
		return float.Parse (text, CultureInfo.InvariantCulture);
	}
}

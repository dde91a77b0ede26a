// Stand-in for Unity Standard Assets' cross-platform input and aeroplane scripts: the virtual axes
// are set by the host, as an on-screen joystick would, and the flight model is not rebuilt.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {

	public static class CrossPlatformInputManager {

		private static Dictionary<string, float> _axes = new Dictionary<string, float> ();

		public static float GetAxis (string name) => _axes.GetValueOrDefault (name);

		public static float GetAxisRaw (string name) => GetAxis (name);

		public static void SetAxis (string name, float value) => _axes [name] = value;
	}

	public class TiltInput : MonoBehaviour {

		public float centreAngleOffset;
	}
}

namespace UnityStandardAssets.Vehicles.Aeroplane {

	public class AeroplaneController : MonoBehaviour {
	}

	public class AeroplanePropellerAnimator : MonoBehaviour {
	}
}

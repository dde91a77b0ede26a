// Stand-in for the Unity engine's UI components and event system: they keep the state the scripts set.
namespace UnityEngine.UI {

	public class Image : Behaviour {

		public Sprite sprite;
	}

	public class Button : Behaviour {

		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems {

	public class EventSystem {
	}
}

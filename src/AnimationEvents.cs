using UnityEngine;

/// <summary>
/// Holds empty Unity callbacks only.
/// </summary>
public class AnimationEvents : MonoBehaviour {

	#region UNITY_CALLS

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion
}

using UnityEngine;

public class LineControl : MonoBehaviour {


	public Transform _hook;

	
	// Update is called once per frame
	void Update () {

		// Updates both ends every frame so the line stays attached to its moving hook.
		GetComponent<LineRenderer> ().SetPosition (0, transform.position);

		GetComponent<LineRenderer> ().SetPosition (1, _hook.position);
	
	}
}

/*
 * Keeps the camera behind and above a target, easing both yaw and height toward the target's;
 * LateUpdate places it after the target has moved that frame.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	#region PUBLIC_VARS

	public Transform _playerTarget;

	public float _cameraDistance;

	public float _cameraHeight;

	public float _rotationSmoothing;

	public float _heightSmoothing;
	#endregion

	#region PRIVATE_VARS
	#endregion

	#region UNITY_CALLS

	// Update is called once per frame

	void  LateUpdate () {

		if (_playerTarget == null) {
			return;
		}

		float wantedHeight = _playerTarget.position.y + _cameraHeight;

		float wantedRotationAngle = _playerTarget.eulerAngles.y;

		float currentHeight = transform.position.y;

		float currentRotationAngle = transform.eulerAngles.y;



		// LerpAngle blends across the 360-degree wrap, so a turn from 350 to 10 covers 20 degrees
		// rather than 340.
		float currentforSmoothing = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, Time.deltaTime * _rotationSmoothing);

		float heightForSmoothing = Mathf.Lerp (currentHeight, wantedHeight, Time.deltaTime * _heightSmoothing);

		Quaternion currentRotation = Quaternion.Euler (0,currentforSmoothing,0);

		transform.position = _playerTarget.position;


		// Backs off along the smoothed yaw: at yaw 90 and distance 10, the camera sits 10 units
		// toward negative x of the target.
		transform.position -= currentRotation * Vector3.forward * _cameraDistance;

		transform.position = new Vector3 (transform.position.x, heightForSmoothing, transform.position.z);

		transform.LookAt (_playerTarget);
	}
	#endregion

	#region PUBLIC_METHODS
	#endregion
}

/*
 * Moves the object by hand from animator values: on each animator move it shifts along world z by
 * the forward-motion parameter times frame time, and it tilts local x by the rotational curve
 * scaled by 0.55.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatorMotion : MonoBehaviour {

	#region PRIVATE_VARS

	private Animator _animator;

	private bool _jumped;

	private float _jumpTileSmoothingValue = 0.55f;

	#endregion

	#region UNTIY_CALLS

	void Awake()
	{
		_animator = GetComponent<Animator> ();
	}

	void OnAnimatorMove()
	{
		if (_animator) {

			Vector3 updatedPosition = transform.position;

			// Horizontal Motions
			updatedPosition.z += _animator.GetFloat (AnimatorHashes.__forwardMotionParameter) * Time.deltaTime;

			transform.position = updatedPosition;

			InitialRotationalController ();
		}
	}

	void InitialRotationalController()
	{
		if (!_jumped) {

			Vector3 updatedAngle = transform.localEulerAngles;

			// A curve value of 10 adds 5.5 degrees of pitch per call.
			updatedAngle += new Vector3 (_animator.GetFloat (AnimatorHashes._rotationalCurve), 0, 0) * _jumpTileSmoothingValue;

			transform.localEulerAngles = updatedAngle;
		}
	}
	#endregion


}

/*
 * Pins the character's hands and feet to target transforms through animator IK and copies a body
 * transform. It starts the glide when the character leaves Jump-Bounds.
 */
using UnityEngine;

public class PlayerIkPositioningControl : MonoBehaviour {

	#region PUBLIC_VARS

	public Transform _leftHand;

	public Transform _rightHand;

	public Transform _leftLeg;

	public Transform _rightLeg;

	public Transform _body;
	#endregion

	#region PRIVATE_VARS

	private Animator _animator;

	public float _standardWeight;
	#endregion

	#region UNITY_CALLS

	void Awake()
	{
		_animator = GetComponent<Animator> ();
	}

	void OnAnimatorIK(int _layerIndex)
	{
		// With _standardWeight at 0 the IK targets have no effect; leaving Jump-Bounds sets it to
		// 1, so the limbs lock to their targets.
		_animator.SetIKPositionWeight (AvatarIKGoal.LeftHand,_standardWeight);

		_animator.SetIKPositionWeight (AvatarIKGoal.RightHand,_standardWeight);

		_animator.SetIKPositionWeight (AvatarIKGoal.LeftFoot,_standardWeight);

		_animator.SetIKPositionWeight (AvatarIKGoal.RightFoot, _standardWeight);

		_animator.SetIKPosition (AvatarIKGoal.LeftHand, _leftHand.transform.position);

		_animator.SetIKPosition (AvatarIKGoal.RightHand, _rightHand.transform.position);

		_animator.SetIKPosition (AvatarIKGoal.LeftFoot, _leftLeg.transform.position);

		_animator.SetIKPosition (AvatarIKGoal.RightFoot, _rightLeg.transform.position);

		_animator.bodyPosition = _body.position;

		_animator.bodyRotation = _body.rotation;


	}

	void OnTriggerExit(Collider _other)
	{
		if (_other.gameObject.name == "Jump-Bounds") {

			// Animate Jump Tilling

			_animator.SetTrigger(AnimatorHashes._glideParameter);

			// Saving Ik Positions while jumping

			_standardWeight = 1f;

			// After two seconds, setJump(true) is broadcast to this object and its children, which
			// is how a GlidderController there starts steering.
			Invoke ("sendBroadCast", 2f);


		}
	}
	#endregion

	#region PUBLIC_METHODS

	public void sendBroadCast()
	{
		gameObject.BroadcastMessage ("setJump", true);
	}
	#endregion
}

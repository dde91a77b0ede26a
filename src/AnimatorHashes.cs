/*
 * Hashes the animator parameter names once into ids that scripts and tests pass to an Animator's
 * float and trigger calls.
 */
using UnityEngine;

public static class AnimatorHashes {

	public static int __forwardMotionParameter = Animator.StringToHash ("ForwardMotion");

	public static int _rotationalCurve = Animator.StringToHash ("RotationalCurve");

	public static int _verticalInput = Animator.StringToHash ("VerticalInput");

	public static int _horizontalInput = Animator.StringToHash ("HorizontalInput");

	public static int _shoot = Animator.StringToHash ("Shoot");

	public static int _glideParameter = Animator.StringToHash ("Glide");
}

/*
 * Flies the player body first as a glider and then under a parachute. FixedUpdate always pushes
 * the rigidbody forward along _forwardTarget and down by _gravityRatio. Once setJump(true)
 * arrives, FixedUpdate also turns the body from input. parachutingPositioning switches both the
 * steering and the IK animator feed to parachute mode. Update writes the input into the IK
 * animator parameters each frame.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class GlidderController : MonoBehaviour {

	#region PUBLIC_VARS

	// references

	public Transform _forwardTarget;
	public Transform _realForward;

	private Rigidbody _rigidbody;

	public float _forwardForce;

	public float _rotationalForce;

	private Animator _ikAnimatorController;

	public float _smoothingFactor;

	public float _gravityRatio;

	/// <summary>
	/// Set by parachutingPositioning and read by other scripts through _parachuteStatus to judge a
	/// landing.
	/// </summary>
	private bool _parachute;

	/// <summary>
	/// Refers to the same Animator as _ikAnimatorController, so the parachute lerp in Update reads
	/// back the value it wrote the previous frame.
	/// </summary>
	private Animator _ik_animator;

	private Animation _parachuteComponent;

	private bool _animationPlayed;

	public float _parachutesmoothingFactor;

	public float _parachuteForceup;

	public float _parachuteForceDown;

	public AudioClip[] _clips;

	#endregion

	#region CAMERA_VARIABLES

	public float _minX;

	public float _maxX;

	public float _minY;

	public float _maxY;

	public float _xSpeed;

	public float _ySpeed;

	public float _rotationSmoothing;

	private float _x;

	private float _y;
	#endregion

	#region PRIVATE_VARS

	private bool _jumped;

	#endregion

	#region UNITY_CALLS

	void Start()
	{
		_rigidbody = GetComponent<Rigidbody> ();

		_ikAnimatorController = GameObject.Find ("Ik-Animations").GetComponent<Animator> ();

		_ik_animator = GameObject.Find ("Ik-Animations").GetComponent<Animator>();

		_parachuteComponent = GameObject.Find ("pasted__Man 1").transform.parent.GetChild (1).GetComponent<Animation> ();

		_x = this.transform.eulerAngles.x;

		_y = this.transform.eulerAngles.y;
	}

	void FixedUpdate()
	{
		if (_jumped) {
			motionController ();
		}

		// Runs before the jump too, so the body is pushed even while motionController is still
		// off.
		generalForces ();
	}

	void generalForces()
	{
		_rigidbody.AddForce (_forwardTarget.forward * _forwardForce, ForceMode.Force);

		_rigidbody.AddForce (Vector3.down * _gravityRatio, ForceMode.Force);
	}

	void Update()
	{
		if (!_parachute) {

			// Glide input is scaled by frame time and _smoothingFactor rather than blended, so the
			// parameter follows the stick with no lag.
			_ikAnimatorController.SetFloat (AnimatorHashes._verticalInput, CrossPlatformInputManager.GetAxis ("Vertical-Axis")*Time.smoothDeltaTime*_smoothingFactor);
			
			_ikAnimatorController.SetFloat (AnimatorHashes._horizontalInput,
				-CrossPlatformInputManager.GetAxis ("Horizontal-Axis")*Time.smoothDeltaTime*_smoothingFactor);


		} 
		
		// Parachuting
		else {
			// Under the parachute, each parameter eases toward the raw axis by a fraction of
			// Time.deltaTime * _parachutesmoothingFactor per frame.
			_ikAnimatorController.SetFloat (AnimatorHashes._verticalInput, Mathf.Lerp(
				_ik_animator.GetFloat(AnimatorHashes._verticalInput),CrossPlatformInputManager.GetAxis ("Vertical"), Time.deltaTime*_parachutesmoothingFactor));
			
			_ikAnimatorController.SetFloat (AnimatorHashes._horizontalInput,
				Mathf.Lerp(_ik_animator.GetFloat(AnimatorHashes._horizontalInput),-CrossPlatformInputManager.GetAxis ("Horizontal"), Time.deltaTime*_parachutesmoothingFactor));
		}
	
	}

	void motionController()
	{
		if (!_parachute) {

			// Forward Controler
			if (this.transform.localEulerAngles.z >= 0) {
				// localEulerAngles are reported in 0..360, so the z check always passes; x is read
				// signed, so pitch input stops once x passes 90 and a slight pitch up stays steerable.
				if(Mathf.DeltaAngle (0, this.transform.localEulerAngles.x)<=90)
				{
					this.gameObject.transform.Rotate (CrossPlatformInputManager.GetAxis ("Vertical-Axis") * Time.deltaTime * _smoothingFactor, 0, 0);
				}
			}
				

			// Rotational Roll
			this.gameObject.transform.Rotate (0f, -CrossPlatformInputManager.GetAxis ("Horizontal-Axis") * _rotationalForce * Time.deltaTime, 0f);
		} 

		// Parachute Controller
		else {

			if (!_animationPlayed) {

				// The first parachute step snaps pitch and yaw to 355 degrees and starts the
				// canopy animation; _animationPlayed limits this to one step.
				this.transform.localEulerAngles = new Vector3 (355,355, this.transform.localEulerAngles.z);

				_parachuteComponent.gameObject.SetActive (true);

				_parachuteComponent.CrossFade ("Parachute");

				_animationPlayed = true;
			}

			// Rotate object
			_x += CrossPlatformInputManager.GetAxis ("Horizontal-Axis") * _xSpeed * 0.02f;

			// The double minus means positive vertical input raises _y.
			_y -= -CrossPlatformInputManager.GetAxisRaw ("Vertical-Axis") * _ySpeed * 0.02f;

			_y = clampangle (_y, _minY, _maxY);

			// Setting the world rotation from _y and _x drops any roll left over from gliding.
			Quaternion rotation = Quaternion.Euler (_y,_x,0);

			this.transform.rotation =  rotation;
		}
	}

	public void localEulerAnglesCheck()
	{
	}
	#endregion

	#region PUBLIC_METHODS

	public void setJump(bool _jumped)
	{
		this._jumped = _jumped;
	}


	public void parachutingPositioning(bool _positioning)
	{
		_parachute = _positioning;

		_ik_animator.SetTrigger (AnimatorHashes._shoot);

		AudioSource _audio = gameObject.AddComponent<AudioSource> ();

		_audio.PlayOneShot (_clips [0]);
	}

	#endregion

	#region PROPERTIES

	public bool _parachuteStatus
	{
		get
		{
			return _parachute;
		}
	}

	#endregion

	#region PRIVATE_METHODS

	float clampangle(float _current, float _min, float _max)
	{

		// Wraps by one turn only, then clamps: with limits -30 to 60, 370 becomes 10 and stays 10,
		// while 100 becomes 60.
		if (_current > 360) {
			_current -= 360;
		}

		if (_current < -360) {
			_current += 360;
		}



		return Mathf.Clamp (_current, _min, _max);
	}

	#endregion

}

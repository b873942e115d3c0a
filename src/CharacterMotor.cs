/*
 * Moves a character with a CharacterController using stick input, gravity and jumps. Input is
 * turned into world directions taken from a spline path or, failing that, the main camera. The
 * input setters and Jump only store state; Update reads it each frame and applies gravity, the
 * grounding checks and a leash around a midpoint before calling Move. An override controller
 * wrapped around the Animator lets PlayMotion swap a clip into the Action slot. While that clip
 * plays, Update does nothing.
 */
using System;
using UnityEngine;
using SplinePath;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(Animator))]
public class CharacterMotor : MonoBehaviour 
{
	/// <summary>
	/// These are bit flags combined by EnableStatus and DisableStatus, and Full sets all three
	/// bits.
	/// </summary>
	[Flags]
	public enum ControllStatus
	{
		None = 0,
		CanWalk = 1,
		CanJump = 2,
		CanAttack = 4,
		Full = CanWalk | CanJump | CanAttack,
	}

	public float GroundedGravityScale = 5f;
	public Vector3 Gravity = new Vector3(0f,-10f, 0f);
	public Vector3 JumpStrength = new Vector3(0,1, 0);
	public float Speed = 10;
	public float MaxDistance = 10;
	public Path Path;
	public Transform Midpoint;

	private CharacterController _controller;
	private Animator _anim;
	private ControllStatus _currentControllStatus = ControllStatus.Full;
	private Vector3 _inputMovement = Vector3.zero;
	private AnimatorOverrideController _overrideController;
	private Vector3 _gravityForce;
	private Transform _lockOnTarget;
	private bool _lockOn;
	private bool _isJumping;
	private Vector3 _playerPosOnPath;
	private Vector3 _playerForwardPos;
	private bool _inAction;
	private bool _grounded;

	/// <summary>
	/// Wraps the Animator's controller in an override controller only once. SetMotion also calls
	/// it, so clip swaps work even before Start has run.
	/// </summary>
	private void BindAnimator()
	{
		if(_anim == null)
			_anim = GetComponent<Animator>();

		if (_overrideController == null)
		{
			_overrideController = new AnimatorOverrideController();
			_overrideController.runtimeAnimatorController = _anim.runtimeAnimatorController;
			_anim.runtimeAnimatorController = _overrideController;
		}
	}

	void Start()
	{
		_controller = GetComponent<CharacterController>();
		BindAnimator();
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(_playerPosOnPath, 0.1f);
		Gizmos.DrawLine(_playerPosOnPath, _playerForwardPos);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(_playerForwardPos, 0.1f);
	}

	void Update()
	{
		// While a custom motion plays, gravity, movement and Move are all skipped, so the
		// character holds still until EndCustomMotion clears the flag.
		if(_inAction) return;
		#region gravity
		// Gravity builds up as a velocity across frames and is reset by the grounding logic below.
		_gravityForce += Gravity * Time.deltaTime;
		#endregion
		#region movement
		Vector3 movedir = Vector3.zero;
		if((this._currentControllStatus & ControllStatus.CanWalk) == ControllStatus.CanWalk)
		{
			Vector3 forward, right;

			if(Path != null)
			{
				Vector3 levelAxes = new Vector3(1,0,1);
				// Both lookups ignore height. The path point nearest the player and the one
				// nearest a point one camera-right unit away give the path's local right, and
				// forward is its horizontal perpendicular.
				_playerPosOnPath = Path.ClosestPosition(transform.position, levelAxes);
				_playerForwardPos = Path.ClosestPosition(_playerPosOnPath + Camera.main.transform.right, levelAxes);
				right = Vector3.Normalize(Vector3.Scale(_playerForwardPos - _playerPosOnPath, levelAxes));
				forward = Vector3.Cross(right, Vector3.up);

				// if the track is locked it sets this vector3 to zero
				if(Math.Abs(right.magnitude) < 0.01f)
				{
					right = Camera.main.transform.right;
					forward = Camera.main.transform.forward;
					forward.Scale(new Vector3(1,0,1));
					forward.Normalize();
				}
			} else
			{
				right = Camera.main.transform.right;
				forward = Camera.main.transform.forward;
				forward.Scale(new Vector3(1,0,1));
				forward.Normalize();
			}

			// Input x drives right and input y drives forward, and Speed makes the result units
			// per second.
			movedir =  (_inputMovement.x * right + _inputMovement.y * forward) * Speed;
			
			if(_lockOn)
			{
				Vector3 targetposition = _lockOnTarget.position;
				targetposition.y = transform.position.y;
				transform.LookAt(targetposition);
				// In lock-on the character faces the target at its own height, and the animator
				// gets separate forward and sideways speed magnitudes.
				_anim.SetFloat("Speed", Vector3.Project(movedir, transform.forward).magnitude);
				_anim.SetFloat("StrafeSpeed", Vector3.Project(movedir, transform.right).magnitude);
			}
			else
			{
				transform.LookAt(transform.position + movedir);
				_anim.SetFloat("Speed", movedir.magnitude);
			}
		}
		#endregion

		#region grounded
		if(_grounded)
		{
			// If the character was grounded last frame, the stored force is cut to one frame of
			// gravity before the new checks run.
			_gravityForce = Gravity * Time.deltaTime;
		}

		_grounded = false;

		if(_controller.isGrounded)
			_grounded = true;
		else
		{
			// When the controller reports not grounded, a short downward sphere cast still counts
			// ground within 0.2 units, but never while a jump is in progress.
			RaycastHit hit;
			if(Physics.SphereCast(transform.position + Vector3.up * _controller.radius * 0.75f, _controller.radius * 0.75f, Vector3.down, out hit) &&
			   hit.distance < 0.2 && !_isJumping)
			{
				_grounded = true;
			}
		}

		if(_grounded) 
		{
			// Upward velocity while grounded means a jump has just started, so the character stays
			// ungrounded. Otherwise landing clears the jump and resets the stored force to
			// Gravity.
			if(_gravityForce.y <= 0)
			{
				_anim.SetBool("Jump", false);
				_gravityForce = Gravity;
				_isJumping = false;
			}
			else
			{
				_grounded = false;
			}
		}
		#endregion

		#region Restrict Player To Screen Midpoint
		// Restricts the player from moving horizontally off the screen
		if(Midpoint != null)
		{
			float playerDistance = Vector3.Distance(this.transform.position + (movedir * Time.deltaTime), Midpoint.position);
			// Movement along the midpoint-to-player line is removed only when the next step would
			// end past MaxDistance and farther away than now. Sideways movement and moves back
			// toward the midpoint still pass. Example: with MaxDistance 10, standing at distance
			// 10 and moving straight away, movedir becomes zero.
			if( playerDistance > MaxDistance && playerDistance  > Vector3.Distance(this.transform.position, Midpoint.position))
			{
				movedir -= Vector3.Project(movedir, this.transform.position - Midpoint.position);
			}
		}
		#endregion

		if((_controller.Move((movedir + _gravityForce) * Time.deltaTime) & CollisionFlags.Above) != 0)
		{
			// A hit against a ceiling cancels upward velocity so the jump stops rising.
			_gravityForce.y = Mathf.Min(0, _gravityForce.y);
		}
	}

	public void SetMotion(AnimationClip clip)
	{
		BindAnimator();
		_overrideController["Action"] = clip;
		// Rebind reinitializes the Animator after the Action clip has been replaced.
		_anim.Rebind();
	}

	public void PlayMotion(AnimationClip clip)
	{
		// A call made while a motion is playing is ignored, not queued.
		if(_inAction) return;

		_inAction = true;
		SetMotion(clip);
		// EndCustomMotion is scheduled after the clip's length in seconds.
		Invoke("EndCustomMotion", _overrideController["Action"].length);
		_anim.SetTrigger("Action");
	}

	void EndCustomMotion()
	{
		_inAction = false;
		Debug.Log("Animation done");
	}

	public void EnableStatus(ControllStatus status)
	{
		_currentControllStatus |= status;
	}

	public void DisableStatus(ControllStatus status)
	{
		_currentControllStatus &= ~status;
	}

	public void Jump()
	{
		// Jumping needs both CanJump and ground. JumpStrength becomes the starting velocity, which
		// Gravity then reduces each frame.
		if((_currentControllStatus & ControllStatus.CanJump) == ControllStatus.CanJump && _grounded)
		{
			_anim.SetBool("Jump", true);
			_gravityForce = JumpStrength;
			_isJumping = true;
			_grounded = false;
		}
	}

	public void MoveXValue(float value)
	{
		// Input values are kept until they are replaced and are read in Update.
		_inputMovement.x = value;
	}

	public void MoveYValue(float value)
	{
		_inputMovement.y = value;
	}

	public void SetLockOn(Transform target)
	{
		// A null target turns lock-on off.
		if(target == null)
		{
			DisableLockOn();
			return;
		}

		_lockOnTarget = target;
		_lockOn = true;
		_anim.SetBool("Strafing", true);
	}

	public void DisableLockOn()
	{
		_lockOn = false;
		_anim.SetBool("Strafing", false);
	}

}

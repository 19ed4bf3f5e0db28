/*
 * Moves a CharacterController-driven player once per physics step, or once per frame when
 * useFixedUpdate is false. UpdateFunction steers the stored velocity toward the input in
 * ApplyInputVelocityChange, adds gravity and jumps in ApplyGravityAndJumping, then calls
 * controller.Move. Collision callbacks raised during that Move reach OnControllerColliderHit,
 * which reacts to tagged hazards and records groundNormal. UpdateFunction reads that normal
 * afterwards to switch grounded and rebuilds velocity from the distance actually travelled. A
 * freeze countdown takes control away and drives the shared SnowTrapIndicator, and all movement
 * stops while the level manager is not playing or a kill happened this frame.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("Character/Character Motor")]
public class CharacterMotor : MonoBehaviour
{
	public bool canControl = true;

	public bool useFixedUpdate = true;

	public AudioClip[] jumpSounds;

	public AudioClip[] footstepSounds;

	[NonSerialized]
	public static FreezingScript SnowTrapIndicator;

	/// <summary>
	/// Index into footstepSounds chosen by the tag of the last ground hit: 1 for stone and 0 for
	/// anything else, so footstepSounds needs at least two clips.
	/// </summary>
	private int footstepType;

	private float footstepTimer;

	public Transform mainCamera;

	public ParticleEmitter GunResidue;

	/// <summary>
	/// Seconds of freeze left; any value at or below zero means not frozen, and -1 is the idle
	/// value.
	/// </summary>
	private float freezeTime = -1f;

	[NonSerialized]
	public Vector3 inputMoveDirection = Vector3.zero;

	[NonSerialized]
	public bool inputJump;

	public CharacterMotorMovement movement = new CharacterMotorMovement();

	public CharacterMotorJumping jumping = new CharacterMotorJumping();

	public CharacterMotorSliding sliding = new CharacterMotorSliding();

	[NonSerialized]
	public bool grounded = true;

	[NonSerialized]
	public Vector3 groundNormal = Vector3.zero;

	private Vector3 lastGroundNormal = Vector3.zero;

	private Transform tr;

	private CharacterController controller;

	public virtual void Awake()
	{
		this.controller = GetComponent(typeof(CharacterController)) as CharacterController;
		this.tr = transform;
		CharacterMotor.SnowTrapIndicator = (GameObject.Find("SnowTrapIndicator").GetComponent("FreezingScript") as FreezingScript);
	}

	public virtual bool isFrozen()
	{
		return this.freezeTime > 0f;
	}

	public virtual void freeze(float t)
	{
		this.freezeTime = t;
		this.SetControllable(false);
		CharacterMotor.SnowTrapIndicator.freeze(t);
	}

	public virtual void unfreeze()
	{
		this.freezeTime = -1f;
		this.SetControllable(true);
		CharacterMotor.SnowTrapIndicator.unfreeze();
	}

	private void UpdateFunction()
	{
		// Returning before velocity is touched keeps a dead or paused player from moving at all.
		if (LevelManagerScript.gameState != GameState.gsPlaying || LevelManagerScript.killedThisFrame)
		{
			return;
		}
		if (this.freezeTime > 0f)
		{
			this.freezeTime -= Time.deltaTime;
			// Crossing zero restores control and plays the unfreeze sound once, because unfreeze
			// sets freezeTime back to -1.
			if (this.freezeTime <= 0f)
			{
				this.unfreeze();
				GameManagerScript.playUnfreezeSound();
			}
		}
		Vector3 velocity = this.movement.velocity;
		velocity = ApplyInputVelocityChange(velocity);
		velocity = ApplyGravityAndJumping(velocity);
		Vector3 lastPosition = this.tr.position;
		Vector3 currentMovementOffset = velocity * Time.deltaTime;
		// Footsteps sound only while grounded and faster than 5 units per second, at most one
		// every 0.25 seconds; the pitch is 1 plus a whole number from 0 to 99 over 100, so between
		// 1.0 and 1.99.
		if (this.grounded && velocity.magnitude > 5f)
		{
			this.footstepTimer += Time.deltaTime;
			if (footstepTimer > 0.25f)
			{
				this.footstepTimer = 0f;
				this.audio.clip = this.footstepSounds[this.footstepType];
				this.audio.pitch = 1f + UnityEngine.Random.Range(0, 100) / 100f;
				if (!GameManagerScript.classAudio.mute)
				{
					this.audio.Play();
				}
			}
		}
		// A grounded player is pushed down by stepOffset or by the horizontal step, whichever is
		// larger, so walking down slopes keeps contact; e.g. a horizontal step of 0.5 with
		// stepOffset 0.3 adds 0.5 downward.
		float pushDownOffset = Mathf.Max(this.controller.stepOffset, new Vector3(currentMovementOffset.x, 0f, currentMovementOffset.z).magnitude);
		if (this.grounded)
		{
			currentMovementOffset -= pushDownOffset * Vector3.up;
		}
		this.groundNormal = Vector3.zero;
		this.movement.collisionFlags = this.controller.Move(currentMovementOffset);
		// Move can trigger hazard hits that kill or restart the player, so the state is checked
		// again before its result is used.
		if (LevelManagerScript.gameState != GameState.gsPlaying || LevelManagerScript.killedThisFrame)
		{
			return;
		}
		this.movement.lastHitPoint = this.movement.hitPoint;
		this.lastGroundNormal = this.groundNormal;
		Vector3 oldHVelocity = new Vector3(velocity.x, 0f, velocity.z);
		// Velocity is rebuilt from the real displacement so walls and slopes that stopped the
		// controller also reduce the stored velocity.
		this.movement.velocity = (this.tr.position - lastPosition) / Time.deltaTime;
		Vector3 newHVelocity = new Vector3(this.movement.velocity.x, 0f, this.movement.velocity.z);
		// Horizontal speed keeps the intended magnitude but takes the direction actually
		// travelled; with no intended horizontal motion, any sideways drift is dropped.
		if (oldHVelocity == Vector3.zero)
		{
			this.movement.velocity = new Vector3(0f, this.movement.velocity.y, 0f);
		}
		else
		{
			this.movement.velocity = oldHVelocity.magnitude * newHVelocity.normalized + this.movement.velocity.y * Vector3.up;
		}
		// Vertical speed is held to the intended value: upward speed may not exceed it, and
		// falling more than 0.001 faster than intended is reset to it, so the downward snap does
		// not leak into velocity.
		if (movement.velocity.y > 0f)
		{
			if (movement.velocity.y > velocity.y)
			{
				this.movement.velocity.y = velocity.y;
			}
		}
		if (movement.velocity.y < velocity.y - 0.001f)
		{
			if (movement.velocity.y < 0f)
			{
				this.movement.velocity.y = velocity.y;
			}
		}
		// Losing ground undoes the snap distance added before Move and sends OnFall to other
		// scripts on the object.
		if (this.grounded && !IsGroundedTest())
		{
			this.grounded = false;
			this.SendMessage("OnFall", SendMessageOptions.DontRequireReceiver);
			if (pushDownOffset > 0f)
			{
				this.tr.position = this.tr.position + pushDownOffset * Vector3.up;
			}
		}
		else if (!this.grounded && IsGroundedTest())
		{
			// Landing plays a footstep, clears the jumping flag and sends OnLand.
			this.audio.clip = this.footstepSounds[this.footstepType];
			this.audio.pitch = 1f + UnityEngine.Random.Range(0, 100) / 100f;
			if (!GameManagerScript.classAudio.mute)
			{
				this.audio.Play();
			}
			this.grounded = true;
			this.jumping.jumping = false;
			this.SendMessage("OnLand", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Only one of FixedUpdate or Update runs the step, chosen by useFixedUpdate.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (useFixedUpdate)
		{
			UpdateFunction();
		}
	}

	public virtual void Update()
	{
		if (!useFixedUpdate)
		{
			UpdateFunction();
		}
	}

	/// <summary>
	/// Moves velocity toward a desired one by at most the ground or air acceleration times
	/// deltaTime; e.g. an acceleration of 30 at deltaTime 0.02 limits the change to 0.6 per step.
	/// </summary>
	private Vector3 ApplyInputVelocityChange(Vector3 velocity)
	{
		if (!canControl)
		{
			this.inputMoveDirection = Vector3.zero;
		}
		Vector3 desiredVelocity;
		Vector3 projectedMoveDir;
		// On ground steeper than slopeLimit the desired velocity points downhill along the
		// normal's horizontal part, with input along it weighted by speedControl and across it by
		// sidewaysControl, all scaled by slidingSpeed.
		if (grounded && TooSteep())
		{
			desiredVelocity = new Vector3(this.groundNormal.x, 0f, this.groundNormal.z).normalized;
			projectedMoveDir = Vector3.Project(this.inputMoveDirection, desiredVelocity);
			desiredVelocity = desiredVelocity + projectedMoveDir * this.sliding.speedControl + (this.inputMoveDirection - projectedMoveDir) * this.sliding.sidewaysControl;
			desiredVelocity *= this.sliding.slidingSpeed;
		}
		else
		{
			desiredVelocity = GetDesiredHorizontalVelocity();
		}
		if (this.grounded)
		{
			// Tilts the desired grounded velocity to lie in the ground plane.
			desiredVelocity = AdjustGroundVelocityToNormal(desiredVelocity, this.groundNormal);
		}
		else
		{
			// In the air only horizontal velocity is steered here; vertical speed comes from
			// ApplyGravityAndJumping, which reads movement.velocity.y instead.
			velocity.y = 0f;
		}
		float maxVelocityChange = GetMaxAcceleration(this.grounded) * Time.deltaTime;
		Vector3 velocityChangeVector = desiredVelocity - velocity;
		if (velocityChangeVector.sqrMagnitude > maxVelocityChange * maxVelocityChange)
		{
			velocityChangeVector = velocityChangeVector.normalized * maxVelocityChange;
		}
		// With control gone the zeroed input still brakes a grounded player to a stop, while an
		// airborne one keeps its velocity unchanged.
		if (this.grounded || canControl)
		{
			velocity += velocityChangeVector;
		}
		if (this.grounded)
		{
			// Grounded velocity is never allowed to point upward.
			velocity.y = Mathf.Min(velocity.y, 0f);
		}
		return velocity;
	}

	private Vector3 ApplyGravityAndJumping(Vector3 velocity)
	{
		// Grounded, downward speed restarts from at most zero every step; airborne, it continues
		// from the stored vertical velocity and is capped at maxFallSpeed.
		if (grounded)
		{
			velocity.y = Mathf.Min(0f, velocity.y) - movement.gravity * Time.deltaTime;
		}
		else
		{
			velocity.y = movement.velocity.y - movement.gravity * Time.deltaTime;
			velocity.y = Mathf.Max(velocity.y, -movement.maxFallSpeed);
		}
		// A jump needs ground that is not too steep, jumping enabled, control and jump input; the
		// launch speed sqrt(2 × gravity × height) reaches baseHeight, e.g. gravity 20 and height 1
		// give about 6.32.
		if (grounded && jumping.enabled && canControl && inputJump && !TooSteep())
		{
			this.audio.clip = this.jumpSounds[(int)Mathf.Floor(UnityEngine.Random.Range(0, this.jumpSounds.Length))];
			if (!GameManagerScript.classAudio.mute)
			{
				this.audio.Play();
			}
			this.grounded = false;
			this.jumping.jumping = true;
			velocity.y = 0f;
			velocity += Vector3.up * CalculateJumpVerticalSpeed(jumping.baseHeight);
			this.SendMessage("OnJump", SendMessageOptions.DontRequireReceiver);
		}
		return velocity;
	}

	/// <summary>
	/// Runs inside controller.Move: blue floor and a forest dude register a step, acid restarts the level when it
	/// swallows the player, bullets and spikes restart it, and the skirty tag only suggests a
	/// restart.
	/// </summary>
	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (LevelManagerScript.gameState != GameState.gsPlaying || LevelManagerScript.killedThisFrame)
		{
			return;
		}
		if (hit.collider.tag == "bluefloor")
		{
			BlueFloorScript blueFloorScript = (BlueFloorScript)hit.collider.transform.GetComponent("BlueFloorScript");
			blueFloorScript.step(hit.point);
		}
		else if (hit.collider.transform.GetComponent("ForestDudeScript") != null)
		{
			ForestDudeScript forestDudeScript = (ForestDudeScript)hit.collider.transform.GetComponent("ForestDudeScript");
			forestDudeScript.step(hit.point);
		}
		else if (hit.collider.tag == "acid")
		{
			RedAcidScript redAcidScript = (RedAcidScript)hit.collider.transform.GetComponent("RedAcidScript");
			if (redAcidScript.swallow(hit.point))
			{
				LevelManagerScript.restartAfterFailure(CauseOfDeath.codAcid);
			}
		}
		else if (hit.collider.tag == "bullet")
		{
			LevelManagerScript.hitMarkerAt(hit.point);
			if (LevelManagerScript.attemptRefund(hit.collider.gameObject))
			{
				GameManagerScript.awardAchievement("ACH_HARAKIRI");
			}
			LevelManagerScript.restartAfterFailure(CauseOfDeath.codBullet);
		}
		else if (hit.collider.tag == "skirty")
		{
			LevelManagerScript.suggestRestart();
		}
		else if (hit.collider.tag == "spikey")
		{
			LevelManagerScript.restartAfterFailure(CauseOfDeath.codSpikes);
		}
		// A hit becomes the ground normal only if it faces up, is flatter than any found so far in
		// this Move, and came from downward motion; a hit within about 0.03 of the previous one
		// reuses the previous normal.
		if (hit.normal.y > 0f)
		{
			if (hit.normal.y > this.groundNormal.y)
			{
				if (hit.moveDirection.y < 0f)
				{
					if ((hit.point - movement.lastHitPoint).sqrMagnitude > 0.001f || this.lastGroundNormal == Vector3.zero)
					{
						this.groundNormal = hit.normal;
					}
					else
					{
						this.groundNormal = this.lastGroundNormal;
					}
					this.movement.hitPoint = hit.point;
					if (hit.collider.tag == "ground")
					{
						this.footstepType = 0;
					}
					else if (hit.collider.tag == "stone")
					{
						this.footstepType = 1;
					}
					else
					{
						this.footstepType = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Input is taken into local space for MaxSpeedInDirection; on ground the speed is scaled by
	/// slopeSpeedMultiplier at the slope angle of the current velocity in degrees.
	/// </summary>
	private Vector3 GetDesiredHorizontalVelocity()
	{
		Vector3 desiredLocalDirection = tr.InverseTransformDirection(this.inputMoveDirection);
		float maxSpeed = MaxSpeedInDirection(desiredLocalDirection);
		if (this.grounded)
		{
			float movementSlopeAngle = Mathf.Asin(this.movement.velocity.normalized.y) * Mathf.Rad2Deg;
			maxSpeed *= movement.slopeSpeedMultiplier.Evaluate(movementSlopeAngle);
		}
		return this.tr.TransformDirection(desiredLocalDirection * maxSpeed);
	}

	/// <summary>
	/// Crossing up with the velocity gives a horizontal perpendicular, and crossing that with the
	/// normal gives the direction along the ground, rescaled to the original speed; a zero velocity
	/// yields zero.
	/// </summary>
	private Vector3 AdjustGroundVelocityToNormal(Vector3 hVelocity, Vector3 groundNormal)
	{
		Vector3 sideways = Vector3.Cross(Vector3.up, hVelocity);
		return Vector3.Cross(sideways, groundNormal).normalized * hVelocity.magnitude;
	}

	private bool IsGroundedTest()
	{
		return this.groundNormal.y > 0.01f;
	}

	public virtual float GetMaxAcceleration(bool grounded)
	{
		if (!grounded)
		{
			return movement.maxAirAcceleration;
		}
		return movement.maxGroundAcceleration;
	}

	public virtual float CalculateJumpVerticalSpeed(float targetJumpHeight)
	{
		return Mathf.Sqrt(2f * targetJumpHeight * movement.gravity);
	}

	public virtual bool IsJumping()
	{
		return jumping.jumping;
	}

	public virtual bool IsSliding()
	{
		return this.grounded && sliding.enabled && TooSteep();
	}

	public virtual bool IsTouchingCeiling()
	{
		return (movement.collisionFlags & CollisionFlags.Above) != 0;
	}

	public virtual bool IsGrounded()
	{
		return grounded;
	}

	/// <summary>
	/// Compares the normal's y with the cosine of slopeLimit converted to radians; a zero normal
	/// therefore counts as too steep.
	/// </summary>
	public virtual bool TooSteep()
	{
		return this.groundNormal.y <= Mathf.Cos(this.controller.slopeLimit * Mathf.Deg2Rad);
	}

	public virtual Vector3 GetDirection()
	{
		return inputMoveDirection;
	}

	public virtual void SetControllable(bool controllable)
	{
		this.canControl = controllable;
	}

	/// <summary>
	/// Any nonzero direction gets maxForwardSpeed; the caller multiplies by the input vector, so
	/// its length still scales the speed.
	/// </summary>
	public virtual float MaxSpeedInDirection(Vector3 desiredMovementDirection)
	{
		if (desiredMovementDirection == Vector3.zero)
		{
			return 0f;
		}
		return movement.maxForwardSpeed;
	}

	/// <summary>
	/// Clears grounded so the next step treats the player as airborne.
	/// </summary>
	public virtual void SetVelocity(Vector3 velocity)
	{
		this.grounded = false;
		this.movement.velocity = velocity;
	}

	public virtual Vector3 GetVelocity()
	{
		return movement.velocity;
	}

	/// <summary>
	/// Drops the controller up to 10 units onto whatever is below, then lifts it by 0.01 so it does
	/// not rest inside the ground.
	/// </summary>
	public virtual void FixToGround()
	{
		jumping.jumping = false;
		SetVelocity(Vector3.zero);
		grounded = true;
		controller.Move(-10 * Vector3.up);
		tr.position = tr.position + Vector3.up * 0.01f;
	}
}

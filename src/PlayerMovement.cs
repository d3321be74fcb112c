/*
 * Turns one frame of stick and button input into the player's rigidbody velocity, running a jump
 * state machine for launching, floating, falling and fast-falling. It reads Player for freeze,
 * movement limits and permissions, picks which attack component to add from the snapped stick
 * angle, and writes movement flags to PlayerAnimator. Ground and wall contact come from the
 * inherited air-check methods. Other scripts push the body through the MovePlayerFrom methods, and
 * the attack, parry and dash ones also force Falling.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerMovement : ObjectMovement {
	
	/// <summary>
	/// Launching means a jump was started but the player has not left the ground yet; it becomes
	/// Jumping once airborne.
	/// </summary>
	enum JumpState { NotJumping, Launching, Jumping, Floating, Falling, FastFalling };
	private JumpState jumpState;
	
	/// <summary>
	/// The rays sit at both collider edges and at a point 1.5 sprite widths behind the facing
	/// direction, all shifted by one frame of horizontal travel.
	/// </summary>
	override protected float[] AirCheckRaycastXPositions () {
		Player player = GetComponent<Player>();
		float fudge = rigidbody.velocity.x * 0.016f; // based on the assumption that we'll be doing 60 FPS
		float[] result = {
			collider.bounds.min.x + fudge,
			collider.bounds.max.x + fudge,
			renderer.bounds.center.x + -player.FacingVector().x * renderer.bounds.size.x * 1.5f + fudge
		};
		return result;
	}

	void Awake () {
		jumpState = JumpState.NotJumping;
	}

	/// <summary>
	/// Attack knockback adds to the current velocity, while parry and dash replace it.
	/// </summary>
	public void MovePlayerFromAttack (Vector3 knockback) {
		rigidbody.velocity += knockback;
		jumpState = JumpState.Falling;
	}

	public void MovePlayerFromParry (Vector3 velocity) {
		rigidbody.velocity = velocity;
		jumpState = JumpState.Falling;
	}
	
	public void MovePlayerFromDash (Vector3 velocity) {
		rigidbody.velocity = velocity;
		jumpState = JumpState.Falling;
	}
	
	/// <summary>
	/// Keeps 10% of the current velocity.
	/// </summary>
	public void SlowPlayerFromDash () {
		rigidbody.velocity *= 0.1f;
	}
	
	public void MovePlayerFromWind (Vector3 velocity) {
		rigidbody.velocity += velocity;
	}

	public void MovePlayerWithInput (
			float x,
			float y,
			bool flickDown,
			bool startJump,
			bool persistentJump,
			bool stopJump,
			bool doAttack) {

		Player player = GetComponent<Player>();
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
		
		// frozen does our job for us
		if (player.Frozen) {
			rigidbody.velocity = Vector3.zero;
			return;
		}

		Vector3 position = new Vector3(x, y, 0.0f);
		Vector3 normalized = position.normalized;
		// Vector3.Angle gives 0 to 180, so stick input below horizontal is mirrored into 180 to
		// 360 and then snapped to 45-degree steps. E.g. (0.5, -0.4) gives about 38.7, then 321.3,
		// which snaps to 315; a snapped 360 wraps to 0.
		float rawAngle = Vector3.Angle (Vector3.right, normalized);
		float adjustedAngle = rawAngle;
		if (y < 0.0f && adjustedAngle > 0.0f) {
			adjustedAngle = 360.0f - adjustedAngle;
		}
		int roundedAngle = Mathf.RoundToInt(adjustedAngle / 45.0f) * 45;
		if (roundedAngle == 360) {
			roundedAngle = 0;
		}
		player.facingAngle = roundedAngle;

		// Zero x keeps the previous facing.
		if (x < 0) {
			player.facing = Player.FacingState.FacingLeft;
		} else if (x > 0) {
			player.facing = Player.FacingState.FacingRight;
		}

		float velocityX = rigidbody.velocity.x;
		float velocityY = rigidbody.velocity.y;
		bool isInTheAir = IsInTheAir();

		float movementAllowed = player.MovementAllowed();
		
		// Friction applies unless an input branch below clears this.
		bool doSlowdown = !player.dashing;
		
		if (CanMove ()) {
			if (x < 0) {
				// Reversing uses the deceleration constant. Pushing forward accelerates only below
				// a speed scaled by stick tilt and movement allowance, so half tilt stops adding
				// at half the maximum. When the player is already faster, neither branch runs and
				// friction eases the speed back.
				if (velocityX > 0) {
					float acceleration = Constants.MOVEMENT_X_DECELERATION;
					if (isInTheAir) {
						acceleration = Constants.MOVEMENT_X_DECELERATION_IN_AIR;
					}
					velocityX += x * acceleration * Time.deltaTime * movementAllowed;
					doSlowdown = false;
				} else if (velocityX > (-Constants.MOVEMENT_MAX_SPEED_X * Mathf.Abs(x) * movementAllowed)) {
					float accelerationCap = Constants.MOVEMENT_X_ACCELERATION;
					if (isInTheAir) {
						accelerationCap = Constants.MOVEMENT_X_ACCELERATION_IN_AIR;
					}
					velocityX = Mathf.Max(velocityX + (x * accelerationCap * Time.deltaTime * movementAllowed), -Constants.MOVEMENT_MAX_SPEED_X);
					doSlowdown = false;
				}
			} else if (x > 0) {
				if (velocityX < 0) {
					float acceleration = Constants.MOVEMENT_X_DECELERATION;
					if (isInTheAir) {
						acceleration = Constants.MOVEMENT_X_DECELERATION_IN_AIR;
					}
					velocityX += x * acceleration * Time.deltaTime * movementAllowed;
					doSlowdown = false;
				} else if (velocityX < (Constants.MOVEMENT_MAX_SPEED_X * Mathf.Abs (x) * movementAllowed)) {
					float accelerationCap = Constants.MOVEMENT_X_ACCELERATION;
					if (isInTheAir) {
						accelerationCap = Constants.MOVEMENT_X_ACCELERATION_IN_AIR;
					}
					velocityX = Mathf.Min (velocityX + (x * accelerationCap * Time.deltaTime * movementAllowed), Constants.MOVEMENT_MAX_SPEED_X);
					doSlowdown = false;
			    }
			}
		}
		
		if (doSlowdown) {
			// slow us down
			float deceleration = Constants.MOVEMENT_FRICTION;
			if (isInTheAir) {
				deceleration = Constants.MOVEMENT_FRICTION_IN_AIR;
			}
			// The friction step is capped at the current speed, so it stops at zero instead of
			// reversing; e.g. speed 0.3 with a step of 0.5 ends at 0.
			velocityX += Mathf.Min(Mathf.Abs (velocityX), deceleration * Time.deltaTime) * (velocityX > 0 ? -1 : 1);
		}

		// Leaving the ground without a jump starts Falling, and a launch becomes Jumping once
		// airborne. Incapacitation cuts a rise short, a slowing rise turns into Floating, and
		// landing resets to NotJumping.
		if (jumpState == JumpState.NotJumping) {
			if (isInTheAir) {
				jumpState = JumpState.Falling;
			}
		} if (jumpState == JumpState.Launching) {
			if (isInTheAir) {
				jumpState = JumpState.Jumping;
			}
		}
		
		if (
				jumpState == JumpState.Jumping ||
				jumpState == JumpState.Floating) {
			if (player.IsIncapacitated()) {
				jumpState = JumpState.Falling;
			}
		}
		
		if (jumpState == JumpState.Jumping && velocityY <= Constants.MOVEMENT_Y_FLOAT_VELOCITY) {
			jumpState = JumpState.Floating;
		}
		
		if (!isInTheAir && velocityY <= 0.0f) {
			jumpState = JumpState.NotJumping;
		}
		
		// These checks run in sequence, so if more than one passes, later ones overwrite earlier
		// values; a ground jump replaces only the vertical speed.
		if (startJump && CanWallJumpFromLeft()) {
			velocityY = Constants.MOVEMENT_Y_START_JUMP_VELOCITY * movementAllowed;
			velocityX = Constants.MOVEMENT_X_START_WALLJUMP_VELOCITY * movementAllowed;
			jumpState = JumpState.Launching;
			player.facing = Player.FacingState.FacingRight;
		}
		if (startJump && CanWallJumpFromRight()) {
			velocityY = Constants.MOVEMENT_Y_START_JUMP_VELOCITY * movementAllowed;
			velocityX = -Constants.MOVEMENT_X_START_WALLJUMP_VELOCITY * movementAllowed;
			jumpState = JumpState.Launching;
			player.facing = Player.FacingState.FacingLeft;
		}
		if (startJump && CanJump()) {
			velocityY = Constants.MOVEMENT_Y_START_JUMP_VELOCITY * movementAllowed;
			jumpState = JumpState.Launching;
		}
		// Holding jump while descending goes back to Floating, but not during an action.
		if (persistentJump && CanResumeFloat()) {
			jumpState = JumpState.Floating;
		}
		if (stopJump && CanStopJump()) {
			velocityY = Constants.MOVEMENT_Y_END_JUMP_VELOCITY * movementAllowed;
			jumpState = JumpState.Falling;
		}

		// Floating holds a constant vertical speed and skips gravity below.
		if (jumpState == JumpState.Floating) {
			velocityY = Constants.MOVEMENT_Y_FLOAT_VELOCITY * movementAllowed;
		}
		
		bool willDisregardCollision = false;
		// Dropping through turns off collision between this collider and the platform underneath,
		// then pushes the player downward.
		if (flickDown && CanJumpDown()) {
			Collider platformHitBounce = PlatformCurrentlyOn();
			Physics.IgnoreCollision(collider, platformHitBounce, true);
			jumpState = JumpState.Falling;
			velocityY = -Constants.MOVEMENT_JUMP_DOWN_VELOCITY;
			willDisregardCollision = true;
		}
		
		if (jumpState != JumpState.Floating && !player.dashing) {
			// gravity
			velocityY -= Constants.MOVEMENT_GRAVITY * Time.deltaTime;
		}

		// Uses the unsnapped angle, so the stick must point within 30 degrees of straight down.
		// Fast fall only raises downward speed, never slows a faster fall, and is skipped on a
		// drop-through frame.
		bool fastFallDirectionValid =
			adjustedAngle >= 240 &&
			adjustedAngle <= 300;
		if (CanFallFast()) {
			if (fastFallDirectionValid && !willDisregardCollision) {
				if (velocityY >= -Constants.MOVEMENT_FAST_FALL_VELOCITY) {
					velocityY = -Constants.MOVEMENT_FAST_FALL_VELOCITY;
					jumpState = JumpState.FastFalling;			
				}
			}
		}

		// A fall past terminal speed gets upward drag while airborne; upward speed above terminal
		// is damped the same way below.
		if (jumpState == JumpState.Falling && velocityY < -Constants.MOVEMENT_TERMINAL_VELOCITY) {
			// moar floaty
			if (isInTheAir) {
				velocityY += Constants.MOVEMENT_FRICTION_Y_IN_AIR * Time.deltaTime;
			}
		}
		
		if (velocityY > Constants.MOVEMENT_TERMINAL_VELOCITY) {
			// don't go too fast
			velocityY -= Constants.MOVEMENT_FRICTION_Y_IN_AIR * Time.deltaTime;
		}
		
		// A neutral stick gives a burst and snapped 0 or 180 gives a dash, each with ground and
		// air variants. Angles 45 to 135 give an uppercut, and 225 to 315 give a spike.
		if (doAttack && player.CanAttack()) {
			player.attackAudio.Play();
			
			// is it a burst?
			if (x == 0.0f && y == 0.0f) {
				if (!isInTheAir) {
					// no, a grounded burst
					BurstPlayerAction burst = gameObject.AddComponent<BurstPlayerAction>();
					player.StartAction (burst);
				} else {
					// no, an air burst
					AirBurstPlayerAction burst = gameObject.AddComponent<AirBurstPlayerAction>();
					player.StartAction (burst);
				}
			}
	
			// is it a dash?
			else if (roundedAngle == 0 || roundedAngle == 180) {
				if (!isInTheAir) {
					// no, a grounded dash
					DashPlayerAction dash = gameObject.AddComponent<DashPlayerAction>();
					player.StartAction (dash);
				} else {
					// no, an air dash
					AirDashPlayerAction dash = gameObject.AddComponent<AirDashPlayerAction>();
					player.StartAction (dash);
				}
			}
	
			// is it an uppercut?
			else if (roundedAngle < 180) {
				UppercutPlayerAction uppercut = gameObject.AddComponent<UppercutPlayerAction>();
				player.StartAction (uppercut);
			}
	
			// then it must be a spike!
			else {
				SpikePlayerAction spike = gameObject.AddComponent<SpikePlayerAction>();
				player.StartAction(spike);
			}
		}
		
		rigidbody.velocity = new Vector2 (velocityX, velocityY);

		animator.movingX = Mathf.Abs (velocityX) > 0.1f;
		animator.falling = jumpState == JumpState.Falling || jumpState == JumpState.FastFalling;
		animator.floating = jumpState == JumpState.Floating;
		animator.jumping = jumpState == JumpState.Launching || jumpState == JumpState.Jumping;
		
		// A y rotation of 180 mirrors the whole object to face left.
		Vector3 rotation = transform.eulerAngles;
		if (player.facing == Player.FacingState.FacingLeft) {
			rotation.y = 180.0f;
		} else {
			rotation.y = 0.0f;
		}
		transform.eulerAngles = rotation;
	}

	private bool CanMove () {
		Player player = GetComponent<Player>();
		return player.CanDoMovement();
	}

	private bool CanJump() {
		Player player = GetComponent<Player>();
		float velocityY = rigidbody.velocity.y;
		return (velocityY <= 0.0f) && !IsInTheAir() && player.CanDoMovement();
	}
	
	private bool CanWallJumpFromLeft() {
		Player player = GetComponent<Player>();
		return (jumpState != JumpState.Launching) && (jumpState != JumpState.Jumping) && !IsInTheAirToLeft () && player.CanDoMovement();
	}
		
	private bool CanWallJumpFromRight() {
		Player player = GetComponent<Player>();
		return (jumpState != JumpState.Launching) && (jumpState != JumpState.Jumping) && !IsInTheAirToRight () && player.CanDoMovement();
	}

	/// <summary>
	/// Requires a descent already under way, so it cannot re-float during the launch.
	/// </summary>
	private bool CanResumeFloat() {
		Player player = GetComponent<Player>();
		float velocityY = rigidbody.velocity.y;
		return (velocityY <= 0.0f) && IsInTheAir() && player.CanDoMovement() && !player.IsDoingAction() && (jumpState != JumpState.Launching);
	}

	private bool CanJumpDown() {
		return CanJump() && IsOnOneWayPlatform();
	}

	/// <summary>
	/// Returns the first platform-like hit below, or null when there is none.
	/// </summary>
	private Collider PlatformCurrentlyOn() {
		List<RaycastHit> hitArray = AirCheckDownRaycastHits();
		foreach (RaycastHit hit in hitArray) {
			if (Helpers.GameObjectIsPlatformy(hit.collider.gameObject)) {
				return hit.collider;
			}
		}
		
		return null;
	}
	
	private bool IsOnOneWayPlatform() {
		List<RaycastHit> hitArray = AirCheckDownRaycastHits();
		foreach (RaycastHit hit in hitArray) {
			if (hit.collider.gameObject.tag == Constants.TAG_PLATFORM_ONE_WAY) {
				return true;
			}
		}
		
		return false;
	}

	private bool CanStopJump() {
		return (jumpState == JumpState.Floating) || (jumpState == JumpState.Jumping);
	}
	
	private bool CanFallFast() {
		Player player = GetComponent<Player>();
		return (jumpState == JumpState.Falling) && player.CanDoMovement();
	}
}

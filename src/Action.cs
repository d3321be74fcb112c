/*
 * Runs timed attacks in two halves that both advance one counter per physics step and act on
 * chosen step numbers. PlayerAction subclasses drive the attacker: on step 1 they spend charge,
 * set movement and animation flags, and ask the spawner for the matching Action hitbox; on later
 * steps they clear those flags and call Finish, which hands control back to Player.EndAction.
 * Action subclasses are the hitboxes: each asks the interaction resolver to destroy it on a fixed
 * step, and supplies knockback for players it hits and parry push-back for its owner.
 * AttackTriggerListener, on the hitbox, reports contacts with enemy players and enemy attacks to
 * that resolver.
 */
using UnityEngine;
using System;

public abstract class Action : MonoBehaviour 
{
	//the priority level of the action. zero means cancellable or interruptible.
	//higher numbers mean harder to push back
	protected int currentFrame;
	/// <summary>
	/// Subclasses overwrite this after base.Awake: the burst attacks use 2, and the dash, spike and
	/// uppercut attacks use 1.
	/// </summary>
	public int priority;
	//what created the individual attack?
	public Player owner;
	/// <summary>
	/// Added into every knockback formula as charge times a per-attack constant on top of a base
	/// multiplier, so zero charge gives exactly the base strength.
	/// </summary>
	public float charge;

	abstract protected void CountFrameBehaviour();
	//the action's interaction with other players when they get hit
	public abstract void HitPlayerBehaviour(Player playerHit);

	/// <summary>
	/// Subclass overrides call this first and then set their own values; calling it afterwards
	/// would put priority back to 0.
	/// </summary>
	virtual protected void Awake()
	{
		currentFrame = 0;
		priority = 0;
	}

	/// <summary>
	/// FixedUpdate runs once per physics step, so every frame number in these classes counts fixed
	/// steps, not rendered frames.
	/// </summary>
	void FixedUpdate()
	{
		currentFrame++;
		CountFrameBehaviour();
	}

	//the hitboxes know the owner of the attack, so they can determine if this is the attack
	//that should hit or nott
	public bool CanGetHit(Action actionHit)
	{
		// Compares the two owners' teamState, so attacks from the same team never register against
		// each other; both attacks need an owner set.
		return (actionHit.owner.teamState != owner.teamState);
	}

	//usually you lose an attack when you parry, but this can be overriecu
	//for unique situations
	public virtual void ParryBehaviour(Action actionHit)
	{
	}
}

//INDIVIDUAL ATTACKS START HERE
//test/tutorial "burst" AKA fireball
public class AirBurstAction : Action
{
	protected override void Awake()
	{
		base.Awake();
		priority = 2;
	}

	protected override void CountFrameBehaviour()
	{
		// The hitbox asks to be removed on step 19, one step before its controller ends the move
		// on step 20.
		if(currentFrame == 19)
		{
			Helpers.GetInteractionResolver().RecordActionDestruction(this);
		}
	}

	/// <summary>
	/// Knockback is the unit vector from the hitbox to the victim times (base + charge × extra),
	/// plus a fixed upward part; for example, with charge 0 the sideways strength is just the base
	/// multiplier. If the two positions coincide, Unity normalizes the zero vector to zero and only
	/// the upward part is applied.
	/// </summary>
	public override void HitPlayerBehaviour(Player playerHit)
	{
		//directional vector
		Vector3 hitDirection = (playerHit.transform.position - gameObject.transform.position).normalized;
		//horizontal vector
		Vector3 hitHorizontal = hitDirection * (Constants.ATTACK_AIRBURST_KNOCKBACK_BASE_MULTIPLIER + charge * Constants.ATTACK_AIRBURST_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER);
		//angular vector (x all)
		Vector3 hitAngular = Vector3.up * Constants.ATTACK_AIRBURST_KNOCKUP_MULTIPLIER;
		//combine vectors
		Vector3 knockback = hitHorizontal + hitAngular;
		playerHit.GetHit(knockback);
	}

	public override void ParryBehaviour(Action actionHit)
	{
		// The vector from this attack to the one it met is flipped, so the owner is pushed away
		// from the opposing attack; strength uses the opposing attack's charge, not this one's.
		Vector3 hitDirection = ((actionHit.transform.position - transform.position).normalized) * -1;
		Vector3 parryingHorizontal = hitDirection * (Constants.ATTACK_PARRY_KNOCKBACK_BASE_MULTIPLIER + actionHit.charge * Constants.ATTACK_PARRY_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER);

		owner.GetParried(parryingHorizontal);
	}
}

//attack's controller
public class AirBurstPlayerAction : PlayerAction
{
	protected override void CountFrameBehaviour()
	{
		Player player = GetComponent<Player>();
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
		
		// Charge is consumed once, on the first step, and the same value goes to the spawned
		// hitbox.
		if(currentFrame == 1)
		{
			float charge = player.UseCharge();
			player.Anchor();
			animator.doingBurst = true;
			Helpers.GetSpawner().spawnAirBurstAttack(player, charge);
		}
		else if(currentFrame == 20)
		{
			player.Unanchor();
			animator.doingBurst = false;
			Finish();
		}
	}

	/// <summary>
	/// Interrupt skips the step-20 branch, so this repeats its cleanup to avoid leaving the player
	/// anchored or stuck in the burst animation.
	/// </summary>
	protected override void InterruptBehaviour()
	{
		Player player = GetComponent<Player>();
		player.Unanchor();
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
		animator.doingBurst = false;
	}
}

//a dash, tackle
public class AirDashAction : Action
{
	//how affective the knockback is
	public float knockbackEffectiveness;

	//a contextual direction it can't always rely on the directional vector of the owner
	public Vector3 dashDirection;

	protected override void Awake()
	{
		base.Awake();
		priority = 1;
		// Knockback strength starts at full and decays each step in CountFrameBehaviour.
		knockbackEffectiveness = 1.0f;
	}

	protected override void CountFrameBehaviour()
	{
		if(currentFrame == 16)
		{
			Helpers.GetInteractionResolver().RecordActionDestruction(this);
		}

		// From step 2 on, effectiveness drops by 0.05 per step and is clamped at the minimum
		// constant; for example, on step 11 it is 1 − 10 × 0.05 = 0.5 if the minimum is no higher,
		// so late contacts hit weaker.
		if(currentFrame > 1)
		{
			knockbackEffectiveness -= 0.05f;
			if(knockbackEffectiveness < Constants.ATTACK_AIRDASH_MINIMUM_EFFECTIVENESS)
				knockbackEffectiveness = Constants.ATTACK_AIRDASH_MINIMUM_EFFECTIVENESS;
		}
		
	}

	/// <summary>
	/// Uses the dash direction rather than relative positions, and scales both the sideways and the
	/// upward parts by the current effectiveness.
	/// </summary>
	public override void HitPlayerBehaviour(Player playerHit)
	{
		//directional vector
		Vector3 hitDirection = dashDirection.normalized;
		//horizontal vector
		Vector3 hitHorizontal = hitDirection * (Constants.ATTACK_AIRDASH_KNOCKBACK_BASE_MULTIPLIER + charge * Constants.ATTACK_AIRDASH_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER) * knockbackEffectiveness;
		//angular vector (x all)
		Vector3 hitAngular = Vector3.up * Constants.ATTACK_AIRDASH_KNOCKUP_MULTIPLIER * knockbackEffectiveness;
		//combine vectors
		Vector3 knockback = hitHorizontal + hitAngular;

		playerHit.GetHit(knockback);
	}

	public override void ParryBehaviour(Action actionHit)
	{
		// The owner is pushed straight back against its own dash direction.
		Vector3 hitDirection = (dashDirection.normalized) * -1;
		Vector3 parryingHorizontal = hitDirection * (Constants.ATTACK_PARRY_KNOCKBACK_BASE_MULTIPLIER + actionHit.charge * Constants.ATTACK_PARRY_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER);
		owner.GetParried(parryingHorizontal);
	}
}

public class AirDashPlayerAction : PlayerAction
{
	protected override void CountFrameBehaviour()
	{
		Player player = GetComponent<Player>();
		PlayerMovement movement = GetComponent<PlayerMovement>();
		PlayerAnimator animator = GetComponent<PlayerAnimator>();

		if(currentFrame == 1)
		{
			float charge = player.UseCharge();
			player.dashing = true;
			// Dash speed is the base velocity scaled by whatever factor MovementAllowed returns.
			float speed = Constants.ATTACK_AIRDASH_BASE_MOVEMENT_VELOCITY * player.MovementAllowed();
			// With both delta arguments zero, RotateTowards neither turns nor rescales the vector,
			// so the direction equals the facing vector.
			Vector3 direction = (Vector3.RotateTowards(player.FacingVector(), Vector3.up, 0f, 0f));
			movement.MovePlayerFromDash(direction * speed);
			animator.doingTackle = true;
			Helpers.GetSpawner().spawnAirDashAttack(player, charge, direction);
		}
		else if(currentFrame == 15)
		{
			player.dashing = false;
			movement.SlowPlayerFromDash();
			animator.doingTackle = false;
		}
		else if(currentFrame == 20)
		{
			Finish();
		}
	}
	
	protected override void InterruptBehaviour()
	{
		Player player = GetComponent<Player>();
		player.dashing = false;
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
		animator.doingTackle = false;
	}
}

//checks when the AttackBox makes contact
public class AttackTriggerListener : MonoBehaviour 
{
	/// <summary>
	/// The two checks are independent: one collider that carries both a Player and an Action can
	/// report both an attack-to-player and an attack-to-attack collision. The listener needs an
	/// Action on its own GameObject.
	/// </summary>
	void OnTriggerEnter(Collider objHit)
	{
		Action action = GetComponent<Action>();
		Player ownerPlayer = action.owner;
		Player player = objHit.GetComponent<Player>();

		// Whether this player can be hit by that owner is Player's own rule.
		if(player != null && player.CanGetHit(ownerPlayer))
		{
			 Helpers.GetInteractionResolver().RecordAttackToPlayerCollision(action, player);
		}

		Action otherAction = objHit.GetComponent<Action>();
		if(otherAction != null && otherAction.CanGetHit(action))
		{
			Helpers.GetInteractionResolver().RecordAttackToAttackCollision(action, otherAction);
		}
	}
}

//ground burst to get up off the ground when fallen
public class BurstAction : Action
{
	protected override void Awake()
	{
		base.Awake();
		priority = 2;
	}

	protected override void CountFrameBehaviour()
	{
		// Unlike the air burst, the ground burst hitbox leaves on step 10, the same step its
		// controller calls Finish.
		if(currentFrame == 10)
		{
			Helpers.GetInteractionResolver().RecordActionDestruction(this);
		}
	}

	public override void HitPlayerBehaviour(Player playerHit)
	{
		//directional vector
		Vector3 hitDirection = (playerHit.transform.position - gameObject.transform.position);
		//horizontal vector
		Vector3 hitHorizontal = hitDirection.normalized * (Constants.ATTACK_BURST_KNOCKBACK_BASE_MULTIPLIER + charge * Constants.ATTACK_BURST_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER);
		//angular vector (x all)
		Vector3 hitAngular = Vector3.up * Constants.ATTACK_BURST_KNOCKUP_MULTIPLIER;
		//combine vectors
		Vector3 knockback = hitHorizontal + hitAngular;
		playerHit.GetHit(knockback);
	}

	public override void ParryBehaviour(Action actionHit)
	{
		Vector3 hitDirection = ((actionHit.transform.position - transform.position).normalized) * -1;
		Vector3 parryingHorizontal = hitDirection * (Constants.ATTACK_PARRY_KNOCKBACK_BASE_MULTIPLIER + actionHit.charge * Constants.ATTACK_PARRY_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER);
		
		owner.GetParried(parryingHorizontal);
	}
}

public class BurstPlayerAction : PlayerAction
{

	protected override void CountFrameBehaviour()
	{
		Player player = GetComponent<Player>();
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
			
		if(currentFrame == 1)
		{
			float charge = player.UseCharge();
			player.Anchor();
			animator.doingBurst = true;
			Helpers.GetSpawner().spawnBurstAttack(player, charge);
		}
		else if(currentFrame == 10)
		{
			// Ends on step 10, ten steps shorter than the air burst.
			player.Unanchor();
			animator.doingBurst = false;
			Finish();
		}
	}

	protected override void InterruptBehaviour()
	{
		Player player = GetComponent<Player>();
		player.Unanchor();
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
		animator.doingBurst = false;
	}
}

//a dash, tackle, normal speed if played on the ground, upgraded speed if played at the tip of a jump
public class DashAction : Action
{
	//how affective the knockback is
	public float knockbackEffectiveness;
	
	//a contextual direction it can't always rely on the directional vector of the owner
	public Vector3 dashDirection;
	
	protected override void Awake()
	{
		base.Awake();
		priority = 1;
		knockbackEffectiveness = 1.0f;
	}
	
	/// <summary>
	/// Timing and decay follow the same pattern as the air dash, but are clamped by the ground
	/// dash's own minimum constant.
	/// </summary>
	protected override void CountFrameBehaviour()
	{
		if(currentFrame == 16)
		{
			Helpers.GetInteractionResolver().RecordActionDestruction(this);
		}
		
		if(currentFrame > 1)
		{
			knockbackEffectiveness -= 0.05f;
			if(knockbackEffectiveness < Constants.ATTACK_DASH_MINIMUM_EFFECTIVENESS)
				knockbackEffectiveness = Constants.ATTACK_DASH_MINIMUM_EFFECTIVENESS;
		}
		
	}
	
	public override void HitPlayerBehaviour(Player playerHit)
	{
		//directional vector
		Vector3 hitDirection = dashDirection.normalized;
		//horizontal vector
		Vector3 hitHorizontal = hitDirection * (Constants.ATTACK_DASH_KNOCKBACK_BASE_MULTIPLIER + charge * Constants.ATTACK_DASH_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER) * knockbackEffectiveness;
		//angular vector (x all)
		Vector3 hitAngular = Vector3.up * Constants.ATTACK_DASH_KNOCKUP_MULTIPLIER * knockbackEffectiveness;
		//combine vectors
		Vector3 knockback = hitHorizontal + hitAngular;
		playerHit.GetHit(knockback);
	}
	
	public override void ParryBehaviour(Action actionHit)
	{
		Vector3 hitDirection = (dashDirection.normalized) * -1;
		Vector3 parryingHorizontal = hitDirection * (Constants.ATTACK_PARRY_KNOCKBACK_BASE_MULTIPLIER + actionHit.charge * Constants.ATTACK_PARRY_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER);
		owner.GetParried(parryingHorizontal);
	}
}

public class DashPlayerAction : PlayerAction
{
	protected override void CountFrameBehaviour()
	{
		Player player = GetComponent<Player>();
		PlayerMovement movement = GetComponent<PlayerMovement>();
		PlayerAnimator animator = GetComponent<PlayerAnimator>();

		if(currentFrame == 1)
		{
			float charge = player.UseCharge();
			player.dashing = true;
			float speed = Constants.ATTACK_DASH_BASE_MOVEMENT_VELOCITY * player.MovementAllowed();
			// Unlike the air dash, the facing vector is used as it comes.
			Vector3 direction = player.FacingVector();
			movement.MovePlayerFromDash(direction * speed);
			animator.doingTackle = true;
			Helpers.GetSpawner().spawnDashAttack(player, charge, direction);
		}
		else if(currentFrame == 15)
		{
			player.dashing = false;
			movement.SlowPlayerFromDash();
			animator.doingTackle = false;
		}
		else if(currentFrame == 20)
		{
			Finish();
		}
	}
	
	protected override void InterruptBehaviour()
	{
		Player player = GetComponent<Player>();
		player.dashing = false;
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
		animator.doingTackle = false;
	}
}

//actions for when the player is hit and no control is available
//player can't initiate actions
//generic one is hace when hit, wind blows when grabbed
public class GetBlownPlayerAction : PlayerAction
{
	//movement source and throw direction subject to division by stuffs
	public Vector3 wind;

	/// <summary>
	/// Marked non-interruptible after base.Awake, so Interrupt returns false and this reaction runs
	/// to its end.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		interruptible = false;
	}
	
	protected override void CountFrameBehaviour()
	{
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		Player player = GetComponent<Player>();
		PlayerMovement movement = GetComponent<PlayerMovement>();
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
		
		// Step 1 stuns the player, pushes it by wind and starts a black/white flash on steps 1, 3,
		// 6, 12, 15 and 18; control only returns on step 50.
		if(currentFrame == 1)
		{
			player.Incapacitate();
			movement.MovePlayerFromWind(wind);
			animator.isHit = true;

			renderer.color = Color.black;
		}
		else if(currentFrame == 3)
		{
			renderer.color = Color.white;
		}
		else if(currentFrame == 6)
		{
			renderer.color = Color.black;
		}
		else if(currentFrame == 12)
		{
			renderer.color = Color.white;
		}
		else if(currentFrame == 15)
		{
			renderer.color = Color.black;
		}
		else if(currentFrame == 18)
		{
			renderer.color = Color.white;
		}
		else if(currentFrame == 50)
		{
			// Restores the player's own sprite colour rather than the plain white used between
			// flashes.
			renderer.color = player.MainSpriteColor();
			player.Unincapacitate();
			animator.isHit = false;
			Finish();
		}
	}
}

public class GetHitPlayerAction : PlayerAction
{
	//movement source and throw direction subject to division by stuffs
	public Vector3 knockback;

	protected override void Awake()
	{
		base.Awake();
		// Like being blown away, a hit reaction cannot be interrupted.
		interruptible = false;
	}

	protected override void CountFrameBehaviour()
	{
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		Player player = GetComponent<Player>();
		PlayerMovement movement = GetComponent<PlayerMovement>();
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
		
		// The knockback vector must be set before the first physics step, because it is read only
		// here.
		if(currentFrame == 1)
		{
			player.Incapacitate();
			animator.isHit = true;
			movement.MovePlayerFromAttack(knockback);

			renderer.color = Color.gray;
		}
		else if(currentFrame == 3)
		{
			renderer.color = Color.white;
		}
		else if(currentFrame == 6)
		{
			renderer.color = Color.gray;
		}
		else if(currentFrame == 12)
		{
			renderer.color = Color.white;
		}
		else if(currentFrame == 15)
		{
			renderer.color = Color.gray;
		}
		else if(currentFrame == 18)
		{
			renderer.color = Color.white;
		}
		else if(currentFrame == 21)
		{
			renderer.color = Color.gray;
		}
		else if(currentFrame == 24)
		{
			renderer.color = Color.white;
		}
		else if(currentFrame == 27)
		{
			renderer.color = Color.gray;
		}
		else if(currentFrame == 30)
		{
			// Ends after 30 steps, much sooner than the 50-step blow-away, with gray flashes
			// instead of black.
			renderer.color = player.MainSpriteColor();
			player.Unincapacitate();
			animator.isHit = false;
			Finish();
		}
	}
}

//the base playerAction class
public abstract class PlayerAction : MonoBehaviour 
{
	/// <summary>
	/// Public, unlike Action's counter; it follows the same rule of reading 1 on the first step.
	/// </summary>
	public int currentFrame;
	
	public bool interruptible;
	public bool cancelable;

	protected abstract void CountFrameBehaviour();
	
	virtual protected void Awake()
	{
		currentFrame = 0;
		// By default an action can be interrupted but not cancelled; the hit reactions turn
		// interruption off.
		interruptible = true;
		cancelable = false;
	}
	
	void FixedUpdate()
	{
		currentFrame++;
		CountFrameBehaviour();
	}
	
	/// <summary>
	/// Returns whether the action ended: when interruptible, subclass cleanup runs before Finish,
	/// so flags are cleared before the player ends the action.
	/// </summary>
	public bool Interrupt()
	{
		if(interruptible)
		{
			InterruptBehaviour();
			Finish();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Same pattern as Interrupt, gated on cancelable and using CancelBehaviour for cleanup.
	/// </summary>
	public bool Cancel()
	{
		if(cancelable)
		{
			CancelBehaviour();
			Finish();
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Only tells the player the action ended; what happens to this component afterwards depends on
	/// Player.EndAction.
	/// </summary>
	public void Finish()
	{
		GetComponent<Player>().EndAction();
	}

	//subclasses can choose to implment these differently
	protected virtual void InterruptBehaviour()
	{
	}
	
	protected virtual void CancelBehaviour()
	{
	}
}

//spikeDash!!
public class SpikeAction : Action
{
	//how affective the knockback is
	public float knockbackEffectiveness;

	//a contextual direction it can't always rely on the directional vector of the owner
	public Vector3 dashDirection;
	
	protected override void Awake()
	{
		base.Awake();
		priority = 1;
		knockbackEffectiveness = 1.0f;
	}
	
	protected override void CountFrameBehaviour()
	{
		if(currentFrame == 16)
		{
			Helpers.GetInteractionResolver().RecordActionDestruction(this);
		}
		
		if(currentFrame > 1)
		{
			knockbackEffectiveness -= 0.05f;
			if(knockbackEffectiveness < Constants.ATTACK_SPIKE_MINIMUM_EFFECTIVENESS)
				knockbackEffectiveness = Constants.ATTACK_SPIKE_MINIMUM_EFFECTIVENESS;
		}
		
	}
	
	/// <summary>
	/// Unlike the dashes, the spike adds no upward part, so the whole knockback runs along the dash
	/// direction scaled by effectiveness.
	/// </summary>
	public override void HitPlayerBehaviour(Player playerHit)
	{
		//directional vector
		Vector3 hitDirection = dashDirection.normalized;
		//horizontal vector
		Vector3 hitHorizontal = hitDirection * (Constants.ATTACK_SPIKE_KNOCKBACK_BASE_MULTIPLIER + charge * Constants.ATTACK_SPIKE_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER) * knockbackEffectiveness;
		//combine vectors
		Vector3 knockback = hitHorizontal;
		playerHit.GetHit(knockback);
	}
	
	public override void ParryBehaviour(Action actionHit)
	{
		Vector3 hitDirection = (dashDirection.normalized) * -1;
		Vector3 parryingHorizontal = hitDirection * (Constants.ATTACK_PARRY_KNOCKBACK_BASE_MULTIPLIER + actionHit.charge * Constants.ATTACK_PARRY_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER);
		owner.GetParried(parryingHorizontal);
	}
}

public class SpikePlayerAction : PlayerAction
{
	protected override void CountFrameBehaviour()
	{
		Player player = GetComponent<Player>();
		PlayerMovement movement = GetComponent<PlayerMovement>();
		PlayerAnimator animator = GetComponent<PlayerAnimator>();

		if(currentFrame == 1)
		{
			float charge = player.UseCharge();
			player.dashing = true;
			float speed = Constants.ATTACK_SPIKE_BASE_MOVEMENT_VELOCITY * player.MovementAllowed();
			Vector3 direction = Vector3.down;
			// Facing 315 turns the downward vector by π/4 toward right, giving a unit down-right
			// diagonal; 225 gives down-left; any other angle stays straight down.
			if(player.facingAngle == 315)
			{
				direction = Vector3.RotateTowards(Vector3.down, Vector3.right, 1f*Mathf.PI/4f, 0f);
			}
			else if(player.facingAngle == 225)
			{
				direction = Vector3.RotateTowards(Vector3.down, Vector3.left, 1f*Mathf.PI/4f, 0f);
			}
			movement.MovePlayerFromDash(direction * speed);
			animator.doingSpike = true;
			Helpers.GetSpawner().spawnSpikeAttack(player, charge, direction);
		}
		else if(currentFrame == 15)
		{
			player.dashing = false;
			movement.SlowPlayerFromDash();
			animator.doingSpike = false;
		}
		else if(currentFrame == 20)
		{
			Finish();
		}
	}
	
	protected override void InterruptBehaviour()
	{
		Player player = GetComponent<Player>();
		player.dashing = false;
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
		animator.doingSpike = false;
	}
}

//upper cuts
public class UppercutAction : Action
{
	//how affective the knockback is
	public float knockbackEffectiveness;
	
	//a contextual direction it can't always rely on the directional vector of the owner
	public Vector3 dashDirection;
	
	protected override void Awake()
	{
		base.Awake();
		priority = 1;
		knockbackEffectiveness = 1.0f;
	}
	
	protected override void CountFrameBehaviour()
	{
		if(currentFrame == 16)
		{
			Helpers.GetInteractionResolver().RecordActionDestruction(this);
		}
		
		if(currentFrame > 1)
		{
			knockbackEffectiveness -= 0.05f;
			if(knockbackEffectiveness < Constants.ATTACK_UPPERCUT_MINIMUM_EFFECTIVENESS)
				knockbackEffectiveness = Constants.ATTACK_UPPERCUT_MINIMUM_EFFECTIVENESS;
		}
		
	}
	
	/// <summary>
	/// Only the sign of the x offset matters: a victim at the same x or to the left is pushed left,
	/// and one to the right, say x +2, is pushed right. Nothing vertical is added.
	/// </summary>
	public override void HitPlayerBehaviour(Player playerHit)
	{
		Vector3 hitDirection = (playerHit.transform.position - gameObject.transform.position);

		bool directionDeterminant = hitDirection.x <= 0f;

		Vector3 hitDirectional = (Vector3.left * (directionDeterminant ? 1f : -1f));

		//horizontal vector
		Vector3 hitHorizontal = hitDirectional * (Constants.ATTACK_UPPERCUT_KNOCKBACK_BASE_MULTIPLIER + charge * Constants.ATTACK_UPPERCUT_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER) * knockbackEffectiveness;
		//combine vectors
		Vector3 knockback = hitHorizontal;
		playerHit.GetHit(knockback);
	}
	
	public override void ParryBehaviour(Action actionHit)
	{
		// The parry uses dashDirection, not the relative positions used for the hit.
		Vector3 hitDirection = (dashDirection.normalized) * -1;
		Vector3 parryingHorizontal = hitDirection * (Constants.ATTACK_PARRY_KNOCKBACK_BASE_MULTIPLIER + actionHit.charge * Constants.ATTACK_PARRY_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER);
		owner.GetParried(parryingHorizontal);
	}
}

public class UppercutPlayerAction : PlayerAction
{
	protected override void CountFrameBehaviour()
	{
		Player player = GetComponent<Player>();
		PlayerMovement movement = GetComponent<PlayerMovement>();
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
		
		if(currentFrame == 1)
		{
			
			float charge = player.UseCharge();
			player.dashing = true;
			float speed = Constants.ATTACK_UPPERCUT_BASE_MOVEMENT_VELOCITY * player.MovementAllowed();
			Vector3 direction = Vector3.up;
			// Facing 45 gives up-right and 135 up-left, each turned π/4 from straight up; any
			// other angle launches straight up.
			if(player.facingAngle == 45)
			{
				direction = Vector3.RotateTowards(Vector3.up, Vector3.right, 1f*Mathf.PI/4f, 0f);
			}
			else if(player.facingAngle == 135)
			{
				direction = Vector3.RotateTowards(Vector3.up, Vector3.left, 1f*Mathf.PI/4f, 0f);
			}
			movement.MovePlayerFromDash(direction * speed);
			animator.doingUppercut = true;
			Helpers.GetSpawner().spawnUppercutAttack(player, charge, direction);
		}
		else if(currentFrame == 15)
		{
			player.dashing = false;
			movement.SlowPlayerFromDash();
			animator.doingUppercut = false;
		}
		else if(currentFrame == 35)
		{
			Finish();
		}
	}
	
	protected override void InterruptBehaviour()
	{
		Player player = GetComponent<Player>();
		player.dashing = false;
		PlayerAnimator animator = GetComponent<PlayerAnimator>();
		animator.doingUppercut = false;
	}
}

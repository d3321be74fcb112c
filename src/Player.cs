/*
 * Holds one player's gameplay state and rules: team membership, betting, the held goal, charge and
 * the current action. PlayerMovement and PlayerInput query it before acting, and action components
 * are attached to the object and registered through StartAction, which accepts a new one only when
 * idle. Incapacitation, anchoring and movement limits are counted or listed, so overlapping
 * effects can apply and release on their own. Update reads the number label that DoneSpawning
 * creates, so DoneSpawning has to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	public int playerNum;
	public enum FacingState { FacingLeft, FacingRight }
	public FacingState facing;
	public int facingAngle;
	public TeamState teamState;
	public Goal goalOwned;
	/// <summary>
	/// True while the player still owes a bet; it blocks movement through CanDoMovement, and
	/// PlayerInput turns attack presses into bets instead of attacks while it is set.
	/// </summary>
	public bool needsToBet;
	/// <summary>
	/// Set by ReadyToBet; PlayerInput sends bet presses only once this is true, which also
	/// guarantees betLabel exists before BetOnTeam destroys it.
	/// </summary>
	public bool readyToBet;
	public bool canChangeTeam;
	public TeamState betTeam;
	private Transform betLabel;
	private Transform playerNumLabel;
	public AudioSource getHitAudio;
	public AudioSource attackAudio;
	public AudioSource getGoalAudio;
	public AudioSource dropGoalAudio;
	public AudioSource changeTeamAudio;
	/// <summary>
	/// Counters rather than flags, so each Incapacitate or Anchor needs a matching release; the
	/// state holds while the count is above zero.
	/// </summary>
	private int incapacitateCount;
	private int anchorCount;
	/// <summary>
	/// Movement multipliers currently applied, and the effective value is the smallest; e.g.
	/// entries 1.0, 0.5 and 0.8 give 0.5. The base 1.0 added in Awake keeps the list non-empty for
	/// Mathf.Min.
	/// </summary>
	private List<float> limitedMovements;
	public bool dashing;
	private bool frozen;
	/// <summary>
	/// Rises by 0.01 per FixedUpdate while charging and is capped at 1.0.
	/// </summary>
	private float charge;
	private bool isCharging;
	private Transform chargingPS;
	/// <summary>
	/// Null means idle; otherwise the single action component that is running.
	/// </summary>
	private PlayerAction currentAction;
	
	void Awake() {
		incapacitateCount = 0;
		anchorCount = 0;
		limitedMovements = new List<float>();
		limitedMovements.Add(1.0f);
		dashing = false;
		facing = FacingState.FacingRight;

		goalOwned = null;
		needsToBet = Constants.FeatureFlag("FLAG_ENABLE_BETTING");
		canChangeTeam = true;
	}
	
	public void DoneSpawning() {
		GameState gameState = Helpers.GetGameState();
		SetTeam(gameState.teamNeutral);

		// Parented to the player so the label follows it around.
		playerNumLabel = Helpers.GetSpawner().spawnPlayerNumLabel(this);
		playerNumLabel.transform.parent = transform;

		gameState.PlayerDidSpawnIn(this);
	}
	
	/// <summary>
	/// Refuses the change when already on that team, or when on a coloured team with canChangeTeam
	/// false; neutral players can always leave. Colored teams pick one of four animation sets by
	/// the player's index within the team: index 1 takes the third set and index 2 the second, and
	/// any higher index leaves the animations unchanged.
	/// </summary>
	public void SetTeam (TeamState newTeamState) {
		if (teamState == newTeamState) {
			// noop
			return;
		}

		if (teamState != null && teamState.color != TeamState.TeamColor.Neutral && !canChangeTeam) {
			// ignore
			return;
		}
		
		if (teamState != null) {
			teamState.RemovePlayer(this);
		}
		
		teamState = newTeamState;
		newTeamState.AddPlayer(this);
		
		// Set after teamState changes, because MainSpriteColor reads it.
		GetComponent<SpriteRenderer>().color = MainSpriteColor();

		int index = teamState.IndexForPlayer(this);
		if (teamState.color == TeamState.TeamColor.Neutral) {
			GetComponent<SpriteAnimator>().SetAnimations(Helpers.GetSpawner().redPlayerAnimations);
		} else if (teamState.color == TeamState.TeamColor.Red) {
			if (index == 0) {
				GetComponent<SpriteAnimator>().SetAnimations(Helpers.GetSpawner().redPlayerAnimations);
			} else if (index == 1) {
				GetComponent<SpriteAnimator>().SetAnimations(Helpers.GetSpawner().redPlayer3Animations);
			} else if (index == 2) {
				GetComponent<SpriteAnimator>().SetAnimations(Helpers.GetSpawner().redPlayer2Animations);
			} else if (index == 3) {
				GetComponent<SpriteAnimator>().SetAnimations(Helpers.GetSpawner().redPlayer4Animations);
			}
		} else if (teamState.color == TeamState.TeamColor.Blue) {
			if (index == 0) {
				GetComponent<SpriteAnimator>().SetAnimations(Helpers.GetSpawner().bluePlayerAnimations);
			} else if (index == 1) {
				GetComponent<SpriteAnimator>().SetAnimations(Helpers.GetSpawner().bluePlayer3Animations);
			} else if (index == 2) {
				GetComponent<SpriteAnimator>().SetAnimations(Helpers.GetSpawner().bluePlayer2Animations);
			} else if (index == 3) {
				GetComponent<SpriteAnimator>().SetAnimations(Helpers.GetSpawner().bluePlayer4Animations);
			}
		}

		// Only joining a coloured team plays the sound, spawns the label and tells the game state;
		// the timestamp below starts PlayerAnimator's colour flash.
		if (teamState.color != TeamState.TeamColor.Neutral) {
			changeTeamAudio.Play();
			Helpers.GetSpawner().spawnTeamLabel(this);
			Helpers.GetGameState().PlayerDidGetTeamed();
			PlayerAnimator animator = GetComponent<PlayerAnimator>();
			animator.doingTeamSwitch = true;
			animator.teamSwitchTime = Time.time;
			playerNumLabel.guiText.color = teamState.RepresentativeColor();
		}
	}
	
	public Vector3 FacingVector() {
		if (facing == FacingState.FacingLeft) {
			return Vector3.left;
		} else {
			return Vector3.right;
		}
	}

	public Color MainSpriteColor() {
		if (IsNeutral()) {
			return Color.black;
		}

		return Color.white;
	}

	/// <summary>
	/// Alternated with MainSpriteColor by PlayerAnimator during the team-switch flash; red and blue
	/// players each get a fixed tint.
	/// </summary>
	public Color ExaggeratedSpriteColor() {
		if (IsNeutral()) {
			return Color.black;
		}

		if (teamState.color == TeamState.TeamColor.Red) {
			return new Color32(255, 100, 200, 255);
		}

		return new Color32(100, 200, 255, 255);
	}

	public bool IsIncapacitated() {
		return incapacitateCount > 0;
	}

	public void Incapacitate() {
		incapacitateCount++;
	}

	public void Unincapacitate() {
		incapacitateCount--;
	}

	public bool IsAnchored() {
		return anchorCount > 0;
	}

	public void Anchor() {
		anchorCount++;
	}

	public void Unanchor() {
		anchorCount--;
	}

	public float MovementAllowed() {
		return Mathf.Min(limitedMovements.ToArray());
	}

	public void LimitMovement(float limitedMovement) {
		limitedMovements.Add(limitedMovement);
	}
	
	/// <summary>
	/// List.Remove drops only the first equal entry, so a limit is released by passing the same
	/// float that was added, and each duplicate needs its own call.
	/// </summary>
	public void UnlimitMovement(float limitedMovement) {
		limitedMovements.Remove(limitedMovement);
	}

	/// <summary>
	/// Setting either value discards stored charge and stops the charging effect.
	/// DoActionsWithInput reads the field directly.
	/// </summary>
	public bool Frozen {
		get { return frozen; }
		set {
			frozen = value;
			UseCharge();
		}
	}

	/// <summary>
	/// Returns the charge gathered so far and resets it, so a second call returns 0.
	/// </summary>
	public float UseCharge() {
		float capturedCharge = charge;
		charge = 0.0f;
		StopCharging();
		return capturedCharge;
	}

	/// <summary>
	/// The spawned particle object stays owned here until StopCharging destroys it.
	/// </summary>
	private void StartCharging() {
		charge = 0.0f;
		chargingPS = Helpers.GetSpawner().spawnChargingPS(this);
		isCharging = true;
	}

	/// <summary>
	/// Charge reaches 1.0 after 100 fixed steps. Particle speed runs from 0.4 to 0.8 and size from
	/// 0.1 to 0.15 as it grows, and the colour changes once it is full.
	/// </summary>
	void FixedUpdate() {
		if (isCharging) {
			charge += 0.01f;
			if (charge >= 1.0f) {
				charge = 1.0f;
				chargingPS.particleSystem.startColor = new Color(1.0f, 1.0f, 0.3f, 1.0f);
			}
			chargingPS.particleSystem.startSpeed = 0.4f + 0.4f * charge;
			chargingPS.particleSystem.startSize = 0.1f + 0.05f * charge;
		}
	}

	private void StopCharging() {
		if (chargingPS != null) {
			Destroy(chargingPS.gameObject);
			chargingPS = null;
		}
		isCharging = false;
	}

	/// <summary>
	/// The number label shows only while the player is outside the 0 to 1 viewport range on either
	/// axis.
	/// </summary>
	void Update() {
		Vector3 viewportPosition = Camera.main.WorldToViewportPoint(transform.position);
		bool isOffscreen = viewportPosition.x < 0.0f || viewportPosition.y < 0.0f || viewportPosition.x > 1.0f || viewportPosition.y > 1.0f;
		playerNumLabel.guiText.enabled = isOffscreen;
	}

	public bool IsDoingAction() {
		return (currentAction != null);
	}
	
	public void StartAction(PlayerAction action) {
		// ignore start if already doing something
		if (!IsDoingAction()) {
			currentAction = action;
		}
	}
	
	public void EndAction() {
		Destroy(currentAction);
		currentAction = null;
	}
	
	/// <summary>
	/// Returns true when idle, or when the action agreed to stop and was destroyed; false leaves it
	/// running.
	/// </summary>
	public bool InterruptAction() {
		// let any current actions know, but don't wait for a response?
		if (IsDoingAction()) {
			bool worked = currentAction.Interrupt();
			if (worked) {
				EndAction();
			}
			return worked;
		}
		else {
			return true;
		}
	}

	public bool CancelAction() {
		// let any current actions know, but don't wait for a response?
		if (IsDoingAction()) {
			bool worked = currentAction.Cancel();
			if (worked) {
				EndAction();
			}
			return worked;
		}
		else {
			return true;
		}
	}
	
	/// <summary>
	/// Frozen players ignore drop, charge and bet input alike.
	/// </summary>
	public void DoActionsWithInput (bool doDrop, bool startCharge, bool stopCharge, bool betX, bool betB) {
		if (frozen) {
			return;
		}
		
		if (doDrop) {
			DropGoalOwned(Vector3.up * Constants.GEM_DROP_SPEED);
		}
		if (startCharge && !isCharging && CanCharge()) {
			StartCharging();
		} else if (stopCharge && isCharging) {
			UseCharge();
		}

		if (needsToBet) {
			// The X bet goes to blue and the B bet to red.
			if (betX) {
				BetOnTeam(Helpers.GetGameState().teamBlue);
			} else if (betB) {
				BetOnTeam(Helpers.GetGameState().teamRed);
			}
		}
	}

	public void ReadyToBet() {
		readyToBet = true;
		betLabel = Helpers.GetSpawner().spawnBetInstructionsLabel(this);
	}

	/// <summary>
	/// Clearing needsToBet also frees movement through CanDoMovement.
	/// </summary>
	private void BetOnTeam(TeamState teamToBetOn) {
		needsToBet = false;
		betTeam = teamToBetOn;
		teamToBetOn.AddBettingPlayer(this);
		Destroy(betLabel.gameObject);
		Helpers.GetGameState().PlayerDidBet();
	}

	public bool WinsBet() {
		return betTeam.WinsMatch();
	}

	public void StartActOnBetSequence() {
		if (Constants.FeatureFlag("FLAG_ENABLE_BETTING")) {
			Helpers.GetSpawner().spawnBetActingLabel(this);
		}
	}

	/// <summary>
	/// Only a positive payout is applied; the stored total is loaded, increased, saved and pushed
	/// to the HUD.
	/// </summary>
	public void AwardSelfPointsForBet() {
		int betPoints = betTeam.PointsForBet();
		if (betPoints > 0) {
			Helpers.GetSpawner().spawnBetScoringLabel(this, betPoints);
			PlayerModel model = PlayerModel.ByPlayerNum(playerNum);
			model.points += betPoints;
			model.Save();
			GameHud hud = Helpers.GetGUISystem().GetHud();
			hud.SetNewPlayerScore(playerNum, model.points);
		}
	}

	private bool IsNeutral() {
		return teamState.color == TeamState.TeamColor.Neutral;
	}

	public bool CanAttack () {
		return !Frozen && !IsIncapacitated() && !IsDoingAction() && goalOwned == null;
	}
	
	public bool CanCharge() {
		return !Frozen && !IsIncapacitated();
	}

	/// <summary>
	/// Reacts only if the current action could be interrupted. The drop direction mirrors the
	/// knockback on x, adds upward lift, then normalises; e.g. knockback (5, 2) becomes (-5, 2)
	/// before the lift is added.
	/// </summary>
	public void GetHit(Vector3 knockback) {
		// we insta-interrupted so we always get the HIT
		if (InterruptAction()) {
			Helpers.GetCameraControl().Shake();
			
			GetHitPlayerAction action = gameObject.AddComponent<GetHitPlayerAction>();
			action.knockback = knockback;
			StartAction(action);
			
			getHitAudio.Play();

			// drop us some gold
			Vector3 invert = new Vector3(-knockback.x, knockback.y, 0.0f);
			Vector3 newDropVelocity = (invert.normalized + Vector3.up * Constants.GEM_KNOCKUP_FACTOR).normalized * Constants.GEM_DROP_SPEED;
			DropGoalOwned(newDropVelocity);
		}
	}
	
	public void GetParried(Vector3 knockback) {
		// interrupt dash, move the player
		PlayerMovement movement = GetComponent<PlayerMovement>();
		movement.MovePlayerFromParry(knockback);
	}
	
	public void GetBlown(Vector3 wind) {
		// we insta-interrupted so we always get the BLOWN
		if (InterruptAction()) {
			GetBlownPlayerAction action = gameObject.AddComponent<GetBlownPlayerAction>();
			action.wind = wind;
			StartAction(action);
		}
	}
	
	/// <summary>
	/// Needs the current action to be interruptible, no freeze, both players on coloured teams, and
	/// different teams.
	/// </summary>
	public bool CanGetHit(Player otherPlayer) {
		bool ok = true; // "can I be hit?"
		
		if (IsDoingAction()) {
			// depends on whether the action can be interrupted
			ok = currentAction.interruptible;
		}
		
		return ok && !Frozen && !IsNeutral() && !otherPlayer.IsNeutral() && otherPlayer.teamState != teamState;
	}

	/// <summary>
	/// Does nothing when no goal is held.
	/// </summary>
	public void DropGoalOwned(Vector3 dropVelocity) {
		if (goalOwned != null) {
			goalOwned.DroppedByPlayerBehaviour(dropVelocity);
			goalOwned = null;
			dropGoalAudio.Play();
		}
	}

	/// <summary>
	/// Does not check CanGetGoal itself.
	/// </summary>
	public void GetGoal (Goal goal) {
		goalOwned = goal;
		getGoalAudio.Play();
	}

	public bool CanGetGoal () {
		return !Frozen && !IsNeutral() && goalOwned == null && !IsIncapacitated();
	}

	/// <summary>
	/// Dashing counts here, so stick input cannot steer a dash.
	/// </summary>
	public bool CanDoMovement() {
		return !needsToBet && !IsIncapacitated() && !IsAnchored() && !dashing;
	}
}

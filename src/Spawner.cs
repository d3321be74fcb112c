/*
 * Acts as a prefab factory: prefab references assigned in the inspector are instantiated on
 * request, renamed after the player number, and wired to a Player. Attack and effect objects are
 * parented to the player's transform at a fixed local offset, and attacks receive their owner,
 * their charge and, for dash-type moves, a direction. Charge grows attack radius, particle start
 * speed and particle start size linearly. Labels are left unparented and tied to their player
 * through ObjectLabel.target, some with a fade or betting component added at runtime.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {
	public Transform levelPrefab;

	public Transform playerPrefab;
	
	public Transform chargingPSPrefab;
	
	public Transform aimReticlePrefab;

	public Transform burstAttackPrefab;
	public Transform airBurstAttackPrefab;

	public Transform dashAttackPrefab;
	public Transform airDashAttackPrefab;

	public Transform uppercutAttackPrefab;
	
	public Transform spikeAttackPrefab;
	
	/// <summary>
	/// Shared by every label spawner below, each of which relies on the prefab carrying an
	/// ObjectLabel and a GUIText.
	/// </summary>
	public Transform attachableLabelPrefab;
		
	// The sprite animation for different players
	public SpriteAnimation[] bluePlayerAnimations;
	public SpriteAnimation[] bluePlayer2Animations;
	public SpriteAnimation[] bluePlayer3Animations;
	public SpriteAnimation[] bluePlayer4Animations;
	public SpriteAnimation[] redPlayerAnimations;
	public SpriteAnimation[] redPlayer2Animations;
	public SpriteAnimation[] redPlayer3Animations;
	public SpriteAnimation[] redPlayer4Animations;

	// Spawn the level
	public Transform spawnLevel() {
		// The prefab is a Transform, so the clone is cast back to Transform; renaming replaces
		// Unity's default "(Clone)" name.
		Transform levelTransform = Instantiate(levelPrefab) as Transform;
		levelTransform.name = "Level";
		return levelTransform;
	}

	// Spawn a new Player
	public Transform spawnPlayer(int playerNum) {
		// Players sit 2 units apart around the origin: playerNum 1 gives x = 0 - 3 = -3, 2 gives
		// -1, 3 gives 1, and 4 gives 3.
		var spawnX = 2 * (playerNum - 1) - 2.0f * 1.5f;
		// Half the prefab renderer's height, so a sprite centred on its position starts with its
		// bottom edge at y = 0.
		var spawnY = playerPrefab.renderer.bounds.size.y * 0.5f;
		var startingPosition = new Vector3(spawnX, spawnY, 0.0f);

		var playerTransform = Instantiate(playerPrefab, startingPosition, Quaternion.identity) as Transform;
		playerTransform.name = "Player " + playerNum;

		Player player = playerTransform.GetComponent<Player>();
		// playerNum is assigned before DoneSpawning is called, so that call already sees this
		// player's number.
		player.playerNum = playerNum;
		
		player.DoneSpawning();
		
		return playerTransform;
	}

	// Spawn charging particle system
	public Transform spawnChargingPS(Player player) {
		var chargingPSTransform = Instantiate(chargingPSPrefab) as Transform;
		chargingPSTransform.name = "Charging Particle System for Player " + player.playerNum;
		// Parenting makes the effect move with the player; the local offset (0.3, -0.8) is then
		// measured in the player's space, so it also scales with the player.
		chargingPSTransform.parent = player.transform;
		chargingPSTransform.localPosition = new Vector3(0.3f, -0.8f, 0.0f);
		
		chargingPSTransform.renderer.sortingLayerName = Constants.SORTING_LAYER_CHARGING;
		
		return chargingPSTransform;
	}

	// Spawn aim reticle
	public Transform spawnAimReticle(Player player) {
		var aimReticleTransform = Instantiate(aimReticlePrefab) as Transform;
		aimReticleTransform.name = "Aim Reticle for Player " + player.playerNum;
		aimReticleTransform.parent = player.transform;
		// Zero local position puts the reticle on the player's origin, and parenting keeps it
		// there as the player moves.
		aimReticleTransform.localPosition = Vector3.zero;
		
		return aimReticleTransform;
	}

	// Spawn a burst attack at the player
	public Transform spawnBurstAttack(Player player, float charge) {		
		var burstTransform = Instantiate(burstAttackPrefab) as Transform;
		burstTransform.name = "Burst from Player " + player.playerNum;
		burstTransform.parent = player.transform;
		burstTransform.localPosition = Vector3.zero;

		// Relies on the prefab carrying an Action component, which receives the owning player and
		// the charge.
		var burstAction = burstTransform.GetComponent<Action>();
		burstAction.owner = player;
		burstAction.charge = charge;

		var playerScale = player.transform.lossyScale;
		// lossyScale is the player's world scale, and its inverse on x and y cancels the parent's
		// scale for an unrotated player, so the burst's world size comes from the radius alone.
		// Example: player scale (2, 0.5) gives fix (0.5, 2); z stays 1.
		var playerScaleFix = new Vector3(1.0f / playerScale.x, 1.0f / playerScale.y, 1.0f);
		
		// Radius grows linearly with charge: base radius plus charge times the additional radius,
		// so charge 0 gives the base radius alone.
		burstTransform.localScale = playerScaleFix * (Constants.ATTACK_BURST_BASE_RADIUS + charge*Constants.ATTACK_CHARGE_ADDITIONAL_RADIUS);
		
		// Enumerating a Transform visits only its direct children; children without a particle
		// system keep the settings from the prefab.
		foreach(Transform burstTransformChild in burstTransform) {
			if (burstTransformChild.particleSystem) {
				// Start speed and start size follow the same base-plus-charge rule as the radius.
				burstTransformChild.particleSystem.startSpeed = Constants.ATTACK_CHARGE_PARTICLES_BASE_SPEED + charge*Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SPEED;
				burstTransformChild.particleSystem.startSize = Constants.ATTACK_CHARGE_PARTICLES_BASE_SIZE + charge * Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SIZE;
				burstTransformChild.renderer.sortingLayerName = Constants.SORTING_LAYER_ATTACKS;
			}
		}
		
		return burstTransform;
	}

	// Spawn an air burst attack at the player
	public Transform spawnAirBurstAttack(Player player, float charge) {		
		// Same steps as spawnBurstAttack, but with the air burst prefab and its own base radius;
		// charge still adds the shared additional radius.
		var burstTransform = Instantiate(airBurstAttackPrefab) as Transform;
		burstTransform.name = "Air Burst from Player " + player.playerNum;
		burstTransform.parent = player.transform;
		burstTransform.localPosition = Vector3.zero;

		var airBurstAction = burstTransform.GetComponent<Action>();
		airBurstAction.owner = player;
		airBurstAction.charge = charge;

		var playerScale = player.transform.lossyScale;
		var playerScaleFix = new Vector3(1.0f / playerScale.x, 1.0f / playerScale.y, 1.0f);
		
		burstTransform.localScale = playerScaleFix * (Constants.ATTACK_AIRBURST_BASE_RADIUS + charge*Constants.ATTACK_CHARGE_ADDITIONAL_RADIUS);
		
		foreach(Transform burstTransformChild in burstTransform) {
			if (burstTransformChild.particleSystem) {
				burstTransformChild.particleSystem.startSpeed = Constants.ATTACK_CHARGE_PARTICLES_BASE_SPEED + charge*Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SPEED;
				burstTransformChild.particleSystem.startSize = Constants.ATTACK_CHARGE_PARTICLES_BASE_SIZE + charge * Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SIZE;
				burstTransformChild.renderer.sortingLayerName = Constants.SORTING_LAYER_ATTACKS;
			}
		}
		
		return burstTransform;
	}

	// Spawn a dash attack at the player
	public Transform spawnDashAttack(Player player, float charge, Vector3 dashDirection) {
		var dashTransform = Instantiate(dashAttackPrefab) as Transform;
		dashTransform.name = "Dash from Player " + player.playerNum;
		dashTransform.parent = player.transform;
		dashTransform.localPosition = Vector3.zero;
		
		// DashAction also receives the direction chosen by the caller, which is passed through as
		// given.
		var dashActionForTransform = dashTransform.GetComponent<DashAction>();
		dashActionForTransform.dashDirection = dashDirection;
		dashActionForTransform.owner = player;
		dashActionForTransform.charge = charge;
		
		var playerScale = player.transform.lossyScale;
		var playerScaleFix = new Vector3(1.0f / playerScale.x, 1.0f / playerScale.y, 1.0f);
		
		// Dash-type attacks use ATTACK_BASE_RADIUS instead of a burst radius, scaled by charge and
		// by the inverse player scale as in spawnBurstAttack.
		dashTransform.localScale = playerScaleFix * (Constants.ATTACK_BASE_RADIUS + charge*Constants.ATTACK_CHARGE_ADDITIONAL_RADIUS);
		
		// Same per-child particle tuning and sorting layer as spawnBurstAttack.
		foreach(Transform burstTransformChild in dashTransform) {
			if (burstTransformChild.particleSystem) {
				burstTransformChild.particleSystem.startSpeed = Constants.ATTACK_CHARGE_PARTICLES_BASE_SPEED + charge*Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SPEED;
				burstTransformChild.particleSystem.startSize = Constants.ATTACK_CHARGE_PARTICLES_BASE_SIZE + charge * Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SIZE;
				burstTransformChild.renderer.sortingLayerName = Constants.SORTING_LAYER_ATTACKS;
			}
		}
		
		return dashTransform;
	}

	// Spawn an air dash attack at the player
	public Transform spawnAirDashAttack(Player player, float charge, Vector3 dashDirection) {
		var dashTransform = Instantiate(airDashAttackPrefab) as Transform;
		dashTransform.name = "Air Dash from Player " + player.playerNum;
		dashTransform.parent = player.transform;
		dashTransform.localPosition = Vector3.zero;
		
		// Air dash uses AirDashAction in place of DashAction; the remaining steps match
		// spawnDashAttack.
		var airDashAction = dashTransform.GetComponent<AirDashAction>();
		airDashAction.dashDirection = dashDirection;
		airDashAction.owner = player;
		airDashAction.charge = charge;
		
		var playerScale = player.transform.lossyScale;
		var playerScaleFix = new Vector3(1.0f / playerScale.x, 1.0f / playerScale.y, 1.0f);
		
		dashTransform.localScale = playerScaleFix * (Constants.ATTACK_BASE_RADIUS + charge*Constants.ATTACK_CHARGE_ADDITIONAL_RADIUS);
		
		foreach(Transform burstTransformChild in dashTransform) {
			if (burstTransformChild.particleSystem) {
				burstTransformChild.particleSystem.startSpeed = Constants.ATTACK_CHARGE_PARTICLES_BASE_SPEED + charge*Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SPEED;
				burstTransformChild.particleSystem.startSize = Constants.ATTACK_CHARGE_PARTICLES_BASE_SIZE + charge * Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SIZE;
				burstTransformChild.renderer.sortingLayerName = Constants.SORTING_LAYER_ATTACKS;
			}
		}
		
		return dashTransform;
	}

	// Spawn an uppercut at the player
	public Transform spawnUppercutAttack(Player player, float charge, Vector3 dashDirection) {
		var uppercutTransform = Instantiate(uppercutAttackPrefab) as Transform;
		uppercutTransform.name = "Uppercut from Player " + player.playerNum;
		uppercutTransform.parent = player.transform;
		uppercutTransform.localPosition = Vector3.zero;
		
		// UppercutAction takes the same direction, owner and charge as a dash, and scaling and
		// particle tuning match spawnDashAttack.
		var uppercutActionForTransform = uppercutTransform.GetComponent<UppercutAction>();
		uppercutActionForTransform.dashDirection = dashDirection;
		uppercutActionForTransform.owner = player;
		uppercutActionForTransform.charge = charge;
		
		var playerScale = player.transform.lossyScale;
		var playerScaleFix = new Vector3(1.0f / playerScale.x, 1.0f / playerScale.y, 1.0f);
		
		uppercutTransform.localScale = playerScaleFix * (Constants.ATTACK_BASE_RADIUS + charge*Constants.ATTACK_CHARGE_ADDITIONAL_RADIUS);
		
		foreach(Transform burstTransformChild in uppercutTransform) {
			if (burstTransformChild.particleSystem) {
				burstTransformChild.particleSystem.startSpeed = Constants.ATTACK_CHARGE_PARTICLES_BASE_SPEED + charge*Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SPEED;
				burstTransformChild.particleSystem.startSize = Constants.ATTACK_CHARGE_PARTICLES_BASE_SIZE + charge * Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SIZE;
				burstTransformChild.renderer.sortingLayerName = Constants.SORTING_LAYER_ATTACKS;
			}
		}
		
		return uppercutTransform;
	}
	
	// Spawn an spike at the player
	public Transform spawnSpikeAttack(Player player, float charge, Vector3 dashDirection) {
		var spikeTransform = Instantiate(spikeAttackPrefab) as Transform;
		spikeTransform.name = "Spike from Player " + player.playerNum;
		spikeTransform.parent = player.transform;
		spikeTransform.localPosition = Vector3.zero;
		
		// Spike repeats the uppercut setup with SpikeAction and the spike prefab.
		var spikeActionForTransform = spikeTransform.GetComponent<SpikeAction>();
		spikeActionForTransform.dashDirection = dashDirection;
		spikeActionForTransform.owner = player;
		spikeActionForTransform.charge = charge;
		
		var playerScale = player.transform.lossyScale;
		var playerScaleFix = new Vector3(1.0f / playerScale.x, 1.0f / playerScale.y, 1.0f);
		
		spikeTransform.localScale = playerScaleFix * (Constants.ATTACK_BASE_RADIUS + charge*Constants.ATTACK_CHARGE_ADDITIONAL_RADIUS);
		
		foreach(Transform burstTransformChild in spikeTransform) {
			if (burstTransformChild.particleSystem) {
				burstTransformChild.particleSystem.startSpeed = Constants.ATTACK_CHARGE_PARTICLES_BASE_SPEED + charge*Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SPEED;
				burstTransformChild.particleSystem.startSize = Constants.ATTACK_CHARGE_PARTICLES_BASE_SIZE + charge * Constants.ATTACK_CHARGE_PARTICLES_ADDITIONAL_SIZE;
				burstTransformChild.renderer.sortingLayerName = Constants.SORTING_LAYER_ATTACKS;
			}
		}
		
		return spikeTransform;
	}
	
	// Spawn a scoring label above a player
	public Transform spawnScoringLabel(Player player, int score) {
		// The label is not parented to the player; it is tied to it only through
		// ObjectLabel.target.
		var labelTransform = Instantiate(attachableLabelPrefab) as Transform;
		labelTransform.name = "Score Label for Player " + player.playerNum;
		
		var label = labelTransform.GetComponent<ObjectLabel>();
		label.target = player.transform;
		
		// Rich-text bold, so a score of 5 shows as a bold "+5".
		labelTransform.guiText.text = "<b>+" + score + "</b>";
		// Takes the team colour, e.g. red gives (200, 50, 50) and neutral gives black.
		labelTransform.guiText.color = player.teamState.RepresentativeColor();
		labelTransform.guiText.fontSize = 100;
		
		// The fade component is added at runtime, and the label's starting offset is taken from
		// it; this label keeps the component's default timeLimit.
		var fadeControl = labelTransform.gameObject.AddComponent < RiseFromPlayerAndFadeControl >();
		label.offset = fadeControl.defaultOffset();
		
		return labelTransform;
	}

	// Spawn label above player for team
	public Transform spawnTeamLabel(Player player) {
		var labelTransform = Instantiate(attachableLabelPrefab) as Transform;
		labelTransform.name = "Team Label for Player " + player.playerNum;
		
		var label = labelTransform.GetComponent<ObjectLabel>();
		label.target = player.transform;
		
		// Shows the team's short name in the team colour; unlike the score label, it overrides
		// timeLimit with the team-change limit.
		labelTransform.guiText.text = "<b>" + player.teamState.shortName + "</b>";
		labelTransform.guiText.color = player.teamState.RepresentativeColor();
		labelTransform.guiText.fontSize = 100;
		
		var fadeControl = labelTransform.gameObject.AddComponent < RiseFromPlayerAndFadeControl >();
		fadeControl.timeLimit = Constants.RISE_FROM_PLAYER_TIME_LIMIT_TEAM_CHANGE;
		label.offset = fadeControl.defaultOffset();
		
		return labelTransform;
	}

	// Spawn label above player for player num
	public Transform spawnPlayerNumLabel(Player player) {
		var labelTransform = Instantiate(attachableLabelPrefab) as Transform;
		labelTransform.name = "Player Num Label for Player " + player.playerNum;
		
		var label = labelTransform.GetComponent<ObjectLabel>();
		label.target = player.transform;
		
		// Player 3 shows a bold "P3"; colour and font size stay as set on the prefab.
		labelTransform.guiText.text = "<b>P" + player.playerNum + "</b>";
		
		// Unlike the other labels, this one sits one unit down, with clampToScreen set and a 0.03
		// border size.
		label.offset = Vector3.down;
		label.clampToScreen = true;
		label.clampBorderSize = 0.03f;
		
		return labelTransform;
	}
	
	// Spawn label above player for betting instructions
	public Transform spawnBetInstructionsLabel(Player player) {
		var labelTransform = Instantiate(attachableLabelPrefab) as Transform;
		labelTransform.name = "Bet Instructions Label for Player " + player.playerNum;
		
		var label = labelTransform.GetComponent<ObjectLabel>();
		label.target = player.transform;
		
		// Two lines, e.g. "P2" above "BET", with no bold tag, at zero offset and with the prefab's
		// colour.
		labelTransform.guiText.text = "P" + player.playerNum + "\nBET";
		
		label.offset = Vector3.zero;
		
		return labelTransform;
	}
	
	// Spawn label above player for betting acting 
	public Transform spawnBetActingLabel(Player player) {
		var labelTransform = Instantiate(attachableLabelPrefab) as Transform;
		labelTransform.name = "Bet Acting Label for Player " + player.playerNum;
		
		var label = labelTransform.GetComponent<ObjectLabel>();
		label.target = player.transform;
		
		// WinsBet is read once here, so the text keeps the result at spawn time, e.g. "P1" above
		// "WON BET".
		labelTransform.guiText.text = "P" + player.playerNum + "\n" + (player.WinsBet() ? "WON" : "LOST") + " BET";
		
		// BetActingControl is added at runtime and given this player as its owner.
		var betActingControl = labelTransform.gameObject.AddComponent < BetActingControl >();
		betActingControl.owner = player;
		
		label.offset = Vector3.down;
		
		return labelTransform;
	}

	// Spawn betting scoring label above a player
	public Transform spawnBetScoringLabel(Player player, int score) {
		var labelTransform = Instantiate(attachableLabelPrefab) as Transform;
		labelTransform.name = "Player Score Label for Player " + player.playerNum;
		
		var label = labelTransform.GetComponent<ObjectLabel>();
		label.target = player.transform;
		
		// Shows e.g. a bold "+30 Score!" in the team colour, with the player-score time limit set
		// on the fade component.
		labelTransform.guiText.text = "<b>+" + score + " Score!</b>";
		labelTransform.guiText.color = player.teamState.RepresentativeColor();
		
		var fadeControl = labelTransform.gameObject.AddComponent < RiseFromPlayerAndFadeControl >();
		fadeControl.timeLimit = Constants.RISE_FROM_PLAYER_TIME_LIMIT_PLAYER_SCORE;
		label.offset = fadeControl.defaultOffset();
		
		return labelTransform;
	}
}

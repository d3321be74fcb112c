/*
 * Picks the player's sprite animation each frame from flags that other components set;
 * PlayerMovement supplies the movement ones. It also plays the team-switch colour flash that
 * Player.SetTeam starts by setting doingTeamSwitch and teamSwitchTime.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour {
	public bool movingX;
	public bool falling;
	public bool floating;
	public bool jumping;
	public bool isHit;
	public bool doingBurst;
	public bool doingTackle;
	public bool doingSpike;
	public bool doingUppercut;
	public bool doingTeamSwitch;
	public float teamSwitchTime;
	
	void Start() {
		teamSwitchTime = Time.time;
	}

	void Update () {
		SpriteAnimator animator = GetComponent<SpriteAnimator>();
		
		// The order sets priority: attack animations beat the hit animation, which beats floating,
		// jumping and falling, then horizontal movement, then idle.
		if (doingBurst) {
			animator.SetAnimation(Constants.ANIMATION_PLAYER_BURST);
		} else if (doingTackle) {
			animator.SetAnimation(Constants.ANIMATION_PLAYER_TACKLE);
		} else if (doingSpike) {
			animator.SetAnimation(Constants.ANIMATION_PLAYER_SPIKE);
		} else if (doingUppercut) {
			animator.SetAnimation(Constants.ANIMATION_PLAYER_UPPERCUT);
		} else if (isHit) {
			animator.SetAnimation(Constants.ANIMATION_PLAYER_GETHIT);
		} else if (floating) {
			animator.SetAnimation(Constants.ANIMATION_PLAYER_FLOATING);
		} else if (jumping) {
			animator.SetAnimation(Constants.ANIMATION_PLAYER_JUMPING);
		} else if (falling) {
			animator.SetAnimation(Constants.ANIMATION_PLAYER_FALLING);
		} else if (movingX) {
			animator.SetAnimation(Constants.ANIMATION_PLAYER_MOVING);
		} else {
			animator.SetAnimation(Constants.ANIMATION_PLAYER_IDLE);
		}
		
		// Exaggerated and main colours alternate every 0.1 s; e.g. at 0.25 s the exaggerated
		// colour shows. From 0.9 s to just under 1.0 s no branch runs, so the last colour set
		// stays. From 1.0 s the main colour is restored and the flash ends.
		if (doingTeamSwitch) {
			float elapsedTime = Time.time - teamSwitchTime;
			SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
			Player player = GetComponent<Player>();
			Color mainColor = player.MainSpriteColor();
			Color extraColor = player.ExaggeratedSpriteColor();

			if (elapsedTime < 0.1f) {
				spriteRenderer.color = extraColor;
			} else if (elapsedTime < 0.2f) {
				spriteRenderer.color = mainColor;
			} else if (elapsedTime < 0.3f) {
				spriteRenderer.color = extraColor;
			} else if (elapsedTime < 0.4f) {
				spriteRenderer.color = mainColor;
			} else if (elapsedTime < 0.5f) {
				spriteRenderer.color = extraColor;
			} else if (elapsedTime < 0.6f) {
				spriteRenderer.color = mainColor;
			} else if (elapsedTime < 0.7f) {
				spriteRenderer.color = extraColor;
			} else if (elapsedTime < 0.8f) {
				spriteRenderer.color = mainColor;
			} else if (elapsedTime < 0.9f) {
				spriteRenderer.color = extraColor;
			} else if (elapsedTime >= 1.0f) {
				spriteRenderer.color = mainColor;
				doingTeamSwitch = false;
			}			
		}
	}
}

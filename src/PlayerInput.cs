/*
 * Reads this player's axes and buttons each frame under input names built from the player number.
 * It turns held buttons into press and release edges by comparing them with the previous frame,
 * and detects a quick downward flick of the vertical axis. Movement and attack go to
 * PlayerMovement, while drop and bet presses go to Player.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {
	private bool jumpWasPressed;
	private bool attackWasPressed;
	private bool dropWasPressed;
	private bool unusedWasPressed;
	
	private float lastY;
	/// <summary>
	/// Flick tracking: where the vertical axis was when it started falling, and when.
	/// </summary>
	private float yAtStartOfMaybeFlicking;
	private bool maybeFlickingDown;
	private float maybeFlickingDownTime;

	void Awake () {
		jumpWasPressed = false;
		attackWasPressed = false;
		dropWasPressed = false;
		unusedWasPressed = false;
		
		maybeFlickingDown = false;
		lastY = 0.0f;
		yAtStartOfMaybeFlicking = 0.0f;
		maybeFlickingDownTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {

		Player player = GetComponent<Player>();
		int playerValue = player.playerNum;

		float x = Input.GetAxis("P" + playerValue + "_Horizontal");
		float y = Input.GetAxis("P" + playerValue + "_Vertical");
		bool jump = Input.GetButton("P" + playerValue + "_Jump");
		bool attack = Input.GetButton("P" + playerValue + "_Attack");
		bool drop = Input.GetButton("P" + playerValue + "_Drop");
		bool unused = Input.GetButton("P" + playerValue + "_Unused");
		bool flickDown = false;

		// Rising more than 0.2 above the starting value cancels the candidate.
		if (maybeFlickingDown && y - yAtStartOfMaybeFlicking > 0.2f) {
			// if it's going up too much, it's definitely not a flick
			maybeFlickingDown = false;
		}
		
		if (y < lastY && !maybeFlickingDown) {
			// could be a flick
			maybeFlickingDown = true;
			maybeFlickingDownTime = Time.time;
			yAtStartOfMaybeFlicking = lastY;
		}
		if (maybeFlickingDown) {
			// is it a flick?
			float elapsedTime = Time.time - maybeFlickingDownTime;
			// For example, a stick resting at 0 that reaches -0.7 within 0.25 s is a flick. A fall
			// that starts below -0.2 never counts.
			if (y < -0.6f && yAtStartOfMaybeFlicking >= -0.2f && elapsedTime <= 0.25f) {
				// yep!
				maybeFlickingDown = false;
				flickDown = true;
			}
			// been too long, declare we don't care
			if (elapsedTime > 0.25f) {
				maybeFlickingDown = false;
			}
		}

		bool startJump = jump && !jumpWasPressed;
		bool stopJump = !jump && jumpWasPressed;
		bool persistentJump = jump;
		// While betting, a fresh attack press places the blue bet instead of attacking, and the
		// unused button places the red bet.
		bool doAttack = attack && !attackWasPressed && !player.needsToBet;
		bool betX = attack && !attackWasPressed && player.needsToBet && player.readyToBet;
		bool doDrop = drop && !dropWasPressed;
		bool betB = unused && !unusedWasPressed && player.needsToBet && player.readyToBet;

		PlayerMovement movement = GetComponent<PlayerMovement>();
		movement.MovePlayerWithInput(x, y, flickDown, startJump, persistentJump, stopJump, doAttack);
		
		player.DoActionsWithInput(doDrop, false, false, betX, betB);

		// Saved for the next frame's edge checks.
		jumpWasPressed = jump;
		attackWasPressed = attack;
		dropWasPressed = drop;
		unusedWasPressed = unused;
		
		lastY = y;
	}
}

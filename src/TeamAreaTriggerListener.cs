using UnityEngine;

public class TeamAreaTriggerListener : MonoBehaviour {
	/// <summary>
	/// The team is assigned only on leaving the zone while moving up. Falling or walking out does
	/// not change the team.
	/// </summary>
	void OnTriggerExit(Collider collidingPlayer) {
		TeamArea teamArea = GetComponent<TeamArea>();
		Player player = collidingPlayer.GetComponent<Player>();
		if (player != null) {
			if (player.rigidbody.velocity.y > 0.0f) {
				// only set team while moving upwards, simulates a slight disability
				player.SetTeam(teamArea.owningTeam);
			}
		}
	}
}

/*
 * Recolours this area's sprite each frame to the owning team's colour.
 */
using UnityEngine;

public class TeamArea : MonoBehaviour {
	public TeamState owningTeam;

	void Update () {
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		renderer.color = owningTeam.RepresentativeColor();
	}
}

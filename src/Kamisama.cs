using UnityEngine;

/// <summary>
/// The scene's root script. Its object also holds the spawner, game state, interaction resolver and
/// player spawn controller; it starts the first match.
/// </summary>
public class Kamisama : MonoBehaviour {
	void Start () {
		GetComponent<GameState>().StartMatch();
	}
}

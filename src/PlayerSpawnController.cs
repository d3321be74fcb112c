/*
 * While shouldListen is true, lets each of players 1 to 4 not yet in the scene join by pressing
 * their jump button, which asks the shared spawner to create them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSpawnController : MonoBehaviour {
	public bool shouldListen;
	
	void Update () {
		if (!shouldListen) {
			return;
		}

		var activePlayerNums = GetActivePlayerNums();
		for (var currentPlayerNum = 1; currentPlayerNum <= 4; currentPlayerNum++) {
			if (!activePlayerNums.Contains(currentPlayerNum)) {
				bool shouldSpawn = Input.GetButtonDown("P" + currentPlayerNum + "_Jump");
				if (shouldSpawn) {
					Helpers.GetSpawner().spawnPlayer(currentPlayerNum);
				}
			}
		}
	}

	HashSet<int> GetActivePlayerNums() {
		// Presence is read from the playerNum of every object tagged as a player.
		var players = GameObject.FindGameObjectsWithTag(Constants.TAG_PLAYER);
		
		var activePlayerNums = new HashSet<int>();
		foreach (var playerObject in players) {
			activePlayerNums.Add(playerObject.GetComponent<Player>().playerNum);
		}
		return activePlayerNums;
	}
}

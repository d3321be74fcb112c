/*
 * Persists each player's point total in PlayerPrefs under a key built from the player number;
 * ByPlayerNum loads, Save writes back, and All loads players 1 to 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerModel {
	public int playerNum;
	public int points;

	public static PlayerModel ByPlayerNum (int num) {
		PlayerModel player = new PlayerModel();
		
		player.LoadWithKey(num.ToString());
		player.playerNum = num;
		
		return player;
	}
	
	public static List<PlayerModel> All() {
		List<PlayerModel> list = new List<PlayerModel>();
		for (int i=1; i<=4; i++) {
			PlayerModel element = ByPlayerNum(i);
			list.Add (element);
		}
		return list;
	}

	/// <summary>
	/// Clears only the in-memory value; Save must follow to persist it.
	/// </summary>
	public void Reset() {
		points = 0;
	}

	private void LoadWithKey (string key) {
		points = PlayerPrefs.GetInt("dev-player-" + key + "-points", 0);
	}
	
	public void Save () {
		string keyString = playerNum.ToString();
		PlayerPrefs.SetInt("dev-player-" + keyString + "-points", points);
	}
}

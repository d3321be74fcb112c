/*
 * Holds one team's colour and short name, its gem score for the current game, its match score, up
 * to four player slots and the players betting on it. Score adds gems, pushes the total to the HUD
 * (blue as score 1, red as score 2, neutral not shown) and spawns a label over each member.
 * ResetForNewMatch clears all of this and pushes the zero to the HUD.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamState {
	public enum TeamColor {
		Neutral,
		Red,
		Blue
	}
	
	public TeamColor color;
	public string shortName;
	
	public int matchScore; // Y number of wins for the MATCH
	public int gemScore; // X number of gems scored for the GAME (before elimination)
	
	public Player playerFirst;
	public Player playerSecond;
	public Player playerThird;
	public Player playerFourth;
	
	public List<Player> bettingPlayers;

	public TeamState(TeamColor c, string sn) {
		color = c;
		shortName = sn;
		matchScore = 0;
		gemScore = 0;
		bettingPlayers = new List<Player>();
	}
	
	public int NumPlayers() {
		return Players().Count;
	}
	
	/// <summary>
	/// Empty slots are skipped, so a gap left by RemovePlayer does not show in the list; an empty
	/// team gives an empty list.
	/// </summary>
	public List<Player> Players() {
		var players = new List<Player>();
		if (playerFirst != null) {
			players.Add(playerFirst);
		}
		if (playerSecond != null) {
			players.Add(playerSecond);
		}
		if (playerThird != null) {
			players.Add(playerThird);
		}
		if (playerFourth != null) {
			players.Add(playerFourth);
		}
		return players;
	}

	/// <summary>
	/// Any value outside the three named colours falls back to gray.
	/// </summary>
	public Color RepresentativeColor() {
		if (color == TeamColor.Neutral) {
			return Color.black;
		} else if (color == TeamColor.Red) {
			return new Color32(200, 50, 50, 255);	
		} else if (color == TeamColor.Blue) {
			return new Color32(50, 100, 200, 255);	
		} else {
			return Color.gray;
		}
	}
	
	/// <summary>
	/// Ignores a player already in a slot and fills the first empty slot, so a gap left by
	/// RemovePlayer is reused; when all four slots are full the player is not added.
	/// </summary>
	public void AddPlayer(Player player) {
		if (playerFirst != player &&
		    playerSecond != player &&
		    playerThird != player &&
		    playerFourth != player) {
			if (playerFirst == null) {
				playerFirst = player;
			} else {
				if (playerSecond == null) {
					playerSecond = player;
				} else {
					if (playerThird == null) {
						playerThird = player;
					} else {
						if (playerFourth == null) {
							playerFourth = player;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears only the first slot holding the player; the other slots keep their positions.
	/// </summary>
	public void RemovePlayer(Player player) {
		if (playerFirst == player) {
			playerFirst = null;
		} else {
			if (playerSecond == player) {
				playerSecond = null;
			} else {
				if (playerThird == player) {
					playerThird = null;
				} else {
					if (playerFourth == player) {
						playerFourth = null;
					}
				}
			}
		}		
	}

	/// <summary>
	/// Returns the slot index 0 to 3, or -1 when the player is in no slot.
	/// </summary>
	public int IndexForPlayer(Player player) {
		if (playerFirst == player) {
			return 0;
		} else if (playerSecond == player) {
			return 1;
		} else if (playerThird == player) {
			return 2;
		} else if (playerFourth == player) {
			return 3;
		}
		return -1;
	}
	
	public void AddBettingPlayer(Player player) {
		bettingPlayers.Add(player);
	}
	
	/// <summary>
	/// Pays only once this team has reached the win threshold, and fewer bettors are paid more: 1
	/// gives 100, 2 give 30, 3 give 10, and 0 or 4 and above give 0.
	/// </summary>
	public int PointsForBet() {
		if (!WinsMatch()) {
			return 0;
		}
		
		var numBettors = bettingPlayers.Count;
		if (numBettors == 1) {
			return 100;
		} else if (numBettors == 2) {
			return 30;
		} else if (numBettors == 3) {
			return 10;
		} else {
			return 0;
		}
	}
	
	public void ResetForNewMatch() {
		matchScore = 0;
		gemScore = 0;
		playerFirst = null;
		playerSecond = null;
		playerThird = null;
		playerFourth = null;
		
		bettingPlayers.Clear();
		
		// update the guiText team scores
		var gameHud = Helpers.GetGUISystem().GetHud();
		if (color == TeamState.TeamColor.Blue) {
			gameHud.SetNewScore1(gemScore);
		} else if (color == TeamState.TeamColor.Red) {
			gameHud.SetNewScore2(gemScore);
		}
	}
	
	public void Score(int newScore) {
		// newScore is added to gemScore, and each label below shows this increment, not the new
		// total.
		gemScore = gemScore + newScore;
		
		// update the guiText team scores
		var gameHud = Helpers.GetGUISystem().GetHud();
		if (color == TeamState.TeamColor.Blue) {
			gameHud.SetNewScore1(gemScore);
		} else if (color == TeamState.TeamColor.Red) {
			gameHud.SetNewScore2(gemScore);
		}
		
		// spawn floating text for all players
		var spawner = Helpers.GetSpawner();
		foreach (var player in Players()) {
			spawner.spawnScoringLabel(player, newScore);
		}
	}
		
	public bool WinsMatch() {
		return gemScore >= Constants.POINTS_TO_WIN_MATCH;
	}
}

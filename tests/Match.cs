using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's world is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scene as the host program does: inputs by name, then frames.
/// </summary>
static class Match
{
	public const float BlueAreaX = -8f;
	public const float RedAreaX = 6f;

	/// <summary>
	/// Builds the scene and runs the two frames in which the match starts by itself.
	/// </summary>
	public static void Start()
	{
		Scene.Build();
		Frames(2);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) {
			World.Step();
		}
	}

	public static void Set(string input, float value)
	{
		Program.Apply(input, value);
	}

	/// <summary>
	/// Down for one frame, then up for one.
	/// </summary>
	public static void Press(string button)
	{
		Set(button, 1f);
		Frames(1);
		Set(button, 0f);
		Frames(1);
	}

	public static Player Player(int playerNum)
	{
		return Helpers.GetPlayers().FirstOrDefault(player => player.playerNum == playerNum);
	}

	public static Player Join(int playerNum)
	{
		Press("P" + playerNum + "_Jump");
		return Player(playerNum);
	}

	/// <summary>
	/// Runs on the ground until within half a unit of x, then lets the player slow down.
	/// </summary>
	public static void WalkTo(int playerNum, float x)
	{
		Player player = Player(playerNum);
		float direction = Mathf.Abs(x - player.transform.position.x) < 0.5f ? 0f : (x > player.transform.position.x ? 1f : -1f);
		Set("P" + playerNum + "_Horizontal", direction);
		for (int i = 0; i < 300 && direction * (x - player.transform.position.x) > 0.5f; i++) {
			Frames(1);
		}
		Set("P" + playerNum + "_Horizontal", 0f);
		Frames(15);
	}

	/// <summary>
	/// Jumps straight up, holding jump for 30 frames, and lands.
	/// </summary>
	public static void JumpAndLand(int playerNum)
	{
		Set("P" + playerNum + "_Jump", 1f);
		Frames(30);
		Set("P" + playerNum + "_Jump", 0f);
		Frames(60);
	}

	public static void PickTeam(int playerNum, float areaX)
	{
		WalkTo(playerNum, areaX);
		JumpAndLand(playerNum);
	}

	/// <summary>
	/// Player 1 blue and player 2 red, through the countdown to kick-off.
	/// </summary>
	public static void KickOff()
	{
		Start();
		Join(1);
		Join(2);
		PickTeam(1, BlueAreaX);
		PickTeam(2, RedAreaX);
		Frames(260);
	}

	/// <summary>
	/// Player 2 takes the gem after kick-off and holds it until red has 5 points.
	/// </summary>
	public static void PlayUntilRedWins()
	{
		KickOff();
		WalkTo(2, 16f);
		for (int i = 0; i < 1300 && !Shows("Winning Team"); i++) {
			Frames(1);
		}
	}

	/// <summary>
	/// The texts on screen, by object name.
	/// </summary>
	public static string Text(string name)
	{
		GUIText text = Object.FindObjectsOfType<GUIText>().FirstOrDefault(found => found.name == name && found.enabled);
		return text == null ? null : text.text;
	}

	public static bool Shows(string name)
	{
		return Text(name) != null;
	}

	public static Goal Gem()
	{
		return Helpers.GetGoal();
	}
}

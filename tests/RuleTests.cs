/*
 * Tests the rules the jobs rest on. The first two facts drive TeamState and SpriteAnimation
 * directly on fresh objects. The rest play the scene through Match as JobTests does, each fact
 * checking one rule from both sides, frame by frame at 0.02 s.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
	[Fact]
	public void ATeamHasFourSlotsAndARemovalLeavesAGapForTheNext()
	{
		// Empties the static world left by an earlier test before the five bare players are made.
		World.Clear();
		Player[] players = new Player[5];
		for (int i = 0; i < players.Length; i++) {
			players[i] = new GameObject("Player").AddComponent<Player>();
		}
		TeamState team = new TeamState(TeamState.TeamColor.Blue, "BLUE");

		// Five adds and a repeated first add leave four players. The fifth player is refused with
		// index -1, and the repeat is not counted twice.
		foreach (Player player in players) {
			team.AddPlayer(player);
		}
		team.AddPlayer(players[0]);
		Assert.Equal(4, team.NumPlayers());
		Assert.Equal(-1, team.IndexForPlayer(players[4]));

		// Removing the player in slot 1 leaves the others where they were, with player 3 still at
		// 2. The next add fills the gap at 1.
		team.RemovePlayer(players[1]);
		Assert.Equal(3, team.NumPlayers());
		Assert.Equal(2, team.IndexForPlayer(players[2]));
		team.AddPlayer(players[4]);
		Assert.Equal(1, team.IndexForPlayer(players[4]));
	}

	[Fact]
	public void AnAnimationLoopsOrStopsOnItsLastSprite()
	{
		SpriteAnimation animation = new SpriteAnimation();
		animation.sprites = new Sprite[3];
		animation.loop = true;
		// With three sprites and looping on, the frames go 1, 2 and back to 0. With looping off
		// they go 1, 2 and then stay at the last index, 2.
		animation.NextFrame();
		animation.NextFrame();
		animation.NextFrame();
		Assert.Equal(0, animation.frame);

		animation.loop = false;
		animation.NextFrame();
		animation.NextFrame();
		animation.NextFrame();
		Assert.Equal(2, animation.frame);
	}

	[Fact]
	public void TheCountdownNeedsTeamsAtMostOneApart()
	{
		Match.Start();
		for (int playerNum = 1; playerNum <= 4; playerNum++) {
			Match.Join(playerNum);
		}
		// Three blue against one red differ by two, and no countdown shows. Moving player 3 to red
		// makes two against two and shows it; moving player 3 back hides it again.
		Match.PickTeam(1, Match.BlueAreaX);
		Match.WalkTo(1, -14f);
		Match.PickTeam(2, Match.BlueAreaX);
		Match.WalkTo(2, -11.5f);
		Match.PickTeam(3, Match.BlueAreaX);
		Match.PickTeam(4, Match.RedAreaX);
		Match.WalkTo(4, 9f);
		Assert.False(Match.Shows("Countdown"));

		Match.PickTeam(3, Match.RedAreaX);
		Assert.Equal("RED", Match.Player(3).teamState.shortName);
		Assert.True(Match.Shows("Countdown"));

		Match.PickTeam(3, Match.BlueAreaX);
		Assert.Equal("BLUE", Match.Player(3).teamState.shortName);
		Assert.False(Match.Shows("Countdown"));
	}

	[Fact]
	public void WalkingOutOfATeamAreaChangesNothing()
	{
		Match.Start();
		Player player = Match.Join(1);
		// Walking out of the blue area without a jump keeps the player neutral and black.
		Match.WalkTo(1, -12f);
		Assert.Equal("NEUTRAL", player.teamState.shortName);
		Assert.Equal(Color.black, player.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void PlayersWallJumpDropThroughOneWayPlatformsAndFallFast()
	{
		Match.Start();
		Player player = Match.Join(1);
		Rigidbody body = player.rigidbody;

		// Up beside the hanging wall, then off it to the right.
		Match.WalkTo(1, -15f);
		Match.Set("P1_Jump", 1f);
		Match.Frames(30);
		Match.Set("P1_Horizontal", -1f);
		Match.Frames(30);
		Assert.Equal(-18f, player.transform.position.x, 2);
		Match.Set("P1_Jump", 0f);
		Match.Set("P1_Horizontal", 0f);
		Match.Frames(1);
		Match.Press("P1_Jump");
		Assert.True(body.velocity.x > 20f);
		Assert.Equal(0f, player.transform.eulerAngles.y);
		Match.Frames(100);

		// Up through the one-way platform, onto it, and down through it with a flick.
		Match.WalkTo(1, 0f);
		// Jumping from below lands on the one-way platform at y 4.75. One frame of down drops the
		// player to the ground at y 0.5 within 60 frames.
		Match.JumpAndLand(1);
		Assert.Equal(4.75f, player.transform.position.y, 2);
		Match.Set("P1_Vertical", -1f);
		Match.Frames(1);
		Match.Set("P1_Vertical", 0f);
		Match.Frames(60);
		Assert.Equal(0.5f, player.transform.position.y, 2);

		// Ten frames into a jump and two after releasing it, one frame of down sets the fall speed
		// to exactly 22.
		Match.Set("P1_Jump", 1f);
		Match.Frames(10);
		Match.Set("P1_Jump", 0f);
		Match.Frames(2);
		Match.Set("P1_Vertical", -1f);
		Match.Frames(1);
		Assert.Equal(-22f, body.velocity.y, 3);
	}

	[Fact]
	public void NeutralPlayersAndTeammatesAreNotHit()
	{
		Match.Start();
		Player first = Match.Join(1);
		Match.Join(2);
		// While both players are neutral, player 2's burst leaves player 1 untouched.
		Match.Press("P2_Attack");
		Match.Frames(2);
		Assert.False(first.IsIncapacitated());

		Match.PickTeam(1, Match.BlueAreaX);
		Match.WalkTo(1, -12f);
		Match.PickTeam(2, Match.BlueAreaX);
		// With both players blue, a burst is made but player 1 is neither incapacitated nor moved.
		Match.WalkTo(1, -9.6f);
		Match.Press("P2_Attack");
		Match.Frames(2);
		Assert.Single(Object.FindObjectsOfType<BurstAction>());
		Assert.False(first.IsIncapacitated());
		Assert.Equal(0f, first.rigidbody.velocity.x);
	}

	[Fact]
	public void ClashingAttacksGoByPriority()
	{
		Match.KickOff();
		Player blue = Match.Player(1);
		Player red = Match.Player(2);
		Match.WalkTo(1, 2.5f);

		// Two bursts: both go, and both owners are parried apart.
		Match.Set("P1_Attack", 1f);
		Match.Set("P2_Attack", 1f);
		Match.Frames(2);
		Match.Set("P1_Attack", 0f);
		Match.Set("P2_Attack", 0f);
		Assert.Empty(Object.FindObjectsOfType<BurstAction>());
		Assert.Equal(-10f, blue.rigidbody.velocity.x, 2);
		Assert.Equal(10f, red.rigidbody.velocity.x, 2);
		Match.Frames(1);
		Assert.False(blue.IsIncapacitated());
		Assert.False(red.IsIncapacitated());

		// A dash against a burst: the dash goes and the burst hits.
		Match.Frames(30);
		Match.WalkTo(1, 2.5f);
		// Blue attacks while holding right, which makes a dash. After two frames no dash remains,
		// and only blue is hit.
		Match.Set("P1_Horizontal", 1f);
		Match.Set("P1_Attack", 1f);
		Match.Set("P2_Attack", 1f);
		Match.Frames(2);
		Match.Set("P1_Horizontal", 0f);
		Match.Set("P1_Attack", 0f);
		Match.Set("P2_Attack", 0f);
		Assert.Empty(Object.FindObjectsOfType<DashAction>());
		Match.Frames(1);
		Assert.True(blue.IsIncapacitated());
		Assert.False(red.IsIncapacitated());
	}

	[Fact]
	public void AHitPlayerIsNotHitAgainUntilItRecovers()
	{
		Match.Start();
		Match.Join(1);
		Player red = Match.Join(2);
		Match.PickTeam(2, Match.RedAreaX);
		Match.WalkTo(2, 9f);
		Match.PickTeam(1, Match.BlueAreaX);
		Match.WalkTo(1, 7.5f);

		// Player 2 is knocked against the start gate and stays in reach.
		Match.Set("P1_Attack", 1f);
		// Attack is held for the first frame only, and frames are stepped, up to 10, until red is
		// hit.
		for (int i = 0; i < 10 && !red.IsIncapacitated(); i++) {
			Match.Frames(1);
			Match.Set("P1_Attack", 0f);
		}
		Assert.True(red.IsIncapacitated());
		// Ten frames into red's recovery, a second burst is made while red is within 3 units.
		// Seventeen frames later red is free.
		Match.Frames(10);
		Match.Press("P1_Attack");
		Assert.Single(Object.FindObjectsOfType<BurstAction>());
		Assert.True(Vector3.Distance(red.transform.position, Match.Player(1).transform.position) < 3f);
		Match.Frames(17);
		Assert.False(red.IsIncapacitated());
	}

	[Fact]
	public void TheGemIsRefusedForAMomentAfterADropAndThrownBackAtTheAttacker()
	{
		Match.KickOff();
		Player blue = Match.Player(1);
		Goal gem = Match.Gem();
		Match.WalkTo(2, 16f);
		Match.WalkTo(1, 14.5f);
		Match.Set("P1_Attack", 1f);
		// Blue's attack is held for one frame, and frames are stepped, up to 30, until red loses
		// the gem, which flies left and up.
		for (int i = 0; i < 30 && gem.owner != null; i++) {
			Match.Frames(1);
			Match.Set("P1_Attack", 0f);
		}
		Assert.Null(gem.owner);
		Assert.True(gem.transform.parent.rigidbody.velocity.x < 0f);
		Assert.True(gem.transform.parent.rigidbody.velocity.y > 0f);

		// The gem flies over the attacker, who runs back under it once the dash ends.
		Match.Set("P1_Horizontal", -1f);
		int touched = -1;
		int taken = -1;
		for (int frame = 1; frame < 100 && taken < 0; frame++) {
			Match.Frames(1);
			if (blue.transform.position.x < 14f) {
				Match.Set("P1_Horizontal", 0f);
			}
			Bounds a = blue.collider.bounds;
			Bounds b = gem.collider.bounds;
			// The two collider boxes count as touching only when they overlap on both x and y with
			// strict inequalities, so edges that merely meet are not counted; z is ignored.
			if (touched < 0 && a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y) {
				touched = frame;
			}
			if (gem.owner == blue) {
				taken = frame;
			}
		}
		// The gem touches blue by frame 39 but is taken only at frame 41 or 42, so contact alone
		// does not give it for a moment after the drop.
		Assert.InRange(touched, 0, 39);
		Assert.InRange(taken, 41, 42);
	}

	[Fact]
	public void ANeutralPlayerCannotTakeTheGem()
	{
		Match.KickOff();
		Match.WalkTo(2, -5f);
		// A player who joins after kick-off stays neutral and runs past x 15 without taking the
		// gem.
		Player late = Match.Join(3);
		Assert.Equal("NEUTRAL", late.teamState.shortName);
		Match.WalkTo(3, 16f);
		Match.Frames(100);
		Assert.Null(Match.Gem().owner);
		Assert.True(late.transform.position.x > 15f);
	}

	[Fact]
	public void AGoalWorthZoneSetsTheGemsWorth()
	{
		Match.KickOff();
		// Carried at x 16 the gem is worth 1; carried to x -13 it is worth 3.
		Match.WalkTo(1, -20f);
		Match.WalkTo(2, 16f);
		Assert.NotNull(Match.Gem().owner);
		Assert.Equal(1, Match.Gem().worth);
		Match.WalkTo(2, -13f);
		Assert.Equal(3, Match.Gem().worth);
	}

	[Fact]
	public void ALooseGemInAnEdgeZoneIsBlownInAndUp()
	{
		Match.KickOff();
		Goal gem = Match.Gem();
		Match.WalkTo(2, 16f);
		// Red carries the gem right for 60 frames and drops it. The loose gem's parent is thrown
		// left faster than 30 and up faster than 20.
		Match.Set("P2_Horizontal", 1f);
		Match.Frames(60);
		Match.Press("P2_Drop");
		Vector3 velocity = gem.transform.parent.rigidbody.velocity;
		Assert.True(velocity.x < -30f);
		Assert.True(velocity.y > 20f);
	}

	[Fact]
	public void TheResultEndsByItselfAfterTenSeconds()
	{
		Match.PlayUntilRedWins();
		// The win still shows 495 frames (9.9 s) after it appeared. Ten more frames (10.1 s in
		// all) end the result, removing every player and showing the join prompt.
		Match.Frames(495);
		Assert.True(Match.Shows("Winning Team"));
		Match.Frames(10);
		Assert.Empty(Helpers.GetPlayers());
		Assert.True(Match.Shows("Join"));
	}
}

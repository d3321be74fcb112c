/*
 * Each fact builds its own scene through Match, sets named inputs, steps frames of 0.02 s and then
 * reads back texts, components and Helpers lookups. Every fact opens with Match.Start,
 * Match.KickOff or Match.PlayUntilRedWins. Frame counts are the timing: 50 frames are one second,
 * so a check made a few frames early or late fails. Match.Text finds only enabled texts, so a null
 * or a false Shows means the text is hidden.
 */
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of JOBS.md, each through the scene as the host program builds and drives it.
/// </summary>
public class JobTests
{
	[Fact]
	public void AMatchStartsByItself()
	{
		Match.Start();

		// After the two frames of Match.Start, with no input, the test expects the level, the join
		// prompt, both team labels, zero scores, and the main camera at (0, 3, -10) with
		// orthographic size 5.
		Assert.NotNull(GameObject.FindWithTag("Level"));
		Assert.Equal("Press jump to join", Match.Text("Join"));
		Assert.Equal("BLUE", Match.Text("Team 1 Label"));
		Assert.Equal("RED", Match.Text("Team 2 Label"));
		Assert.Equal("<b>0</b>", Match.Text("Team 1 Score"));
		Assert.Equal("<b>0</b>", Match.Text("Team 2 Score"));
		Assert.Equal(5f, Camera.main.orthographicSize);
		Assert.Equal(0f, Camera.main.transform.position.x, 3);
		Assert.Equal(3f, Camera.main.transform.position.y, 3);
		Assert.Equal(-10f, Camera.main.transform.position.z, 3);
	}

	[Fact]
	public void PlayersJoinWithTheirJumpButton()
	{
		Match.Start();

		// Match.Join holds the player's jump for one frame, releases it for one, and then looks
		// the player up by number. The first player appears at x -3, neutral and black, with P1 in
		// its first child's text.
		Player first = Match.Join(1);
		Assert.Equal(-3f, first.transform.position.x, 3);
		Assert.Equal("NEUTRAL", first.teamState.shortName);
		Assert.Equal(Color.black, first.GetComponent<SpriteRenderer>().color);
		Assert.Equal("<b>P1</b>", first.transform.GetChild(0).guiText.text);

		// A second press by a player who has already joined must not add another player.
		Match.Press("P1_Jump");
		Assert.Single(Helpers.GetPlayers());

		// Each later player stands 2 units right of the one before, at -3, -1, 1 and 3. The join
		// prompt stays while a slot is free and hides once the fourth player joins.
		Assert.Equal(-1f, Match.Join(2).transform.position.x, 3);
		Assert.Equal(1f, Match.Join(3).transform.position.x, 3);
		Assert.True(Match.Shows("Join"));
		Assert.Equal(3f, Match.Join(4).transform.position.x, 3);
		Assert.False(Match.Shows("Join"));
	}

	[Fact]
	public void JumpingUpOutOfATeamAreaJoinsItsTeam()
	{
		Match.Start();
		Player player = Match.Join(1);
		Match.Frames(260);
		Assert.True(Match.Shows("Choose A Team"));

		Match.WalkTo(1, Match.BlueAreaX);
		Assert.Equal("NEUTRAL", player.teamState.shortName);
		// Jump is held and frames are stepped one at a time, at most 30 (0.6 s), stopping on the
		// frame the team changes so that the colour, sprite and audio checks see that frame.
		Match.Set("P1_Jump", 1f);
		for (int i = 0; i < 30 && player.teamState.shortName == "NEUTRAL"; i++) {
			Match.Frames(1);
		}

		Assert.Equal("BLUE", player.teamState.shortName);
		// The cast divides each byte by 255, giving about (0.392, 0.784, 1, 1).
		Assert.Equal((Color)new Color32(100, 200, 255, 255), player.GetComponent<SpriteRenderer>().color);
		Assert.StartsWith("blue1 ", player.GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(player.changeTeamAudio.isPlaying);
		Assert.Equal("<b>BLUE</b>", Match.Text("Team Label for Player 1"));
		Assert.Equal("<b>5</b>", Match.Text("Countdown"));

		Match.Frames(51);
		Assert.False(Match.Shows("Team Label for Player 1"));
		Assert.Equal(Color.white, player.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void TheCountdownRunsToKickOff()
	{
		Match.Start();
		Match.Join(1);
		Match.Join(2);
		Match.PickTeam(1, Match.BlueAreaX);
		Match.WalkTo(2, Match.RedAreaX);
		Match.Set("P2_Jump", 1f);
		string numbers = "";
		int largest = 0;
		int smallest = 1000;
		// Steps up to 400 frames (8 s) until the instructions show. Player 2 holds jump for the
		// first 30 frames, which picks red, and then releases it.
		for (int i = 0; i < 400 && !Match.Shows("Instructions"); i++) {
			Match.Frames(1);
			Match.Set("P2_Jump", i < 30 ? 1f : 0f);
			GUIText countdown = Helpers.GetGUISystem().GetHud().countdown;
			if (countdown.enabled) {
				// A text is appended only when it differs from the end of the string, so a number
				// held over many frames is recorded once. Font sizes are tracked over every
				// enabled frame.
				if (!numbers.EndsWith(countdown.text)) {
					numbers += countdown.text;
				}
				largest = Mathf.RoundToInt(Mathf.Max(largest, countdown.fontSize));
				smallest = Mathf.RoundToInt(Mathf.Min(smallest, countdown.fontSize));
			}
		}

		Assert.Equal("<b>5</b><b>4</b><b>3</b><b>2</b><b>1</b>", numbers);
		Assert.Equal(144, largest);
		Assert.Equal(48, smallest);
		Assert.Null(GameObject.FindWithTag("StartGate"));
		Match.Frames(101);
		Assert.False(Match.Shows("Instructions"));
		// After kick-off, jumping in the red area leaves player 1 blue.
		Match.WalkTo(2, 9f);
		Match.PickTeam(1, Match.RedAreaX);
		Assert.Equal("BLUE", Match.Player(1).teamState.shortName);
		// Following the gem at x 16 too, the camera sits right of the players' middle.
		Assert.True(Camera.main.transform.position.x > 3f);
	}

	[Fact]
	public void PlayersRunJumpFloatAndLand()
	{
		Match.Start();
		Player player = Match.Join(1);
		Rigidbody body = player.rigidbody;
		SpriteRenderer sprite = player.GetComponent<SpriteRenderer>();

		// Holding left for 20 frames reaches a speed of 12 to the left and turns the player 180
		// degrees about y. The sprite name, with its last two characters dropped, must end in
		// Moving.
		Match.Set("P1_Horizontal", -1f);
		Match.Frames(20);
		Assert.Equal(-12f, body.velocity.x, 3);
		Assert.Equal(180f, player.transform.eulerAngles.y);
		Assert.EndsWith("Moving", sprite.sprite.name.Substring(0, sprite.sprite.name.Length - 2));
		Match.Set("P1_Horizontal", 0f);
		Match.Frames(10);
		Assert.Equal(0f, body.velocity.x);

		// The first frame of a held jump gives an upward speed above 18. After 30 more frames the
		// rise holds at 4 while floating, and two frames after release the player falls, landing
		// at y 0.5 within 80 frames.
		Match.Set("P1_Jump", 1f);
		Match.Frames(1);
		Assert.True(body.velocity.y > 18f);
		Assert.Contains("Jumping", sprite.sprite.name);
		Match.Frames(30);
		Assert.Equal(4f, body.velocity.y, 3);
		Assert.Contains("Floating", sprite.sprite.name);
		Match.Set("P1_Jump", 0f);
		Match.Frames(2);
		Assert.True(body.velocity.y < 0f);
		Assert.Contains("Falling", sprite.sprite.name);
		Match.Frames(80);
		Assert.Equal(0.5f, player.transform.position.y, 3);
		Assert.Contains("Idle", sprite.sprite.name);

		// An animation left at the default delay of 0 holds its sprite rather than freezing the game.
		player.GetComponent<SpriteAnimator>().GetAnimation("Idle").delay = 0f;
		// The frames run on a background thread that is joined with a 5 s limit. A hang therefore
		// fails the assertion instead of blocking the run, and the thread cannot keep the process
		// alive.
		Thread frames = new Thread(() => Match.Frames(2)) { IsBackground = true };
		frames.Start();
		Assert.True(frames.Join(5000));
		Assert.Contains("Idle", sprite.sprite.name);
	}

	[Fact]
	public void AHitKnocksTheOpponentBackAndTakesItsControl()
	{
		Match.KickOff();
		Player blue = Match.Player(1);
		Match.WalkTo(1, 2.5f);
		Match.Frames(200);
		Camera camera = Camera.main;
		Vector3 cameraBefore = camera.transform.position;

		// Attack held for two frames makes one burst. A frame later blue is knocked left faster
		// than 30, tinted gray and shown in its GetHit sprite, and the camera has moved by 0.1.
		Match.Set("P2_Attack", 1f);
		Match.Frames(2);
		Match.Set("P2_Attack", 0f);
		Assert.Single(Object.FindObjectsOfType<BurstAction>());
		Match.Frames(1);
		Assert.True(blue.rigidbody.velocity.x < -30f);
		Assert.Equal(Color.gray, blue.GetComponent<SpriteRenderer>().color);
		Assert.Contains("GetHit", blue.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(0.1f, Vector3.Distance(cameraBefore, camera.transform.position), 2);

		// Blue holds right throughout. Twenty frames later it is still not moving right, and
		// within 15 more frames it is, so control has returned.
		Match.Set("P1_Horizontal", 1f);
		Match.Frames(20);
		Assert.Empty(Object.FindObjectsOfType<BurstAction>());
		Assert.True(blue.rigidbody.velocity.x <= 0f);
		Match.Frames(15);
		Assert.True(blue.rigidbody.velocity.x > 0f);
	}

	[Fact]
	public void TheTeamHoldingTheGemScores()
	{
		Match.KickOff();
		Player red = Match.Player(2);
		Goal gem = Match.Gem();
		Match.Set("P2_Horizontal", 1f);
		// Red runs right for up to 300 frames (6 s) until it owns the gem.
		for (int i = 0; i < 300 && gem.owner == null; i++) {
			Match.Frames(1);
		}

		Assert.Same(red, gem.owner);
		Match.Set("P2_Horizontal", -1f);
		Match.Frames(20);
		Assert.Equal(0.2f, gem.transform.localScale.x, 3);
		float start = red.transform.position.x;
		Match.Frames(50);
		// A carrier runs at about 90% of the top speed of 12.
		Assert.InRange(start - red.transform.position.x, 9.5f, 11f);
		// The carried gem sits 0.8 units left of the carrier's x.
		Assert.Equal(red.transform.position.x - 0.8f, gem.transform.position.x, 3);
		Match.Set("P2_Horizontal", 1f);
		Match.Frames(40);
		Match.Set("P2_Horizontal", 0f);

		// After red stops, 280 frames grow the gem's x scale past 0.9. Fifteen frames later player
		// 2 is shown +1, and 25 frames after that red's score is 1 and the gem's worth has become
		// 2.
		Match.Frames(280);
		Assert.True(gem.transform.localScale.x > 0.9f);
		Match.Frames(15);
		Assert.Equal("<b>+1</b>", Match.Text("Score Label for Player 2"));
		Match.Frames(25);
		Assert.Equal("<b>1</b>", Match.Text("Team 2 Score"));
		Assert.Equal(2, gem.worth);

		// Dropping frees the gem at once: its parent body is thrown upward faster than 10 and the
		// gem is half transparent. A hundred frames later the parent rests at y 0.3.
		Match.Press("P2_Drop");
		Match.Set("P2_Horizontal", 1f);
		Assert.Null(gem.owner);
		Assert.True(gem.transform.parent.rigidbody.velocity.y > 10f);
		Assert.Equal(0.5f, gem.GetComponent<SpriteRenderer>().color.a);
		Match.Frames(30);
		Match.Set("P2_Horizontal", 0f);
		Match.Frames(70);
		Assert.Equal(0.3f, gem.transform.parent.position.y, 2);
	}

	[Fact]
	public void FivePointsWinAndTheNextMatchStarts()
	{
		// PlayUntilRedWins stops on the first frame the win text shows, with player 2 frozen and
		// the text coloured 200 and 50 over 255.
		Match.PlayUntilRedWins();
		Assert.Equal("<b>RED WINS!</b>", Match.Text("Winning Team"));
		Assert.Equal((Color)new Color32(200, 50, 50, 255), Helpers.GetGUISystem().GetHud().winningTeam.color);
		Assert.True(Match.Player(2).Frozen);

		// Player 1's jump after 100 frames does not end the result. Player 2's jump, 160 frames
		// later, does: two frames after it, players and scores are reset, the gem is back at x 16
		// and the join prompt shows.
		Match.Frames(100);
		Match.Press("P1_Jump");
		Assert.True(Match.Shows("Winning Team"));
		Match.Frames(160);
		Match.Press("P2_Jump");
		Match.Frames(2);

		Assert.Empty(Helpers.GetPlayers());
		Assert.Equal("Press jump to join", Match.Text("Join"));
		Assert.Equal("<b>0</b>", Match.Text("Team 2 Score"));
		Assert.Equal(16f, Match.Gem().transform.position.x, 3);
	}

	[Fact]
	public void TheEdgeOfTheMapPushesAndBlowsBack()
	{
		Match.KickOff();
		Player blue = Match.Player(1);
		Match.Set("P1_Horizontal", -1f);
		// Running left for 200 frames leaves blue right of x -23 and not incapacitated, so the
		// edge pushes without a hit.
		Match.Frames(200);
		Assert.True(blue.transform.position.x > -23f);
		Assert.False(blue.IsIncapacitated());

		// Red dashes blue deep into the zone: when the hit ends, blue is blown back into the level.
		Match.WalkTo(1, -15f);
		Match.WalkTo(2, -12f);
		Match.Set("P2_Horizontal", -1f);
		Match.Press("P2_Attack");
		Match.Set("P2_Horizontal", 0f);
		// Steps up to 100 frames until blue's tint is exactly black. On that frame blue is
		// expected past x -27, incapacitated and blown right faster than 30.
		for (int i = 0; i < 100 && !blue.GetComponent<SpriteRenderer>().color.Equals(Color.black); i++) {
			Match.Frames(1);
		}
		Assert.True(blue.transform.position.x < -27f);
		Assert.True(blue.IsIncapacitated());
		Assert.Equal(Color.black, blue.GetComponent<SpriteRenderer>().color);
		Assert.True(blue.rigidbody.velocity.x > 30f);
		// Blue is still incapacitated 48 frames later and free 2 frames after that, 50 frames or
		// one second after the black frame, and by then back right of x -22.
		Match.Frames(48);
		Assert.True(blue.IsIncapacitated());
		Match.Frames(2);
		Assert.False(blue.IsIncapacitated());
		Assert.True(blue.transform.position.x > -22f);
	}

	[Fact]
	public void CamerasFollowAndLabelsMarkPlayersOffScreen()
	{
		Match.KickOff();
		Camera camera = Camera.main;
		Transform background = GameObject.FindWithTag("BackgroundCamera").transform;
		float mainX = camera.transform.position.x;
		float backgroundX = background.position.x;
		Match.WalkTo(1, -20f);
		Match.Frames(100);
		// The background camera moves (120 - 2 * 20 * 16 / 9) / 64 for each unit the main one moves.
		float ratio = (background.position.x - backgroundX) / (camera.transform.position.x - mainX);
		Assert.True(camera.transform.position.x < mainX - 2f);
		// With these numbers, (120 - 71.11) / 64 is about 0.764 background units for each unit the
		// main camera moves.
		Assert.Equal((120f - 40f * 16f / 9f) / 64f, ratio, 3);

		GUIText label = Match.Player(2).transform.GetChild(0).guiText;
		Assert.False(label.enabled);

		// Once player 2 jumps, the camera zooms out by less than one unit between two frames,
		// never passes size 20, and settles at 20.
		Match.Set("P2_Jump", 1f);
		Match.Frames(1);
		float sizeBefore = camera.orthographicSize;
		Match.Frames(1);
		Assert.True(camera.orthographicSize > sizeBefore);
		Assert.True(camera.orthographicSize < sizeBefore + 1f);
		for (int i = 0; i < 1000 && !label.enabled; i++) {
			Match.Frames(1);
			Assert.True(camera.orthographicSize <= 20f);
		}

		Assert.True(label.enabled);
		Assert.Equal(0.97f, label.transform.position.y, 3);
		Match.Frames(100);
		Assert.Equal(20f, camera.orthographicSize, 1);
	}
}

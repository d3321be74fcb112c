// Stands in for the Unity scene and prefabs, which Unity builds from files made in its editor:
// here they are built in code, as plainly as the scripts allow, with blank placeholder sprites.
// No game logic lives here; the scripts do everything once the scene is built.
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Empties the world and builds the scene. Prefabs stay inactive; only their copies play.
	/// </summary>
	public static void Build()
	{
		World.Clear();

		// GameState's Awake looks up the GUISystem, so it is built and active first.
		GameObject guiSystemObj = Make("GUISystem", "GUISystem", null, Vector3.zero, Vector3.one);
		guiSystemObj.AddComponent<GUISystem>().gameHudPrefab = MakeHudPrefab();
		guiSystemObj.SetActive(true);

		// The cameras come before Kamisama, so in their first frame no match has started yet.
		GameObject mainCameraObj = Make("Main Camera", "MainCamera", null, new Vector3(0f, 0f, -10f), Vector3.one);
		mainCameraObj.AddComponent<Camera>().orthographicSize = 8f;
		mainCameraObj.AddComponent<MainCameraControl>();
		mainCameraObj.SetActive(true);

		GameObject background = Make("Background", "Untagged", null, new Vector3(0f, 30f, 10f), new Vector3(120f, 80f, 1f));
		background.AddComponent<SpriteRenderer>().sprite = Blank("Background");
		background.SetActive(true);

		GameObject backgroundCameraObj = Make("Background Camera", "BackgroundCamera", null, new Vector3(0f, 0f, -10f), Vector3.one);
		backgroundCameraObj.AddComponent<Camera>().orthographicSize = 20f;
		backgroundCameraObj.AddComponent<BackgroundCameraControl>().background = background.transform;
		backgroundCameraObj.SetActive(true);

		GameObject kamisamaObj = Make("Kamisama", "Kamisama", null, Vector3.zero, Vector3.one);
		kamisamaObj.AddComponent<Kamisama>();
		Spawner spawner = kamisamaObj.AddComponent<Spawner>();
		kamisamaObj.AddComponent<GameState>();
		kamisamaObj.AddComponent<InteractionResolver>();
		kamisamaObj.AddComponent<PlayerSpawnController>();

		spawner.levelPrefab = MakeLevelPrefab();
		spawner.playerPrefab = MakePlayerPrefab();
		spawner.chargingPSPrefab = MakeParticlesPrefab("Charging Particles");
		spawner.aimReticlePrefab = MakeParticlesPrefab("Aim Reticle");
		spawner.burstAttackPrefab = MakeAttackPrefab<BurstAction>("Burst");
		spawner.airBurstAttackPrefab = MakeAttackPrefab<AirBurstAction>("Air Burst");
		spawner.dashAttackPrefab = MakeAttackPrefab<DashAction>("Dash");
		spawner.airDashAttackPrefab = MakeAttackPrefab<AirDashAction>("Air Dash");
		spawner.uppercutAttackPrefab = MakeAttackPrefab<UppercutAction>("Uppercut");
		spawner.spikeAttackPrefab = MakeAttackPrefab<SpikeAction>("Spike");

		GameObject label = Make("Label", "Untagged", null, Vector3.zero, Vector3.one);
		label.AddComponent<GUIText>();
		label.AddComponent<ObjectLabel>();
		spawner.attachableLabelPrefab = label.transform;

		spawner.bluePlayerAnimations = MakeAnimations("blue1");
		spawner.bluePlayer2Animations = MakeAnimations("blue2");
		spawner.bluePlayer3Animations = MakeAnimations("blue3");
		spawner.bluePlayer4Animations = MakeAnimations("blue4");
		spawner.redPlayerAnimations = MakeAnimations("red1");
		spawner.redPlayer2Animations = MakeAnimations("red2");
		spawner.redPlayer3Animations = MakeAnimations("red3");
		spawner.redPlayer4Animations = MakeAnimations("red4");

		kamisamaObj.SetActive(true);
	}

	/// <summary>
	/// A new object, inactive until its components are in place.
	/// </summary>
	static GameObject Make(string name, string tag, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject obj = new GameObject(name);
		obj.SetActive(false);
		obj.tag = tag;
		obj.transform.parent = parent;
		obj.transform.localPosition = position;
		obj.transform.localScale = scale;
		return obj;
	}

	static Sprite Blank(string name)
	{
		Sprite sprite = new Sprite();
		sprite.name = name;
		return sprite;
	}

	static Collider Box(GameObject obj, bool isTrigger)
	{
		Collider collider = obj.AddComponent<Collider>();
		collider.isTrigger = isTrigger;
		return collider;
	}

	static GameHud MakeHudPrefab()
	{
		GameObject hudObj = Make("GameHud", "Untagged", null, Vector3.zero, Vector3.one);
		GameHud hud = hudObj.AddComponent<GameHud>();
		hud.join = HudText(hudObj, "Join", 0.5f, 0.2f, "Press jump to join");
		hud.betX = HudText(hudObj, "Bet X", 0.3f, 0.8f, "X: bet on blue");
		hud.betB = HudText(hudObj, "Bet B", 0.7f, 0.8f, "B: bet on red");
		hud.chooseATeam = HudText(hudObj, "Choose A Team", 0.5f, 0.7f, "Jump up through a team area to choose a team");
		hud.countdown = HudText(hudObj, "Countdown", 0.5f, 0.5f, "");
		hud.equalTeams = HudText(hudObj, "Equal Teams", 0.5f, 0.15f, "Teams must be even");
		hud.instructions = HudText(hudObj, "Instructions", 0.5f, 0.6f, "Hold the gem to score");
		GameObject controls = Make("Controls", "Untagged", hudObj.transform, new Vector3(0.5f, 0.4f, 0f), Vector3.one);
		hud.controls = controls.AddComponent<GUITexture>();
		controls.SetActive(true);
		hud.team1Label = HudText(hudObj, "Team 1 Label", 0.1f, 0.95f, "BLUE");
		hud.team2Label = HudText(hudObj, "Team 2 Label", 0.9f, 0.95f, "RED");
		hud.team1Score = HudText(hudObj, "Team 1 Score", 0.1f, 0.88f, "0");
		hud.team2Score = HudText(hudObj, "Team 2 Score", 0.9f, 0.88f, "0");
		hud.winningTeam = HudText(hudObj, "Winning Team", 0.5f, 0.5f, "");
		hud.p1ScoreLabel = HudText(hudObj, "P1 Score", 0.2f, 0.3f, "");
		hud.p2ScoreLabel = HudText(hudObj, "P2 Score", 0.4f, 0.3f, "");
		hud.p3ScoreLabel = HudText(hudObj, "P3 Score", 0.6f, 0.3f, "");
		hud.p4ScoreLabel = HudText(hudObj, "P4 Score", 0.8f, 0.3f, "");
		return hud;
	}

	static GUIText HudText(GameObject hudObj, string name, float x, float y, string text)
	{
		GameObject textObj = Make(name, "Untagged", hudObj.transform, new Vector3(x, y, 0f), Vector3.one);
		GUIText guiText = textObj.AddComponent<GUIText>();
		guiText.text = text;
		guiText.enabled = false;
		textObj.SetActive(true);
		return guiText;
	}

	/// <summary>
	/// Ground from x -52 to 52 with its top at y 0; players spawn between x -3 and 3.
	/// </summary>
	static Transform MakeLevelPrefab()
	{
		GameObject level = Make("Level", "Level", null, Vector3.zero, Vector3.one);
		Transform parent = level.transform;

		Box(Piece("Ground", "Ground", parent, new Vector3(0f, -1f, 0f), new Vector3(104f, 2f, 1f)), false);
		Box(Piece("Platform", "PlatformNormal", parent, new Vector3(-12f, 4f, 0f), new Vector3(4f, 0.5f, 1f)), false);
		// The wall hangs from 2 to 10 above the ground: players walk under it and wall jump in the air.
		Box(Piece("Wall", "PlatformNormal", parent, new Vector3(-19f, 6f, 0f), new Vector3(1f, 8f, 1f)), false);

		// The trigger under the one-way platform reaches from its top to 2.5 below it.
		GameObject oneWay = Piece("One Way Platform", "PlatformOneWay", parent, new Vector3(0f, 4f, 0f), new Vector3(6f, 0.5f, 1f));
		Box(oneWay, false);
		GameObject oneWayTrigger = Piece("One Way Trigger", "Untagged", oneWay.transform, new Vector3(0f, -2f, 0f), new Vector3(1f, 5f, 1f));
		Box(oneWayTrigger, true);
		oneWayTrigger.AddComponent<PlatformOneWayTriggerListener>();

		Box(Piece("Start Gate", "StartGate", parent, new Vector3(10f, 10f, 0f), new Vector3(1f, 20f, 1f)), false);

		TeamAreaPiece("Team Area 1", "TeamArea1", parent, -8f);
		TeamAreaPiece("Team Area 2", "TeamArea2", parent, 6f);

		// The edge zones reach from x 22 out to each end of the ground, and from 10 below it to 20 above:
		// a player knocked in at full strength is still inside when its hit ends.
		GameObject leftEdge = Piece("Left Edge", "Untagged", parent, new Vector3(-37f, 5f, 0f), new Vector3(30f, 30f, 1f));
		Box(leftEdge, true);
		leftEdge.AddComponent<EdgeOfMapTriggerListener>();
		GameObject rightEdge = Piece("Right Edge", "Untagged", parent, new Vector3(37f, 5f, 0f), new Vector3(30f, 30f, 1f));
		Box(rightEdge, true);
		rightEdge.AddComponent<EdgeOfMapTriggerListener>();

		GameObject worthZone = Piece("Goal Worth", "Untagged", parent, new Vector3(-13f, 1.5f, 0f), new Vector3(3f, 3f, 1f));
		Box(worthZone, true);
		GoalWorth goalWorth = worthZone.AddComponent<GoalWorth>();
		goalWorth.hasWorth = true;
		goalWorth.worth = 3;

		// The gem's trigger reaches past its container's box, so a player pushed out of the box
		// still touches it.
		GameObject container = Piece("Goal Container", "Goal", parent, new Vector3(16f, 0.3f, 0f), new Vector3(0.6f, 0.6f, 1f));
		container.AddComponent<GoalMovement>();
		container.AddComponent<Rigidbody>();
		Box(container, false);
		GameObject gem = Piece("Gem", "RealGoal", container.transform, Vector3.zero, Vector3.one);
		gem.AddComponent<Goal>();
		gem.AddComponent<GoalTriggerListener>();
		gem.AddComponent<SpriteRenderer>().sprite = Blank("Gem");
		BoxCollider gemTrigger = gem.AddComponent<BoxCollider>();
		gemTrigger.isTrigger = true;
		gemTrigger.size = new Vector3(2f, 2f, 1f);

		return parent;
	}

	static GameObject Piece(string name, string tag, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject piece = Make(name, tag, parent, position, scale);
		piece.SetActive(true);
		return piece;
	}

	/// <summary>
	/// Three wide and three high, standing on the ground: low enough to jump up through.
	/// </summary>
	static void TeamAreaPiece(string name, string tag, Transform parent, float x)
	{
		GameObject area = Piece(name, tag, parent, new Vector3(x, 1.5f, 0f), new Vector3(3f, 3f, 1f));
		area.AddComponent<TeamArea>();
		area.AddComponent<TeamAreaTriggerListener>();
		Box(area, true);
		area.AddComponent<SpriteRenderer>().sprite = Blank(name);
	}

	static Transform MakePlayerPrefab()
	{
		GameObject playerObj = Make("Player", "Player", null, Vector3.zero, Vector3.one);
		Player player = playerObj.AddComponent<Player>();
		player.getHitAudio = playerObj.AddComponent<AudioSource>();
		player.attackAudio = playerObj.AddComponent<AudioSource>();
		player.getGoalAudio = playerObj.AddComponent<AudioSource>();
		player.dropGoalAudio = playerObj.AddComponent<AudioSource>();
		player.changeTeamAudio = playerObj.AddComponent<AudioSource>();
		playerObj.AddComponent<PlayerInput>();
		playerObj.AddComponent<PlayerMovement>();
		playerObj.AddComponent<PlayerAnimator>();
		playerObj.AddComponent<SpriteAnimator>();
		playerObj.AddComponent<SpriteRenderer>().sortingLayerName = "Players";
		playerObj.AddComponent<Rigidbody>();
		Box(playerObj, false);
		return playerObj.transform;
	}

	static Transform MakeAttackPrefab<T>(string name) where T : Action, new()
	{
		GameObject attack = Make(name, "Attack", null, Vector3.zero, Vector3.one);
		attack.AddComponent<T>();
		attack.AddComponent<AttackTriggerListener>();
		Box(attack, true);
		Transform particles = MakeParticlesPrefab(name + " Particles");
		particles.parent = attack.transform;
		particles.gameObject.SetActive(true);
		return attack.transform;
	}

	static Transform MakeParticlesPrefab(string name)
	{
		GameObject particles = Make(name, "Untagged", null, Vector3.zero, Vector3.one);
		particles.AddComponent<ParticleSystem>();
		particles.AddComponent<Renderer>();
		return particles.transform;
	}

	/// <summary>
	/// The ten animations that PlayerAnimator plays, two blank sprites each; the moves of the
	/// attacks and the hit play once and stop on their last sprite.
	/// </summary>
	static SpriteAnimation[] MakeAnimations(string set)
	{
		string[] names = {
			Constants.ANIMATION_PLAYER_IDLE, Constants.ANIMATION_PLAYER_MOVING, Constants.ANIMATION_PLAYER_JUMPING,
			Constants.ANIMATION_PLAYER_FLOATING, Constants.ANIMATION_PLAYER_FALLING, Constants.ANIMATION_PLAYER_GETHIT,
			Constants.ANIMATION_PLAYER_BURST, Constants.ANIMATION_PLAYER_TACKLE, Constants.ANIMATION_PLAYER_SPIKE,
			Constants.ANIMATION_PLAYER_UPPERCUT
		};
		SpriteAnimation[] animations = new SpriteAnimation[names.Length];
		for (int i = 0; i < names.Length; i++) {
			SpriteAnimation animation = new SpriteAnimation();
			animation.name = names[i];
			animation.delay = 0.1f;
			animation.loop = i < 5;
			animation.sprites = new Sprite[] { Blank(set + " " + names[i] + " 0"), Blank(set + " " + names[i] + " 1") };
			animations[i] = animation;
		}
		return animations;
	}
}

/*
 * Keeps at most one GUI screen alive, destroying the current one before instantiating the HUD
 * prefab. Each frame it reads both players' jump buttons into a new mostRecentInput snapshot,
 * comparing against the previous snapshot so confirm fires once per press.
 */
using UnityEngine;

/// <summary>
/// GUI system handles GUI input and has references to specific GUI states.  These are spawned as prefabs.
/// </summary>
public class GUISystem : MonoBehaviour {
	public GUIInput mostRecentInput;
	
	private BaseGuiScreen currentGuiScreen;


	public GameHud gameHudPrefab;



	public void ShowNothing()
	{
		if (currentGuiScreen != null)
		{
			Destroy(currentGuiScreen.gameObject);
			currentGuiScreen = null;
		}
	}
	public void ShowInGameHud()
	{
		ShowNothing();
		currentGuiScreen = Instantiate(gameHudPrefab) as GameHud;
		
	}

	public GameHud GetHud(){

		// Needs ShowInGameHud to have run first; currentGuiScreen is null after ShowNothing.
		GameHud hud = currentGuiScreen.GetComponent<GameHud>();
		return hud;
	}
	void Awake(){
		
		ShowNothing();

		this.mostRecentInput = new GUIInput();
		mostRecentInput.players = new GUIPlayerInput[2];
	}


	void Update(){
		var thisFrameInput = new GUIInput();
		thisFrameInput.players = new GUIPlayerInput[2];
		for(var playerNum = 1; playerNum <= 2; playerNum++)
		{
			var playerInd = playerNum - 1;
			var thisFrameGUIInput = new GUIPlayerInput();
			bool confirmIsBeingPressed = Input.GetButton("P"+playerNum+"_Jump");
			// Confirm is true only on the frame the button goes from released to pressed: held on
			// frames 1 and 2 gives confirm on frame 1 only.
			thisFrameGUIInput.confirm = confirmIsBeingPressed && !mostRecentInput.players[playerInd]._confirmBeingPressed;
			thisFrameGUIInput._confirmBeingPressed = confirmIsBeingPressed;
			
			thisFrameInput.players[playerInd] = thisFrameGUIInput;
		}
		thisFrameInput.any = new GUIPlayerInput();
		// The any entry ORs both players, so either player's press counts.
		foreach (var player in thisFrameInput.players)
		{
			thisFrameInput.any.confirm = thisFrameInput.any.confirm || player.confirm;
			thisFrameInput.any._confirmBeingPressed = thisFrameInput.any._confirmBeingPressed || player._confirmBeingPressed;
		}

		mostRecentInput = thisFrameInput;
		

	}
}

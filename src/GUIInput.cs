using UnityEngine;

public struct GUIInput {
	public GUIPlayerInput[] players;
	public GUIPlayerInput any;
}

public struct GUIPlayerInput {
	public bool confirm;
	
	/// <summary>
	/// Holds the press state between calls of TranslateInput.
	/// </summary>
	public bool _confirmBeingPressed; // internal detail used in TranslateInput
}

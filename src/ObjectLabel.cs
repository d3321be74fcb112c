using UnityEngine;

/// <summary>
/// A label that follows target: each frame its GUIText sits at the main camera's viewport point of
/// the target's position plus offset, kept clampBorderSize inside the screen when clampToScreen.
/// </summary>
public class ObjectLabel : MonoBehaviour {
	public Transform target;
	public Vector3 offset;
	public bool clampToScreen;
	public float clampBorderSize;

	void Update () {
		Vector3 viewportPosition = Camera.main.WorldToViewportPoint(target.position + offset);
		if (clampToScreen) {
			viewportPosition.x = Mathf.Clamp(viewportPosition.x, clampBorderSize, 1.0f - clampBorderSize);
			viewportPosition.y = Mathf.Clamp(viewportPosition.y, clampBorderSize, 1.0f - clampBorderSize);
		}
		transform.position = viewportPosition;
	}
}

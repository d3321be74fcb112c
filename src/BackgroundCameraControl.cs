/*
 * Moves a background camera across a background image in proportion to where the main camera sits
 * inside a fixed play region. The main camera's position is turned into 0–1 fractions on each
 * axis, and those fractions pick a point along the range the background camera can travel without
 * its view going past the image edges.
 */
using UnityEngine;

//controls a lerping camera 
public class BackgroundCameraControl : MonoBehaviour
{

	//actual values - top and bottom +_ viewbox size = top and bottom of the actual image
	private const float mainBottom = 3f;
	/// <summary>
	/// The main camera's vertical range runs from 3 to 63, and its horizontal range from -32 to 32.
	/// </summary>
	private const float mainHeight = 60f;
	
	private const float mainLeft = -32f;
	private const float mainWidth = 64f;
	

	public Transform background;

	public void SetPositionBasedOnMainCamera(Camera mainCamera)
	{

		var cam = GetComponent<Camera>();
		// The minimum is inset by half the view height, and the travel range by the full view
		// height, so the view stays inside the image.
		var background_min_y = background.renderer.bounds.min.y + cam.orthographicSize;
		var background_h = background.renderer.bounds.size.y - cam.orthographicSize * 2f;
		var background_min_x = background.renderer.bounds.min.x + cam.orthographicSize * cam.aspect;
		var background_w = (background.renderer.bounds.size.x - (cam.orthographicSize * cam.aspect * 2f));
		var mainCamera_posY = mainCamera.transform.position.y;
		var mainCamera_posX = mainCamera.transform.position.x;

		//get y for the smaller camera 
		float y; 
		// Clamped to 0–1; for example, a main camera at y 33 gives (33 − 3) / 60 = 0.5, halfway up
		// the travel range.
		if (mainCamera_posY <= mainBottom)
		{
			y = 0f;
		}
		else if (mainCamera_posY >= mainBottom + mainHeight)
		{
			y = 1f;
		}
		else
		{
			y = (mainCamera_posY - mainBottom) / mainHeight;
		}

		//x per se
		float x; 
		if (mainCamera_posX <= mainLeft)
		{
			x = 0f;
		}
		else if (mainCamera_posX >= -mainLeft)
		{
			x = 1f;
		}
		else
		{
			x = ((mainCamera_posX - mainLeft) / mainWidth);
		}
		// The camera keeps its own z, so only x and y follow the main camera.
		transform.position = new Vector3 (background_min_x + (background_w * x), background_min_y + (background_h * y), transform.position.z);
	}
}

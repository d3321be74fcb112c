// Stand-in for the Unity engine: there is no renderer. The drawing, camera, GUI, particle and audio
// classes hold the values that the scripts give them, for the host program to print.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public string sortingLayerName;

		/// <summary>
		/// The transform's position and absolute lossy scale (a unit box scaled).
		/// </summary>
		public Bounds bounds {
			get { return Bounds.OfBox(transform, Vector3.one); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Sprite : Object
	{
	}

	/// <summary>
	/// An orthographic camera.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;

		/// <summary>
		/// The first active camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				GameObject cameraObj = GameObject.FindWithTag("MainCamera");
				return cameraObj == null ? null : cameraObj.GetComponent<Camera>();
			}
		}

		/// <summary>
		/// (0, 0) is the bottom left of the view and (1, 1) the top right; z is the distance in
		/// front of the camera.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 offset = position - transform.position;
			return new Vector3(offset.x / (2f * orthographicSize * aspect) + 0.5f, offset.y / (2f * orthographicSize) + 0.5f, offset.z);
		}
	}

	/// <summary>
	/// Text on screen; its transform's x and y are viewport coordinates.
	/// </summary>
	public class GUIText : Behaviour
	{
		public string text;
		public Color color = Color.white;
		public int fontSize;
	}

	public class GUITexture : Behaviour
	{
	}

	public class ParticleSystem : Component
	{
		public float startSpeed;
		public float startSize;
		public Color startColor = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}
	}
}

// Stand-in for the Unity engine: the world of game objects and its frame loop, with Time, Input,
// PlayerPrefs, Application and Debug. The host program runs it through World.Step and World.Clear.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the engine does between the host program and the scripts: one frame of 0.02 s at a time.
	/// </summary>
	public static class World
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		private static int frame;

		/// <summary>
		/// One frame: Start for new components, FixedUpdate, the physics step, Update, LateUpdate,
		/// then the destroys.
		/// </summary>
		public static void Step()
		{
			frame++;
			Time.time = frame * Time.deltaTime;
			foreach (MonoBehaviour behaviour in Behaviours(false)) {
				behaviour.started = true;
				behaviour.SendMessage("Start");
			}
			Send("FixedUpdate");
			Physics.Step();
			Send("Update");
			Send("LateUpdate");
			foreach (Object obj in toDestroy.ToArray()) {
				GameObject gameObject = obj as GameObject;
				if (gameObject != null) {
					if ((object)gameObject.transform.parent != null) {
						gameObject.transform.parent.children.Remove(gameObject.transform);
					}
					DestroyTree(gameObject);
				} else if (!obj.destroyed) {
					Component component = (Component)obj;
					component.destroyed = true;
					component.owner.components.Remove(component);
				}
			}
			toDestroy.Clear();
			Input.EndFrame();
		}

		/// <summary>
		/// Empties the world for a new run: objects, time, input, saved prefs and physics state.
		/// </summary>
		public static void Clear()
		{
			objects.Clear();
			toDestroy.Clear();
			frame = 0;
			Time.time = 0;
			Input.Clear();
			PlayerPrefs.Clear();
			Physics.Clear();
		}

		private static void Send(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours(true)) {
				if (!behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
					behaviour.SendMessage(message);
				}
			}
		}

		private static List<MonoBehaviour> Behaviours(bool started)
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject obj in objects) {
				if (obj.activeInHierarchy) {
					foreach (Component component in obj.components) {
						MonoBehaviour behaviour = component as MonoBehaviour;
						if ((object)behaviour != null && behaviour.awoken && behaviour.started == started) {
							found.Add(behaviour);
						}
					}
				}
			}
			return found;
		}

		internal static void SendToObject(GameObject obj, string message, object arg)
		{
			foreach (Component component in obj.components.ToArray()) {
				MonoBehaviour behaviour = component as MonoBehaviour;
				if ((object)behaviour != null && behaviour.awoken && behaviour.enabled) {
					behaviour.SendMessage(message, arg);
				}
			}
		}

		/// <summary>
		/// Runs Awake once on each component of the active objects in this tree.
		/// </summary>
		internal static void AwakeTree(GameObject obj)
		{
			if (!obj.activeInHierarchy) {
				return;
			}
			foreach (Component component in obj.components.ToArray()) {
				MonoBehaviour behaviour = component as MonoBehaviour;
				if ((object)behaviour != null && !behaviour.awoken) {
					behaviour.awoken = true;
					behaviour.SendMessage("Awake");
				}
			}
			foreach (Transform child in obj.transform.children.ToArray()) {
				AwakeTree(child.gameObject);
			}
		}

		private static void DestroyTree(GameObject obj)
		{
			obj.destroyed = true;
			objects.Remove(obj);
			foreach (Component component in obj.components) {
				component.destroyed = true;
			}
			foreach (Transform child in obj.transform.children) {
				DestroyTree(child.gameObject);
			}
		}

		/// <summary>
		/// Copies the object of the original with its children and components; references that
		/// point inside the original point to the copies. The copy is active, its Awakes run, and
		/// the copy of what was passed is returned.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, copies);
			foreach (Object made in copies.Values) {
				for (System.Type type = made.GetType(); type != typeof(object); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = field.GetValue(made) as Object;
						Object replacement;
						if ((object)value != null && copies.TryGetValue(value, out replacement)) {
							field.SetValue(made, replacement);
						}
					}
				}
			}
			copy.transform.parentTransform = null;
			copy.transform.localPosition = position ?? source.transform.position;
			copy.activeSelf = true;
			AwakeTree(copy);
			return copies[original];
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
		{
			GameObject copy = (GameObject)source.Clone();
			copies[source] = copy;
			copy.components = new List<Component>();
			foreach (Component component in source.components) {
				Component componentCopy = (Component)component.Clone();
				MonoBehaviour behaviour = componentCopy as MonoBehaviour;
				if ((object)behaviour != null) {
					behaviour.awoken = false;
					behaviour.started = false;
				}
				copies[component] = componentCopy;
				copy.components.Add(componentCopy);
			}
			objects.Add(copy);
			copy.transform.children = new List<Transform>();
			foreach (Transform child in source.transform.children) {
				copy.transform.children.Add(CopyTree(child.gameObject, copies).transform);
			}
			return copy;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime {
			get { return 0.02f; }
		}
	}

	/// <summary>
	/// Buttons and axes by name (P1_Horizontal, P1_Jump, ...); the host program sets them.
	/// </summary>
	public static class Input
	{
		private static Dictionary<string, float> axes = new Dictionary<string, float>();
		private static HashSet<string> buttonsDown = new HashSet<string>();
		private static HashSet<string> buttonsDownLastFrame = new HashSet<string>();

		public static float GetAxis(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetButton(string buttonName)
		{
			return buttonsDown.Contains(buttonName);
		}

		/// <summary>
		/// Pressed this frame and up the frame before.
		/// </summary>
		public static bool GetButtonDown(string buttonName)
		{
			return buttonsDown.Contains(buttonName) && !buttonsDownLastFrame.Contains(buttonName);
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		public static void SetButton(string buttonName, bool down)
		{
			if (down) {
				buttonsDown.Add(buttonName);
			} else {
				buttonsDown.Remove(buttonName);
			}
		}

		internal static void EndFrame()
		{
			buttonsDownLastFrame = new HashSet<string>(buttonsDown);
		}

		internal static void Clear()
		{
			axes.Clear();
			buttonsDown.Clear();
			buttonsDownLastFrame.Clear();
		}
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		internal static void Clear()
		{
			ints.Clear();
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		LinuxPlayer
	}

	public static class Application
	{
		public static RuntimePlatform platform {
			get { return RuntimePlatform.LinuxPlayer; }
		}
	}

	public static class Debug
	{
		/// <summary>
		/// There is no renderer: nothing is drawn.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}
	}
}

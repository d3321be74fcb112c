// Stand-in for the Unity engine: rigidbodies, axis-aligned box colliders, ignored pairs and
// raycasts, plainly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Has no gravity of its own: the scripts apply theirs.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic;
	}

	/// <summary>
	/// A box: the transform's position and absolute lossy scale.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Bounds bounds {
			get {
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		private static List<Tuple<Collider, Collider>> ignoredPairs = new List<Tuple<Collider, Collider>>();

		/// <summary>
		/// Sets the pair aside from collisions, or brings it back.
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			ignoredPairs.RemoveAll(pair => IsPair(pair, collider1, collider2));
			if (ignore) {
				ignoredPairs.Add(Tuple.Create(collider1, collider2));
			}
		}

		private static bool IsPair(Tuple<Collider, Collider> pair, Collider a, Collider b)
		{
			return (ReferenceEquals(pair.Item1, a) && ReferenceEquals(pair.Item2, b)) ||
			       (ReferenceEquals(pair.Item1, b) && ReferenceEquals(pair.Item2, a));
		}

		/// <summary>
		/// Every enabled collider whose box the ray enters within the distance; a ray that starts
		/// inside a box does not hit it.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			Vector3 step = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in Colliders()) {
				Bounds box = collider.bounds;
				float enter = float.NegativeInfinity;
				float exit = float.PositiveInfinity;
				bool missed = false;
				float[] from = { origin.x, origin.y };
				float[] along = { step.x, step.y };
				float[] min = { box.min.x, box.min.y };
				float[] max = { box.max.x, box.max.y };
				for (int axis = 0; axis < 2; axis++) {
					if (along[axis] == 0f) {
						missed = missed || from[axis] < min[axis] || from[axis] > max[axis];
					} else {
						float t1 = (min[axis] - from[axis]) / along[axis];
						float t2 = (max[axis] - from[axis]) / along[axis];
						enter = Math.Max(enter, Math.Min(t1, t2));
						exit = Math.Min(exit, Math.Max(t1, t2));
					}
				}
				if (!missed && enter <= exit && enter >= 0f && enter <= distance) {
					hits.Add(new RaycastHit { collider = collider });
				}
			}
			return hits.ToArray();
		}

		private static List<Collider> Colliders()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject obj in World.objects) {
				Collider collider = obj.GetComponent<Collider>();
				if ((object)collider != null && collider.enabled && obj.activeInHierarchy) {
					colliders.Add(collider);
				}
			}
			return colliders;
		}

		internal static void Step()
		{
		}

		internal static void Clear()
		{
			ignoredPairs.Clear();
		}
	}
}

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
	/// A box: the transform's position and absolute lossy scale (a unit box scaled).
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal Vector3 unscaledSize = Vector3.one;

		public Bounds bounds {
			get { return Bounds.OfBox(transform, unscaledSize); }
		}
	}

	/// <summary>
	/// A collider whose box is size times the transform's scale.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 size {
			get { return unscaledSize; }
			set { unscaledSize = value; }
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
			return new List<Collider>(Array.FindAll(Object.FindObjectsOfType<Collider>(), collider => collider.enabled));
		}

		/// <summary>
		/// Moves each rigidbody that is not kinematic by its velocity and pushes its solid collider
		/// out of the solid colliders it overlaps, then sends the trigger messages.
		/// </summary>
		internal static void Step()
		{
			List<Collider> colliders = Colliders();
			foreach (GameObject obj in World.objects) {
				Rigidbody body = obj.GetComponent<Rigidbody>();
				if ((object)body == null || body.isKinematic || !obj.activeInHierarchy) {
					continue;
				}
				body.transform.position += body.velocity * Time.deltaTime;
				Collider collider = obj.GetComponent<Collider>();
				if (!colliders.Contains(collider) || collider.isTrigger) {
					continue;
				}
				foreach (Collider other in colliders) {
					if (ReferenceEquals(other, collider) || other.isTrigger || ignoredPairs.Exists(pair => IsPair(pair, collider, other))) {
						continue;
					}
					Bounds a = collider.bounds;
					Bounds b = other.bounds;
					float overlapX = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
					float overlapY = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
					if (overlapX <= 0f || overlapY <= 0f) {
						continue;
					}
					// The push stops only the motion into the other box.
					Vector3 velocity = body.velocity;
					if (overlapX < overlapY) {
						float push = a.center.x < b.center.x ? -overlapX : overlapX;
						body.transform.position += new Vector3(push, 0f, 0f);
						velocity.x = velocity.x * push < 0f ? 0f : velocity.x;
					} else {
						float push = a.center.y < b.center.y ? -overlapY : overlapY;
						body.transform.position += new Vector3(0f, push, 0f);
						velocity.y = velocity.y * push < 0f ? 0f : velocity.y;
					}
					body.velocity = velocity;
				}
			}
			SendTriggerMessages(colliders);
		}

		private static Dictionary<Tuple<Collider, Collider>, bool> touching = new Dictionary<Tuple<Collider, Collider>, bool>();

		/// <summary>
		/// For each pair of which at least one is a trigger and at least one belongs to a rigidbody
		/// (not the same one): OnTriggerEnter once, OnTriggerStay each step, OnTriggerExit when they
		/// part, to both objects. Touching is not overlapping.
		/// </summary>
		private static void SendTriggerMessages(List<Collider> colliders)
		{
			Dictionary<Tuple<Collider, Collider>, bool> now = new Dictionary<Tuple<Collider, Collider>, bool>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i];
					Collider b = colliders[j];
					Rigidbody bodyA = BodyOf(a.transform);
					Rigidbody bodyB = BodyOf(b.transform);
					if ((!a.isTrigger && !b.isTrigger) || ReferenceEquals(bodyA, bodyB) || !Overlap(a.bounds, b.bounds)) {
						continue;
					}
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					now[pair] = true;
					string message = touching.ContainsKey(pair) ? "OnTriggerStay" : "OnTriggerEnter";
					World.SendToObject(a.gameObject, message, b);
					World.SendToObject(b.gameObject, message, a);
				}
			}
			foreach (Tuple<Collider, Collider> pair in touching.Keys) {
				if (!now.ContainsKey(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed) {
					World.SendToObject(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
					World.SendToObject(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
				}
			}
			touching = now;
		}

		private static Rigidbody BodyOf(Transform transform)
		{
			for (; (object)transform != null; transform = transform.parent) {
				Rigidbody body = transform.GetComponent<Rigidbody>();
				if ((object)body != null) {
					return body;
				}
			}
			return null;
		}

		private static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		internal static void Clear()
		{
			ignoredPairs.Clear();
			touching.Clear();
		}
	}
}

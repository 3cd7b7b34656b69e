// Stand-in for the engine's physics: bodies that move by their velocity, axis-aligned box colliders that report
// when they start to touch, keep touching and part, and rays cast against those boxes. No forces, no response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		/// <summary>
		/// useGravity is never read, so bodies keep their velocity and never fall, unlike Unity,
		/// where gravity accelerates them.
		/// </summary>
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = transform.lossyScale;
			// Rotation is ignored and the box stays axis-aligned, unlike Unity, where a box
			// collider turns with its transform.
			Vector3 half = new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y), Mathf.Abs(s.z * size.z)) / 2;
			min = c - half;
			max = c + half;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		internal static readonly HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

		static List<BoxCollider> Boxes()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (BoxCollider box in go.GetComponents<BoxCollider>())
						if (box.enabled) boxes.Add(box);
			return boxes;
		}

		static Rigidbody Body(Component c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
				if (rb != null) return rb;
			}
			return null;
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody rb = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
				if (rb == null || rb.isKinematic) continue;
				Vector3 p = rb.position + rb.velocity * dt;
				// Only FreezePositionY is honoured, unlike Unity, which also freezes X and Z when
				// those flags are set.
				if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) p.y = rb.position.y;
				rb.position = p;
			}
			List<BoxCollider> boxes = Boxes();
			Rigidbody[] bodies = new Rigidbody[boxes.Count];
			Vector3[] mins = new Vector3[boxes.Count], maxs = new Vector3[boxes.Count];
			for (int i = 0; i < boxes.Count; i++)
			{
				bodies[i] = Body(boxes[i]);
				boxes[i].Bounds(out mins[i], out maxs[i]);
			}
			List<(BoxCollider, BoxCollider, bool)> enter = new List<(BoxCollider, BoxCollider, bool)>();
			List<(BoxCollider, BoxCollider)> stay = new List<(BoxCollider, BoxCollider)>();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (a.gameObject == b.gameObject || (ra == null && rb == null) || (ra != null && ra == rb)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					// Touching solid boxes report only when at least one body is moved by physics.
					bool counts = trigger || (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
					if (!counts || !Overlap(mins[i], maxs[i], mins[j], maxs[j])) continue;
					now.Add((a, b));
					if (!contacts.Contains((a, b))) enter.Add((a, b, trigger));
					else if (!trigger) stay.Add((a, b));
				}
			List<(BoxCollider, BoxCollider)> parted = new List<(BoxCollider, BoxCollider)>();
			// Solid boxes that part send nothing, unlike Unity, which sends OnCollisionExit, and
			// triggers get no OnTriggerStay here, unlike Unity.
			foreach ((BoxCollider, BoxCollider) pair in contacts)
				if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger)) parted.Add(pair);
			contacts.Clear();
			contacts.UnionWith(now);
			foreach ((BoxCollider a, BoxCollider b, bool trigger) in enter)
			{
				if (trigger) Both(a, b, "OnTriggerEnter");
				else Both(a, b, "OnCollisionEnter");
			}
			foreach ((BoxCollider a, BoxCollider b) in stay) Both(a, b, "OnCollisionStay");
			foreach ((BoxCollider a, BoxCollider b) in parted)
				if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) Both(a, b, "OnTriggerExit");
		}

		static void Both(BoxCollider a, BoxCollider b, string message)
		{
			Tell(a, b, message);
			Tell(b, a, message);
		}

		static void Tell(BoxCollider self, BoxCollider other, string message)
		{
			object arg = message.StartsWith("OnTrigger") ? (object)other : new Collision { gameObject = other.gameObject, collider = other };
			foreach (Behaviour behaviour in self.gameObject.GetComponents<Behaviour>())
				if (self.gameObject.activeInHierarchy) Engine.Send(behaviour, message, arg);
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		/// <summary>Hits the nearest box that the ray enters within the distance; a box it starts inside is passed over.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool hit = false;
			foreach (BoxCollider box in Boxes())
			{
				Vector3 min, max;
				box.Bounds(out min, out max);
				float enter = 0, exit = float.MaxValue;
				bool inside = true, misses = false;
				for (int axis = 0; axis < 3; axis++)
				{
					float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
					float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
					float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
					float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
					if (o <= lo || o >= hi) inside = false;
					if (d == 0) { if (o < lo || o > hi) misses = true; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (inside || misses || enter > exit || enter > best) continue;
				best = enter;
				hit = true;
				hitInfo = new RaycastHit { collider = box, point = ray.GetPoint(enter), distance = enter };
			}
			return hit;
		}
	}
}

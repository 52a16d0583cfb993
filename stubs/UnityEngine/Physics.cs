// Stand-in for the game engine's physics, plain: colliders are boxes aligned to the world axes,
// rigidbodies move by their velocity each fixed step, contacts send OnCollisionEnter, and laser
// particles are cast along their emitter's forward. No physics solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(MathF.Abs(s.x), MathF.Abs(s.y), MathF.Abs(s.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		/// <summary>
		/// Step never reads useGravity, so bodies do not fall in this stub, unlike Unity, which
		/// applies gravity while it is set.
		/// </summary>
		public bool useGravity = true, freezeRotation;
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void MoveRotation(Quaternion rot) => transform.rotation = rot;
		/// <summary>
		/// Adds torque divided by mass straight to angularVelocity, without the inertia tensor or
		/// the turn into the body's local axes that Unity applies.
		/// </summary>
		public void AddRelativeTorque(Vector3 torque) { if (mass > 0) angularVelocity += torque * Time.fixedDeltaTime / mass; }
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Transform transform => gameObject.transform;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		static bool[,] ignoredLayers = new bool[32, 32];
		static HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>(), contacts = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) => ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers[layer1, layer2];

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) { ignoredPairs.Add((collider1, collider2)); ignoredPairs.Add((collider2, collider1)); }
			else { ignoredPairs.Remove((collider1, collider2)); ignoredPairs.Remove((collider2, collider1)); }
		}

		internal static void Reset()
		{
			ignoredLayers = new bool[32, 32];
			ignoredPairs.Clear();
			contacts.Clear();
		}

		static List<Collider> Colliders() => Engine.LiveComponents<Collider>().Where(c => c.enabled).ToList();

		// The boxes along a ray, nearest first; a box that holds the origin is hit at distance 0.
		static List<RaycastHit> RaycastAll(Ray ray, float maxDistance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				float near = 0, far = maxDistance;
				for (int axis = 0; axis < 3 && near <= far; axis++)
				{
					float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis), lo = Axis(b.min, axis), hi = Axis(b.max, axis);
					if (MathF.Abs(d) < 1e-8f)
					{
						if (o < lo || o > hi) near = float.MaxValue;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = MathF.Max(near, MathF.Min(t1, t2));
					far = MathF.Min(far, MathF.Max(t1, t2));
				}
				if (near <= far) hits.Add(new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near });
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

		/// <summary>
		/// Unity's Raycast does not detect a collider that holds the ray's origin, which this stub
		/// does.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = RaycastAll(ray, maxDistance).FirstOrDefault();
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders().Where(c =>
		{
			Bounds b = c.bounds;
			return Vector3.Distance(position, Vector3.Max(b.min, Vector3.Min(b.max, position))) <= radius;
		}).ToArray();

		// One fixed step: rigidbodies move and spin, laser particles are cast, and each new overlap
		// that involves a rigidbody sends OnCollisionEnter to both sides unless a rule ignores it.
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody rb in Engine.LiveComponents<Rigidbody>())
			{
				rb.transform.position += rb.velocity * dt;
				// Angular velocity goes to Rotate as degrees per second here, while Unity's
				// angularVelocity is in radians per second.
				if (!rb.freezeRotation && rb.angularVelocity != Vector3.zero)
					rb.transform.Rotate(rb.angularVelocity.x * dt, rb.angularVelocity.y * dt, rb.angularVelocity.z * dt);
			}
			foreach (ParticleSystem ps in Engine.LiveComponents<ParticleSystem>().Where(p => p.isPlaying))
				foreach (RaycastHit hit in RaycastAll(new Ray(ps.transform.position, ps.transform.forward), ps.range))
					Engine.SendMessage(ps.gameObject, "OnParticleCollision", hit.collider.gameObject);

			List<Collider> colliders = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rbB = b.attachedRigidbody;
					if ((ra == null && rbB == null) || ra == rbB || ignoredLayers[a.gameObject.layer, b.gameObject.layer] || ignoredPairs.Contains((a, b)) || !a.bounds.Intersects(b.bounds))
						continue;
					now.Add((a, b));
					if (!contacts.Contains((a, b))) entered.Add((a, b));
				}
			contacts = now;
			foreach ((Collider a, Collider b) in entered)
			{
				Engine.SendMessage(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, collider = b });
				Engine.SendMessage(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, collider = a });
			}
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): box and sphere colliders, rays, rigidbodies that fall
// under gravity and come to rest on what is under them, and trigger enter/exit (none for a collider
// switched off or destroyed). Written for this project; plain geometry, no physics engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
		internal virtual bool Ray(Vector3 origin, Vector3 dir, out float distance) { distance = 0; return false; }

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 p = transform.TransformPoint(corner);
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
		}

		internal override bool Ray(Vector3 origin, Vector3 dir, out float distance)
		{
			distance = 0;
			Vector3 o = transform.InverseTransformPoint(origin);
			Vector3 d = transform.InverseTransformPoint(origin + dir) - o;
			Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
			float tmin = 0f, tmax = float.MaxValue;
			for (int a = 0; a < 3; a++)
			{
				if (Mathf.Abs(d[a]) < 1e-9f)
				{
					if (o[a] < lo[a] || o[a] > hi[a]) return false;
					continue;
				}
				float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			// A ray that starts inside the box does not hit it, as in the engine.
			if (o[0] > lo[0] && o[0] < hi[0] && o[1] > lo[1] && o[1] < hi[1] && o[2] > lo[2] && o[2] < hi[2]) return false;
			distance = (transform.TransformPoint(o + d * tmin) - origin).magnitude;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
		internal float worldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Mathf.Abs(s.x), Math.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 r = Vector3.one * worldRadius;
			min = worldCenter - r;
			max = worldCenter + r;
		}

		internal override bool Ray(Vector3 origin, Vector3 dir, out float distance)
		{
			distance = 0;
			Vector3 m = origin - worldCenter;
			float r = worldRadius, b = Vector3.Dot(m, dir), c = Vector3.Dot(m, m) - r * r;
			if (c <= 0) return false;
			float disc = b * b - c;
			if (b > 0 || disc < 0) return false;
			distance = -b - Mathf.Sqrt(disc);
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity = Vector3.zero;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float contact = 1e-3f;
		static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { touching.Clear(); }

		static List<Collider> colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects())
				foreach (Component c in go.components)
					if (c is Collider col && col.live) list.Add(col);
			return list;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			return RaycastAll(origin, direction, distance, DefaultRaycastLayers);
		}

		/// <summary>Every collider the ray meets within the distance, in scene order, not sorted.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Ray(origin, dir, out float d) && d <= distance)
					hits.Add(new RaycastHit { collider = c, distance = d, point = origin + dir * d });
			}
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit h in RaycastAll(origin, direction, distance, layerMask))
				if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return Raycast(origin, direction, out RaycastHit hit, distance, layerMask);
		}

		static bool overlap(Collider a, Collider b)
		{
			if (a is SphereCollider sa && b is SphereCollider sb)
				return (sa.worldCenter - sb.worldCenter).magnitude < sa.worldRadius + sb.worldRadius - contact;
			if (b is SphereCollider) { Collider t = a; a = b; b = t; }
			b.Bounds(out Vector3 bmin, out Vector3 bmax);
			if (a is SphereCollider s)
			{
				Vector3 p = Vector3.Max(bmin, Vector3.Min(bmax, s.worldCenter));
				return (p - s.worldCenter).magnitude < s.worldRadius - contact;
			}
			a.Bounds(out Vector3 amin, out Vector3 amax);
			for (int i = 0; i < 3; i++)
				if (amin[i] >= bmax[i] - contact || bmin[i] >= amax[i] - contact) return false;
			return true;
		}

		static bool sameBody(Collider a, Collider b) { return a.transform.root == b.transform.root; }

		/// <summary>Moves the falling rigidbodies and sends trigger enter and exit.</summary>
		internal static void Step(float dt)
		{
			List<Collider> all = colliders();
			foreach (GameObject go in Engine.SceneObjects())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				// Only bodies with gravity on that are not kinematic move here, and only through
				// this step. Unity also moves a non-kinematic body by its velocity when useGravity
				// is off.
				if (!body || !go.activeInHierarchy || body.isKinematic || !body.useGravity) continue;
				body.velocity += gravity * dt;
				Vector3 before = go.transform.position;
				go.transform.position = before + body.velocity * dt;
				foreach (Collider mine in all)
				{
					if (mine.isTrigger || mine.attachedRigidbody != body) continue;
					foreach (Collider other in all)
					{
						if (other.isTrigger || sameBody(mine, other) || !overlap(mine, other)) continue;
						// Unity's solver pushes bodies apart along the contact and keeps sideways
						// velocity. Here any overlap lifts the body onto the other collider's top
						// and zeroes its whole velocity, whichever side it touched.
						mine.Bounds(out Vector3 min, out Vector3 max);
						other.Bounds(out Vector3 omin, out Vector3 omax);
						// Comes to rest on top of what it fell into.
						go.transform.position += new Vector3(0, omax.y - min.y, 0);
						body.velocity = Vector3.zero;
					}
				}
			}
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider a = all[i];
				if (!a.attachedRigidbody) continue;
				for (int j = 0; j < all.Count; j++)
				{
					Collider b = all[j];
					if (i == j || sameBody(a, b) || !(a.isTrigger || b.isTrigger)) continue;
					if (b.attachedRigidbody && j < i) continue;
					if (overlap(a, b)) now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in now)
				if (!touching.Contains(pair)) send(pair, "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> pair in touching)
				if (!now.Contains(pair) && pair.Key.live && pair.Value.live) send(pair, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void send(KeyValuePair<Collider, Collider> pair, string message)
		{
			Engine.SendToObject(pair.Key.gameObject, message, pair.Value);
			Engine.SendToObject(pair.Value.gameObject, message, pair.Key);
		}
	}
}

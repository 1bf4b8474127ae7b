// Stand-in for UnityEngine.Physics2D, RaycastHit2D, Collision2D and ContactPoint2D (plain .NET replacement;
// Unity is not on this machine). Queries test the axis-aligned boxes of the enabled colliders of active
// scene objects against a layer mask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		internal static readonly LayerMatrix layers = new LayerMatrix();

		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers { get; set; } = true;
		public static bool queriesStartInColliders { get; set; } = true;
		public static bool callbacksOnDisable { get; set; } = true;

		internal static void ResetSettings()
		{
			gravity = new Vector2(0f, -9.81f);
			queriesHitTriggers = true;
			queriesStartInColliders = true;
			callbacksOnDisable = true;
			layers.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { layers.Set(layer1, layer2, ignore); }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return layers.Get(layer1, layer2); }

		/// <summary>The enabled colliders of active scene objects whose body (if any) is simulated.</summary>
		internal static List<Collider2D> LiveColliders()
		{
			List<Collider2D> list = Engine.Active<Collider2D>();
			list.RemoveAll(c => { Rigidbody2D b = c.attachedRigidbody; return b != null && !b.simulated; });
			return list;
		}

		static List<Collider2D> QueryColliders(int layerMask, float minDepth, float maxDepth)
		{
			List<Collider2D> list = LiveColliders();
			list.RemoveAll(c =>
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) return true;
				if (c.isTrigger && !queriesHitTriggers) return true;
				float z = c.transform.position.z;
				return z < minDepth || z > maxDepth;
			});
			return list;
		}

		// ---- rays ----

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return Linecast(start, end, DefaultRaycastLayers); }
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return Linecast(start, end, layerMask, float.NegativeInfinity, float.PositiveInfinity); }

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask, float minDepth, float maxDepth)
		{
			List<RaycastHit2D> hits = Cast(start, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}

		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			return Cast(start, end - start, (end - start).magnitude, layerMask, float.NegativeInfinity, float.PositiveInfinity).ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return Raycast(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity); }

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask, minDepth, maxDepth);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity).ToArray();
		}

		/// <summary>Every collider the ray meets within distance, nearest first; one it starts in is met at distance 0.</summary>
		static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			if (distance < 0) distance = 0;
			Vector2 dir = direction.sqrMagnitude > 0 ? direction.normalized : Vector2.zero;
			foreach (Collider2D c in QueryColliders(layerMask, minDepth, maxDepth))
			{
				Aabb box = c.WorldBox();
				float d; Vector3 normal; bool inside;
				if (dir == Vector2.zero) { if (!box.Contains(origin, 2)) continue; d = 0; normal = Vector3.zero; inside = true; }
				else if (!box.Ray(origin, dir, distance, 2, out d, out normal, out inside)) continue;
				if (inside && !queriesStartInColliders) continue;
				if (inside) normal = -dir;
				Vector2 point = origin + dir * d;
				hits.Add(new RaycastHit2D(c, point, normal, d, distance > 0 && !float.IsInfinity(distance) ? d / distance : 0));
			}
			return hits.OrderBy(h => h.distance).ToList(); // stable: the list order on ties
		}

		// ---- overlaps ----

		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }

		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (Collider2D c in QueryColliders(layerMask, float.NegativeInfinity, float.PositiveInfinity))
				if (c.WorldBox().Contains(point, 2)) return c;
			return null;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, DefaultRaycastLayers); }

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in QueryColliders(layerMask, float.NegativeInfinity, float.PositiveInfinity))
			{
				Aabb box = c.WorldBox();
				if (((Vector2)box.ClosestPoint(point, 2) - point).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle) { return OverlapBox(point, size, angle, DefaultRaycastLayers); }

		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			Collider2D[] all = OverlapBoxAll(point, size, angle, layerMask);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) { return OverlapBoxAll(point, size, angle, DefaultRaycastLayers); }

		/// <summary>The angle is ignored: the box is axis-aligned.</summary>
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			Aabb query = Aabb.FromCenter(point, new Vector3(Math.Abs(size.x) * 0.5f, Math.Abs(size.y) * 0.5f, 0));
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in QueryColliders(layerMask, float.NegativeInfinity, float.PositiveInfinity))
				if (c.WorldBox().Overlaps(query, 2, -1e-6f)) found.Add(c);
			return found.ToArray();
		}
	}

	public struct RaycastHit2D
	{
		Collider2D m_Collider;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance, float fraction)
		{
			m_Collider = collider;
			this.point = point;
			this.centroid = point;
			this.normal = normal;
			this.distance = distance;
			this.fraction = fraction;
		}

		public Vector2 point { get; set; }
		public Vector2 centroid { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public Collider2D collider { get { return m_Collider; } }
		public Rigidbody2D rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Transform transform
		{
			get
			{
				Rigidbody2D body = rigidbody;
				return body != null ? body.transform : m_Collider != null ? m_Collider.transform : null;
			}
		}

		public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float separation { get; internal set; }
		public float normalImpulse { get; internal set; }
		public float tangentImpulse { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Rigidbody2D otherRigidbody { get { return otherCollider != null ? otherCollider.attachedRigidbody : null; } }
		/// <summary>
		/// Always true in this stub. In Unity it is false when the contact's response has been
		/// turned off, for example by a one-way platform effector.
		/// </summary>
		public bool enabled { get { return true; } }
	}

	/// <summary>What a body met, seen from one side: collider is the other one, otherCollider this side's.</summary>
	public class Collision2D
	{
		internal ContactPoint2D[] contactArray = new ContactPoint2D[0];

		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public Rigidbody2D otherRigidbody { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
		/// <summary>
		/// Always true in this stub. Unity reports false here when the collision response has been
		/// turned off, for example by a one-way platform effector.
		/// </summary>
		public bool enabled { get { return true; } }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null; } }
		public Transform transform { get { GameObject go = gameObject; return go != null ? go.transform : null; } }
		public ContactPoint2D[] contacts { get { return (ContactPoint2D[])contactArray.Clone(); } }
		public int contactCount { get { return contactArray.Length; } }

		public ContactPoint2D GetContact(int index) { return contactArray[index]; }

		public int GetContacts(ContactPoint2D[] contacts)
		{
			int n = Math.Min(contacts.Length, contactArray.Length);
			Array.Copy(contactArray, contacts, n);
			return n;
		}
	}
}

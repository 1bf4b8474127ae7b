// Stand-in for UnityEngine.Physics, RaycastHit, Collision, ContactPoint and QueryTriggerInteraction (plain .NET
// replacement; Unity is not on this machine). Queries test the axis-aligned boxes of the enabled colliders of
// active scene objects against a layer mask; as in Unity, a ray does not hit a collider it starts inside.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		internal static readonly LayerMatrix layers = new LayerMatrix();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;
		public static float defaultContactOffset { get; set; } = 0.01f;

		internal static void ResetSettings()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			queriesHitTriggers = true;
			layers.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { layers.Set(layer1, layer2, ignore); }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return layers.Get(layer1, layer2); }

		/// <summary>The enabled colliders of active scene objects.</summary>
		internal static List<Collider> LiveColliders()
		{
			List<Collider> list = Engine.Active<Collider>();
			list.RemoveAll(c => !c.enabled);
			return list;
		}

		static List<Collider> QueryColliders(int layerMask, QueryTriggerInteraction triggers)
		{
			bool hitTriggers = triggers == QueryTriggerInteraction.Collide || (triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			List<Collider> list = LiveColliders();
			list.RemoveAll(c => (layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !hitTriggers));
			return list;
		}

		// ---- rays ----

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<RaycastHit> hits = Cast(origin, 0, direction, maxDistance, layerMask, queryTriggerInteraction);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, 0, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask, queryTriggerInteraction);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude, layerMask, queryTriggerInteraction);
		}

		/// <summary>A sphere swept along the direction; colliders it overlaps at the start are not hit, as in Unity.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<RaycastHit> hits = Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
		}

		/// <summary>Every collider a ray (radius 0) or sphere meets within maxDistance, nearest first.</summary>
		static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude == 0 || maxDistance < 0) return hits;
			Vector3 dir = direction.normalized;
			foreach (Collider c in QueryColliders(layerMask, triggers))
			{
				// The stub tests every collider as its axis-aligned world box, so a ray can hit a
				// sphere, capsule or rotated box near the corners of that box, where Unity's ray
				// would pass by the true shape.
				Aabb box = c.WorldBox();
				if ((box.ClosestPoint(origin, 3) - origin).sqrMagnitude <= radius * radius) continue; // starts inside
				float d; Vector3 normal; bool inside;
				// A sphere cast here is a ray against the box given by Expanded(radius), not a
				// swept sphere as in Unity, so its hits near the box's edges and corners can
				// differ from Unity's.
				if (!box.Expanded(radius).Ray(origin, dir, maxDistance, 3, out d, out normal, out inside) || inside) continue;
				Vector3 center = origin + dir * d;
				hits.Add(new RaycastHit(c, radius > 0 ? box.ClosestPoint(center, 3) : center, normal, d));
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		// ---- overlaps ----

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<Collider> found = new List<Collider>();
			// The stub measures the distance to each collider's axis-aligned box, so it also
			// reports a sphere, capsule or rotated box whose box corner is within radius while its
			// true surface is not, unlike Unity, which tests the real shape.
			foreach (Collider c in QueryColliders(layerMask, queryTriggerInteraction))
				if ((c.WorldBox().ClosestPoint(position, 3) - position).sqrMagnitude <= radius * radius) found.Add(c);
			return found.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;
		}
	}

	public struct RaycastHit
	{
		Collider m_Collider;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			m_Collider = collider;
			this.point = point;
			this.normal = normal;
			this.distance = distance;
		}

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				return body != null ? body.transform : m_Collider != null ? m_Collider.transform : null;
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float separation { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	/// <summary>What a body met, seen from one side: collider is the other one.</summary>
	public class Collision
	{
		internal ContactPoint[] contactArray = new ContactPoint[0];

		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public Vector3 impulse { get; internal set; }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null; } }
		public Transform transform { get { GameObject go = gameObject; return go != null ? go.transform : null; } }
		public ContactPoint[] contacts { get { return (ContactPoint[])contactArray.Clone(); } }
		public int contactCount { get { return contactArray.Length; } }

		public ContactPoint GetContact(int index) { return contactArray[index]; }

		public int GetContacts(ContactPoint[] contacts)
		{
			int n = Math.Min(contacts.Length, contactArray.Length);
			Array.Copy(contactArray, contacts, n);
			return n;
		}
	}
}

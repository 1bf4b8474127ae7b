// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider and CapsuleCollider (plain .NET replacement;
// Unity is not on this machine). Shapes are axis-aligned boxes around the center point of the transform,
// sized by lossyScale; the box does not turn with the rotation. Spheres and capsules take part as their bounding boxes.
using System;

namespace UnityEngine
{
	public partial class Collider : Component
	{
		internal int stepIndex;        // position in this step's list of colliders
		internal Rigidbody stepBody;   // attachedRigidbody, taken once per step
		internal Aabb stepBox;         // the box, taken once per step and after each move

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public float contactOffset { get; set; } = 0.01f;

		/// <summary>The Rigidbody on this object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentValue)
					foreach (Component c in t.gameObject.components)
						if (c is Rigidbody && !c.destroyed) return (Rigidbody)c;
				return null;
			}
		}

		public Bounds bounds { get { Aabb b = WorldBox(); return new Bounds(b.center, b.max - b.min); } }

		internal Aabb WorldBox()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Vector3 local = LocalCenter();
			Vector3 center = local == Vector3.zero ? t.position : t.TransformPoint(local);
			return Aabb.FromCenter(center, LocalHalfSize(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))));
		}

		internal virtual Vector3 LocalCenter() { return Vector3.zero; }

		/// <summary>Half the size of the box, scaled.</summary>
		internal virtual Vector3 LocalHalfSize(Vector3 absScale) { return Vector3.zero; }

		public Vector3 ClosestPoint(Vector3 position) { return WorldBox().ClosestPoint(position, 3); }
		public Vector3 ClosestPointOnBounds(Vector3 position) { return WorldBox().ClosestPoint(position, 3); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 LocalCenter() { return center; }

		internal override Vector3 LocalHalfSize(Vector3 absScale)
		{
			Vector3 s = size;
			return new Vector3(Math.Abs(s.x) * absScale.x, Math.Abs(s.y) * absScale.y, Math.Abs(s.z) * absScale.z) * 0.5f;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override Vector3 LocalCenter() { return center; }

		internal override Vector3 LocalHalfSize(Vector3 absScale)
		{
			float r = Math.Abs(radius) * Math.Max(absScale.x, Math.Max(absScale.y, absScale.z));
			return new Vector3(r, r, r);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		/// <summary>The axis of the capsule's length: 0 x, 1 y, 2 z.</summary>
		public int direction { get; set; } = 1;

		internal override Vector3 LocalCenter() { return center; }

		internal override Vector3 LocalHalfSize(Vector3 absScale)
		{
			return CapsuleHalfSize(radius, height, direction, absScale);
		}

		internal static Vector3 CapsuleHalfSize(float radius, float height, int direction, Vector3 absScale)
		{
			int axis = direction < 0 || direction > 2 ? 1 : direction;
			float across = 0;
			for (int i = 0; i < 3; i++) if (i != axis) across = Math.Max(across, absScale[i]);
			float r = Math.Abs(radius) * across;
			Vector3 half = new Vector3(r, r, r);
			half[axis] = Math.Max(Math.Abs(height) * absScale[axis] * 0.5f, r);
			return half;
		}
	}
}

// Stand-in for UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D and PhysicsMaterial2D (plain .NET
// replacement; Unity is not on this machine). Shapes are axis-aligned boxes around the offset point of the
// transform, sized by lossyScale; the box does not turn with the rotation. A circle takes part as its bounding box.
using System;

namespace UnityEngine
{
	public class PhysicsMaterial2D : Object
	{
		public float friction { get; set; } = 0.4f;
		public float bounciness { get; set; }

		public PhysicsMaterial2D() { }
		public PhysicsMaterial2D(string name) { this.name = name; }
	}

	public partial class Collider2D : Behaviour
	{
		internal int stepIndex;          // position in this step's list of colliders
		internal Rigidbody2D stepBody;   // attachedRigidbody, taken once per step
		internal Aabb stepBox;           // the box, taken once per step and after each move

		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public bool usedByEffector { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public float density { get; set; } = 1f;

		/// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentValue)
					foreach (Component c in t.gameObject.components)
						if (c is Rigidbody2D && !c.destroyed) return (Rigidbody2D)c;
				return null;
			}
		}

		/// <summary>The world box (z: the transform's, with no depth).</summary>
		public Bounds bounds
		{
			get
			{
				Aabb b = WorldBox();
				Vector3 c = b.center;
				c.z = transform.position.z;
				Vector3 size = b.max - b.min;
				size.z = 0;
				return new Bounds(c, size);
			}
		}

		/// <summary>Half the size of the shape before scaling.</summary>
		internal virtual Vector2 LocalHalfSize(Vector2 absScale) { return Vector2.zero; }

		internal Aabb WorldBox()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Vector2 o = offset;
			Vector3 center = o == Vector2.zero ? t.position : t.TransformPoint(o);
			center.z = 0;
			Vector2 half = LocalHalfSize(new Vector2(Math.Abs(s.x), Math.Abs(s.y)));
			return Aabb.FromCenter(center, new Vector3(half.x, half.y, 0));
		}

		public bool OverlapPoint(Vector2 point) { return WorldBox().Contains(point, 2); }

		public Vector2 ClosestPoint(Vector2 position) { return WorldBox().ClosestPoint(position, 2); }

		/// <summary>True when this collider touched the other one in the last physics step.</summary>
		public bool IsTouching(Collider2D collider) { return Engine.Touching2D(this, collider); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public float edgeRadius { get; set; }
		public bool autoTiling { get; set; }

		internal override Vector2 LocalHalfSize(Vector2 absScale)
		{
			Vector2 s = size;
			return new Vector2(Math.Abs(s.x) * absScale.x * 0.5f + edgeRadius, Math.Abs(s.y) * absScale.y * 0.5f + edgeRadius);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override Vector2 LocalHalfSize(Vector2 absScale)
		{
			float r = Math.Abs(radius) * Math.Max(absScale.x, absScale.y);
			return new Vector2(r, r);
		}
	}
}

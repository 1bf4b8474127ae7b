// Stand-in for UnityEngine.CharacterController, CollisionFlags and ControllerColliderHit (plain .NET
// replacement; Unity is not on this machine). Move slides the controller's box along the solid colliders
// of other objects, vertical part first, climbs ledges up to stepOffset and sends OnControllerColliderHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
		public float moveLength { get; internal set; }
	}

	public class CharacterController : Collider
	{
		float simpleMoveFall; // SimpleMove's own falling speed

		public Vector3 center { get; set; }
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public float skinWidth { get; set; } = 0.08f;
		public float minMoveDistance { get; set; } = 0.001f;
		public bool detectCollisions { get; set; } = true;
		public bool enableOverlapRecovery { get; set; } = true;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		internal override Vector3 LocalCenter() { return center; }

		/// <summary>Radius by the larger of the x and z scales, height by the y scale.</summary>
		internal override Vector3 LocalHalfSize(Vector3 absScale) { return CapsuleCollider.CapsuleHalfSize(radius, height, 1, absScale); }

		/// <summary>Moves by speed (units per second) on x and z, with gravity; true when grounded.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			float dt = Time.deltaTime;
			simpleMoveFall = isGrounded ? 0 : simpleMoveFall;
			simpleMoveFall += Physics.gravity.y * dt;
			Move(new Vector3(speed.x * dt, simpleMoveFall * dt, speed.z * dt));
			return isGrounded;
		}

		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled || !gameObject.activeInHierarchy)
			{
				Debug.LogError("CharacterController.Move called on inactive controller");
				return CollisionFlags.None;
			}
			Transform t = transform;
			Vector3 start = t.position;
			if (motion.magnitude < minMoveDistance) { velocity = Vector3.zero; return collisionFlags; }

			List<Collider> solids = Physics.LiveColliders();
			solids.RemoveAll(o => o.isTrigger || o == (object)this || o.transform.IsChildOf(t) || Physics.layers.Get(gameObject.layer, o.gameObject.layer));
			List<Aabb> boxes = solids.ConvertAll(o => o.WorldBox());
			Aabb box = WorldBox();
			Vector3 startCenter = box.center;
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();

			Vector3 half = (box.max - box.min) * 0.5f;
			int n = Engine.SubSteps(Math.Max(Math.Abs(motion.x), Math.Max(Math.Abs(motion.y), Math.Abs(motion.z))), Math.Min(half.x, Math.Min(half.y, half.z)));
			for (int i = 0; i < n; i++)
			{
				foreach (int axis in new[] { 1, 0, 2 }) // vertical first, so walking along a floor of tiles does not catch on their seams
				{
					float d = motion[axis] / n;
					if (d == 0) continue;
					box.min[axis] += d; box.max[axis] += d;
					for (int k = 0; k < solids.Count; k++)
					{
						Aabb ob = boxes[k];
						if (!box.Overlaps(ob, 3, 1e-4f)) continue;
						if (axis != 1 && (flags & CollisionFlags.Below) != 0 && TryStepUp(ref box, ob, boxes)) continue;
						float back = d > 0 ? ob.min[axis] - box.max[axis] : ob.max[axis] - box.min[axis];
						box.min[axis] += back; box.max[axis] += back;
						flags |= axis == 1 ? (d < 0 ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
						Vector3 normal = Vector3.zero;
						normal[axis] = d > 0 ? -1 : 1;
						Vector3 point = ob.ClosestPoint(box.center, 3);
						point[axis] = d > 0 ? ob.min[axis] : ob.max[axis];
						if (!hits.Exists(h => h.collider == (object)solids[k]))
							hits.Add(new ControllerColliderHit { controller = this, collider = solids[k], point = point, normal = normal, moveDirection = motion.normalized, moveLength = motion.magnitude });
					}
				}
			}

			t.position = start + (box.center - startCenter);
			collisionFlags = flags;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			float dt = Time.deltaTime;
			velocity = dt > 0 ? (t.position - start) / dt : Vector3.zero;
			foreach (ControllerColliderHit hit in hits) gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			return flags;
		}

		/// <summary>Lifts the box onto an obstacle whose top is within stepOffset of its bottom, when there is room.</summary>
		bool TryStepUp(ref Aabb box, Aabb obstacle, List<Aabb> boxes)
		{
			float rise = obstacle.max.y - box.min.y;
			if (rise <= 0 || rise > stepOffset) return false;
			Aabb lifted = box;
			lifted.min.y += rise + 1e-4f; lifted.max.y += rise + 1e-4f;
			foreach (Aabb other in boxes) if (lifted.Overlaps(other, 3, 1e-4f)) return false;
			box = lifted;
			return true;
		}
	}
}

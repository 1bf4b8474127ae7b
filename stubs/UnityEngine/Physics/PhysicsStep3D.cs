// The 3D physics step of the UnityEngine stand-in (not a Unity API): after FixedUpdate the non-kinematic
// bodies move by their velocity (with Physics.gravity when useGravity), are pushed out of the solid colliders
// they overlap along the shortest axis, and OnTriggerEnter/Stay/Exit and OnCollisionEnter/Stay/Exit go to
// the objects that touch. As in Unity, a disabled or destroyed collider ends its pairs without Exit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly ContactTracker contacts3D = new ContactTracker();

		static partial void PhysicsStep3D(float dt)
		{
			List<Rigidbody> bodies = Active<Rigidbody>();
			if (bodies.Count == 0 && contacts3D.Empty && Active<CharacterController>().Count == 0) return; // nothing moves and nothing touches
			List<Collider> all = Physics.LiveColliders();
			List<Collider> moving = new List<Collider>(); // on bodies
			List<Collider> still = new List<Collider>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider c = all[i];
				c.stepIndex = i;
				c.stepBody = c.attachedRigidbody;
				c.stepBox = c.WorldBox();
				if (c.stepBody != null) moving.Add(c); else still.Add(c);
			}
			SweepList<Collider> stillSolid = new SweepList<Collider>(still.FindAll(c => !c.isTrigger), c => c.stepBox);
			List<Collider> movingSolid = moving.FindAll(c => !c.isTrigger);
			foreach (Rigidbody rb in bodies) if (!rb.destroyed) MoveBody3D(rb, dt, moving, stillSolid, movingSolid);
			foreach (Collider c in all) c.stepBox = c.WorldBox();
			FindContacts3D(all.FindAll(HasBody3D), moving, new SweepList<Collider>(still, c => c.stepBox));
			SendContacts3D();
		}

		static readonly List<Collider> near3D = new List<Collider>();

		/// <summary>The still colliders near the box, then all the moving ones (a shared list: use it before the next call).</summary>
		static List<Collider> Near3D(Aabb box, float margin, SweepList<Collider> still, List<Collider> moving)
		{
			near3D.Clear();
			still.Near(box.min.x - margin, box.max.x + margin, near3D);
			near3D.AddRange(moving);
			return near3D;
		}

		// ---- moving ----

		static void MoveBody3D(Rigidbody rb, float dt, List<Collider> moving, SweepList<Collider> stillSolid, List<Collider> movingSolid)
		{
			Transform t = rb.transform;
			List<Collider> own = moving.FindAll(c => c.stepBody == (object)rb);
			bool teleported = false;
			if (rb.hasMovePosition) { rb.hasMovePosition = false; teleported = true; t.position = rb.movePosition; }
			if (rb.hasMoveRotation) { rb.hasMoveRotation = false; t.rotation = rb.moveRotation; }
			foreach (Collider c in own) c.stepBox = c.WorldBox();
			own.RemoveAll(c => c.isTrigger);
			rb.stepVelocity = rb.velocity;
			if (rb.isKinematic) return;

			rb.Integrate(dt);
			rb.stepVelocity = rb.velocity;
			bool collide = rb.detectCollisions;
			if (!rb.sleeping && !teleported)
			{
				Vector3 delta = rb.velocity * dt;
				float limit = 0.25f;
				foreach (Collider c in own)
					for (int k = 0; k < 3; k++) limit = Math.Min(limit, (c.stepBox.max[k] - c.stepBox.min[k]) * 0.5f);
				int n = SubSteps(Math.Max(Math.Abs(delta.x), Math.Max(Math.Abs(delta.y), Math.Abs(delta.z))), limit);
				for (int i = 0; i < n; i++)
				{
					// Splitting the move by axis into sub-steps, with a push-out after each, is
					// this stub's own scheme; Unity does not move a body one axis at a time.
					foreach (int axis in new[] { 1, 0, 2 }) // vertical first, so a body sliding on a row of boxes does not catch on their seams
					{
						float d = delta[axis] / n;
						if (d == 0) continue;
						Shift3D(t, own, axis, d);
						if (collide) Resolve3D(rb, t, own, stillSolid, movingSolid, axis, d);
					}
				}
				Vector3 w = rb.angularVelocity;
				if (w.sqrMagnitude > 0) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * t.rotation;
			}
			if (collide) Resolve3D(rb, t, own, stillSolid, movingSolid, -1, 0);
		}

		static void Shift3D(Transform t, List<Collider> own, int axis, float d)
		{
			Vector3 p = t.position;
			p[axis] += d;
			t.position = p;
			foreach (Collider c in own) { c.stepBox.min[axis] += d; c.stepBox.max[axis] += d; }
		}

		/// <summary>Pushes the body out of the solid colliders of other objects along the shortest axis it may move on.</summary>
		static void Resolve3D(Rigidbody rb, Transform t, List<Collider> own, SweepList<Collider> stillSolid, List<Collider> movingSolid, int movedAxis, float moved)
		{
			foreach (Collider c in own)
			{
				Vector3 size = c.stepBox.max - c.stepBox.min;
				foreach (Collider o in Near3D(c.stepBox, Math.Max(size.x, Math.Max(size.y, size.z)), stillSolid, movingSolid))
				{
					if (!c.stepBox.Overlaps(o.stepBox, 3, PushSlop)) continue;
					if (o.stepBody == (object)rb || o.transform.IsChildOf(t)) continue;
					if (Physics.layers.Get(c.gameObject.layer, o.gameObject.layer)) continue;
					if (o.stepBody != null && !o.stepBody.detectCollisions) continue;
					// Depth and push direction come from axis-aligned world boxes, so rotated
					// boxes, spheres and capsules are separated as if they were their boxes.
					// Unity's 3D physics separates the real shapes with its solver.
					int axis = -1;
					float depth = float.MaxValue;
					for (int k = 0; k < 3; k++)
					{
						float ov = c.stepBox.Overlap(o.stepBox, k);
						if (!rb.Frozen(k) && ov < depth) { depth = ov; axis = k; }
					}
					if (axis < 0) continue;
					float sign = axis == movedAxis ? -Math.Sign(moved) : (c.stepBox.center[axis] >= o.stepBox.center[axis] ? 1f : -1f);
					Shift3D(t, own, axis, sign * depth);
					rb.ZeroVelocityAxis(axis, sign);
				}
			}
		}

		// ---- contacts ----

		static bool HasBody3D(Collider c) { return c.stepBody != null || c is CharacterController; }

		/// <summary>Every pair that touches, found from its side on a body (or a CharacterController).</summary>
		static void FindContacts3D(List<Collider> actors, List<Collider> moving, SweepList<Collider> still)
		{
			contacts3D.Begin();
			foreach (Collider a in actors)
			{
				Rigidbody ba = a.stepBody;
				foreach (Collider b in Near3D(a.stepBox, ContactSkin, still, moving))
				{
					if (b == (object)a || !a.stepBox.Overlaps(b.stepBox, 3, -ContactSkin)) continue;
					Rigidbody bb = b.stepBody;
					if (HasBody3D(b) && b.stepIndex < a.stepIndex) continue; // that pair is found from b
					if (ba != null && bb == (object)ba) continue;
					if (ba == null && (b.transform.IsChildOf(a.transform) || a.transform.IsChildOf(b.transform))) continue; // a controller and its own parts
					if ((ba != null && !ba.detectCollisions) || (bb != null && !bb.detectCollisions)) continue;
					if (Physics.layers.Get(a.gameObject.layer, b.gameObject.layer)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ba == null || ba.isKinematic) && (bb == null || bb.isKinematic)) continue;
					Aabb A = a.stepBox, B = b.stepBox;
					if (trigger && !A.Overlaps(B, 3, 0)) continue;

					ContactTracker.Pair p = contacts3D.Touch(a, b, trigger);
					p.bodyA = ba;
					p.bodyB = bb;
					p.velocityA = ba != null ? ba.stepVelocity : a is CharacterController ? ((CharacterController)a).velocity : Vector3.zero;
					p.velocityB = bb != null ? bb.stepVelocity : b is CharacterController ? ((CharacterController)b).velocity : Vector3.zero;
					// The contact normal here is always along one world axis, and only one contact
					// point is kept. Unity can report several points, with normals from the actual
					// shapes.
					int axis = 0;
					float depth = float.MaxValue;
					for (int k = 0; k < 3; k++) { float ov = A.Overlap(B, k); if (ov < depth) { depth = ov; axis = k; } }
					float sign = A.center[axis] >= B.center[axis] ? 1f : -1f;
					Vector3 normal = Vector3.zero;
					normal[axis] = sign;
					p.normal = normal;
					Vector3 point = Vector3.zero;
					for (int k = 0; k < 3; k++) point[k] = (Math.Max(A.min[k], B.min[k]) + Math.Min(A.max[k], B.max[k])) * 0.5f;
					point[axis] = sign > 0 ? B.max[axis] : B.min[axis];
					p.point = point;
				}
			}
		}

		static void SendContacts3D()
		{
			List<ContactTracker.Pair> touching = contacts3D.Touching();
			List<ContactTracker.Pair> ended = contacts3D.Ended();
			// A pair whose kind changed (a collider's isTrigger was switched) gets the new kind's Enter only.
			foreach (ContactTracker.Pair p in touching)
				Send3D(p, p.isNew || p.previousTrigger != p.trigger ? "Enter" : "Stay", true);
			foreach (ContactTracker.Pair p in ended)
				if (IsLive3D(p.a) && IsLive3D(p.b)) Send3D(p, "Exit", false);
		}

		static bool IsLive3D(Component c)
		{
			Collider col = (Collider)c;
			return !Object.IsNull(col) && col.enabled && col.gameObject.activeInHierarchy;
		}

		static void Send3D(ContactTracker.Pair p, string phase, bool withContact)
		{
			string message = (p.trigger ? "OnTrigger" : "OnCollision") + phase;
			SendSide3D(p, (Collider)p.a, (Collider)p.b, (Rigidbody)p.bodyA, (Rigidbody)p.bodyB, p.normal, p.velocityB - p.velocityA, message, withContact);
			SendSide3D(p, (Collider)p.b, (Collider)p.a, (Rigidbody)p.bodyB, (Rigidbody)p.bodyA, Vector3.zero - p.normal, p.velocityA - p.velocityB, message, withContact);
		}

		static void SendSide3D(ContactTracker.Pair p, Collider self, Collider other, Rigidbody selfBody, Rigidbody otherBody, Vector3 normal, Vector3 relative, string message, bool withContact)
		{
			if (Object.IsNull(self) || Object.IsNull(other)) return;
			object arg = other;
			if (!p.trigger)
			{
				Collision collision = new Collision
				{
					collider = other,
					rigidbody = Object.IsNull(otherBody) ? null : otherBody,
					relativeVelocity = relative,
				};
				if (withContact)
				{
					float depth = float.MaxValue;
					for (int k = 0; k < 3; k++) depth = Math.Min(depth, self.stepBox.Overlap(other.stepBox, k));
					collision.contactArray = new[] { new ContactPoint { point = p.point, normal = normal, separation = -depth, thisCollider = self, otherCollider = other } };
				}
				arg = collision;
			}
			GameObject go = self.gameObject;
			DeliverPhysicsMessage(go, message, arg);
			if (!Object.IsNull(selfBody) && selfBody.gameObject != go) DeliverPhysicsMessage(selfBody.gameObject, message, arg);
		}
	}
}

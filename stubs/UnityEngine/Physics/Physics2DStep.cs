// The 2D physics step of the UnityEngine stand-in (not a Unity API): after FixedUpdate the bodies move by
// their velocity, a dynamic body is pushed out of the solid colliders it overlaps along the shortest axis,
// and OnTriggerEnter2D/Stay2D/Exit2D and OnCollisionEnter2D/Stay2D/Exit2D go to the objects that touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly ContactTracker contacts2D = new ContactTracker();
		const float ContactSkin = 0.01f;  // solid colliders this close count as touching (Unity's contact offset)
		const float PushSlop = 1e-4f;     // overlaps smaller than this are left alone

		static partial void PhysicsStep2D(float dt)
		{
			List<Rigidbody2D> bodies = Active<Rigidbody2D>();
			if (bodies.Count == 0 && contacts2D.Empty) return; // nothing moves and nothing touches
			List<Collider2D> all = Physics2D.LiveColliders();
			List<Collider2D> moving = new List<Collider2D>(); // on bodies that move
			List<Collider2D> still = new List<Collider2D>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider2D c = all[i];
				c.stepIndex = i;
				c.stepBody = c.attachedRigidbody;
				c.stepBox = c.WorldBox();
				if (c.stepBody != null && c.stepBody.bodyType != RigidbodyType2D.Static) moving.Add(c); else still.Add(c);
			}
			SweepList<Collider2D> stillSolid = new SweepList<Collider2D>(still.FindAll(c => !c.isTrigger), c => c.stepBox);
			List<Collider2D> movingSolid = moving.FindAll(c => !c.isTrigger);
			foreach (Rigidbody2D rb in bodies)
				if (rb.simulated && !rb.destroyed) MoveBody2D(rb, dt, rb.bodyType == RigidbodyType2D.Static ? all : moving, stillSolid, movingSolid);
			foreach (Collider2D c in all) c.stepBox = c.WorldBox();
			FindContacts2D(moving, new SweepList<Collider2D>(still, c => c.stepBox));
			SendContacts2D();
		}

		internal static bool Touching2D(Collider2D a, Collider2D b) { return contacts2D.Find(a, b) != null; }

		internal static bool Touching2D(Rigidbody2D body, Collider2D other)
		{
			return contacts2D.Any(p => (p.bodyA == (object)body && p.b == (object)other) || (p.bodyB == (object)body && p.a == (object)other));
		}

		static readonly List<Collider2D> near2D = new List<Collider2D>();

		/// <summary>The still colliders near the box, then all the moving ones (a shared list: use it before the next call).</summary>
		static List<Collider2D> Near2D(Aabb box, float margin, SweepList<Collider2D> still, List<Collider2D> moving)
		{
			near2D.Clear();
			still.Near(box.min.x - margin, box.max.x + margin, near2D);
			near2D.AddRange(moving);
			return near2D;
		}

		// ---- moving ----

		static void MoveBody2D(Rigidbody2D rb, float dt, List<Collider2D> candidates, SweepList<Collider2D> stillSolid, List<Collider2D> movingSolid)
		{
			Transform t = rb.transform;
			List<Collider2D> own = candidates.FindAll(c => c.stepBody == (object)rb);
			bool teleported = false;
			if (rb.hasMovePosition)
			{
				rb.hasMovePosition = false;
				teleported = true;
				Vector3 p = t.position;
				t.position = new Vector3(rb.movePosition.x, rb.movePosition.y, p.z);
			}
			if (rb.hasMoveRotation) { rb.hasMoveRotation = false; rb.rotation = rb.moveRotation; }
			foreach (Collider2D c in own) c.stepBox = c.WorldBox();
			own.RemoveAll(c => c.isTrigger);
			if (rb.bodyType == RigidbodyType2D.Static) return;

			rb.Integrate(dt);
			rb.stepVelocity = rb.velocity;
			bool dynamic = rb.bodyType == RigidbodyType2D.Dynamic;
			if (!rb.sleeping && !teleported)
			{
				Vector2 delta = rb.velocity * dt;
				float limit = 0.25f;
				foreach (Collider2D c in own) limit = Math.Min(limit, Math.Min(c.stepBox.max.x - c.stepBox.min.x, c.stepBox.max.y - c.stepBox.min.y) * 0.5f);
				int n = SubSteps(Math.Max(Math.Abs(delta.x), Math.Abs(delta.y)), limit);
				// Moving one axis at a time in sub-steps, and pushing out after each, is this
				// stub's own scheme; Unity does not split a body's move by axis.
				for (int i = 0; i < n; i++)
				{
					for (int axis = 1; axis >= 0; axis--) // vertical first, so a body sliding on a row of tiles does not catch on their seams
					{
						float d = delta[axis] / n;
						if (d == 0) continue;
						Shift2D(t, own, axis, d);
						if (dynamic) Resolve2D(rb, t, own, stillSolid, movingSolid, axis, d);
					}
				}
				if (rb.angularVelocity != 0 && !rb.freezeRotation) rb.rotation += rb.angularVelocity * dt;
			}
			if (dynamic) Resolve2D(rb, t, own, stillSolid, movingSolid, -1, 0);
		}

		static void Shift2D(Transform t, List<Collider2D> own, int axis, float d)
		{
			Vector3 p = t.position;
			p[axis] += d;
			t.position = p;
			foreach (Collider2D c in own) { c.stepBox.min[axis] += d; c.stepBox.max[axis] += d; }
		}

		/// <summary>Pushes the body out of the solid colliders of other objects along the shortest free axis.</summary>
		static void Resolve2D(Rigidbody2D rb, Transform t, List<Collider2D> own, SweepList<Collider2D> stillSolid, List<Collider2D> movingSolid, int movedAxis, float moved)
		{
			bool freezeX = (rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0;
			bool freezeY = (rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0;
			if (freezeX && freezeY) return;
			foreach (Collider2D c in own)
			{
				float size = Math.Max(c.stepBox.max.x - c.stepBox.min.x, c.stepBox.max.y - c.stepBox.min.y);
				foreach (Collider2D o in Near2D(c.stepBox, size, stillSolid, movingSolid))
				{
					float ox = c.stepBox.Overlap(o.stepBox, 0), oy = c.stepBox.Overlap(o.stepBox, 1);
					if (ox <= PushSlop || oy <= PushSlop) continue;
					if (o.stepBody == (object)rb || o.transform.IsChildOf(t)) continue;
					if (Physics2D.layers.Get(c.gameObject.layer, o.gameObject.layer)) continue;
					// Overlap is measured between axis-aligned world boxes and undone along one
					// axis. Unity's 2D physics solves contacts on the real shapes, with rotation,
					// mass, bounciness and friction, so circles, slopes and rotated boxes behave
					// differently here.
					int axis = ox < oy ? 0 : 1;
					if (axis == 0 ? freezeX : freezeY) axis = 1 - axis;
					float sign = axis == movedAxis ? -Math.Sign(moved) : (c.stepBox.center[axis] >= o.stepBox.center[axis] ? 1f : -1f);
					Shift2D(t, own, axis, sign * (axis == 0 ? ox : oy));
					rb.ZeroVelocityAxis(axis, sign);
				}
			}
		}

		// ---- contacts ----

		/// <summary>Every pair that touches, found from its side on a moving body.</summary>
		static void FindContacts2D(List<Collider2D> moving, SweepList<Collider2D> still)
		{
			contacts2D.Begin();
			foreach (Collider2D a in moving)
			{
				Rigidbody2D ba = a.stepBody;
				foreach (Collider2D b in Near2D(a.stepBox, ContactSkin, still, moving))
				{
					if (b == (object)a || !a.stepBox.Overlaps(b.stepBox, 2, -ContactSkin)) continue;
					Rigidbody2D bb = b.stepBody;
					if (bb != null && bb.bodyType != RigidbodyType2D.Static && b.stepIndex < a.stepIndex) continue; // that pair is found from b
					if (bb == (object)ba) continue;
					if (Physics2D.layers.Get(a.gameObject.layer, b.gameObject.layer)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && ba.bodyType != RigidbodyType2D.Dynamic && (bb == null || bb.bodyType != RigidbodyType2D.Dynamic)) continue;
					Aabb A = a.stepBox, B = b.stepBox;
					if (trigger && !A.Overlaps(B, 2, 0)) continue;

					ContactTracker.Pair p = contacts2D.Touch(a, b, trigger);
					p.bodyA = ba;
					p.bodyB = bb;
					p.velocityA = ba.stepVelocity;
					p.velocityB = bb != null ? (Vector3)bb.stepVelocity : Vector3.zero;
					// The normal here always lies along x or y, taken from the box overlap, and
					// each pair keeps one point. Unity takes normals from the shapes and can
					// report two contact points for a 2D collision.
					float ox = A.Overlap(B, 0), oy = A.Overlap(B, 1);
					int axis = ox < oy ? 0 : 1;
					float sign = A.center[axis] >= B.center[axis] ? 1f : -1f;
					Vector3 normal = Vector3.zero;
					normal[axis] = sign;
					p.normal = normal;
					Vector3 point = Vector3.zero;
					int across = 1 - axis;
					point[across] = (Math.Max(A.min[across], B.min[across]) + Math.Min(A.max[across], B.max[across])) * 0.5f;
					point[axis] = sign > 0 ? B.max[axis] : B.min[axis];
					p.point = point;
				}
			}
		}

		static void SendContacts2D()
		{
			List<ContactTracker.Pair> touching = contacts2D.Touching();
			List<ContactTracker.Pair> ended = contacts2D.Ended();
			// A pair whose kind changed (a collider's isTrigger was switched) gets the new kind's Enter only.
			foreach (ContactTracker.Pair p in touching)
				Send2D(p, p.isNew || p.previousTrigger != p.trigger ? "Enter" : "Stay", true);
			// A destroyed collider sends and gets nothing; a disabled or deactivated one ends its pairs with Exit.
			foreach (ContactTracker.Pair p in ended)
			{
				if (Object.IsNull(p.a) || Object.IsNull(p.b)) continue;
				if (!Physics2D.callbacksOnDisable && !(IsLive2D(p.a) && IsLive2D(p.b))) continue;
				Send2D(p, "Exit", false);
			}
		}

		static bool IsLive2D(Component c)
		{
			Collider2D col = (Collider2D)c;
			return !Object.IsNull(col) && col.enabled && col.gameObject.activeInHierarchy;
		}

		static void Send2D(ContactTracker.Pair p, string phase, bool withContact)
		{
			string message = (p.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			SendSide2D(p, (Collider2D)p.a, (Collider2D)p.b, (Rigidbody2D)p.bodyA, (Rigidbody2D)p.bodyB, p.normal, p.velocityB - p.velocityA, message, withContact);
			SendSide2D(p, (Collider2D)p.b, (Collider2D)p.a, (Rigidbody2D)p.bodyB, (Rigidbody2D)p.bodyA, Vector3.zero - p.normal, p.velocityA - p.velocityB, message, withContact);
		}

		static void SendSide2D(ContactTracker.Pair p, Collider2D self, Collider2D other, Rigidbody2D selfBody, Rigidbody2D otherBody, Vector3 normal, Vector3 relative, string message, bool withContact)
		{
			if (Object.IsNull(self) || Object.IsNull(other)) return;
			object arg = other;
			if (!p.trigger)
			{
				Collision2D collision = new Collision2D
				{
					collider = other,
					otherCollider = self,
					rigidbody = Object.IsNull(otherBody) ? null : otherBody,
					otherRigidbody = Object.IsNull(selfBody) ? null : selfBody,
					relativeVelocity = relative,
				};
				if (withContact)
				{
					float depth = Math.Min(self.stepBox.Overlap(other.stepBox, 0), self.stepBox.Overlap(other.stepBox, 1));
					collision.contactArray = new[] { new ContactPoint2D { point = p.point, normal = normal, separation = -depth, relativeVelocity = relative, collider = other, otherCollider = self } };
				}
				arg = collision;
			}
			GameObject go = self.gameObject;
			DeliverPhysicsMessage(go, message, arg);
			if (!Object.IsNull(selfBody) && selfBody.gameObject != go) DeliverPhysicsMessage(selfBody.gameObject, message, arg);
		}
	}
}

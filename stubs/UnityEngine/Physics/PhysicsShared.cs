// Shared parts of the plain 2D and 3D physics stand-ins (not a Unity API): axis-aligned boxes,
// ray tests against them, the layer collision matrix and the pairs that touched in the last step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An axis-aligned box; the 2D physics uses x and y only (dims = 2).</summary>
	internal struct Aabb
	{
		public Vector3 min;
		public Vector3 max;

		public Aabb(Vector3 min, Vector3 max) { this.min = min; this.max = max; }

		public static Aabb FromCenter(Vector3 center, Vector3 half) { return new Aabb(center - half, center + half); }

		public Vector3 center { get { return (min + max) * 0.5f; } }

		public float Overlap(Aabb o, int axis) { return Math.Min(max[axis], o.max[axis]) - Math.Max(min[axis], o.min[axis]); }

		public Aabb Expanded(float r) { Vector3 e = new Vector3(r, r, r); return new Aabb(min - e, max + e); }

		public bool Contains(Vector3 p, int dims)
		{
			for (int i = 0; i < dims; i++) if (p[i] < min[i] || p[i] > max[i]) return false;
			return true;
		}

		public Vector3 ClosestPoint(Vector3 p, int dims)
		{
			for (int i = 0; i < dims; i++) p[i] = Mathf.Clamp(p[i], min[i], max[i]);
			return p;
		}

		/// <summary>True when every axis overlaps by more than the margin (a negative margin accepts a gap).</summary>
		public bool Overlaps(Aabb o, int dims, float margin)
		{
			for (int i = 0; i < dims; i++) if (Overlap(o, i) <= margin) return false;
			return true;
		}

		/// <summary>
		/// Where a ray from origin along dir (unit) enters the box within maxDistance: distance and the
		/// normal of the face it enters. inside is true (and distance 0) when the origin is in the box.
		/// </summary>
		public bool Ray(Vector3 origin, Vector3 dir, float maxDistance, int dims, out float distance, out Vector3 normal, out bool inside)
		{
			distance = 0; normal = Vector3.zero; inside = Contains(origin, dims);
			if (inside) return true;
			float tMin = 0, tMax = maxDistance;
			int axis = -1; float sign = 0;
			for (int i = 0; i < dims; i++)
			{
				if (Math.Abs(dir[i]) < 1e-9f)
				{
					if (origin[i] < min[i] || origin[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				float s = -1;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
				if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (axis < 0) return false;
			distance = tMin;
			normal[axis] = sign;
			return true;
		}
	}

	/// <summary>Which layer pairs ignore each other (Physics2D and Physics each keep one).</summary>
	internal sealed class LayerMatrix
	{
		readonly int[] ignored = new int[32];

		public void Set(int a, int b, bool ignore)
		{
			if (a < 0 || a > 31 || b < 0 || b > 31) throw new ArgumentOutOfRangeException("layer", "Layer numbers must be between 0 and 31.");
			if (ignore) { ignored[a] |= 1 << b; ignored[b] |= 1 << a; }
			else { ignored[a] &= ~(1 << b); ignored[b] &= ~(1 << a); }
		}

		public bool Get(int a, int b) { return a >= 0 && a < 32 && b >= 0 && b < 32 && (ignored[a] & (1 << b)) != 0; }

		public void Clear() { Array.Clear(ignored, 0, 32); }
	}

	/// <summary>The pairs of colliders that touched, kept from step to step to tell Enter, Stay and Exit apart.</summary>
	internal sealed class ContactTracker
	{
		internal sealed class Pair
		{
			public Component a, b;
			public Component bodyA, bodyB;
			public bool trigger;
			public bool previousTrigger;
			public bool isNew;
			public bool seen;
			public Vector3 normal; // pushes a out of b
			public Vector3 point;
			public Vector3 velocityA, velocityB;
		}

		readonly Dictionary<long, Pair> byKey = new Dictionary<long, Pair>();
		readonly List<Pair> pairs = new List<Pair>();

		static long Key(Component a, Component b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
		}

		public void Begin() { foreach (Pair p in pairs) p.seen = false; }

		/// <summary>Marks the pair as touching in this step and returns it (isNew on its first step).</summary>
		public Pair Touch(Component a, Component b, bool trigger)
		{
			long k = Key(a, b);
			Pair p;
			if (byKey.TryGetValue(k, out p))
			{
				p.isNew = false;
				p.previousTrigger = p.trigger;
			}
			else
			{
				p = new Pair { isNew = true, previousTrigger = trigger };
				byKey[k] = p;
				pairs.Add(p);
			}
			p.a = a;
			p.b = b;
			p.trigger = trigger;
			p.seen = true;
			return p;
		}

		/// <summary>The pairs touched in this step, in the order they first touched.</summary>
		public List<Pair> Touching() { return pairs.FindAll(p => p.seen); }

		/// <summary>Removes and returns the pairs that did not touch in this step.</summary>
		public List<Pair> Ended()
		{
			List<Pair> ended = pairs.FindAll(p => !p.seen);
			foreach (Pair p in ended) { pairs.Remove(p); byKey.Remove(Key(p.a, p.b)); }
			return ended;
		}

		/// <summary>The pair of these two if it touched in the last step, else null.</summary>
		public Pair Find(Component a, Component b)
		{
			Pair p;
			return byKey.TryGetValue(Key(a, b), out p) && p.seen ? p : null;
		}

		public bool Any(Predicate<Pair> match) { return pairs.Exists(p => p.seen && match(p)); }

		public bool Empty { get { return pairs.Count == 0; } }

		public void Clear() { pairs.Clear(); byKey.Clear(); }
	}

	/// <summary>Colliders sorted by the left edge of their box, to find the ones near a box without testing them all.</summary>
	internal sealed class SweepList<T> where T : Component
	{
		readonly T[] items;
		readonly float[] left;
		readonly float widest;

		public SweepList(List<T> source, Func<T, Aabb> box)
		{
			items = source.ToArray();
			left = new float[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				Aabb b = box(items[i]);
				left[i] = b.min.x;
				widest = Math.Max(widest, b.max.x - b.min.x);
			}
			Array.Sort(left, items);
		}

		/// <summary>Adds the items whose boxes may reach into x from lo to hi (the caller tests the boxes).</summary>
		public void Near(float lo, float hi, List<T> result)
		{
			float from = lo - widest;
			int a = 0, b = left.Length;
			while (a < b) { int m = (a + b) / 2; if (left[m] < from) a = m + 1; else b = m; }
			for (int i = a; i < left.Length && left[i] <= hi; i++) result.Add(items[i]);
		}
	}

	public static partial class Engine
	{
		/// <summary>Forgets the touching pairs and puts gravity, the layer matrices and the query settings back to Unity's defaults.</summary>
		internal static void ResetPhysics()
		{
			contacts2D.Clear();
			contacts3D.Clear();
			Physics2D.ResetSettings();
			Physics.ResetSettings();
		}

		/// <summary>Sends a physics message to an object that is still there and active (disabled scripts get it too, as in Unity).</summary>
		static void DeliverPhysicsMessage(GameObject go, string message, object arg)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) return;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>How many sub-steps a move of that length takes so that no part moves more than the limit at once.</summary>
		internal static int SubSteps(float length, float limit)
		{
			if (limit < 0.02f) limit = 0.02f;
			int n = (int)Math.Ceiling(length / limit);
			return n < 1 ? 1 : (n > 32 ? 32 : n);
		}
	}
}

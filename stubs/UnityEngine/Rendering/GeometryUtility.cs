// Stand-in for UnityEngine.GeometryUtility and Plane (plain .NET replacement): a camera's six view planes
// (from its position, rotation, size or field of view, and clip planes) and the box-against-planes test
// that tells whether a renderer's bounds can be seen.
namespace UnityEngine
{
	public struct Plane
	{
		Vector3 normalValue;
		float distanceValue;

		public Plane(Vector3 inNormal, Vector3 inPoint) { normalValue = inNormal.normalized; distanceValue = -Vector3.Dot(normalValue, inPoint); }
		public Plane(Vector3 inNormal, float d) { normalValue = inNormal.normalized; distanceValue = d; }
		public Plane(Vector3 a, Vector3 b, Vector3 c) { normalValue = Vector3.Cross(b - a, c - a).normalized; distanceValue = -Vector3.Dot(normalValue, a); }

		public Vector3 normal { get { return normalValue; } set { normalValue = value; } }
		public float distance { get { return distanceValue; } set { distanceValue = value; } }
		public Plane flipped { get { return new Plane(-normalValue, -distanceValue); } }

		public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normalValue, point) + distanceValue; }
		public bool GetSide(Vector3 point) { return GetDistanceToPoint(point) > 0f; }
		public bool SameSide(Vector3 a, Vector3 b) { return GetSide(a) == GetSide(b); }
		public Vector3 ClosestPointOnPlane(Vector3 point) { return point - normalValue * GetDistanceToPoint(point); }
		public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint) { this = new Plane(inNormal, inPoint); }
		public void Flip() { normalValue = -normalValue; distanceValue = -distanceValue; }
		public override string ToString() { return "(normal:" + normalValue + ", distance:" + distanceValue + ")"; }
	}

	public static class GeometryUtility
	{
		/// <summary>Left, right, bottom, top, near and far planes of the camera's view, normals pointing inside.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			float n = camera.nearClipPlane, f = camera.farClipPlane;
			Vector3 nbl = camera.ViewportToWorldPoint(new Vector3(0, 0, n)), nbr = camera.ViewportToWorldPoint(new Vector3(1, 0, n));
			Vector3 ntl = camera.ViewportToWorldPoint(new Vector3(0, 1, n)), ntr = camera.ViewportToWorldPoint(new Vector3(1, 1, n));
			Vector3 fbl = camera.ViewportToWorldPoint(new Vector3(0, 0, f)), fbr = camera.ViewportToWorldPoint(new Vector3(1, 0, f));
			Vector3 ftl = camera.ViewportToWorldPoint(new Vector3(0, 1, f)), ftr = camera.ViewportToWorldPoint(new Vector3(1, 1, f));
			Vector3 inside = (nbl + ntr + fbl + ftr) * 0.25f;
			return new[]
			{
				Inward(nbl, ntl, fbl, inside),
				Inward(nbr, fbr, ntr, inside),
				Inward(nbl, fbl, nbr, inside),
				Inward(ntl, ntr, ftl, inside),
				Inward(nbl, nbr, ntl, inside),
				Inward(fbl, ftl, fbr, inside),
			};
		}

		static Plane Inward(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
		{
			Plane p = new Plane(a, b, c);
			if (p.GetDistanceToPoint(inside) < 0f) p.Flip();
			return p;
		}

		/// <summary>False when the box lies wholly outside one of the planes.</summary>
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane p in planes)
			{
				Vector3 nrm = p.normal;
				float r = e.x * Mathf.Abs(nrm.x) + e.y * Mathf.Abs(nrm.y) + e.z * Mathf.Abs(nrm.z);
				if (p.GetDistanceToPoint(c) + r < 0f) return false;
			}
			return true;
		}
	}
}

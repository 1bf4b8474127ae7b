using UnityEngine;

/// <summary>
/// Aim angle in degrees from one point to another in the x/y plane: 0 points right, 90 up, and
/// left is 180 or -180.
/// </summary>
public static class Angle
{
	public static float GetAngle(Vector3 from, Vector3 to)
	{
		return Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
	}
}

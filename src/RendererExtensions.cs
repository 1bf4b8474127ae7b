using UnityEngine;

/// <summary>
/// Whether a renderer's bounds are at least partly inside a camera's view. Also called as a plain
/// static, RendererExtensions.IsVisibleFrom(renderer, camera).
/// </summary>
public static class RendererExtensions
{
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
}

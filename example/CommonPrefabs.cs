// The prefabs that several cartridges load by name: effects of the pool "PathLogical", explosions, pickups, the speech bubble canvas.
using UnityEngine;

public static class CommonPrefabs
{
	public static void Register(Options options)
	{
	}
}

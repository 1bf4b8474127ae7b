// MS, GB and US: the enemy families, bosses, bullets and HUD details of the top-down level scenes.
using UnityEngine;

public static class TopDownEnemies
{
	public static void RegisterPrefabs(Options options)
	{
	}

	/// <summary>Adds this family's objects to a top-down level scene that TopDownScenes has built.</summary>
	public static void AddToLevel(string scene, Options options)
	{
	}
}

// TP and FP: level scenes and prefabs.
using UnityEngine;

public static class ShooterScenes
{
	public static void RegisterPrefabs(Options options)
	{
	}

	/// <summary>Builds the scene's objects when the scene is one of this family's; false otherwise.</summary>
	public static bool Build(string scene, Options options)
	{
		return false;
	}
}

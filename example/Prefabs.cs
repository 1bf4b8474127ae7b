// The prefabs that the code loads by name (Resources.Load, PhotonNetwork.Instantiate, the pool), built as
// Unity would load them from the game's assets; art is a blank placeholder.
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
	static readonly Dictionary<string, GameObject[]> characters = new Dictionary<string, GameObject[]>();

	public static GameObject Get(string name) { return (GameObject)Resources.Load(name); }

	/// <summary>The character prefabs of a cartridge, in GameManager's order.</summary>
	public static GameObject[] Characters(string cartridge)
	{
		GameObject[] list;
		return characters.TryGetValue(cartridge, out list) ? list : new GameObject[0];
	}

	public static void Register(Options options)
	{
		characters.Clear();
		Build.Prefab("Player", go => Build.Add<Player>(go));
		CommonPrefabs.Register(options);
		TopDownScenes.RegisterPrefabs(options);
		BeatEmUpScenes.RegisterPrefabs(options);
		PlatformScenes.RegisterPrefabs(options);
		ShooterScenes.RegisterPrefabs(options);
	}

	/// <summary>Sets a cartridge's character prefabs (GameManager's characters arrays).</summary>
	public static void SetCharacters(string cartridge, params GameObject[] prefabs) { characters[cartridge] = prefabs; }
}

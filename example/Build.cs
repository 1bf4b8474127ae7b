// Helpers with which the example builds scene objects and prefabs as Unity would load them from the
// game's assets (scenes and prefabs are not in the repository; art is a blank placeholder).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
	static readonly List<GameObject> pending = new List<GameObject>();

	/// <summary>The roots of the scene being built, not yet woken.</summary>
	public static IEnumerable<GameObject> Pending { get { return pending.ToArray(); } }

	/// <summary>A root object of the scene being built; it wakes (Awake, OnEnable) at Activate().</summary>
	public static GameObject Root(string name, string tag = "Untagged", int layer = 0)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.tag = tag;
		go.layer = layer;
		if (!Engine.buildingPrefabs) pending.Add(go);
		return go;
	}

	/// <summary>A child object.</summary>
	public static GameObject Child(GameObject parent, string name, string tag = "Untagged", int layer = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.tag = tag;
		go.layer = layer;
		return go;
	}

	/// <summary>Adds a component, fills its missing art with blank placeholders, and lets the caller set its inspector fields.</summary>
	public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
	{
		T c = go.AddComponent<T>();
		Art.Fill(c);
		if (setup != null) setup(c);
		return c;
	}

	/// <summary>A UI child (on a RectTransform) carrying T.</summary>
	public static T UI<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent.transform, false);
		return Add<T>(go);
	}

	/// <summary>Wakes the roots built since the last call, in the order they were built.</summary>
	public static void Activate()
	{
		GameObject[] roots = pending.ToArray();
		pending.Clear();
		foreach (GameObject go in roots) if (go != null && !hidden.Contains(go)) go.SetActive(true);
		hidden.Clear();
	}

	static readonly HashSet<GameObject> hidden = new HashSet<GameObject>();

	/// <summary>A root that the scene holds inactive.</summary>
	public static void Hidden(GameObject go) { hidden.Add(go); }

	/// <summary>Builds a prefab outside the scene and registers it for Resources.Load by its name.</summary>
	public static GameObject Prefab(string name, Action<GameObject> setup, string tag = "Untagged", int layer = 0)
	{
		bool was = Engine.buildingPrefabs;
		Engine.buildingPrefabs = true;
		try
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.layer = layer;
			setup(go);
			return Engine.AddPrefab(go);
		}
		finally { Engine.buildingPrefabs = was; }
	}
}

/// <summary>Missing art: blank placeholder sprites, clips and materials for the fields that the scene file would fill.</summary>
public static class Art
{
	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public static Sprite Sprite(string name)
	{
		Sprite s;
		if (!sprites.TryGetValue(name, out s)) { s = UnityEngine.Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16); s.name = name; sprites[name] = s; }
		return s;
	}

	public static AudioClip Clip(string name)
	{
		AudioClip c;
		if (!clips.TryGetValue(name, out c)) { c = AudioClip.Create(name, 44100, 1, 44100, false); clips[name] = c; }
		return c;
	}

	/// <summary>Fills the public (and [SerializeField]) Sprite, AudioClip and Material fields left empty, and their empty arrays with four placeholders.</summary>
	public static void Fill(Component c)
	{
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
				object value = f.GetValue(c);
				string n = t.Name + "." + f.Name;
				if (f.FieldType == typeof(Sprite) && value == null) f.SetValue(c, Sprite(n));
				else if (f.FieldType == typeof(AudioClip) && value == null) f.SetValue(c, Clip(n));
				else if (f.FieldType == typeof(Material) && value == null) f.SetValue(c, new Material(Shader.Find("Sprites/Default")) { name = n });
				else if (f.FieldType == typeof(Sprite[]) && (value == null || ((Array)value).Length == 0)) f.SetValue(c, new[] { Sprite(n + "0"), Sprite(n + "1"), Sprite(n + "2"), Sprite(n + "3") });
				else if (f.FieldType == typeof(AudioClip[]) && (value == null || ((Array)value).Length == 0)) f.SetValue(c, new[] { Clip(n + "0"), Clip(n + "1"), Clip(n + "2"), Clip(n + "3") });
			}
		}
	}
}

// Stand-in for UnityEngine.Resources (plain .NET replacement): the prefabs that the host registered with
// Engine.AddPrefab; any other name gives a blank placeholder GameObject of that name (missing art).
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			GameObject prefab = Engine.GetPrefab(name);
			if (prefab != null) return prefab;
			bool was = Engine.buildingPrefabs;
			Engine.buildingPrefabs = true;
			GameObject blank = new GameObject(name);
			Engine.buildingPrefabs = was;
			return Engine.AddPrefab(blank);
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (type == typeof(GameObject) || type == typeof(Object)) return o;
			if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)o).GetComponent(type);
			return Activator.CreateInstance(type, true) as Object;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static void UnloadUnusedAssets() { }
	}
}

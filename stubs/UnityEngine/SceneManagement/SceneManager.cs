// Stand-in for UnityEngine.SceneManagement (plain .NET replacement): LoadScene ends the current scene but
// for DontDestroyOnLoad objects, makes an empty scene of that name and raises sceneLoaded, where the host
// builds that scene's objects.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { return name != null; } }
		public bool IsValid() { return name != null; }
	}

	public static class SceneManager
	{
		static Scene active = new Scene { name = "", buildIndex = -1 };
		static int loads;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>Scene names by build index (the host sets them; LoadScene(int) reads them).</summary>
		public static string[] buildScenes = new string[0];

		public static Scene GetActiveScene() { return active; }
		public static int sceneCountInBuildSettings { get { return buildScenes.Length; } }

		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(buildScenes[sceneBuildIndex]); }

		internal static void SetActive(string name)
		{
			active = new Scene { name = name, buildIndex = Array.IndexOf(buildScenes, name) };
			loads++;
			Time.LevelLoaded();
			if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
		}

		internal static void ResetScenes()
		{
			active = new Scene { name = "", buildIndex = -1 };
			sceneLoaded = null;
		}
	}
}

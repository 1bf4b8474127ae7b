// Stand-in for UnityEngine.Time (plain .NET replacement): a fixed 0.02 s frame scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		const float Frame = 0.02f;
		static float scale = 1f;
		internal static bool inFixedStep;

		public static float time { get; private set; }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime * scale : Frame * scale; } }
		public static float fixedDeltaTime { get; set; } = Frame;
		public static float unscaledDeltaTime { get { return Frame; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Advances a fixed 0.02 s per frame rather than following the wall clock, unlike Unity's
		/// real time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float fixedTime { get { return time; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }

		static float levelLoadTime;

		internal static void BeginFrame()
		{
			frameCount++;
			time += Frame * scale;
			unscaledTime += Frame;
			realtimeSinceStartup += Frame;
		}

		internal static void LevelLoaded() { levelLoadTime = time; }

		internal static void ResetClock()
		{
			time = 0; unscaledTime = 0; realtimeSinceStartup = 0; frameCount = 0; scale = 1f; fixedDeltaTime = Frame; levelLoadTime = 0;
		}
	}
}

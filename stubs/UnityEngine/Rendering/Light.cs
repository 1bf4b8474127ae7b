// Stand-in for UnityEngine.Light and RenderSettings (plain .NET replacement; nothing is lit or drawn):
// they keep their values.
namespace UnityEngine
{
	/// <summary>
	/// Light and RenderSettings are plain property holders with starting defaults, and nothing
	/// reads them here; RenderSettings.ambientSkyColor reads and writes the same stored value as
	/// ambientLight, so setting either one changes both.
	/// </summary>
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public sealed class Light : Behaviour
	{
		Color colorValue = Color.white;

		public LightType type { get; set; } = LightType.Point;
		public Color color { get { return colorValue; } set { colorValue = value; } }
		public float intensity { get; set; } = 1f;
		public float bounceIntensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public int cullingMask { get; set; } = -1;
		public LightShadows shadows { get; set; }
		public float shadowStrength { get; set; } = 1f;
		public LightRenderMode renderMode { get; set; }
		public Texture cookie { get; set; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Color ambientSkyColor { get { return ambientLight; } set { ambientLight = value; } }
		public static Color ambientEquatorColor { get; set; } = new Color(0.114f, 0.125f, 0.133f, 1f);
		public static Color ambientGroundColor { get; set; } = new Color(0.047f, 0.043f, 0.035f, 1f);
		public static float ambientIntensity { get; set; } = 1f;
		public static Rendering.AmbientMode ambientMode { get; set; } = Rendering.AmbientMode.Skybox;
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Material skybox { get; set; }
		public static float reflectionIntensity { get; set; } = 1f;
	}
}

// Stand-in for UnityEngine.Material and Shader (plain .NET replacement; nothing is drawn). A material keeps
// its shader and its named properties (colors, floats, vectors, textures); Shader keeps the global ones.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		HashSet<string> keywords = new HashSet<string>();

		static Material defaultMaterial;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
			// A new material here has only _Color, so HasProperty is false for other names until
			// they are set; Unity lists the shader's properties instead.
			colors["_Color"] = Color.white;
		}

		/// <summary>A copy of the source's shader and properties.</summary>
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
			keywords = new HashSet<string>(source.keywords);
		}

		Material() : this(Shader.Find("Standard")) { }

		internal static Material DefaultMaterial()
		{
			if (defaultMaterial == null) { defaultMaterial = new Material(Shader.Find("Sprites/Default")); defaultMaterial.name = "Sprites-Default"; }
			return defaultMaterial;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public string[] shaderKeywords { get { return new List<string>(keywords).ToArray(); } set { keywords = new HashSet<string>(value ?? new string[0]); } }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>
		/// Checks only values set on this material, not the shader as in Unity; a texture offset or
		/// scale on its own does not count.
		/// </summary>
		public bool HasProperty(string name) { return colors.ContainsKey(name) || floats.ContainsKey(name) || vectors.ContainsKey(name) || textures.ContainsKey(name); }

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.clear; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
		public void SetInt(string name, int value) { floats[name] = value; }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetVector(string name, Vector4 value) { vectors[name] = value; }
		public Vector4 GetVector(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? v : Vector4.zero; }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
		public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : Vector2.one; }

		public void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
		/// <summary>
		/// Texture offsets and scales are left as they were here, while Unity copies each texture's
		/// offset and scale along with it.
		/// </summary>
		public void CopyPropertiesFromMaterial(Material source)
		{
			foreach (KeyValuePair<string, Color> p in source.colors) colors[p.Key] = p.Value;
			foreach (KeyValuePair<string, float> p in source.floats) floats[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector4> p in source.vectors) vectors[p.Key] = p.Value;
			foreach (KeyValuePair<string, Texture> p in source.textures) textures[p.Key] = p.Value;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, Texture> globalTextures = new Dictionary<string, Texture>();
		static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
		static readonly Dictionary<string, Color> globalColors = new Dictionary<string, Color>();
		static readonly Dictionary<string, Vector4> globalVectors = new Dictionary<string, Vector4>();
		static readonly List<string> propertyNames = new List<string>();

		Shader() { }

		/// <summary>
		/// Always true and always 2000 here, whatever the shader; in Unity these come from the
		/// hardware and the shader.
		/// </summary>
		public bool isSupported { get { return true; } }
		public int renderQueue { get { return 2000; } }

		/// <summary>The shader of that name (shaders are not built here, so every name has one).</summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			// An unknown name creates and keeps a new shader here, where Unity returns null.
			if (!shaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; shaders[name] = s; }
			return s;
		}

		public static int PropertyToID(string name)
		{
			// IDs here count from 1 in the order names are first asked for; Unity's numbers
			// differ.
			int i = propertyNames.IndexOf(name);
			if (i < 0) { propertyNames.Add(name); i = propertyNames.Count - 1; }
			return i + 1;
		}

		public static void SetGlobalTexture(string name, Texture value) { globalTextures[name] = value; }
		public static Texture GetGlobalTexture(string name) { Texture t; return globalTextures.TryGetValue(name, out t) ? t : null; }
		public static void SetGlobalFloat(string name, float value) { globalFloats[name] = value; }
		public static float GetGlobalFloat(string name) { float f; return globalFloats.TryGetValue(name, out f) ? f : 0f; }
		public static void SetGlobalInt(string name, int value) { globalFloats[name] = value; }
		public static int GetGlobalInt(string name) { return (int)GetGlobalFloat(name); }
		public static void SetGlobalColor(string name, Color value) { globalColors[name] = value; }
		public static Color GetGlobalColor(string name) { Color c; return globalColors.TryGetValue(name, out c) ? c : Color.clear; }
		public static void SetGlobalVector(string name, Vector4 value) { globalVectors[name] = value; }
		public static Vector4 GetGlobalVector(string name) { Vector4 v; return globalVectors.TryGetValue(name, out v) ? v : Vector4.zero; }
	}
}

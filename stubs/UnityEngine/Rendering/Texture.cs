// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture (plain .NET replacement; nothing is drawn).
// A Texture2D keeps real pixels (8-bit formats keep 8 bits a channel, as on the GPU); Apply uploads nothing.
using System;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGBFloat = 11, RFloat = 14, RHalf = 15, R8 = 16 }
	public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }

	public class Texture : Object
	{
		internal int widthValue;
		internal int heightValue;

		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
		public static int masterTextureLimit { get; set; }

		public virtual int width { get { return widthValue; } set { widthValue = value; } }
		public virtual int height { get { return heightValue; } set { heightValue = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
		public Vector2 texelSize { get { return new Vector2(widthValue == 0 ? 0 : 1f / widthValue, heightValue == 0 ? 0 : 1f / heightValue); } }
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;
		TextureFormat formatValue;
		bool mipChain;

		static Texture2D white, black;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			if (width < 0 || height < 0) throw new ArgumentException("Texture dimensions must be positive");
			widthValue = width;
			heightValue = height;
			formatValue = textureFormat;
			this.mipChain = mipChain;
			pixels = new Color[width * height];
			// A new texture in Unity is filled with a light grey until written.
			Color grey = new Color(205f / 255f, 205f / 255f, 205f / 255f, 205f / 255f);
			for (int i = 0; i < pixels.Length; i++) pixels[i] = grey;
		}

		Texture2D() : this(0, 0) { }

		public override int width { get { return widthValue; } set { throw new NotSupportedException("Texture2D.width can't be set; use Resize"); } }
		public override int height { get { return heightValue; } set { throw new NotSupportedException("Texture2D.height can't be set; use Resize"); } }
		public TextureFormat format { get { return formatValue; } }
		public int mipmapCount { get { return mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(widthValue, heightValue)), 2)) : 1; } }
		/// <summary>
		/// Always true, whereas in Unity a texture imported without Read/Write enabled is not
		/// readable.
		/// </summary>
		public bool isReadable { get { return true; } }

		public static Texture2D whiteTexture { get { if (white == null) { white = new Texture2D(4, 4); white.name = "white"; white.Fill(Color.white); } return white; } }
		public static Texture2D blackTexture { get { if (black == null) { black = new Texture2D(4, 4); black.name = "black"; black.Fill(new Color(0, 0, 0, 0)); } return black; } }

		void Fill(Color c) { c = Stored(c); for (int i = 0; i < pixels.Length; i++) pixels[i] = c; }

		bool EightBit
		{
			get
			{
				switch (formatValue)
				{
					case TextureFormat.RHalf: case TextureFormat.RGHalf: case TextureFormat.RGBAHalf:
					case TextureFormat.RFloat: case TextureFormat.RGFloat: case TextureFormat.RGBAFloat:
						return false;
					default: return true;
				}
			}
		}

		Color Stored(Color c)
		{
			if (!EightBit) return c;
			Color32 q = c;
			return q;
		}

		int Wrap(int v, int size)
		{
			if (size <= 0) return 0;
			if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : v >= size ? size - 1 : v;
			int m = v % size;
			return m < 0 ? m + size : m;
		}

		/// <summary>The pixel at x, y (0, 0 = bottom left); outside the texture it wraps or clamps by wrapMode.</summary>
		public Color GetPixel(int x, int y)
		{
			if (pixels.Length == 0) return Color.clear;
			return pixels[Wrap(y, heightValue) * widthValue + Wrap(x, widthValue)];
		}

		public Color GetPixelBilinear(float u, float v)
		{
			// Takes the nearest pixel with no blending, unlike Unity, which interpolates between
			// the surrounding pixels.
			return GetPixel(Mathf.FloorToInt(u * widthValue), Mathf.FloorToInt(v * heightValue));
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= widthValue || y >= heightValue) return;
			pixels[y * widthValue + x] = Stored(color);
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		/// <summary>
		/// miplevel is ignored and the full-size pixels are returned, since no smaller mip levels
		/// are kept, unlike Unity.
		/// </summary>
		public Color[] GetPixels(int miplevel) { return GetPixels(); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					block[j * blockWidth + i] = GetPixel(x + i, y + j);
			return block;
		}

		public void SetPixels(Color[] colors) { SetPixels(0, 0, widthValue, heightValue, colors); }
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		public Color32[] GetPixels32()
		{
			Color32[] result = new Color32[pixels.Length];
			for (int i = 0; i < pixels.Length; i++) result[i] = pixels[i];
			return result;
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i];
		}

		/// <summary>Uploads to the GPU in Unity; here the pixels are already where they are read.</summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public bool Resize(int width, int height)
		{
			widthValue = width;
			heightValue = height;
			// The old pixels are dropped and the new ones are all zero (clear), not the grey of a
			// new texture. Unity leaves the contents undefined after Resize.
			pixels = new Color[width * height];
			return true;
		}

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { formatValue = format; mipChain = hasMipMap; return Resize(width, height); }

		/// <summary>
		/// EncodeToPNG gives an empty array instead of PNG data, and LoadImage neither decodes nor
		/// resizes anything; it only reports whether the data is non-empty. Unity decodes PNG or
		/// JPG data into the texture.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}

	public class RenderTexture : Texture
	{
		bool created;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default, RenderTextureReadWrite.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			widthValue = width;
			heightValue = height;
			this.depth = depth;
			this.format = format;
		}

		RenderTexture() : this(256, 256, 24) { }

		/// <summary>The render texture that is currently drawn into (null = the screen).</summary>
		public static RenderTexture active { get; set; }

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public bool useMipMap { get; set; }
		public bool autoGenerateMips { get; set; } = true;
		public int antiAliasing { get; set; } = 1;

		/// <summary>A texture is made on Create, or when a camera first draws into it.</summary>
		public bool Create() { created = true; return true; }
		public void Release() { created = false; }
		public bool IsCreated() { return created && !destroyed; }
		public void DiscardContents() { }

		public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0); }
		/// <summary>
		/// A new texture is made on every call and ReleaseTemporary only marks it released, whereas
		/// Unity reuses temporary textures from a pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { RenderTexture t = new RenderTexture(width, height, depthBuffer); t.Create(); return t; }
		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.Release(); }
	}
}

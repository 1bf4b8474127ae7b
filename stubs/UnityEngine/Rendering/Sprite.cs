// Stand-in for UnityEngine.Sprite (plain .NET replacement): a rectangle of a texture with a pivot and a
// pixels-per-unit scale, which give its bounds in world units. Made with Sprite.Create, as in Unity.
namespace UnityEngine
{
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }

	public sealed class Sprite : Object
	{
		Rect rectValue;
		Vector2 pivotPixels;
		float pixelsPerUnitValue = 100f;
		Texture2D textureValue;
		Vector4 borderValue;

		Sprite() { }

		public Rect rect { get { return rectValue; } }
		public Rect textureRect { get { return rectValue; } }
		public Vector2 textureRectOffset { get { return Vector2.zero; } }
		/// <summary>The pivot in pixels from the rect's bottom-left corner.</summary>
		public Vector2 pivot { get { return pivotPixels; } }
		public float pixelsPerUnit { get { return pixelsPerUnitValue; } }
		public Texture2D texture { get { return textureValue; } }
		public Texture2D associatedAlphaSplitTexture { get { return null; } }
		public Vector4 border { get { return borderValue; } }
		public bool packed { get { return false; } }

		/// <summary>Size in units (rect / pixelsPerUnit) around the pivot, which sits at the local origin.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rectValue.width / pixelsPerUnitValue, rectValue.height / pixelsPerUnitValue, 0f);
				Vector3 center = new Vector3((rectValue.width * 0.5f - pivotPixels.x) / pixelsPerUnitValue, (rectValue.height * 0.5f - pivotPixels.y) / pixelsPerUnitValue, 0f);
				return new Bounds(center, size);
			}
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero); }

		/// <summary>A sprite of that part of the texture; pivot is normalized (0.5, 0.5 = centre), as in Unity.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			Sprite s = new Sprite();
			s.textureValue = texture;
			s.rectValue = rect;
			s.pivotPixels = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.pixelsPerUnitValue = pixelsPerUnit > 0 ? pixelsPerUnit : 100f;
			s.borderValue = border;
			s.name = texture != null ? texture.name : "";
			return s;
		}
	}
}

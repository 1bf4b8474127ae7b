// Stand-in for UnityEngine.Sprites.DataUtility (plain .NET replacement; Unity is not on this machine):
// sprites have no atlas packing or borders here, so the whole texture is the outer and inner area.
namespace UnityEngine.Sprites
{
	public sealed class DataUtility
	{
		public static Vector4 GetOuterUV(Sprite sprite) { return new Vector4(0f, 0f, 1f, 1f); }
		public static Vector4 GetInnerUV(Sprite sprite) { return new Vector4(0f, 0f, 1f, 1f); }
		public static Vector4 GetPadding(Sprite sprite) { return Vector4.zero; }
		public static Vector2 GetMinSize(Sprite sprite) { return Vector2.zero; }
	}
}

// Stand-in for UnityEngine.LayerMask (plain .NET replacement): the project's layer names by index.
namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>Layer names by index, as the project's tag manager would hold them (the host may change them).</summary>
		public static readonly string[] layerNames = new string[32];

		static LayerMask()
		{
			string[] defaults = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "", "", "Thrown" };
			for (int i = 0; i < defaults.Length; i++) layerNames[i] = defaults[i];
			// The live player (8) ignores layer 9 in both physics matrices, so the ground the players
			// stand on is a layer of its own.
			layerNames[20] = "Ground";
		}

		int mask;

		public int value { get { return mask; } set { mask = value; } }

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < layerNames.Length; i++) if (layerNames[i] == layerName) return i;
			return -1;
		}

		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? layerNames[layer] ?? "" : ""; }

		public static int GetMask(params string[] names)
		{
			int m = 0;
			foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}
}

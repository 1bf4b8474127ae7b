// Stand-in for UnityEngine.Renderer and its kinds: SpriteRenderer, MeshRenderer (with MeshFilter and Mesh),
// LineRenderer, TrailRenderer (plain .NET replacement; nothing is drawn). They keep their state; bounds come
// from the transform (position and lossy scale; a sprite's size times the scale; a mesh's bounds; a line's points).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		static readonly List<string> sortingLayers = new List<string> { "Default" };

		bool enabledValue = true;
		string sortingLayerNameValue = "Default";
		Material sharedMaterialValue;
		bool materialInstanced;

		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		/// <summary>Nothing is culled here: a renderer counts as seen by some camera.</summary>
		public bool isVisible { get { return true; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get { return sortingLayerNameValue; } set { sortingLayerNameValue = string.IsNullOrEmpty(value) ? "Default" : value; } }
		/// <summary>
		/// The ID here is the layer's position in a list that starts with Default, and reading it
		/// for a name not yet in the list appends that name. In Unity, sortingLayerID is the
		/// layer's unique ID from the project settings, not a position.
		/// </summary>
		public int sortingLayerID { get { return LayerId(sortingLayerNameValue); } set { sortingLayerNameValue = value >= 0 && value < sortingLayers.Count ? sortingLayers[value] : "Default"; } }
		public bool receiveShadows { get; set; }
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; }

		static int LayerId(string name)
		{
			int i = sortingLayers.IndexOf(name);
			if (i < 0) { sortingLayers.Add(name); i = sortingLayers.Count - 1; }
			return i;
		}

		public virtual Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		/// <summary>The shared material; a renderer without one uses a default sprite material.</summary>
		public Material sharedMaterial
		{
			get { if (sharedMaterialValue == null) sharedMaterialValue = Material.DefaultMaterial(); return sharedMaterialValue; }
			set { sharedMaterialValue = value; materialInstanced = false; }
		}

		/// <summary>This renderer's own copy of the shared material, made on first use (as Unity does).</summary>
		public Material material
		{
			get
			{
				if (!materialInstanced && sharedMaterial != null)
				{
					sharedMaterialValue = new Material(sharedMaterial);
					sharedMaterialValue.name = sharedMaterial.name + " (Instance)";
					materialInstanced = true;
				}
				return sharedMaterialValue;
			}
			set { sharedMaterialValue = value; materialInstanced = true; }
		}

		/// <summary>
		/// Only one material is kept: the getter gives a one-element array and the setter keeps
		/// just the first entry, whereas Unity keeps a material for each submesh.
		/// </summary>
		public Material[] sharedMaterials { get { return new[] { sharedMaterial }; } set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
		public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }

		/// <summary>Scales a local box by the transform and returns the world box around it.</summary>
		internal Bounds WorldBox(Vector3 localCenter, Vector3 localSize)
		{
			Transform t = transform;
			Vector3 e = localSize * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(localCenter), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(localCenter + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return b;
		}
	}

	public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
	public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

	public sealed class SpriteRenderer : Renderer
	{
		Color colorValue = Color.white;

		public Sprite sprite { get; set; }
		public Color color { get { return colorValue; } set { colorValue = value; } }
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public SpriteDrawMode drawMode { get; set; }
		public SpriteMaskInteraction maskInteraction { get; set; }
		/// <summary>
		/// The setter ignores its value and the getter always gives the sprite's size, whatever
		/// drawMode is. In Unity, setting size resizes a Sliced or Tiled sprite.
		/// </summary>
		public Vector2 size { get { return sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero; } set { } }

		/// <summary>The sprite's box (its size in units around its pivot) scaled and placed by the transform; no sprite gives an empty box at the position.</summary>
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = sprite.bounds;
				Vector3 c = local.center;
				if (flipX) c.x = -c.x;
				if (flipY) c.y = -c.y;
				return WorldBox(c, local.size);
			}
		}
	}

	public sealed class MeshRenderer : Renderer
	{
		/// <summary>The mesh of the MeshFilter beside it placed by the transform, else a unit cube.</summary>
		public override Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				if (f != null && f.sharedMesh != null) { Bounds m = f.sharedMesh.bounds; return WorldBox(m.center, m.size); }
				return base.bounds;
			}
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh meshValue;

		public Mesh mesh { get { if (meshValue == null) meshValue = new Mesh(); return meshValue; } set { meshValue = value; } }
		public Mesh sharedMesh { get { return meshValue; } set { meshValue = value; } }
	}

	public sealed class Mesh : Object
	{
		Vector3[] verticesValue = new Vector3[0];
		Bounds boundsValue;

		public Vector3[] vertices { get { return (Vector3[])verticesValue.Clone(); } set { verticesValue = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); } }
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Color[] colors { get; set; } = new Color[0];
		public int vertexCount { get { return verticesValue.Length; } }
		public Bounds bounds { get { return boundsValue; } set { boundsValue = value; } }

		public void RecalculateBounds()
		{
			if (verticesValue.Length == 0) { boundsValue = new Bounds(); return; }
			Bounds b = new Bounds(verticesValue[0], Vector3.zero);
			foreach (Vector3 v in verticesValue) b.Encapsulate(v);
			boundsValue = b;
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verticesValue.Length];
			// Every normal is set to Vector3.back without looking at the triangles, unlike Unity,
			// which works out normals from the triangles.
			for (int i = 0; i < n.Length; i++) n[i] = Vector3.back;
			normals = n;
		}

		public void Clear() { verticesValue = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; normals = new Vector3[0]; colors = new Color[0]; boundsValue = new Bounds(); }
	}

	public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }

	public sealed class LineRenderer : Renderer
	{
		List<Vector3> points = new List<Vector3>();
		Color startColorValue = Color.white;
		Color endColorValue = Color.white;
		float startWidthValue = 1f;
		float endWidthValue = 1f;

		public bool useWorldSpace { get; set; } = true;
		public bool loop { get; set; }
		public float widthMultiplier { get; set; } = 1f;
		public LineTextureMode textureMode { get; set; }
		public float startWidth { get { return startWidthValue; } set { startWidthValue = value; } }
		public float endWidth { get { return endWidthValue; } set { endWidthValue = value; } }
		public Color startColor { get { return startColorValue; } set { startColorValue = value; } }
		public Color endColor { get { return endColorValue; } set { endColorValue = value; } }

		public int positionCount
		{
			get { return points.Count; }
			set
			{
				int n = Mathf.Max(0, value);
				while (points.Count > n) points.RemoveAt(points.Count - 1);
				while (points.Count < n) points.Add(Vector3.zero);
			}
		}

		public int numPositions { get { return positionCount; } set { positionCount = value; } }

		public void SetVertexCount(int count) { positionCount = count; }
		public void SetWidth(float start, float end) { startWidthValue = start; endWidthValue = end; }
		public void SetColors(Color start, Color end) { startColorValue = start; endColorValue = end; }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= points.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			points[index] = position;
		}

		public Vector3 GetPosition(int index) { return index >= 0 && index < points.Count ? points[index] : Vector3.zero; }

		public void SetPositions(Vector3[] positions)
		{
			for (int i = 0; i < positions.Length && i < points.Count; i++) points[i] = positions[i];
		}

		public int GetPositions(Vector3[] positions)
		{
			int n = Mathf.Min(positions.Length, points.Count);
			for (int i = 0; i < n; i++) positions[i] = points[i];
			return n;
		}

		/// <summary>The box around the points (local points placed by the transform unless useWorldSpace).</summary>
		public override Bounds bounds
		{
			get
			{
				if (points.Count == 0) return new Bounds(transform.position, Vector3.zero);
				Bounds b = new Bounds(World(points[0]), Vector3.zero);
				foreach (Vector3 p in points) b.Encapsulate(World(p));
				return b;
			}
		}

		Vector3 World(Vector3 p) { return useWorldSpace ? p : transform.TransformPoint(p); }
	}

	public sealed class TrailRenderer : Renderer
	{
		Color startColorValue = Color.white;
		Color endColorValue = Color.white;

		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float widthMultiplier { get; set; } = 1f;
		public float minVertexDistance { get; set; } = 0.1f;
		public bool autodestruct { get; set; }
		public bool emitting { get; set; } = true;
		public Color startColor { get { return startColorValue; } set { startColorValue = value; } }
		public Color endColor { get { return endColorValue; } set { endColorValue = value; } }
		/// <summary>
		/// No trail is recorded here: positionCount is always 0 and Clear does nothing, while
		/// Unity's TrailRenderer keeps positions as the object moves.
		/// </summary>
		public int positionCount { get { return 0; } }

		public void Clear() { }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}

// Stand-in for UnityEngine.Camera (plain .NET replacement; nothing is drawn). Camera.main is the first
// enabled camera on an active object tagged "MainCamera". World, screen and viewport points convert from
// the camera's position and rotation with its orthographic size, or its field of view (perspective; z is
// the distance along the camera's forward), over the screen (or target texture) and its viewport rect.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum OpaqueSortMode { Default = 0, FrontToBack = 1, NoDistanceSort = 2 }
	public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2, CustomAxis = 3 }
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

	public sealed class Camera : Behaviour
	{
		static Camera cachedMain;
		static int cachedFrame = -1;

		RenderTexture targetTextureValue;
		float aspectValue = -1f;

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public bool useOcclusionCulling { get; set; } = true;
		public bool allowHDR { get; set; }
		public bool allowMSAA { get; set; }
		public TransparencySortMode transparencySortMode { get; set; }
		public DepthTextureMode depthTextureMode { get; set; }

		/// <summary>The texture this camera draws into; a camera draws every frame, so the texture counts as created.</summary>
		public RenderTexture targetTexture
		{
			get { return targetTextureValue; }
			set { targetTextureValue = value; if (value != null && !value.IsCreated()) value.Create(); }
		}

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				if (cachedFrame == Time.frameCount && Usable(cachedMain)) return cachedMain;
				cachedMain = null;
				foreach (Camera c in All()) if (c.CompareTag("MainCamera")) { cachedMain = c; break; }
				cachedFrame = Time.frameCount;
				return cachedMain;
			}
		}

		/// <summary>The camera being drawn: none, as nothing is drawn.</summary>
		public static Camera current { get { return null; } }

		public static Camera[] allCameras { get { return All().ToArray(); } }
		public static int allCamerasCount { get { return All().Count; } }

		public static int GetAllCameras(Camera[] cameras)
		{
			List<Camera> all = All();
			int n = Mathf.Min(cameras.Length, all.Count);
			for (int i = 0; i < n; i++) cameras[i] = all[i];
			return n;
		}

		static bool Usable(Camera c) { return !IsNull(c) && c.isActiveAndEnabled && c.CompareTag("MainCamera"); }

		static List<Camera> All() { return Engine.Active<Camera>(); }

		// ---- size ----

		public int pixelWidth { get { return Mathf.RoundToInt(pixelRect.width); } }
		public int pixelHeight { get { return Mathf.RoundToInt(pixelRect.height); } }
		public int scaledPixelWidth { get { return pixelWidth; } }
		public int scaledPixelHeight { get { return pixelHeight; } }

		/// <summary>The viewport rect in pixels of the screen (or of the target texture).</summary>
		public Rect pixelRect
		{
			get
			{
				float w = targetTextureValue != null ? targetTextureValue.width : Screen.width;
				float h = targetTextureValue != null ? targetTextureValue.height : Screen.height;
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.xMin), y0 = Mathf.Clamp01(r.yMin), x1 = Mathf.Clamp01(r.xMax), y1 = Mathf.Clamp01(r.yMax);
				return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
			}
			set
			{
				float w = targetTextureValue != null ? targetTextureValue.width : Screen.width;
				float h = targetTextureValue != null ? targetTextureValue.height : Screen.height;
				rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		/// <summary>Width over height of the pixel rect, unless set (until ResetAspect).</summary>
		public float aspect
		{
			get
			{
				if (aspectValue > 0) return aspectValue;
				Rect p = pixelRect;
				return p.height > 0 ? p.width / p.height : 1f;
			}
			set { aspectValue = value; }
		}

		public void ResetAspect() { aspectValue = -1f; }

		/// <summary>Half the view's height at that distance along forward.</summary>
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		// ---- conversions ----

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width == 0 ? 0 : (position.x - p.x) / p.width, p.height == 0 ? 0 : (position.y - p.y) / p.height, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		/// <summary>Nothing is drawn.</summary>
		public void Render() { }

		public void CopyFrom(Camera other)
		{
			if (other == null) return;
			orthographic = other.orthographic; orthographicSize = other.orthographicSize; fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth; cullingMask = other.cullingMask;
			backgroundColor = other.backgroundColor; clearFlags = other.clearFlags; rect = other.rect; targetTextureValue = other.targetTextureValue;
			aspectValue = other.aspectValue;
			transform.position = other.transform.position; transform.rotation = other.transform.rotation;
		}
	}
}

// Stand-in for UnityEngine.Input (plain .NET replacement): reads the keys, axes and mouse that the host
// sets through Engine.SetKey/SetAxis/SetMouse. Buttons and axes follow this project's input settings:
// Horizontal/Vertical = arrows or WASD, Jump = Space, Shoot = Mouse0, Punch = J, Kick = K, Special = L,
// ZoomIn = E, ZoomOut = Q, Pause = Escape.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

	public static class Input
	{
		internal static Vector3 mousePositionValue;

		static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
		{
			{ "Jump", new[] { KeyCode.Space } },
			{ "Shoot", new[] { KeyCode.Mouse0 } },
			{ "Fire1", new[] { KeyCode.Mouse0, KeyCode.LeftControl } },
			{ "Punch", new[] { KeyCode.J } },
			{ "Kick", new[] { KeyCode.K } },
			{ "Special", new[] { KeyCode.L } },
			{ "ZoomIn", new[] { KeyCode.E } },
			{ "ZoomOut", new[] { KeyCode.Q } },
			{ "Pause", new[] { KeyCode.Escape } },
			{ "Submit", new[] { KeyCode.Return } },
			{ "Cancel", new[] { KeyCode.Escape } },
		};

		public static Vector3 mousePosition { get { return mousePositionValue; } }
		public static bool anyKey { get { return Engine.frameKeys.Count > 0; } }
		public static bool anyKeyDown { get { foreach (KeyCode k in Engine.frameKeys) if (!Engine.previousKeys.Contains(k)) return true; return false; } }
		public static bool mousePresent { get { return true; } }
		public static bool touchSupported { get { return false; } }
		public static int touchCount { get { return 0; } }

		public static bool GetKey(KeyCode key) { return Engine.frameKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.frameKeys.Contains(key) && !Engine.previousKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !Engine.frameKeys.Contains(key) && Engine.previousKeys.Contains(key); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		static KeyCode[] Button(string name)
		{
			KeyCode[] k;
			// An unknown button name reads as never pressed here. Unity throws an
			// ArgumentException for a button that is not set up in the input settings.
			return buttons.TryGetValue(name, out k) ? k : new KeyCode[0];
		}

		public static bool GetButton(string name) { foreach (KeyCode k in Button(name)) if (GetKey(k)) return true; return false; }
		public static bool GetButtonDown(string name) { foreach (KeyCode k in Button(name)) if (GetKeyDown(k)) return true; return false; }
		public static bool GetButtonUp(string name) { foreach (KeyCode k in Button(name)) if (GetKeyUp(k)) return true; return false; }

		public static float GetAxisRaw(string axis)
		{
			float v;
			if (Engine.axes.TryGetValue(axis, out v)) return v;
			if (axis == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
			if (axis == "Vertical") return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
			return 0;
		}

		/// <summary>
		/// Returns the raw value with no smoothing. Unity's GetAxis eases keyboard axes in and out
		/// by their sensitivity and gravity settings.
		/// </summary>
		public static float GetAxis(string axis) { return GetAxisRaw(axis); }
	}
}

// Stand-in for InControl's Key and Mouse (plain .NET replacement): keyboard keys and mouse controls named as
// InControl names them, read through UnityEngine.Input.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	/// <summary>
	/// Maps InControl's key names to UnityEngine.KeyCode values, caching each lookup, and reports a
	/// key down when any of its codes is down: through Input.GetKey for this frame, or found in
	/// Engine.previousKeys for the previous one. None maps to no codes, so it is never down.
	/// </summary>
	public enum Key
	{
		None,
		Shift, Alt, Command, Control,
		LeftShift, LeftAlt, LeftCommand, LeftControl,
		RightShift, RightAlt, RightCommand, RightControl,
		Escape,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Key0, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Backquote, Minus, Equals, Backspace, Tab,
		LeftBracket, RightBracket, Backslash, Semicolon, Quote,
		Return, Comma, Period, Slash, Space,
		Insert, Delete, Home, End, PageUp, PageDown,
		LeftArrow, RightArrow, UpArrow, DownArrow,
		Pad0, Pad1, Pad2, Pad3, Pad4, Pad5, Pad6, Pad7, Pad8, Pad9,
		Numlock, PadDivide, PadMultiply, PadMinus, PadPlus, PadEnter, PadPeriod, PadEquals,
		Clear, CapsLock, ScrollLock, Pause, Menu,
	}

	public enum Mouse
	{
		None,
		LeftButton, RightButton, MiddleButton,
		NegativeX, PositiveX, NegativeY, PositiveY,
		PositiveScrollWheel, NegativeScrollWheel,
		Button4, Button5, Button6, Button7,
	}

	/// <summary>The UnityEngine.KeyCode(s) of each Key (a modifier such as Shift is either side's key).</summary>
	static class KeyCodes
	{
		static readonly Dictionary<Key, KeyCode[]> codes = new Dictionary<Key, KeyCode[]>();

		public static KeyCode[] Of(Key key)
		{
			KeyCode[] c;
			if (codes.TryGetValue(key, out c)) return c;
			c = Find(key);
			codes[key] = c;
			return c;
		}

		static KeyCode[] Find(Key key)
		{
			switch (key)
			{
				case Key.None: return new KeyCode[0];
				case Key.Shift: return new[] { KeyCode.LeftShift, KeyCode.RightShift };
				case Key.Alt: return new[] { KeyCode.LeftAlt, KeyCode.RightAlt };
				case Key.Command: return new[] { KeyCode.LeftCommand, KeyCode.RightCommand };
				case Key.Control: return new[] { KeyCode.LeftControl, KeyCode.RightControl };
				case Key.Backquote: return new[] { KeyCode.BackQuote };
				case Key.PadEnter: return new[] { KeyCode.KeypadEnter };
				case Key.PadPeriod: return new[] { KeyCode.KeypadPeriod };
				case Key.PadEquals: return new[] { KeyCode.KeypadEquals };
				case Key.PadDivide: return new[] { KeyCode.KeypadDivide };
				case Key.PadMultiply: return new[] { KeyCode.KeypadMultiply };
				case Key.PadMinus: return new[] { KeyCode.KeypadMinus };
				case Key.PadPlus: return new[] { KeyCode.KeypadPlus };
			}
			string name = key.ToString();
			if (name.Length == 4 && name.StartsWith("Key")) name = "Alpha" + name[3];
			else if (name.Length == 4 && name.StartsWith("Pad")) name = "Keypad" + name[3];
			return new[] { (KeyCode)Enum.Parse(typeof(KeyCode), name) };
		}

		/// <summary>Whether the key is down in this frame, or in the previous one.</summary>
		public static bool IsDown(Key key, bool previousFrame)
		{
			foreach (KeyCode c in Of(key))
				if (previousFrame ? Engine.previousKeys.Contains(c) : Input.GetKey(c)) return true;
			return false;
		}
	}
}

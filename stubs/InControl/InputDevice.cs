// Stand-in for InControl's InputControlType, InputControl and InputDevice (plain .NET replacement). There
// are no gamepads here: a device exists only when a test makes one and attaches it through
// InputManager.AttachDevice, and its controls move only through SetControl (the stand-in's own way in).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public enum InputControlType
	{
		None = 0,
		LeftStickUp = 1, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
		RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
		DPadUp, DPadDown, DPadLeft, DPadRight,
		LeftTrigger, RightTrigger, LeftBumper, RightBumper,
		Action1, Action2, Action3, Action4,
		Back = 100, Start, Select, System, Options, Pause, Menu, Share, Home, View, Power,
		LeftStickX = 200, LeftStickY, RightStickX, RightStickY, DPadX, DPadY,
		Command = 300,
	}

	/// <summary>One control of a device: its value in this frame and in the previous one.</summary>
	public class InputControl
	{
		readonly Func<int, float> valueAt;

		internal InputControl(InputControlType target, Func<int, float> valueAt)
		{
			Target = target;
			this.valueAt = valueAt;
		}

		public InputControlType Target { get; private set; }

		public float Value { get { return valueAt(Time.frameCount); } }
		public float LastValue { get { return valueAt(Time.frameCount - 1); } }
		public bool IsPressed { get { return Math.Abs(Value) > 0f; } }
		public bool LastState { get { return Math.Abs(LastValue) > 0f; } }
		public bool WasPressed { get { return IsPressed && !LastState; } }
		public bool WasReleased { get { return !IsPressed && LastState; } }
		public bool HasChanged { get { return Value != LastValue; } }
		public bool State { get { return IsPressed; } }

		public static implicit operator bool(InputControl control) { return control.IsPressed; }
	}

	/// <summary>
	/// A gamepad. Stick and D-pad directions read their axis (LeftStickRight is the positive part of
	/// LeftStickX); Command is pressed while Command or any menu button (Start, Back, Select, Menu, ...) is.
	/// </summary>
	public class InputDevice
	{
		/// <summary>The device that stands for "no device": never attached, nothing pressed.</summary>
		public static readonly InputDevice Null = new InputDevice("None");

		static readonly InputControlType[] menuButtons =
		{
			InputControlType.Command, InputControlType.Back, InputControlType.Start, InputControlType.Select,
			InputControlType.System, InputControlType.Options, InputControlType.Pause, InputControlType.Menu,
			InputControlType.Share, InputControlType.Home, InputControlType.View,
		};

		/// <summary>The values a control took, each from the frame it starts at (oldest first).</summary>
		readonly Dictionary<InputControlType, List<KeyValuePair<int, float>>> history = new Dictionary<InputControlType, List<KeyValuePair<int, float>>>();
		readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

		public InputDevice(string name)
		{
			Name = name;
			Meta = name;
		}

		public string Name { get; protected set; }
		public string Meta { get; protected set; }
		public bool IsAttached { get; internal set; }
		internal int lastInputFrame = -1;

		public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
		public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
		public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
		public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
		public InputControl Command { get { return GetControl(InputControlType.Command); } }
		public bool CommandWasPressed { get { return Command.WasPressed; } }
		public bool MenuWasPressed { get { return Command.WasPressed; } }

		public InputControl GetControl(InputControlType type)
		{
			InputControl c;
			if (controls.TryGetValue(type, out c)) return c;
			c = new InputControl(type, Reader(type));
			controls[type] = c;
			return c;
		}

		Func<int, float> Reader(InputControlType type)
		{
			InputControlType axis;
			float sign;
			if (Direction(type, out axis, out sign)) return frame => Math.Max(0f, sign * StoredAt(axis, frame));
			if (type == InputControlType.Command)
				return frame =>
				{
					float v = 0f;
					foreach (InputControlType m in menuButtons) v = Math.Max(v, StoredAt(m, frame));
					return v;
				};
			return frame => StoredAt(type, frame);
		}

		/// <summary>The axis and side that a stick or D-pad direction reads.</summary>
		static bool Direction(InputControlType type, out InputControlType axis, out float sign)
		{
			sign = 1f;
			switch (type)
			{
				case InputControlType.LeftStickRight: axis = InputControlType.LeftStickX; return true;
				case InputControlType.LeftStickLeft: axis = InputControlType.LeftStickX; sign = -1f; return true;
				case InputControlType.LeftStickUp: axis = InputControlType.LeftStickY; return true;
				case InputControlType.LeftStickDown: axis = InputControlType.LeftStickY; sign = -1f; return true;
				case InputControlType.RightStickRight: axis = InputControlType.RightStickX; return true;
				case InputControlType.RightStickLeft: axis = InputControlType.RightStickX; sign = -1f; return true;
				case InputControlType.RightStickUp: axis = InputControlType.RightStickY; return true;
				case InputControlType.RightStickDown: axis = InputControlType.RightStickY; sign = -1f; return true;
				case InputControlType.DPadRight: axis = InputControlType.DPadX; return true;
				case InputControlType.DPadLeft: axis = InputControlType.DPadX; sign = -1f; return true;
				case InputControlType.DPadUp: axis = InputControlType.DPadY; return true;
				case InputControlType.DPadDown: axis = InputControlType.DPadY; sign = -1f; return true;
			}
			axis = type;
			return false;
		}

		float StoredAt(InputControlType type, int frame)
		{
			List<KeyValuePair<int, float>> h;
			if (!history.TryGetValue(type, out h)) return 0f;
			float v = 0f;
			foreach (KeyValuePair<int, float> e in h)
			{
				if (e.Key > frame) break;
				v = e.Value;
			}
			return v;
		}

		/// <summary>
		/// Moves a control (the stand-in's way for a test to press a pad): the value holds from the next frame
		/// on. A stick or D-pad direction sets its axis (LeftStickLeft 1 = LeftStickX -1).
		/// </summary>
		public void SetControl(InputControlType type, float value)
		{
			if (this == Null) return;
			InputControlType axis;
			float sign;
			if (Direction(type, out axis, out sign)) { type = axis; value *= sign; }
			List<KeyValuePair<int, float>> h;
			if (!history.TryGetValue(type, out h)) history[type] = h = new List<KeyValuePair<int, float>>();
			int from = Time.frameCount + 1;
			h.RemoveAll(e => e.Key >= from);
			h.Add(new KeyValuePair<int, float>(from, value));
			if (h.Count > 4) h.RemoveRange(0, h.Count - 4);
			if (value != 0f) lastInputFrame = from;
		}

		public override string ToString() { return Name; }
	}
}

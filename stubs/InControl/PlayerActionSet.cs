// Stand-in for InControl's PlayerActionSet, PlayerAction, PlayerOneAxisAction and PlayerTwoAxisAction (plain
// .NET replacement). An action reads its default bindings when asked: keys and mouse buttons through
// UnityEngine.Input, mouse axes through the axes "Mouse X", "Mouse Y" and "Mouse ScrollWheel", gamepad
// controls from the set's Device (null = InputManager.ActiveDevice). Its value is the binding value of the
// greatest size; WasPressed/WasReleased compare this frame with the previous one.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
	public abstract class PlayerActionSet
	{
		readonly List<PlayerAction> actions = new List<PlayerAction>();
		readonly List<PlayerOneAxisAction> oneAxisActions = new List<PlayerOneAxisAction>();
		readonly List<PlayerTwoAxisAction> twoAxisActions = new List<PlayerTwoAxisAction>();
		internal bool destroyed;

		/// <summary>The gamepad that the device bindings read; null reads InputManager.ActiveDevice.</summary>
		public InputDevice Device { get; set; }

		public bool Enabled { get; set; } = true;

		public ReadOnlyCollection<PlayerAction> Actions { get { return actions.AsReadOnly(); } }

		/// <summary>The device that the device bindings read now.</summary>
		public InputDevice ActiveDevice { get { return Device ?? InputManager.ActiveDevice; } }

		protected PlayerAction CreatePlayerAction(string name)
		{
			PlayerAction action = new PlayerAction(name, this);
			actions.Add(action);
			return action;
		}

		protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negativeAction, PlayerAction positiveAction)
		{
			PlayerOneAxisAction action = new PlayerOneAxisAction(negativeAction, positiveAction);
			oneAxisActions.Add(action);
			return action;
		}

		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
		{
			PlayerTwoAxisAction action = new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
			twoAxisActions.Add(action);
			return action;
		}

		public PlayerAction GetPlayerActionByName(string actionName)
		{
			foreach (PlayerAction a in actions) if (a.Name == actionName) return a;
			return null;
		}

		/// <summary>Ends the set: its actions read as released from now on.</summary>
		public void Destroy() { destroyed = true; }

		internal bool Reading { get { return !destroyed && Enabled; } }
	}

	/// <summary>One binding of an action: its value in this frame or in the previous one.</summary>
	abstract class Binding
	{
		public abstract float Value(PlayerActionSet owner, bool previousFrame);
	}

	sealed class KeyBinding : Binding
	{
		readonly Key[] keys;

		public KeyBinding(Key[] keys) { this.keys = keys; }

		/// <summary>1 while every key of the combination is down.</summary>
		public override float Value(PlayerActionSet owner, bool previousFrame)
		{
			if (keys.Length == 0) return 0f;
			foreach (Key k in keys) if (!KeyCodes.IsDown(k, previousFrame)) return 0f;
			return 1f;
		}
	}

	sealed class MouseBinding : Binding
	{
		readonly Mouse control;
		int sampleFrame = -1, earlierFrame = -1;
		float sample, earlier;

		public MouseBinding(Mouse control) { this.control = control; }

		public override float Value(PlayerActionSet owner, bool previousFrame)
		{
			KeyCode button;
			if (Button(out button)) return (previousFrame ? Engine.previousKeys.Contains(button) : Input.GetKey(button)) ? 1f : 0f;
			// Axes: the host's axis value of this frame; the previous frame's is known only if it was read then.
			int frame = Time.frameCount;
			if (sampleFrame != frame)
			{
				earlierFrame = sampleFrame; earlier = sample;
				sampleFrame = frame; sample = AxisNow();
			}
			if (!previousFrame) return sample;
			return earlierFrame == frame - 1 ? earlier : sample;
		}

		bool Button(out KeyCode button)
		{
			switch (control)
			{
				case Mouse.LeftButton: button = KeyCode.Mouse0; return true;
				case Mouse.RightButton: button = KeyCode.Mouse1; return true;
				case Mouse.MiddleButton: button = KeyCode.Mouse2; return true;
				case Mouse.Button4: button = KeyCode.Mouse3; return true;
				case Mouse.Button5: button = KeyCode.Mouse4; return true;
				case Mouse.Button6: button = KeyCode.Mouse5; return true;
				case Mouse.Button7: button = KeyCode.Mouse6; return true;
			}
			button = KeyCode.None;
			return false;
		}

		float AxisNow()
		{
			switch (control)
			{
				case Mouse.PositiveX: return Math.Max(0f, Input.GetAxisRaw("Mouse X"));
				case Mouse.NegativeX: return Math.Max(0f, -Input.GetAxisRaw("Mouse X"));
				case Mouse.PositiveY: return Math.Max(0f, Input.GetAxisRaw("Mouse Y"));
				case Mouse.NegativeY: return Math.Max(0f, -Input.GetAxisRaw("Mouse Y"));
				case Mouse.PositiveScrollWheel: return Math.Max(0f, Input.GetAxisRaw("Mouse ScrollWheel"));
				case Mouse.NegativeScrollWheel: return Math.Max(0f, -Input.GetAxisRaw("Mouse ScrollWheel"));
			}
			return 0f;
		}
	}

	sealed class DeviceBinding : Binding
	{
		readonly InputControlType control;

		public DeviceBinding(InputControlType control) { this.control = control; }

		public override float Value(PlayerActionSet owner, bool previousFrame)
		{
			InputControl c = owner.ActiveDevice.GetControl(control);
			return previousFrame ? c.LastValue : c.Value;
		}
	}

	/// <summary>A button-like action: pressed while any of its bindings is.</summary>
	public class PlayerAction
	{
		readonly List<Binding> bindings = new List<Binding>();

		internal PlayerAction(string name, PlayerActionSet owner)
		{
			Name = name;
			Owner = owner;
		}

		public string Name { get; private set; }
		public PlayerActionSet Owner { get; private set; }
		public float LowerDeadZone = 0f;
		public float UpperDeadZone = 1f;
		public float StateThreshold = 0f;

		/// <summary>A key, or a combination of keys that must all be down.</summary>
		public void AddDefaultBinding(params Key[] keys) { bindings.Add(new KeyBinding(keys)); }

		public void AddDefaultBinding(Mouse control) { bindings.Add(new MouseBinding(control)); }

		public void AddDefaultBinding(InputControlType control) { bindings.Add(new DeviceBinding(control)); }

		public void ClearBindings() { bindings.Clear(); }

		internal float ValueAt(bool previousFrame)
		{
			if (!Owner.Reading) return 0f;
			float best = 0f;
			foreach (Binding b in bindings)
			{
				float v = b.Value(Owner, previousFrame);
				if (Math.Abs(v) > Math.Abs(best)) best = v;
			}
			return ApplyDeadZone(best, LowerDeadZone, UpperDeadZone);
		}

		static float ApplyDeadZone(float value, float lower, float upper)
		{
			float size = Math.Abs(value);
			if (size <= lower) return 0f;
			float scaled = upper > lower ? Math.Min(1f, (size - lower) / (upper - lower)) : 1f;
			return value < 0 ? -scaled : scaled;
		}

		public float Value { get { return ValueAt(false); } }
		public float RawValue { get { return Value; } }
		public float LastValue { get { return ValueAt(true); } }
		public bool IsPressed { get { return Math.Abs(Value) > StateThreshold; } }
		public bool LastState { get { return Math.Abs(LastValue) > StateThreshold; } }
		public bool WasPressed { get { return IsPressed && !LastState; } }
		public bool WasReleased { get { return !IsPressed && LastState; } }
		public bool HasChanged { get { return Value != LastValue; } }
		public bool State { get { return IsPressed; } }

		public static implicit operator bool(PlayerAction action) { return action.IsPressed; }
	}

	/// <summary>The difference of two actions: positive minus negative (0 when both are held alike).</summary>
	public class PlayerOneAxisAction
	{
		readonly PlayerAction negativeAction, positiveAction;

		internal PlayerOneAxisAction(PlayerAction negativeAction, PlayerAction positiveAction)
		{
			this.negativeAction = negativeAction;
			this.positiveAction = positiveAction;
		}

		internal static float FromSides(float negative, float positive)
		{
			float n = Math.Abs(negative), p = Math.Abs(positive);
			if (Math.Abs(n - p) < 1e-6f) return 0f;
			return p > n ? p : -n;
		}

		public float Value { get { return FromSides(negativeAction.Value, positiveAction.Value); } }
		public float LastValue { get { return FromSides(negativeAction.LastValue, positiveAction.LastValue); } }
		public bool IsPressed { get { return Value != 0f; } }
		public bool WasPressed { get { return IsPressed && LastValue == 0f; } }
		public bool WasReleased { get { return !IsPressed && LastValue != 0f; } }

		public static implicit operator float(PlayerOneAxisAction action) { return action.Value; }
	}

	/// <summary>
	/// Two axes from four actions (X = right minus left, Y = up minus down), through a circular dead zone:
	/// the vector is at most 1 long, so a diagonal gives about (0.71, 0.71).
	/// </summary>
	public class PlayerTwoAxisAction
	{
		readonly PlayerAction negativeXAction, positiveXAction, negativeYAction, positiveYAction;

		internal PlayerTwoAxisAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
		{
			this.negativeXAction = negativeXAction;
			this.positiveXAction = positiveXAction;
			this.negativeYAction = negativeYAction;
			this.positiveYAction = positiveYAction;
		}

		public float LowerDeadZone = 0f;
		public float UpperDeadZone = 1f;

		Vector2 ValueAt(bool previousFrame)
		{
			float x = PlayerOneAxisAction.FromSides(previousFrame ? negativeXAction.LastValue : negativeXAction.Value, previousFrame ? positiveXAction.LastValue : positiveXAction.Value);
			float y = PlayerOneAxisAction.FromSides(previousFrame ? negativeYAction.LastValue : negativeYAction.Value, previousFrame ? positiveYAction.LastValue : positiveYAction.Value);
			if (InputManager.InvertYAxis) y = -y;
			float size = (float)Math.Sqrt(x * x + y * y);
			if (size <= LowerDeadZone || size == 0f) return new Vector2(0f, 0f);
			float scaled = UpperDeadZone > LowerDeadZone ? Math.Min(1f, (size - LowerDeadZone) / (UpperDeadZone - LowerDeadZone)) : 1f;
			return new Vector2(x / size * scaled, y / size * scaled);
		}

		public Vector2 Value { get { return ValueAt(false); } }
		public Vector2 LastValue { get { return ValueAt(true); } }
		public float X { get { return Value.x; } }
		public float Y { get { return Value.y; } }
		public bool IsPressed { get { Vector2 v = Value; return v.x != 0f || v.y != 0f; } }
		public bool LastState { get { Vector2 v = LastValue; return v.x != 0f || v.y != 0f; } }
		public bool WasPressed { get { return IsPressed && !LastState; } }
		public bool WasReleased { get { return !IsPressed && LastState; } }

		public static implicit operator Vector2(PlayerTwoAxisAction action) { return action.Value; }
	}
}

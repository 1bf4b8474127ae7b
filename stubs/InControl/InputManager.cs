// Stand-in for InControl's InputManager (plain .NET replacement): the attached devices and the active one.
// No pad is found on this machine; a test attaches a device of its own with AttachDevice.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();

		public static event Action<InputDevice> OnDeviceAttached;
		public static event Action<InputDevice> OnDeviceDetached;

		public static bool InvertYAxis { get; set; }

		public static ReadOnlyCollection<InputDevice> Devices { get { return devices.AsReadOnly(); } }

		/// <summary>The attached device that was moved last (the first attached if none was), else InputDevice.Null.</summary>
		public static InputDevice ActiveDevice
		{
			get
			{
				InputDevice active = null;
				foreach (InputDevice d in devices)
					if (active == null || d.lastInputFrame > active.lastInputFrame) active = d;
				return active ?? InputDevice.Null;
			}
		}

		public static bool CommandWasPressed { get { return ActiveDevice.CommandWasPressed; } }

		/// <summary>Plugs the device in and raises OnDeviceAttached.</summary>
		public static void AttachDevice(InputDevice inputDevice)
		{
			if (inputDevice == null || inputDevice == InputDevice.Null || devices.Contains(inputDevice)) return;
			inputDevice.IsAttached = true;
			devices.Add(inputDevice);
			if (OnDeviceAttached != null) OnDeviceAttached(inputDevice);
		}

		/// <summary>Unplugs the device and raises OnDeviceDetached.</summary>
		public static void DetachDevice(InputDevice inputDevice)
		{
			if (inputDevice == null || !devices.Remove(inputDevice)) return;
			inputDevice.IsAttached = false;
			if (OnDeviceDetached != null) OnDeviceDetached(inputDevice);
		}

		/// <summary>No devices and no listeners (Engine.Reset calls it for tests).</summary>
		internal static void ResetState()
		{
			foreach (InputDevice d in devices) d.IsAttached = false;
			devices.Clear();
			OnDeviceAttached = null;
			OnDeviceDetached = null;
			InvertYAxis = false;
		}
	}
}

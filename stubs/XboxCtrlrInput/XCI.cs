// Stand-in for XboxCtrlrInput (XCI; plain .NET replacement). No Xbox pad is plugged in on this machine:
// nothing is pressed, every axis is 0 and GetNumPluggedCtrlrs() is 0. (src/ only imports the namespace.)
namespace XboxCtrlrInput
{
	public enum XboxButton { A, B, X, Y, Start, Back, LeftStick, RightStick, LeftBumper, RightBumper, DPadUp, DPadDown, DPadLeft, DPadRight }

	public enum XboxDPad { Up, Down, Left, Right }

	public enum XboxAxis { LeftStickX, LeftStickY, RightStickX, RightStickY, LeftTrigger, RightTrigger }

	public enum XboxController { Any = 0, First = 1, Second = 2, Third = 3, Fourth = 4 }

	/// <summary>
	/// Controller arguments and numbers are ignored too: every overload gives the same fixed
	/// answer, where the real XCI reads the pad that was asked for.
	/// </summary>
	public static class XCI
	{
		public static bool GetButton(XboxButton button) { return false; }
		public static bool GetButton(XboxButton button, XboxController controller) { return false; }
		public static bool GetButtonDown(XboxButton button) { return false; }
		public static bool GetButtonDown(XboxButton button, XboxController controller) { return false; }
		public static bool GetButtonUp(XboxButton button) { return false; }
		public static bool GetButtonUp(XboxButton button, XboxController controller) { return false; }
		public static bool GetDPad(XboxDPad padDirection) { return false; }
		public static bool GetDPad(XboxDPad padDirection, XboxController controller) { return false; }
		public static float GetAxis(XboxAxis axis) { return 0f; }
		public static float GetAxis(XboxAxis axis, XboxController controller) { return 0f; }
		public static float GetAxisRaw(XboxAxis axis) { return 0f; }
		public static float GetAxisRaw(XboxAxis axis, XboxController controller) { return 0f; }
		public static int GetNumPluggedCtrlrs() { return 0; }
		public static bool IsPluggedIn(int controllerNumber) { return false; }
	}
}

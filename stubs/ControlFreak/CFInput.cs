// Stand-in for Control Freak's CFInput and TouchController (plain .NET replacement). There is no touch
// screen here, so CFInput forwards to UnityEngine.Input (the host's keys and axes), as Control Freak does
// when no touch controller is active.
using UnityEngine;

public static class CFInput
{
	public static float GetAxis(string axisName) { return Input.GetAxis(axisName); }

	public static bool GetButton(string buttonName) { return Input.GetButton(buttonName); }

	public static bool GetButtonDown(string buttonName) { return Input.GetButtonDown(buttonName); }
}

/// <summary>The on-screen touch controls: none here (no touch screen), so nothing is ever touched.</summary>
public class TouchController : MonoBehaviour
{
}

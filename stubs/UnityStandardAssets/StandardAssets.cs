// Stand-in for the parts of Unity's Standard Assets that src/ names (plain .NET replacement):
// Utility.FOVKick (a camera field-of-view kick: there is no rendering, so its coroutines only take their
// time), CrossPlatformInput.CrossPlatformInputManager (reads UnityEngine.Input: no touch controls) and
// ImageEffects (src/ only imports the namespace; its usual base class keeps the namespace in being).
using System;
using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	[Serializable]
	public class FOVKick
	{
		public float FOVIncrease = 3f;
		public float TimeToIncrease = 1f;
		public float TimeToDecrease = 1f;

		/// <summary>Would widen the camera's view over TimeToIncrease; waits that long (scaled time).</summary>
		public IEnumerator FOVKickUp()
		{
			float t = 0f;
			while (t < TimeToIncrease)
			{
				t += Time.deltaTime;
				yield return null;
			}
		}

		/// <summary>Would bring the view back over TimeToDecrease; waits that long (scaled time).</summary>
		public IEnumerator FOVKickDown()
		{
			float t = 0f;
			while (t < TimeToDecrease)
			{
				t += Time.deltaTime;
				yield return null;
			}
		}
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) { return Input.GetAxis(name); }
		public static float GetAxisRaw(string name) { return Input.GetAxisRaw(name); }
		public static bool GetButton(string name) { return Input.GetButton(name); }
		public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
		public static bool GetButtonUp(string name) { return Input.GetButtonUp(name); }
		public static Vector3 mousePosition { get { return Input.mousePosition; } }
	}
}

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>The base of the image effects: with no rendering, an effect does nothing.</summary>
	public class PostEffectsBase : MonoBehaviour
	{
	}
}

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton that shows short floating texts ("+2 HP", "Level 3", kill quips). Each
/// one is a copy of the "CanvasSpeechBubble" prefab left where it was shown: its
/// CanvasSpeechBubble, which would carry it along with the local player, is switched off. The
/// TextSpeechBubble on its text floats it up, keeps it inside the camera's view when asked, and
/// the copy is destroyed after bubbleLifeTime seconds.
/// </summary>
public class SpeechBubbleManager : MonoBehaviour
{
	public static SpeechBubbleManager Instance = null;

	public float bubbleLifeTime = 2f;

	/// <summary>
	/// What a player may say after a kill; one is picked at random.
	/// </summary>
	public string[] killSpeeches = { "GOTCHA!", "TOO EASY!", "NEXT!", "BOOM!", "BYE BYE!", "ONE LESS!" };

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// A kill quip at the position.
	/// </summary>
	public void ShowSpeechBubbleNotFollowPLayer(Vector3 position, bool restrictCameraBounds)
	{
		ShowSpeechBubbleNotFollowPLayer(killSpeeches[Random.Range(0, killSpeeches.Length)], position, restrictCameraBounds);
	}

	/// <summary>
	/// restrictCameraBounds keeps the text inside the view; textSize is TextSpeechBubble's size
	/// and the text's font size.
	/// </summary>
	public void ShowSpeechBubbleNotFollowPLayer(string text, Vector3 position, bool restrictCameraBounds, int textSize = 7)
	{
		GameObject canvasSpeechBubble = (GameObject)Instantiate(Resources.Load("CanvasSpeechBubble"), position, Quaternion.identity);
		canvasSpeechBubble.GetComponent<CanvasSpeechBubble>().enabled = false;

		Text bubbleText = canvasSpeechBubble.GetComponentInChildren<Text>();
		bubbleText.text = text;
		bubbleText.fontSize = textSize;

		TextSpeechBubble textSpeechBubble = canvasSpeechBubble.GetComponentInChildren<TextSpeechBubble>();
		textSpeechBubble.restrictCameraBounds = restrictCameraBounds;
		textSpeechBubble.textSize = textSize;

		Destroy(canvasSpeechBubble, bubbleLifeTime);
	}

	/// <summary>
	/// At the object's position when called.
	/// </summary>
	public void ShowSpeechBubbleNotFollowPLayer(string text, GameObject objectToShowOn, bool restrictCameraBounds, int textSize)
	{
		ShowSpeechBubbleNotFollowPLayer(text, objectToShowOn.transform.position, restrictCameraBounds, textSize);
	}

	/// <summary>
	/// At the transform's position plus (offsetX, offsetY, offsetZ), delay seconds later, so a
	/// second bubble can wait for the first one to float away.
	/// </summary>
	public void ShowSpeechBubbleNotFollowPLayer(string text, Transform transformToShowOn, int offsetX, int offsetY, int offsetZ, bool restrictCameraBounds, float delay = 0)
	{
		StartCoroutine(ShowSpeechBubbleDelayed(text, transformToShowOn, new Vector3(offsetX, offsetY, offsetZ), restrictCameraBounds, delay));
	}

	IEnumerator ShowSpeechBubbleDelayed(string text, Transform transformToShowOn, Vector3 offset, bool restrictCameraBounds, float delay)
	{
		yield return new WaitForSeconds(delay);

		// The player may be gone by then.
		if (transformToShowOn != null)
		{
			ShowSpeechBubbleNotFollowPLayer(text, transformToShowOn.position + offset, restrictCameraBounds);
		}
	}
}

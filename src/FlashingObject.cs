using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton that blinks sprites: a hit, a warning before a shot, a charge. The
/// coroutine runs here, not on the sprite's object. Mode 0 hides and shows the sprite; the other
/// modes tint it (1 red, 4 yellow, 5 cyan) and put its own color back between blinks. At the end
/// the sprite is as it was before. A sprite that is already blinking ignores a new request, so its
/// color or visibility in the middle of a blink is never taken for its own.
/// </summary>
public class FlashingObject : MonoBehaviour
{
	public static FlashingObject Instance = null;

	HashSet<SpriteRenderer> flashingSprites = new HashSet<SpriteRenderer>();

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

	public void MakeObjectFlashSprite(SpriteRenderer spriteRenderer)
	{
		MakeObjectFlashSprite(spriteRenderer, 4, 0.025f, 0);
	}

	public void MakeObjectFlashSprite(SpriteRenderer spriteRenderer, int times, float interval)
	{
		MakeObjectFlashSprite(spriteRenderer, times, interval, 0);
	}

	public void MakeObjectFlashSprite(SpriteRenderer spriteRenderer, int times, float interval, int mode)
	{
		if (!flashingSprites.Contains(spriteRenderer))
		{
			flashingSprites.Add(spriteRenderer);
			StartCoroutine(FlashSprite(spriteRenderer, times, interval, mode));
		}
	}

	/// <summary>
	/// The beat 'em up hit: a short red blink.
	/// </summary>
	public void MakeObjectFlashSpriteBE(SpriteRenderer spriteRenderer)
	{
		MakeObjectFlashSprite(spriteRenderer, 4, 0.025f, 1);
	}

	/// <summary>
	/// One blink is interval seconds off (or tinted) and interval seconds back. It stops early if
	/// the sprite is destroyed.
	/// </summary>
	IEnumerator FlashSprite(SpriteRenderer spriteRenderer, int times, float interval, int mode)
	{
		bool originalEnabled = spriteRenderer.enabled;
		Color originalColor = spriteRenderer.color;
		Color flashColor = originalColor;
		switch (mode)
		{
			case 1:
				flashColor = Color.red;
				break;
			case 4:
				flashColor = Color.yellow;
				break;
			case 5:
				flashColor = Color.cyan;
				break;
		}

		for (int i = 0; i < times && spriteRenderer != null; i++)
		{
			if (mode == 0)
				spriteRenderer.enabled = false;
			else
				spriteRenderer.color = flashColor;
			yield return new WaitForSeconds(interval);

			if (spriteRenderer == null)
				break;
			if (mode == 0)
				spriteRenderer.enabled = originalEnabled;
			else
				spriteRenderer.color = originalColor;
			yield return new WaitForSeconds(interval);
		}

		flashingSprites.Remove(spriteRenderer);
	}
}

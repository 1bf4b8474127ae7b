/*
 * Copies the character's current sprite onto the shadow renderer every frame, so the shadow
 * follows each animation frame.
 */
using UnityEngine;

public class PlayerControllerBeatEmUpDDShadow : MonoBehaviour
{

	public SpriteRenderer spriteRendererCharacter;
	public SpriteRenderer spriteRendererCharacterShadow;

	public Transform playerTransform;

	public PlayerControllerBeatEmUpDD playerControllerBeatEmUpDD;

	private void Start()
	{
	}

	private void Update()
	{
		spriteRendererCharacterShadow.sprite = spriteRendererCharacter.sprite;
	}

}

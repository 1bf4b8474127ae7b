/*
 * Copies the character's current sprite onto the shadow renderer every frame, keeping them
 * matched.
 */
using UnityEngine;

public class BROEnemyMainShadow : MonoBehaviour {
	
	public SpriteRenderer spriteRendererCharacter;
	public SpriteRenderer spriteRendererCharacterShadow;

	private void Update() {
		spriteRendererCharacterShadow.sprite = spriteRendererCharacter.sprite;
	}
}

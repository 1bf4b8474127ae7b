/*
 * Keeps a shadow sprite matched to a character. Each frame it copies the current sprite, follows
 * the player's x and z and mirrors the player's facing direction. Its y is one of two heights
 * fixed at Start, chosen by the controller's isGrounded flag.
 */
using UnityEngine;

public class ShadowEffect : MonoBehaviour
{
    public SpriteRenderer spriteRendererCharacter;
    public SpriteRenderer spriteRendererCharacterShadow;
    public Transform playerTransform;
    public PlayerControllerBeatEmUp playerControllerBeatEmUp;
    float groundedShadowY;
    float airborneShadowY;
  
    void Start ()
    {
        // Both heights are computed only once. Grounded uses the player's starting y and airborne
        // uses this shadow's own starting y, each plus shadowYOffSet, so later vertical movement
        // is not followed.
        groundedShadowY = playerTransform.position.y + playerControllerBeatEmUp.shadowYOffSet;
        airborneShadowY = transform.position.y + playerControllerBeatEmUp.shadowYOffSet;
    }
    void Update()
    {
        if (spriteRendererCharacter != null) {
            // ** Set Sprite
            spriteRendererCharacterShadow.sprite = spriteRendererCharacter.sprite;
        
            // ** Set Position
            if (playerTransform != null) {           
                if (playerControllerBeatEmUp.isGrounded) {
                    transform.position = new Vector3(playerTransform.position.x, groundedShadowY, playerTransform.position.z);
                }
                else {
                    transform.position = new Vector3(playerTransform.position.x, airborneShadowY, playerTransform.position.z);
                }

                // ** Set Direction
                if (playerControllerBeatEmUp.facingRight) {
                    // A localScale x of -1 mirrors the shadow when the player faces left.
                    transform.localScale = new Vector3(1f,1f,1f);
                }
                else {
                    transform.localScale = new Vector3(-1f,1f,1f);
                }
            }
        }
    }
}

/*
 * Makes a shadow sprite copy the enemy's current sprite each frame, following its x and z at a
 * fixed height and flipping with its facing.
 */
using UnityEngine;

public class BEEnemyShadowEffect : MonoBehaviour {

    public SpriteRenderer spriteRendererCharacter;
    public SpriteRenderer spriteRendererCharacterShadow;

    public Transform enemyTransform;

    public BEEnemyMain beEnemyMain;

    public float yOffSet;

    private void Start() {
        // After one second the offset becomes an absolute height by adding the enemy's y at that
        // moment. Until then the raw offset is used as the height.
        Invoke("SetShadowPosition", 1f);
    }

    private void SetShadowPosition() {
        yOffSet = enemyTransform.position.y + yOffSet;
    }

    private void Update() {

        spriteRendererCharacterShadow.sprite = spriteRendererCharacter.sprite;

        if (enemyTransform != null) {

            if (beEnemyMain.isGrounded) {
                transform.position = new Vector3(enemyTransform.position.x, yOffSet, enemyTransform.position.z);
            } else {
                transform.position = new Vector3(enemyTransform.position.x, yOffSet, enemyTransform.position.z);
            }

            if (beEnemyMain.facingRight) {
                transform.localScale = new Vector3(1, 1, 1);
            } else {
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }

    }

}

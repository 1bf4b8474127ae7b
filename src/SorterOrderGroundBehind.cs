/*
 * Each frame after Update, sets the sprite's sorting order to its world Y rounded up.
 */
using UnityEngine;

public class SorterOrderGroundBehind : MonoBehaviour {
    public SpriteRenderer spriteRenderer;
    [HideInInspector]
    public int sortingOrder;

    void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void LateUpdate() {
        // Example: y = 2.3 gives 3, and y = -2.3 gives -2.
        sortingOrder = (int)Mathf.Ceil(transform.position.y);
        spriteRenderer.sortingOrder = sortingOrder;
    }
}

/*
 * Plays the "Shake" trigger on the Animator when a collider tagged Player or EnemyLive enters this
 * 3D trigger. Each frame it turns the Animator off while IsVisibleFrom reports the sprite not
 * visible from the main camera.
 */
using UnityEngine;

public class BEGrass : MonoBehaviour {

    public Animator animator;

    public SpriteRenderer sprite;


    void Update () {
        if (IsVisible(sprite)) {
            animator.enabled = true;
        } else if (animator.enabled) {
            Debug.Log("Not Visible");
            animator.enabled = false;
        }
    }

    void OnTriggerEnter(Collider coll) {
        if (coll.gameObject.CompareTag("Player") || coll.gameObject.CompareTag("EnemyLive")) {
            animator.SetTrigger("Shake");
        }
    }

    public bool IsVisible(SpriteRenderer spriteRenderer) {
        return spriteRenderer.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
    } 
}

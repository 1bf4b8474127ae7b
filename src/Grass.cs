/*
 * Plays the Shake trigger on its Animator whenever a player or enemy body enters its 2D trigger.
 */
using UnityEngine;

public class Grass : MonoBehaviour
{
    public Animator animator;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("PlayerBody") || coll.gameObject.CompareTag("EnemyBody"))
        {
            this.animator.SetTrigger("Shake");
        }
    }
}

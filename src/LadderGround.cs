/*
 * Makes a ladder-top floor passable from above. While the player stands on it, pressing down
 * (inputY < 0) turns its collider into a trigger so the player falls through, and pressing up
 * makes it solid again. Leaving either the collision or the trigger restores it to solid.
 */
using UnityEngine;

public class LadderGround : MonoBehaviour
{
    public BoxCollider2D boxCollider2D;

    void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.gameObject.tag.Equals("Player"))
        {
            PlayerControllerPlatform player = coll.gameObject.GetComponent<PlayerControllerPlatform>();
            // An inputY of exactly 0 leaves the collider as it is.
            if (player.inputY < 0f)
            {
                boxCollider2D.isTrigger = true;
            }
            if (player.inputY > 0f)
            {
                boxCollider2D.isTrigger = false;
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.tag.Equals("Player"))
        {
            boxCollider2D.isTrigger = false;
        }
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag.Equals("Player"))
        {
            PlayerControllerPlatform player = coll.gameObject.GetComponent<PlayerControllerPlatform>();
        }
    }
    /// <summary>
    /// Making it solid again once the player has passed through means the next contact is a normal
    /// collision.
    /// </summary>
    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag.Equals("Player"))
        {
            boxCollider2D.isTrigger = false;
        }
    }
}

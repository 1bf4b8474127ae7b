/*
 * Lets a Player-tagged object climb. While the player stays inside the ladder's trigger, its
 * gravity is turned off, isLaddering is set and ladderPosX takes the ladder's x. On leaving,
 * gravity goes back to 3 and the flag is cleared.
 */
using UnityEngine;

public class Ladder : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag.Equals("Player"))
        {
            // Assumes any Player-tagged object carries PlayerControllerPlatform; without it
            // GetComponent returns null and the next line throws.
            PlayerControllerPlatform player = coll.gameObject.GetComponent<PlayerControllerPlatform>();
            player.playerRigidbody2D.gravityScale = 0f;
            player.isLaddering = true;
            player.ladderPosX = gameObject.transform.position.x;
        }
    }
    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag.Equals("Player"))
        {
            PlayerControllerPlatform player = coll.gameObject.GetComponent<PlayerControllerPlatform>();
            // Gravity returns to a fixed 3, whatever it was before the player entered.
            player.playerRigidbody2D.gravityScale = 3f;
            player.isLaddering = false;
        }
    }
}

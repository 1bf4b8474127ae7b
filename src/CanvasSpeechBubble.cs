/*
 * Keeps a speech-bubble canvas on the local player. Until a transform is set, it searches
 * Player-tagged objects for the one whose hashCode matches GameManager's, then copies that
 * player's position every frame.
 */
using UnityEngine;

public class CanvasSpeechBubble : MonoBehaviour
{
    public Transform playerControllerTransform;

    public CanvasSpeechBubble()
    {
    }

    void Update()
    {
        // The search repeats each frame until a match is found, and following starts on the frame
        // after.
        if (playerControllerTransform == null)
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].GetComponent<PlayerController>().hashCode == GameManager.Instance.hashCode)
                {
                    playerControllerTransform = players[i].transform;
                }
            }
        }
        else
            transform.position = playerControllerTransform.position;
    }
}

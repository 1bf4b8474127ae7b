/*
 * Disables its own trigger on first contact and asks the generator for the next piece below it.
 */
using UnityEngine;

public class Piece : MonoBehaviour
{
    public GameObject[] spawnPoints;

    void OnTriggerEnter2D(Collider2D coll)
    {
        GetComponent<BoxCollider2D>().enabled = false;
        MapGeneratorPlatofm.Instance.GenerateNextPiece (transform.position.y);
    }
}

/*
 * Each frame, casts a 2D line from start to end and sets spotted when any collider lies on it,
 * using RaycastHit2D's implicit bool conversion.
 */
using UnityEngine;

public class LineCastTest : MonoBehaviour
{
    // Linecast
    public GameObject start;
    public GameObject end;

    public bool spotted;

    void Update()
    {
        RaycastingAllPlayers();
    }

    public virtual void RaycastingAllPlayers()
    {
        RaycastHit2D hit = Physics2D.Linecast(start.transform.position, end.transform.position);
        spotted = Physics2D.Linecast(start.transform.position, end.transform.position);
    }
}

/*
 * Pins this object to objectToFollow plus a fixed (amountX, amountY) offset every frame. Because
 * the target is a Vector2, z becomes 0, and nothing moves while the target is null.
 */
using UnityEngine;

public class FollowGO : MonoBehaviour
{
    public GameObject objectToFollow;
    public float amountX;
    public float amountY;

    void Update()
    {
        if (objectToFollow != null)
        {
            transform.position = new Vector2(objectToFollow.transform.position.x + amountX, objectToFollow.transform.position.y + amountY);
        }
    }
}

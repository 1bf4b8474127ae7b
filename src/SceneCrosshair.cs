/*
 * Moves this object to the mouse position each frame, clamped to the pixel rectangle from 0,0 to
 * Screen.width, Screen.height.
 */
using UnityEngine;

public class SceneCrosshair : MonoBehaviour {

    void Update () {
        transform.position = Input.mousePosition;
        transform.position = new Vector2(Mathf.Clamp(transform.position.x, 0f, Screen.width), Mathf.Clamp(transform.position.y,0f, Screen.height));
    }
}

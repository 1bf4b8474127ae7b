/*
 * Each frame, projects the world point currentPos to screen pixels through the main camera and
 * clamps it inside the screen.
 */
using UnityEngine;

public class PlayerCrosshairCanvasImage : MonoBehaviour {

    [HideInInspector]
    public Vector2 currentPos;

    private void Update () {
        transform.position = RectTransformUtility.WorldToScreenPoint (Camera.main, currentPos);

        transform.position = new Vector2 (Mathf.Clamp (transform.position.x, 0, Screen.width), Mathf.Clamp (transform.position.y, 0, Screen.height));
    }
}

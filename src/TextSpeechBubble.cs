/*
 * Animates a speech bubble by raising it for its first frames. While restrictCameraBounds is on,
 * it keeps the bubble inside a viewport window of the main camera. The window's horizontal limits
 * depend on textSize, and the vertical limits span 15% to 80% of the view height.
 */
using UnityEngine;

public class TextSpeechBubble : MonoBehaviour {
    float distance;
    float rightBorder;
    float leftBorder;
    float topBorder;
    float bottomBorder;
    public bool restrictCameraBounds = true;
    public int textSize = 7;
    RectTransform rectTransform;
    public int counter;
    float rightBound = 0.83f;
    float leftBound = 0.17f;

    void Start () {
        rectTransform = GetComponent<RectTransform>();
        // distance is the z gap between the bubble's local position and the camera. It is used as
        // the depth for the ViewportToWorldPoint conversions.
        distance = (rectTransform.localPosition - Camera.main.transform.position).z;    
        counter = 0;
    }

    void Update () {
        // counter runs from 0 to 15, so the bubble rises 7 units a frame for 16 frames, 112 units
        // in all.
        if (counter <= 15) {
            rectTransform.localPosition += new Vector3(0f ,7f ,0); 
            counter++; 
        }
        if(restrictCameraBounds) {
            // Only sizes 7 and 8 are handled. Any other value keeps the bounds last set, which
            // start at 0.17 to 0.83.
            switch (textSize) {
                case 7:
                    rightBound = 0.83f;
                    leftBound = 0.17f;
                break;
                case 8:
                    rightBound = 0.81f;         
                    leftBound = 0.19f;
                break;
            }
            rightBorder = Camera.main.ViewportToWorldPoint (new Vector3 (rightBound, 0, distance)).x;
            leftBorder = Camera.main.ViewportToWorldPoint (new Vector3 (leftBound, 0, distance)).x;
            topBorder = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0.8f, distance)).y;
            bottomBorder = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0.15f, distance)).y;
        
            // Each axis is clamped separately. Assigning a Vector2 also sets the bubble's z to 0.
            if (transform.position.x > rightBorder) {
                transform.position = new Vector2 (rightBorder, transform.position.y);
            }
            if (transform.position.x < leftBorder) {
                transform.position = new Vector2 (leftBorder, transform.position.y);
            }
            if (transform.position.y > topBorder) {
                transform.position = new Vector2 (transform.position.x, topBorder); 
            }
            if (transform.position.y < bottomBorder) {
                transform.position = new Vector2 (transform.position.x, bottomBorder);
            }
        }
    }
}

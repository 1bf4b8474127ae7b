/*
 * Drifts a cloud to the right. Start picks a random sprite and a speed between speed-1 and
 * speed+1, and Update moves the cloud that many units per second.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public float speed = 2.0f;
    float randomSpeed;
    public Sprite[] images;

    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = images[Random.Range(0, images.Length)];
        randomSpeed = Random.Range(speed - 1, speed + 1);
    }

    void Update()
    {
        float step = randomSpeed * Time.deltaTime;
        // The Vector2 target has z 0, so MoveTowards also pulls z toward zero.
        transform.position = Vector3.MoveTowards(transform.position, new Vector2(transform.position.x + 300, transform.position.y), step);
    }
}

/*
 * Destroys its GameObject lifeTime seconds after each enable, through a delayed Invoke of
 * DestroyMe.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public float lifeTime = 0.5f;

    bool isVisible;
    float elapsedTime;

    void OnEnable()
    {
        Invoke("DestroyMe", lifeTime);
    }

    void DestroyMe()
    {
        Destroy(gameObject);
    }
}

/*
 * Returns a pooled object to the PathLogical pool lifeTime seconds after it is enabled, and resets
 * its timer so the same instance can be spawned again.
 */
using UnityEngine;
using PathologicalGames;

public class Inactivate : MonoBehaviour
{
    private bool isVisible;
    private float elapsedTime;
    public float lifeTime = 0.5f;
    private float lifeTimeRemaining = 0.5f;
    private bool destroyed;

    private void Start()
    {
        lifeTimeRemaining = lifeTime;
    }

    private void OnEnable()
    {
        lifeTimeRemaining = lifeTime;
    }

    // Update is called once per frame
    private void Update()
    {
        lifeTimeRemaining -= Time.deltaTime;

        if (lifeTimeRemaining <= 0f)
        {
            // The destroyed flag makes the despawn run once per expiry; Destroy clears it along
            // with the timer for the next spawn.
            if (!destroyed)
            {
                destroyed = true;
                Destroy();
            }
        }
    }

    private void Destroy()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (lifeTimeRemaining <= 0f)
        {
            lifeTimeRemaining = lifeTime;
            PoolManager.Pools["PathLogical"].Despawn(transform);
        }

        destroyed = false;
    }
}

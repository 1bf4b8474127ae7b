/*
 * Runs a short damage window for an explosion. On enable it shakes the camera and schedules the
 * collider to switch on at 0.2 s and off at 0.34 s, so players can only be hit during those 0.14
 * s. Switching on also plays the sound and spawns pooled particles, plus a point light when
 * ExplosionLight is 1.
 */
using UnityEngine;
using PathologicalGames;

public class Explosion : MonoBehaviour
{
    public CircleCollider2D circleCollider2D;
    public bool hitPlayer = true;

    void Start()
    {
    }

    void OnEnable()
    {
        Invoke("EnableCircleCollider", 0.2f);
        Invoke("DisableCircleCollider", 0.34f);
        if (CameraFollowMain.Instance != null)
        {
            CameraFollowMain.Instance.ShakeCameraExplosion();
        }
    }

    void EnableCircleCollider()
    {
        circleCollider2D.enabled = true;
        AudioManager.Instance.Explosion();

        if (SettingsManager.Instance.ExplosionLight == 1)
            PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionPointLight")).transform, transform.position, Quaternion.identity);

        PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionParticleSystem")).transform, transform.position, Quaternion.identity);

    }

    void DisableCircleCollider()
    {
        circleCollider2D.enabled = false;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("Player") && hitPlayer)
        {
            PlayerController playerController = coll.GetComponent<PlayerController>();
            if (playerController != null)
            {
                // Fixed damage of 7 with no angle, applied only while hitPlayer is true.
                playerController.DealDamage(7, KilledByManager.KilledBy.HSExplosion);
            }
        }
    }


}

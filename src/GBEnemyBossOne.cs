/*
 * Handles the first boss's hits and death on top of EnemyMainTD. A hit that brings health to zero
 * or below calls Dead directly offline, or as a buffered RPC to every client online. The overload
 * with a PlayerController also gives that player level points on the master client. Dead marks the
 * boss dead, removes its weapon and starts a chain of explosions that ends by destroying the
 * network object, while the master client schedules two or three pickups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class GBEnemyBossOne : EnemyMainTD
{
    public GameObject weapon;

    public override void Hit(int damage, float bulletAngle)
    {
        // Hits are ignored while the boss is dead or hited is still set; this sets it and restarts
        // hitTime from hitTimeReset.
        if (isDead == false && hited == false)
        {
            hited = true;
            hitTime = hitTimeReset;

            FlashingObject.Instance.MakeObjectFlashSprite(sprite);

            AudioManager.Instance.PlayerHitted();

            if (enemyHealth != null)
            {
                enemyHealth.Damage(damage);
            }

            if (enemyHealth.currentHP <= 0)
            {
                if (PhotonNetwork.offlineMode)
                {
                    Dead(bulletAngle);                    
                }
                else
                {                    
                    // Buffered through the server so every client, including ones that join later,
                    // runs Dead for this boss.
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
                }
            }
        }
    }

    public override void Hit(int damage, float bulletAngle, PlayerController playerController)
    {
        if (isDead == false && hited == false)
        {
            hited = true;
            hitTime = hitTimeReset;

            FlashingObject.Instance.MakeObjectFlashSprite(sprite);

            AudioManager.Instance.PlayerHitted();

            if (enemyHealth != null)
            {
                enemyHealth.Damage(damage);
            }

            if (enemyHealth.currentHP <= 0)
            {
                // Clients that are not master award no points here.
                if (PhotonNetwork.isMasterClient)
                {
                    IncreasePlayerLevelPoint(playerController);
                }

                if (PhotonNetwork.offlineMode)
                {
                    Dead(bulletAngle);
                }
                else
                {
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
                }
            }
        }
    }

    public void IncreasePlayerLevelPoint(PlayerController playerController)
    {
        playerController.IncreasePlayerLevelPoint(levelPoint);
    }

    [PunRPC]
    public override void Dead(float bulletAngle)
    {
        isDead = true;
        animator.SetTrigger("Dead");
        gameObject.tag = "EnemyDead";
        gameObject.layer = 11;
        enemyCollider.layer = 11;
        miniMap.SetActive(false);
        Destroy(weapon);

        if (spriteShape != null)
        {
            spriteShape.SetActive(true);
            spriteShape.GetComponentInChildren<GeneralSpriteShape>().OnDead();
        }

        if (PhotonNetwork.offlineMode)
        {
            StartCoroutine(ExplosionEffect());

            // The bound is drawn again on each test, so the drop count is 2 or 3: i = 0 and 1
            // always pass, i = 2 passes only when the draw is 3, and i = 3 never does.
            for (int i = 0; i < Random.Range(2, 4); i++)
            {
                // Type is 0 or 1, and the drop lands within 2 units of the boss on each axis.
                StartCoroutine(DropItem(Random.Range(0, 2), new Vector2(transform.position.x + Random.Range(-2.0f, 2.0f), transform.position.y + Random.Range(-2.0f, 2.0f))));
            }
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                // Not buffered, so only clients present now run it; PhotonTargets.All also runs it
                // on the master itself.
                photonView.RPC("ExplosionEffect", PhotonTargets.All);

                for (int i = 0; i < Random.Range(2, 4); i++)
                {
                    StartCoroutine(DropItem(Random.Range(0, 2), new Vector2(transform.position.x + Random.Range(-2.0f, 2.0f), transform.position.y + Random.Range(-2.0f, 2.0f))));
                }
            }
        }

    }

    [PunRPC]
    IEnumerator ExplosionEffect()
    {
        FlashingObject.Instance.MakeObjectFlashSprite(sprite, 400, 0.025f);

        // 33 rounds with 0.08 to 0.1 seconds between them last about 2.6 to 3.3 seconds before the
        // destroy, longer than DropItem's 2 second delay, so drops fire before the object goes.
        for (int i = 0; i < 33; i++)
        {
            AudioManager.Instance.Explosion();

            Vector2 pos = new Vector2(transform.position.x + Random.Range(-3.5f, 3.5f), transform.position.y + Random.Range(-1.0f, 4.0f));

            PoolManager.Pools["PathLogical"].Spawn((Resources.Load("MSExplosion") as GameObject).transform, transform.position, Quaternion.identity);
            if (SettingsManager.Instance.ExplosionLight == 1)
            {
                PoolManager.Pools["PathLogical"].Spawn((Resources.Load("GeneralExplosionPointLight") as GameObject).transform, transform.position, Quaternion.identity);
            }
            PoolManager.Pools["PathLogical"].Spawn((Resources.Load("GeneralExplosionParticleSystem") as GameObject).transform, transform.position, Quaternion.identity);
            CameraFollowMain.Instance.ShakeCameraExplosion();

            // Each round also places a hole up to 3.5 units to either side and from 1 below to 4
            // above the boss; InstantiateExplosionHole uses local Instantiate, so each client
            // places its own.
            InstantiateExplosionHole(new Vector2(transform.position.x + Random.Range(-3.5f, 3.5f), transform.position.y + Random.Range(-1.0f, 4.0f)));

            yield return new WaitForSeconds(Random.Range(0.08f, 0.1f));
        }

        PhotonNetwork.Destroy(gameObject);
    }

    IEnumerator DropItem(int typeOfItem, Vector2 position)
    {
        // Drop object
        yield return new WaitForSeconds(2.0f);

        if (typeOfItem == 0)
        {
            DropPickupItem(typeOfItem, position);
        }
        else
        {
            DropPickupItem(typeOfItem, position);
        }

    }

    /// <summary>
    /// Type 0 gives a first-aid pickup and any other value gives ammo; PhotonNetwork.Instantiate
    /// creates it for all clients.
    /// </summary>
    void DropPickupItem(int typeOfItem, Vector2 position)
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (typeOfItem == 0)
            {
                PhotonNetwork.Instantiate("MSPickupFirstAid", position, Quaternion.identity, 0);
            }
            else
            {
                PhotonNetwork.Instantiate("MSPickupAmmo", position, Quaternion.identity, 0);
            }
        }
    }

    [PunRPC]
    public void InstantiateExplosionHole(Vector2 position)
    {
        Instantiate(Resources.Load("MSExplosionHole"), position, Quaternion.identity);
    }

}

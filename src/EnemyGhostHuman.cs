/*
 * Handles an enemy taking hits and dying, both in single-player and over Photon. Either Hit
 * overload applies damage once per hit window. When HP reaches zero it calls Dead directly
 * offline, or broadcasts Dead as a buffered RPC online. The overload that receives the shooter
 * also awards level points on the master client. Dead switches the object into its dead state and,
 * on one machine, may spawn a networked pickup.
 */
using UnityEngine;
using Photon;

public class EnemyGhostHuman : EnemyMainTD 
{
    public override void Hit(int damage, float bulletAngle)
    {
        // Hits only land while the enemy is alive and not already flagged hited. Setting hited and
        // reloading hitTime from hitTimeReset makes further hits be ignored until the flag is
        // cleared.
        if (!isDead && !hited)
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
                    // AllBufferedViaServer makes every client, this one included, run Dead in
                    // server order. Because the call is buffered, players who join later also run
                    // it.
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
                }
            }
        }
    }

    public override void Hit(int damage, float bulletAngle, PlayerController playerController)
    {
        if (!isDead && !hited)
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
                // Only the master client awards the points, so the kill is credited on one
                // machine.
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

        shadow.transform.localPosition = new Vector2(0f, 0.09f);

        miniMap.SetActive(false);

        InstantiateBlood();

        AudioManager.Instance.EnemyShovelEyeDead();

        // Dead reaches every client through the RPC, so the drop roll runs only offline or on the
        // master; otherwise each client would spawn its own pickup. Random.Range(0, 9) yields 0 to
        // 8, so a drop happens one time in nine. The second roll then gives first aid on 0 and
        // ammo on 1 to 8.
        if (PhotonNetwork.offlineMode)
        {
            if (Random.Range(0, 9) == 0)
            {
                DropItem(Random.Range(0, 9));
            }
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (Random.Range(0, 9) == 0)
                {
                    DropItem(Random.Range(0, 9));
                }
            }
        }
    }

    public void DropItem(int typeOfItem)
    {
        DropPickupItem(typeOfItem);
    }

    private void DropPickupItem(int typeOfItem)
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (typeOfItem == 0)
            {
                PhotonNetwork.Instantiate("MSPickupFirstAid", new Vector3(transform.position.x, transform.position.y, 0f), Quaternion.identity, 0);
            }
            else
            {
                PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0f), Quaternion.identity, 0);
            }
        }
    }
}

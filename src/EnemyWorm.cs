/*
 * Handles damage and death for a top-down enemy built on EnemyMainTD. Hits pass the isDead and
 * hited checks before enemyHealth takes the damage. At zero HP, Dead runs directly in offline mode
 * or is sent as a buffered RPC to every client, where the enemy becomes a corpse. Only the offline
 * or master side rolls for a drop, and the master spawns the pickup over the network.
 */
using UnityEngine;
using PathologicalGames;

public class EnemyWorm : EnemyMainTD
{
    /// <summary>
    /// Used when no shooter is known: it follows the same path as the overload that takes a
    /// PlayerController, without awarding level points.
    /// </summary>
    public override void Hit(int damage, float bulletAngle)
    {
        // Corpses ignore hits, and so does an enemy whose hited flag is still set; hitTime is
        // rearmed to time that window.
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
                    // Routed through the server and buffered, so all clients, including the sender
                    // and later joiners, run Dead.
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
                // The master client alone credits the kill, so the points are given once.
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
        // The root and the collider object both leave their living tag and layer, so the corpse is
        // no longer treated as a live enemy.
        this.gameObject.tag = "EnemyDead";
        this.gameObject.layer = 11;
        enemyCollider.layer = 11;
        miniMap.SetActive(false);

        InstantiateBlood();

        AudioManager.Instance.EnemyShovelEyeDead();

        // One side rolls the drop, either offline or the master client online, so a death makes
        // one decision. The int Range(0, 9) returns 0 to 8, a 1 in 9 chance.
        if (PhotonNetwork.offlineMode)
        {
            if (UnityEngine.Random.Range(0, 9) == 0)
            {
                // The item roll gives first aid on 0 (1 in 9) and ammo on 1 to 8.
                DropItem(UnityEngine.Random.Range(0, 9));
            }
        }
        else if (PhotonNetwork.isMasterClient)
        {
            if (UnityEngine.Random.Range(0, 9) == 0)
            {
                DropItem(UnityEngine.Random.Range(0, 9));
            }
        }
    }

    public void DropItem(int typeOfItem)
    {
        DropPickupItem(typeOfItem);
    }
    
    private void DropPickupItem(int typeOfItem)
    {
        // The pickup is instantiated through Photon, so only the master client creates it, once
        // for everyone; z is 0 to keep it in the 2D plane.
        if (PhotonNetwork.isMasterClient)
        {
            if (typeOfItem == 0)
            {
                PhotonNetwork.Instantiate("MSPickupFirstAid", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
            }
            else
            {
                PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
            }
        }
    }

    private void DropPickupMoney()
    {
        // The money pickup is also restricted to the master client, so it is created once on the
        // network.
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Instantiate("MSPickupMoney", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
    }
}

/*
 * Handles damage and death for a fish enemy. Both Hit overloads ignore hits while dead or during
 * the hited window, flash the sprite and apply damage. Once HP reaches zero they call Dead
 * directly offline, or as a buffered RPC online. The overload that takes a PlayerController also
 * awards levelPoint to that player on the master client. Dead moves the body to the dead tag and
 * layer, hides its minimap marker, spawns blood and may drop a pickup.
 */
using UnityEngine;

public class EnemyFish : EnemyMainTD 
{
    public override void Hit(int damage, float bulletAngle)
    {
        if (!isDead && !hited)
        {
            // hitTime is set to the full reset, opening a short window in which further hits are
            // ignored.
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
                    // AllBufferedViaServer runs Dead on every client, this one included, and keeps
                    // the call buffered so clients joining later also see the enemy dead.
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
                }
            }
        }
    }

    public override void Hit(int damage, float bulletAngle, PlayerController playerController)
	{
		if(!isDead && !hited)
		{
			hited = true;
			hitTime = hitTimeReset;
			FlashingObject.Instance.MakeObjectFlashSprite(sprite);
            AudioManager.Instance.PlayerHitted();
            if (enemyHealth != null)
			{
				enemyHealth.Damage(damage);
			}
			if(enemyHealth.currentHP <= 0)
			{
				// Points are awarded only on the master client, so the kill counts once.
				if(PhotonNetwork.isMasterClient)
				{
					IncreasePlayerLevelPoint(playerController);
				}
				if(PhotonNetwork.offlineMode)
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
        InstantiateBlood();

        AudioManager.Instance.EnemyShovelEyeDead();

        if (spriteShape != null)
        {
            spriteShape.SetActive(true);
            spriteShape.GetComponentInChildren<GeneralSpriteShape>().OnDead();
        }
		// Drops are rolled on one machine only: locally when offline, on the master client when
		// online. One kill in 9 drops something; of those, 1 in 9 is first aid and the rest ammo,
		// about 1.2% and 9.9% of all kills.
		if (PhotonNetwork.offlineMode)
		{
			if (Random.Range (0, 9) == 0)
			{
				DropItem (Random.Range (0, 9));
			}
		}
		else
		{
			if (PhotonNetwork.isMasterClient)
			{
				if (Random.Range (0, 9) == 0)
				{
					DropItem (Random.Range (0, 9));
				}
			}
		}
	}

	public void DropItem(int typeOfItem)
	{
		DropPickupItem (typeOfItem);
	}

	private void DropPickupItem(int typeOfItem)
    {
		// Network instantiation places the pickup for every client, with z forced to 0.
		if (PhotonNetwork.isMasterClient) 
		{
			if (typeOfItem == 0) {
				PhotonNetwork.Instantiate ("GBPickupFirstAid", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			} else {
				PhotonNetwork.Instantiate ("GBPickupAmmo", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			}
		}
	}
}

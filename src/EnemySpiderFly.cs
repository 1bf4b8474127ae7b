/*
 * Applies hits to a networked flying enemy and plays out its death on every client. An accepted
 * hit flashes the sprite and lowers health. Reaching zero calls Dead, locally when offline or
 * through a buffered RPC when online. Dead also moves the shadow, shows an optional death shape
 * and may spawn a pickup.
 */
using UnityEngine;

public class EnemySpiderFly : EnemyMainTD {

    public override void Hit(int damage, float bulletAngle) {

		// A hit is dropped if the enemy is dead or hited is still set; each accepted hit restarts
		// hitTime at hitTimeReset.
		if (!isDead && !hited) {
			hited = true;	
			hitTime = hitTimeReset;

			FlashingObject.Instance.MakeObjectFlashSprite(sprite);	
			AudioManager.Instance.PlayerHitted();

			if(enemyHealth != null) {
				enemyHealth.Damage(damage);
			}

			if(enemyHealth.currentHP <= 0) {
				if(PhotonNetwork.offlineMode){
					Dead(bulletAngle);
				} else {
					// The RPC goes through the server to all clients, including the sender, and
					// stays buffered so late joiners also see the enemy dead.
					photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
				}
			}
		}
	}

	public override void Hit(int damage, float bulletAngle, PlayerController playerController) {
		
		if (!isDead && !hited) {
			hited = true;	
			hitTime = hitTimeReset;
			
			FlashingObject.Instance.MakeObjectFlashSprite(sprite);
			AudioManager.Instance.PlayerHitted();

			if(enemyHealth != null) {
				enemyHealth.Damage(damage);
			}
			
			if(enemyHealth.currentHP <= 0) {

				// Points go to the killer only from the master client, so they are counted once
				// per kill.
				if(PhotonNetwork.isMasterClient) {
					IncreasePlayerLevelPoint(playerController);
				}

				if(PhotonNetwork.offlineMode){
					Dead(bulletAngle);
				} else {
					photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
				}
			}
		}
	}

	public void IncreasePlayerLevelPoint(PlayerController playerController) {
		playerController.IncreasePlayerLevelPoint(levelPoint);	
	}

	[PunRPC]
	public override void Dead(float bulletAngle) {
		isDead = true;

		animator.SetTrigger("Dead");
		
		gameObject.tag = "EnemyDead";
		gameObject.layer = 11;
		enemyCollider.layer = 11;
		// The shadow is moved to a fixed local offset for the dead pose.
		shadow.transform.localPosition = new Vector2(0,0.09f);

		miniMap.SetActive(false);

		InstantiateBlood();
		AudioManager.Instance.EnemyShovelEyeDead();

		// The death shape is optional: when spriteShape is assigned, it is shown and its child
		// GeneralSpriteShape is told the enemy died.
		if(spriteShape != null) {
			spriteShape.SetActive(true);
			spriteShape.GetComponentInChildren<GeneralSpriteShape>().OnDead();
		}

		if(PhotonNetwork.offlineMode) {
			// Offline this client rolls; online only the master rolls. Integer Range(0, 9) yields
			// 0 to 8, so a drop happens 1 time in 9.
			if(Random.Range(0,9) == 0){
				DropItem(Random.Range(0,9));
			}
		} else {
			if(PhotonNetwork.isMasterClient) {
				if(Random.Range(0,9) == 0){
					DropItem(Random.Range(0,9));
				}
			}
		}
	}

	public void DropItem(int typeOfItem) {
		DropPickupItem(typeOfItem);
	}

	private void DropPickupItem(int typeOfItem) {
		if(PhotonNetwork.isMasterClient) {
			// Type 0 gives first aid and any other value gives ammo, so with the 0 to 8 roll ammo
			// is eight times as likely.
			if(typeOfItem == 0){
				PhotonNetwork.Instantiate("MSPickupFirstAid" , new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			} else {
				PhotonNetwork.Instantiate("MSPickupAmmo" , new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			}
		}
	}
}

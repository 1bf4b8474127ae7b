/*
 * Applies hits to a networked enemy and plays out its death. An accepted hit flashes the sprite,
 * plays a sound and lowers health. At zero health Dead runs, directly when offline or as a
 * buffered RPC on every client when online. Dead retags the enemy, moves it and its collider to
 * layer 11, hides its minimap marker and may drop a pickup.
 */
using UnityEngine;

public class EnemyMiniDragon : EnemyMainTD {

    public override void Hit(int damage, float bulletAngle) {

		// A hit that arrives while hited is still true is ignored; each accepted hit reloads
		// hitTime from hitTimeReset.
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
					// AllBufferedViaServer sends the call through the server to every client, this
					// one included, and keeps it for players who join later.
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

				// Only the master client awards the points, so the killer is credited once and not
				// once per client.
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
		
		miniMap.SetActive(false);

		InstantiateBlood();
		AudioManager.Instance.EnemyShovelEyeDead();

		if(PhotonNetwork.offlineMode) {
			// Integer Random.Range excludes its maximum, so 0 comes up 1 time in 9. A second roll
			// then picks first aid on 0 (1 in 9) and ammo on 1 to 8.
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
			if(typeOfItem == 0){
				// Spawning through PhotonNetwork.Instantiate makes the pickup appear for every
				// client; it is placed at z = 0 under the enemy.
				PhotonNetwork.Instantiate("MSPickupFirstAid" , new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			} else {
				PhotonNetwork.Instantiate("MSPickupAmmo" , new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			}
		}
	}
}

/*
 * Applies hits to a networked cube enemy and plays out its death on every client. An accepted hit
 * flashes the sprite and lowers health, and zero health leads to Dead, directly offline or as a
 * buffered RPC online. Dead retags the enemy, lowers its shadow, hides its minimap marker, asks
 * LevelManager to play its soundtrack and may drop a pickup.
 */
using UnityEngine;

public class EnemyYellowOrRedCube : EnemyMainTD {

   
	public override void Hit(int damage, float bulletAngle) {

		// Hits are ignored while the enemy is dead or hited is still true; an accepted hit sets
		// hitTime back to hitTimeReset.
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
					// Sending through the server to all clients with buffering means this client
					// and anyone joining later also run Dead.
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

				// The master client alone credits the killer, so level points are not added once
				// per connected client.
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
		// This sets a fixed local offset for the shadow once the enemy is dead.
		shadow.transform.localPosition = new Vector2(0,0.09f);

		miniMap.SetActive(false);

		InstantiateBlood();
		AudioManager.Instance.EnemyShovelEyeDead();
		// Dead runs on each client through the RPC, so each client asks its own LevelManager to
		// play the soundtrack.
		LevelManager.Instance.PlaySoundTrack();


		if(PhotonNetwork.offlineMode) {
			// Integer Range(0, 9) gives 0 to 8, so a pickup drops 1 time in 9; the second roll
			// makes it first aid on 0 and ammo otherwise.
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
		// The master check is repeated here, so a DropItem call from another client spawns
		// nothing.
		if(PhotonNetwork.isMasterClient) {
			if(typeOfItem == 0){
				PhotonNetwork.Instantiate("MSPickupFirstAid" , new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			} else {
				PhotonNetwork.Instantiate("MSPickupAmmo" , new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
			}
		}
	}
}

/*
 * Handles damage and death for a top-down enemy that plays a Hitted animation on each accepted
 * blow. Hit sets hited so that further blows are dropped until the flag clears, then flashes the
 * sprite and lowers health. At zero health, it runs Dead locally when offline or by buffered RPC
 * when online. Only the overload that knows the shooter awards levelPoint first, and only on the
 * master.
 */
using UnityEngine;

public class EnemyGhostCrown : EnemyMainTD {

	public override void Hit (int damage, float bulletAngle)
	{
		if (!isDead && !hited) {
			hited = true;
			animator.SetTrigger ("Hitted");
			hitTime = hitTimeReset;
			FlashingObject.Instance.MakeObjectFlashSprite (sprite);
			AudioManager.Instance.PlayerHitted ();
			
			if (enemyHealth != null) {
				enemyHealth.Damage (damage);
			}
			if (enemyHealth.currentHP <= 0) {
				if (PhotonNetwork.offlineMode) {
					Dead (bulletAngle);
				} else {		
					photonView.RPC ("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
				}
			}
		}
	}

	public override void Hit (int damage, float bulletAngle, PlayerController playerController)
	{
		if (!isDead && !hited) {
			hited = true;
			animator.SetTrigger ("Hitted");
			hitTime = hitTimeReset;
			FlashingObject.Instance.MakeObjectFlashSprite (sprite);
			AudioManager.Instance.PlayerHitted ();
			
			if (enemyHealth != null) {
				enemyHealth.Damage (damage);
			}
			if (enemyHealth.currentHP <= 0) {
				// Guarding on the master keeps the award on one machine, and non-master clients
				// skip it.
				if (PhotonNetwork.isMasterClient) {
					IncreasePlayerLevelPoint (playerController);
				}
				if (PhotonNetwork.offlineMode) {
					Dead (bulletAngle);
				} else {		
					photonView.RPC ("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
				}
			}
		}
	}

	public void IncreasePlayerLevelPoint (PlayerController playerController)
	{
		playerController.IncreasePlayerLevelPoint (levelPoint);
	}


	[PunRPC]
	public override void Dead (float bulletAngle)
	{
		isDead = true;
		animator.SetTrigger ("Dead");
		gameObject.tag = "EnemyDead";
		gameObject.layer = 11;
		enemyCollider.layer = 11;
		miniMap.SetActive (false);
		InstantiateBlood ();
		AudioManager.Instance.EnemyShovelEyeDead ();

		if (spriteShape != null) {
			spriteShape.SetActive (true);
			spriteShape.GetComponentInChildren<GeneralSpriteShape> ().OnDead ();
		}

		if (PhotonNetwork.offlineMode) {
			if (Random.Range (0, 9) == 0) {
				DropItem (Random.Range (0, 9));
			}
		} else {
			// Dead runs on every client through the RPC, so the drop roll is limited to the master
			// to spawn at most one networked pickup.
			if (PhotonNetwork.isMasterClient) {
				if (Random.Range (0, 9) == 0) {
					DropItem (Random.Range (0, 9));
				}
			}
		}
	}

	public void DropItem (int typeOfItem)
	{
		DropPickupItem (typeOfItem);
	}
	
	private void DropPickupItem (int typeOfItem)
	{
		if (PhotonNetwork.isMasterClient) {
			if (typeOfItem == 0) {
				// PUN reports the offline player as master, so this guard also passes offline, and
				// the pickup is created through PhotonNetwork.Instantiate there too.
				PhotonNetwork.Instantiate ("USPickupFirstAid", new Vector3 (transform.position.x, transform.position.y, 0f), Quaternion.identity, 0);
			} else {
				PhotonNetwork.Instantiate ("USPickupAmmo", new Vector3 (transform.position.x, transform.position.y, 0f), Quaternion.identity, 0);
			}
		}
	}
}

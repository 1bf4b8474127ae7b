/*
 * Handles damage and death for a top-down enemy that also leaves a pooled explosion when it dies.
 * Accepted hits set hited, flash the sprite and lower health. At zero health, a kill credited to a
 * PlayerController gives levelPoint on the master, and then Dead runs locally when offline or via
 * buffered RPC when online. Dead marks the enemy dead on every client, while only the master rolls
 * for a pickup.
 */
using UnityEngine;

public class EnemyPig : EnemyMainTD {
	
	public override void Hit (int damage, float bulletAngle)
	{
		if (!isDead && !hited) {
			hited = true;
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
			hitTime = hitTimeReset;
			FlashingObject.Instance.MakeObjectFlashSprite (sprite);
			AudioManager.Instance.PlayerHitted ();
			
			if (enemyHealth != null) {
				enemyHealth.Damage (damage);
			}
			if (enemyHealth.currentHP <= 0) {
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
		// Each client that runs Dead spawns the explosion from its local pool, not through the
		// network.
		InstantiateExplosion ();
		AudioManager.Instance.EnemyShovelEyeDead ();

		if (spriteShape != null) {
			spriteShape.SetActive (true);
			spriteShape.GetComponentInChildren<GeneralSpriteShape> ().OnDead ();
		}

		if (PhotonNetwork.offlineMode) {
			// One draw in nine triggers a drop. Of those drops, one in nine is first aid and the
			// rest are ammo.
			if (Random.Range (0, 9) == 0) {
				DropItem (Random.Range (0, 9));
			}
		} else {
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
				PhotonNetwork.Instantiate ("USPickupFirstAid", new Vector3 (transform.position.x, transform.position.y, 0f), Quaternion.identity, 0);
			} else {
				PhotonNetwork.Instantiate ("USPickupAmmo", new Vector3 (transform.position.x, transform.position.y, 0f), Quaternion.identity, 0);
			}
		}
	}

	public void InstantiateExplosion ()
	{
		// Resources.Load fetches the prefab by name on every call before the pool spawns an
		// instance.
		PathologicalGames.PoolManager.Pools ["PathLogical"].Spawn (((GameObject)Resources.Load ("USExplosionKiller")).transform, transform.position, Quaternion.identity);
	}
}

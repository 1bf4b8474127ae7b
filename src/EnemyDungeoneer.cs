/*
 * Handles damage and death for a top-down enemy that carries a separate weapon object. Both Hit
 * overloads drop blows while hited is set, flash the sprite and lower health. At zero health, the
 * overload given a PlayerController also awards levelPoint on the master, and then Dead runs. Dead
 * strips the enemy of its tag, layer, minimap marker and weapon, and only the master rolls for a
 * pickup drop.
 */
using UnityEngine;

public class EnemyDungeoneer : EnemyMainTD {
	
	public GameObject weapon;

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
					// With AllBufferedViaServer, the server relays the call to every client,
					// including this one, and keeps it for players who join later.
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
		Destroy (weapon);
		InstantiateBlood ();
		AudioManager.Instance.EnemyShovelEyeDead ();

		if (spriteShape != null) {
			spriteShape.SetActive (true);
			spriteShape.GetComponentInChildren<GeneralSpriteShape> ().OnDead ();
		}
		if (PhotonNetwork.offlineMode) {
			// Random.Range(0, 9) yields 0 to 8, so a drop happens one time in nine. DropPickupItem
			// then gives first aid only for a 0, and ammo for 1 to 8.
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
	
}

/*
 * Handles damage and death for a top-down slime that triggers its Hitted animation on every blow
 * the cooldown lets through. Hit lowers health. At zero health, it awards levelPoint on the master
 * when the shooter is known, and then runs Dead locally when offline or as a buffered RPC when
 * online. Dead moves the enemy and its collider to layer 11, hides the minimap marker, activates
 * the sprite shape, and lets the master roll for a pickup.
 */
using UnityEngine;

public class EnemySlimeBlue : EnemyMainTD {

	public override void Hit (int damage, float bulletAngle)
	{
		if (!isDead && !hited) {
			hited = true;
			// The trigger is set before health drops, so it also plays on the killing blow, ahead
			// of Dead's own trigger.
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

		// spriteShape is optional. When it is set, it is shown and its GeneralSpriteShape child is
		// told of the death.
		if (spriteShape != null) {
			spriteShape.SetActive (true);
			spriteShape.GetComponentInChildren<GeneralSpriteShape> ().OnDead ();
		}
		if (PhotonNetwork.offlineMode) {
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

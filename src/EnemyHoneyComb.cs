/*
 * Handles damage and death for a top-down enemy that releases bee enemies when it dies. The hited
 * flag drops repeat blows and health falls. A kill by a known player awards levelPoint on the
 * master before Dead runs locally or by buffered RPC. Dead disables the minimap marker and shows
 * the sprite shape. On the master, it rolls a one-in-nine pickup and always spawns the bees.
 */
using UnityEngine;

public class EnemyHoneyComb : EnemyMainTD {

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
		// The separate collider object is moved as well, because changing the root's layer does
		// not change the layers of its children.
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
			// Range(3, 8) excludes 8, so 3 to 7 bees spawn, all at the hive's position.
			DropEnemyBee (Random.Range (3, 8));
		} else {
			if (PhotonNetwork.isMasterClient) {
				if (Random.Range (0, 9) == 0) {
					DropItem (Random.Range (0, 9));
				}
				DropEnemyBee (Random.Range (3, 8));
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
	
	private void DropEnemyBee (int numberOfEnemies)
	{
		if (PhotonNetwork.isMasterClient) {
			for (int i = 0; i < numberOfEnemies; i++) {
				// Networked instantiation makes each bee appear on every client from the master's
				// single call.
				PhotonNetwork.Instantiate ("USEnemyBee", new Vector3 (transform.position.x, transform.position.y, 0f), Quaternion.identity, 0);
			}
		}
	}
}

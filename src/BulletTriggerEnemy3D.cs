using UnityEngine;

public class BulletTriggerEnemy3D : MonoBehaviour
{
	#region variables
	public Bullet					bullet;
	public BoxCollider					boxCollider;
	#endregion
	#region on enable
	void OnEnable(){
		// A hit against a player turns the collider off, so each reuse turns it back on.
		boxCollider.enabled = true;
	}
	#endregion
	#region trigger
	void OnTriggerEnter(Collider coll) {
		// Took out Armor cnd since Armor doesn't protect against Bullet allready hit on the shoulder
		//Players shot hits body
		if(coll.gameObject.CompareTag("Player") && bullet.isEnemyShot){
			PlayerControllerBeatEmUp playerController = coll.gameObject.GetComponentInParent <PlayerControllerBeatEmUp>();
			if (playerController != null) {
			boxCollider.enabled = false;
			playerController.DealDamage(true, bullet.damage, bullet.killedBy, bullet.facingRight);
			}
		}

		//Players shot hits enemy
		if(coll.gameObject.CompareTag("EnemyLive") && bullet.isEnemyShot == false){
			// This needs bullet.playerController, because the hit direction uses the shooter's x
			// and y. Enemies get the Damage property, which is never below 1.
			BEEnemyMain enemyMain = coll.gameObject.GetComponentInParent<BEEnemyMain>();

			//reset the enemy hit time, prohibiting the enemy to be hit for certain amount of time
			enemyMain.hitTimeReset = 2;

			//If the enemy is hit from a direction on the other side of the enemy using weapons,
			//he strafes towards the player before beating him which is only important in Beat Em UP Three D, 
			//use this: playerController.transform.rotation == shoulder rotation
			enemyMain.HitEnemy(bullet.Damage, bullet.playerController.transform.position.x, bullet.playerController.transform.position.y, true,
				bullet.playerController);
		}
	}
	#endregion
}

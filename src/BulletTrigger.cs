using UnityEngine;

//Script placed on Bullet and enemy sprite object
public class BulletTrigger : MonoBehaviour
{
	#region variables
	public Bullet					bullet;
	public BoxCollider2D			boxCollider2D;
	#endregion
	#region on enable
	void OnEnable(){
		// A hit turns the collider off, so it is turned back on for each pooled reuse.
		boxCollider2D.enabled = true;
	}
	#endregion
	#region trigger
	void OnTriggerEnter2D(Collider2D coll) {
		// Took out Armor cnd since Armor doesn't protect against Bullet allready hit on the shoulder
		//Players shot hits body
		if(coll.gameObject.CompareTag("PlayerBody")){
			PlayerControllerBeatEmUpDD playerController = coll.gameObject.GetComponentInParent <PlayerControllerBeatEmUpDD>();
			if (playerController != null) {
			// The collider is turned off before damage is dealt, so one bullet hits at most once
			// per activation.
			boxCollider2D.enabled = false;
			playerController.DealDamage(bullet.damage, bullet.killedBy, bullet.facingRight);
			}
		}
	}
	#endregion
}

/*
 * Handles damage and death for one side-view enemy. Hit drops repeat blows while the hited flag is
 * set, knocks the body back, sprays pooled blood and lowers health. Once health reaches zero, it
 * runs Dead locally when offline, or as a buffered RPC when online, so that every client plays the
 * same death.
 */
using UnityEngine;

public class EnemyDevil : EnemyMainXT {

	public SpriteRenderer weaponImage;

	public override void Hit (int damage, bool facingRight)
	{
		if (!isDead && !hited) {
			hited = true;
			hitTime = hitTimeReset;
			AudioManager.Instance.PlayerHitted ();
			// Hit pushes with force 200 along the shooter's facing, and Dead pushes with 700, so
			// the killing blow throws the body much farther.
			KnockBackReverse (facingRight, 200);	
			SpawnBlood (facingRight);

			if (enemyHealth != null) {
				enemyHealth.Damage (damage);
			}
			if (enemyHealth.currentHP <= 0) {
				if (PhotonNetwork.offlineMode) {
					Dead (facingRight);
				} else {		
					photonView.RPC ("Dead", PhotonTargets.AllBufferedViaServer, facingRight);
				}
			}
		}
	}

	[PunRPC]
	public override void Dead (bool facingRight)
	{
		isDead = true;
		animator.SetTrigger ("Dead");
		gameObject.tag = "EnemyDead";
		weaponImage.enabled = false;
		gameObject.layer = 11;
		gameObject.GetComponent<Rigidbody2D> ().mass = 3;
		KnockBackReverse (facingRight, 700);
		SpawnBlood (facingRight);
		AudioManager.Instance.XTBlood ();
	}

	private void SpawnBlood (bool facingRight)
	{
		if (facingRight) {
			// Right-facing blood spawns at (+0.1, +0.7) from the pivot, and left-facing blood at
			// (-0.1, +0.3).
			PathologicalGames.PoolManager.Pools ["PathLogical"].Spawn (((GameObject)Resources.Load ("XTParticleBlood")).transform, new Vector2 (transform.position.x + 0.1f, transform.position.y + 0.7f), Quaternion.Euler (-20f, 90f, -90f));
		} else {
			PathologicalGames.PoolManager.Pools ["PathLogical"].Spawn (((GameObject)Resources.Load ("XTParticleBlood")).transform, new Vector2 (transform.position.x - 0.1f, transform.position.y + 0.3f), Quaternion.Euler (-20f, 90f, -90f));
		}
	}

	private void Destroy ()
	{
		if (PhotonNetwork.offlineMode) {
			// This call resolves to Object.Destroy. Online, PhotonNetwork.Destroy is used instead
			// so the object is removed on every client.
			Destroy (gameObject);
		} else {
			PhotonNetwork.Destroy (gameObject);
		}
	}
}

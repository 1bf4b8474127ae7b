/*
 * Laser special: after the charge, vehicle and dash checks pass, it freezes the player, flashes
 * the sprite and plays a fuse sound, waits 0.7 s, and then fires a pooled bullet from weaponHead
 * in the direction the player faced at the press. Movement comes back shootingRate seconds after
 * the shot.
 */
using System.Collections;
using System.Collections.Generic;
using StatsAll;
using PathologicalGames;
using UnityEngine;

public class PlayerSpecialAttackLaserBeatEmUp : PlayerSpecialAttackBeatEmUp {
	public GameObject bulletGO;			
	public Transform weaponHead;
	
	public override void Attack(float angleToShoot)
	{
		if(!PlayerManager.Instance.isRoundFinished && !PauseManager.Instance.isPaused)
		{
			if(this.CanAttack)
			{
				if(!playerControllerBeatEmUp.isDrivingVehicle)
				{
					if(!playerControllerBeatEmUp.isDashing)
					{
						shootCooldown = 0f;
						// Facing is captured here, so turning during the wind-up does not change
						// the shot's direction.
						StartCoroutine(AttackAngle(bulletGO.name, playerControllerBeatEmUp.facingRight));
					}
				}
			}
		}
	}

	private IEnumerator AttackAngle(string bulletName, bool facingRight)
	{
		playerControllerBeatEmUp.canMove = false;
		FlashingObject.Instance.MakeObjectFlashSprite(playerControllerBeatEmUp.spriteRenderer, 25, 0.025f, 4);
		AudioManager.Instance.BombFuse();
		
		yield return new WaitForSeconds(0.7f);
		
		if(facingRight) {
			InstantiateBullet(bulletName, 0.0f, weaponHead.position);
		} else {
			InstantiateBullet(bulletName, 180.0f, weaponHead.position);
		}
	}

	public void InstantiateBullet(string bulletName,float angleToShoot, Vector3 weaponHead)
	{
		if(!playerControllerBeatEmUp.isDead)
		{
			CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBROLaser);
			
			// The prefab is loaded from Resources by the bulletGO name and spawned from the
			// PathLogical pool, so tag, scale and Bullet fields are set anew on each spawn.
			Transform newBullet = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn((Resources.Load(bulletName) as GameObject).transform, weaponHead, Quaternion.identity);
			GameObject bulletPlayerGO = newBullet.gameObject;
			bulletPlayerGO.tag = "Bullet";
			
			// Angle 0 keeps an x scale of 1; any other angle, 180 here, mirrors the bullet.
			if(angleToShoot == 0)
			{
				bulletPlayerGO.transform.localScale = new Vector3(1,1,1);
			}
			else
			{
				bulletPlayerGO.transform.localScale = new Vector3(-1,1,1);
			}

			Bullet bulletController = bulletPlayerGO.GetComponent<Bullet>();
			bulletController.weaponHead = this.weaponHead;
			bulletController.isEnemyShot = false;
			bulletController.playerController = this.playerControllerBeatEmUp;
			bulletController.Damage = 2;
			
			SpriteRenderer bulletSpriteRenderer = bulletPlayerGO.GetComponentInChildren<SpriteRenderer>();
			// The bullet is tinted with the player's sprite colour.
			bulletSpriteRenderer.color = this.playerControllerBeatEmUp.spriteRenderer.color;
			
			AudioManager.Instance.EnemyBigEyeShoot();
			
			Invoke("CanMove", this.shootingRate);
		}
	}

	public void CanMove()
	{
		playerControllerBeatEmUp.canMove = true;
	}
}

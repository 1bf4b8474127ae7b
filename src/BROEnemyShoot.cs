/*
 * Gives an enemy a timed, telegraphed shot. On the master client, Update waits a random time
 * between lookForSpottedPLayerResetMin and lookForSpottedPLayerResetMax seconds. If the linked
 * enemy is then on screen and close to its player, it starts AttackAngle. That coroutine flashes
 * the sprite, plays a fuse sound, waits one second and spawns a bullet from the pool at the weapon
 * head. The angle is captured when the coroutine starts; the position is read when the bullet
 * spawns.
 */
using PathologicalGames;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BROEnemyShoot : MonoBehaviour 
{
	public GameObject bulletGO;
	private float lookForSpottedPLayer;
	private float lookForSpottedPlayerRandom = 2;

    public BROEnemyMain broEnemyMain;
    public Transform weaponHead;
    public float lookForSpottedPLayerResetMin = 1.0f;
	public float lookForSpottedPLayerResetMax = 3.0f;

	void Start()
	{
		if(PhotonNetwork.isMasterClient)
		{
			// Each enemy draws its own first delay, so enemies created together do not share one.
			lookForSpottedPlayerRandom = Random.Range(lookForSpottedPLayerResetMin, lookForSpottedPLayerResetMax);
		}
	}
		
	void Update () 
	{
		if(PhotonNetwork.isMasterClient)
		{
			if(!broEnemyMain.isDead)
			{
				lookForSpottedPLayer += Time.deltaTime;
				if(lookForSpottedPLayer >= lookForSpottedPlayerRandom)
				{
					lookForSpottedPLayer = 0;
					lookForSpottedPlayerRandom = Random.Range(lookForSpottedPLayerResetMin, lookForSpottedPLayerResetMax);
					// Fires only when on screen and within 6 units of a player.
					if(broEnemyMain.isVisible && GetDistance(broEnemyMain.player, gameObject) <= 6)
					{
                        StartCoroutine(AttackAngle(bulletGO.name, broEnemyMain.angle));
                    }
				}
            }							
		}
    }

    IEnumerator AttackAngle(string bulletName, float angleToShoot)
	{
        FlashingObject.Instance.MakeObjectFlashSprite(broEnemyMain.spriteRenderer, 25, 0.025f, 1);
        AudioManager.Instance.BombFuse();
        yield return new WaitForSeconds(1f);
        InstantiateBullet(bulletName, angleToShoot, weaponHead.position);
	}

    public void InstantiateBullet(string bulletName, float angleToShoot, Vector3 weaponHead)
    {
        // The check is repeated because the enemy may die during the one-second wait before this
        // call.
        if (!broEnemyMain.isDead)
        {
            CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBROLaser);

            // Loads the prefab by name and spawns it from the PathLogical pool, rotated by the
            // shot angle. The bullet then gets that angle for its velocity and a reference to this
            // weapon head.
            Transform bulletTransform = PoolManager.Pools["PathLogical"].Spawn((Resources.Load(bulletName) as GameObject).transform,
                                                                         weaponHead, Quaternion.Euler(0, 0, angleToShoot));

            GameObject bulletGODuplicate = bulletTransform.gameObject;

            Bullet bullet = bulletGODuplicate.GetComponent<Bullet>();
            bullet.SetVelocity(angleToShoot);
            bullet.weaponHead = this.weaponHead;

            AudioManager.Instance.EnemyBigEyeShoot();
        }
    }

    /// <summary>
    /// Returns infinity when either object is missing, so a missing player never counts as in
    /// range.
    /// </summary>
    private float GetDistance(GameObject source, GameObject target)
	{
		if(source == null || target == null)
		{
			return Mathf.Infinity;
		}
		return Vector2.Distance(source.transform.position, target.transform.position);
	}
}

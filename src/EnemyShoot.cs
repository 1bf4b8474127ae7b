/*
 * Makes an enemy fire three fans of pooled bullets at the nearest player at random intervals. On
 * the master client Update counts toward a delay drawn between the Min and Max fields. When the
 * delay is reached, if EnemyMainTD reports the enemy visible and its nearest-player raycast
 * succeeds, Update calls FaceRight and starts AttackAngle, which spawns the volleys through
 * InstantiateBullet. Start fetches the components only on the master, which is the only place
 * Update uses them.
 */
using UnityEngine;
using System.Collections;

public class EnemyShoot : MonoBehaviour 
{
	public string bulletName;

	private float lookForSpottedPLayer;
	/// <summary>
	/// This is the current threshold for the timer. It is redrawn after each check, so shots come
	/// at irregular times.
	/// </summary>
	private float lookForSpottedPlayerRandom=2;
	public float lookForSpottedPLayerResetMin = 1;
	public float lookForSpottedPLayerResetMax = 3;

	private EnemyMainTD enemyMain;
	private EnemyMovement enemyMovement;

	public Transform weaponHead;

	void Start()
	{
		if (PhotonNetwork.isMasterClient)
		{
			enemyMain = GetComponent<EnemyMainTD>();
			enemyMovement = GetComponent<EnemyMovement>();
			lookForSpottedPlayerRandom=Random.Range(lookForSpottedPLayerResetMin,lookForSpottedPLayerResetMax);
		}

	}

	void Update() 
	{
		if (PhotonNetwork.isMasterClient)
		{
			lookForSpottedPLayer += Time.deltaTime;

			// The timer resets even when no shot follows, so a failed visibility or ray check
			// waits a full new delay.
			if (lookForSpottedPLayer >= lookForSpottedPlayerRandom) 
			{
				lookForSpottedPLayer=0;
				lookForSpottedPlayerRandom=Random.Range(lookForSpottedPLayerResetMin,lookForSpottedPLayerResetMax);
				if (enemyMain.IsVisible())
				{
					if(enemyMain.RaycastingNearestPlayer())
					{
						enemyMain.FaceRight();
						// enemyMain.angle is read once here, and every volley of the burst uses
						// that angle even if the player moves.
						StartCoroutine(AttackAngle(bulletName, enemyMain.angle));
					}
				} 
			}
		}
	}

	/// <summary>
	/// Each volley is seven bullets 5 degrees apart, spanning angleToShoot-15 to angleToShoot+15,
	/// so 90 gives 75, 80, ..., 105. Volleys are 0.1 to 0.3 s apart, 21 bullets in all.
	/// </summary>
	private IEnumerator AttackAngle(string bulletName, float angleToShoot) 
	{
		enemyMain.animator.SetTrigger("Hitted");

		// weaponHead.position is read again for each volley, so later volleys leave from wherever
		// the weapon is by then.
		InstantiateBullet(bulletName, angleToShoot + 15, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot + 10, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot + 5, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot - 5, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot - 10, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot - 15, weaponHead.position);

		yield return new WaitForSeconds(Random.Range(0.10f, 0.30f));

		InstantiateBullet(bulletName, angleToShoot + 15, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot + 10, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot + 5, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot - 5, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot - 10, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot - 15, weaponHead.position);

		yield return new WaitForSeconds(Random.Range(0.10f, 0.30f));

		InstantiateBullet(bulletName, angleToShoot + 15, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot + 10, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot + 5, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot - 5, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot - 10, weaponHead.position);
		InstantiateBullet(bulletName, angleToShoot - 15, weaponHead.position);
	}

	public void InstantiateBullet(string bulletName, float angleToShoot, Vector3 weaponHead)
	{
		// The prefab is loaded from Resources by name for every bullet and spawned from the
		// PathLogical pool, rotated by angleToShoot about z.
		Transform bullet = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn((Resources.Load(bulletName) as GameObject).transform, weaponHead, Quaternion.Euler(0, 0, angleToShoot));
		GameObject bulletInstance = bullet.gameObject;
		Bullet bulletController = bulletInstance.transform.gameObject.GetComponent<Bullet>();
		bulletController.isEnemyShot = true;

		// Only the USEnemyGhostCrown value is copied to the bullet. Any other value leaves the
		// bullet's own killedBy unchanged.
		switch (enemyMain.killedBy) 
		{
		case KilledByManager.KilledBy.USEnemyGhostCrown:
			bulletController.killedBy = KilledByManager.KilledBy.USEnemyGhostCrown;
			break;
		}

		// Position and rotation are set again after Spawn, and then SetVelocity receives the same
		// angle.
		bulletInstance.transform.position = weaponHead;
		bulletInstance.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angleToShoot));

		bulletController.SetVelocity(angleToShoot);

		// The sound plays once per bullet, so a full burst plays it 21 times.
		AudioManager.Instance.BulletEnemyGhostHumanWeapon();
	}
}

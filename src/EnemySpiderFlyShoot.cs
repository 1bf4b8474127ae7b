/*
 * Gives a flying enemy its ranged attacks. On the master client, Update waits a randomly varying
 * interval. It then checks that the enemy is visible and a player is within range, and fires one
 * of three randomly chosen fan patterns at the angle EnemyMainTD supplies. Each pattern calls
 * InstantiateBullet repeatedly; that method takes a bullet from a pool, tags who fired it and
 * launches it at the given angle and speed increase. The coroutine patterns put short random waits
 * between shots, so a volley plays out over several frames.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// All attack logic runs only on the master client. The component references are fetched on every
/// client, so a client that becomes master later can attack.
/// </summary>
public class EnemySpiderFlyShoot : MonoBehaviour {

	/// <summary>
	/// These are the bounds in seconds for the gap between target checks; the timer below counts up
	/// toward a value drawn between them.
	/// </summary>
	public float lookForSpottedPLayerResetMin = 1f, lookForSpottedPLayerResetMax = 3f;
	float lookForSpottedPLayer;

	EnemyMainTD enemyMain;
	EnemyMovement enemyMovement;

	void Start () {
		enemyMain = GetComponent<EnemyMainTD>();
		enemyMovement = GetComponent<EnemyMovement>();
	}

	void Update () {
		
		if(PhotonNetwork.isMasterClient) {

			// Verify if can attack
			lookForSpottedPLayer += Time.deltaTime;
			
			// The threshold is drawn again on every frame. With the defaults of 1 and 3, a check
			// therefore fires somewhere between one and three seconds after the last one, tending
			// toward the earlier end.
			if(lookForSpottedPLayer >= Random.Range(lookForSpottedPLayerResetMin, lookForSpottedPLayerResetMax)) {
				// The timer resets whether or not an attack follows, so a failed check waits a
				// whole new interval.
				lookForSpottedPLayer = 0.0f;
			
				// An attack needs the enemy to be visible and the nearest-player raycast to
				// succeed within a distance of 8.
				if(enemyMain.IsVisible() && enemyMain.RaycastingNearestPlayerIntoMaxDistance(8)) {
					
					enemyMain.FaceRight();
					// Only the GBSpiderFly identity has attacks here; any other killedBy value
					// passes the checks but fires nothing.
					switch(enemyMain.killedBy) {
						
					case KilledByManager.KilledBy.GBSpiderFly:

						// Integer Range(0, 3) yields 0, 1 or 2, so each of the three patterns is
						// equally likely.
						switch(Random.Range(0, 3)) {

						case 0:
							AttackYellowCubeAngleSimetric(enemyMain.angle);
							break;

						case 1:
							// The spread patterns run as coroutines because they wait between
							// shots; the symmetric one fires everything in a single frame.
							StartCoroutine(AttackYellowCubeAngleAssimetric(enemyMain.angle));
							break;

						case 2:
							StartCoroutine(AttackYellowCubeAngleAssimetricSparssed(enemyMain.angle));
							break;
						}

						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Fires three volleys of seven bullets spaced 5 degrees apart from +15 to -15 around the aim.
	/// Every bullet has a speed increase of 2, and each volley is separated by a 0.1 to 0.3 second
	/// pause, for 21 bullets in all.
	/// </summary>
	IEnumerator AttackRedCubeAngleSimetric(float angleToShoot) {
		
		InstantiateBullet (angleToShoot+15, transform.position, 2);
		InstantiateBullet (angleToShoot+10, transform.position, 2);
		InstantiateBullet (angleToShoot+5, transform.position, 2);
		InstantiateBullet (angleToShoot, transform.position, 2);
		InstantiateBullet (angleToShoot-5, transform.position, 2);
		InstantiateBullet (angleToShoot-10, transform.position, 2);
		InstantiateBullet (angleToShoot-15, transform.position, 2);

		yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

		InstantiateBullet (angleToShoot+15, transform.position, 2);
		InstantiateBullet (angleToShoot+10, transform.position, 2);
		InstantiateBullet (angleToShoot+5, transform.position, 2);
		InstantiateBullet (angleToShoot, transform.position, 2);
		InstantiateBullet (angleToShoot-5, transform.position, 2);
		InstantiateBullet (angleToShoot-10, transform.position, 2);
		InstantiateBullet (angleToShoot-15, transform.position, 2);

		yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

		InstantiateBullet (angleToShoot+15, transform.position, 2);
		InstantiateBullet (angleToShoot+10, transform.position, 2);
		InstantiateBullet (angleToShoot+5, transform.position, 2);
		InstantiateBullet (angleToShoot, transform.position, 2);
		InstantiateBullet (angleToShoot-5, transform.position, 2);
		InstantiateBullet (angleToShoot-10, transform.position, 2);
		InstantiateBullet (angleToShoot-15, transform.position, 2);
	}

	/// <summary>
	/// Fires three widening waves one bullet at a time, with up to 0.1 seconds between shots: three
	/// bullets, then five, then seven. Their offsets fall in bands of 2 to 5, 6 to 10 and 11 to 15
	/// degrees on either side of the aim, all at speed increase 2. Three even seven-bullet volleys
	/// at speed increase 0 follow.
	/// </summary>
	IEnumerator AttackRedCubeAngleAssimetricFollowedByAngleSimetric(float angleToShoot) {
		
		InstantiateBullet (angleToShoot+Random.Range(2f, 5f), transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot, transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		// This one lands 2 to 5 degrees on the other side of the aim from the first one.
		InstantiateBullet (angleToShoot-Random.Range(2f, 5f), transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

		// Each band is drawn on its own and the bands do not overlap, so shots keep their order
		// outward from the aim, but the fan is not exactly mirrored.
		InstantiateBullet (angleToShoot+Random.Range(6f, 10f), transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot+Random.Range(2f, 5f), transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot, transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(2f, 5f), transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(6f, 10f), transform.position, 2);

		yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

		InstantiateBullet (angleToShoot+Random.Range(11f, 15f), transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot+Random.Range(6f, 10f), transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot+Random.Range(2f, 5f), transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot, transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(2f, 5f), transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(6f, 10f), transform.position, 2);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(11f, 15f), transform.position, 2);

		yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

		// From here each volley matches AttackYellowCubeAngleSimetric, repeated three times with
		// random pauses between.
		InstantiateBullet (angleToShoot+15, transform.position, 0);
		InstantiateBullet (angleToShoot+10, transform.position, 0);
		InstantiateBullet (angleToShoot+5, transform.position, 0);
		InstantiateBullet (angleToShoot, transform.position, 0);
		InstantiateBullet (angleToShoot-5, transform.position, 0);
		InstantiateBullet (angleToShoot-10, transform.position, 0);
		InstantiateBullet (angleToShoot-15, transform.position, 0);

		yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

		InstantiateBullet (angleToShoot+15, transform.position, 0);
		InstantiateBullet (angleToShoot+10, transform.position, 0);
		InstantiateBullet (angleToShoot+5, transform.position, 0);
		InstantiateBullet (angleToShoot, transform.position, 0);
		InstantiateBullet (angleToShoot-5, transform.position, 0);
		InstantiateBullet (angleToShoot-10, transform.position, 0);
		InstantiateBullet (angleToShoot-15, transform.position, 0);

		yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

		InstantiateBullet (angleToShoot+15, transform.position, 0);
		InstantiateBullet (angleToShoot+10, transform.position, 0);
		InstantiateBullet (angleToShoot+5, transform.position, 0);
		InstantiateBullet (angleToShoot, transform.position, 0);
		InstantiateBullet (angleToShoot-5, transform.position, 0);
		InstantiateBullet (angleToShoot-10, transform.position, 0);
		InstantiateBullet (angleToShoot-15, transform.position, 0);
	}

	// YellowCube---------------------------------------------
	public void AttackYellowCubeAngleSimetric(float angleToShoot) {
		
		// Seven bullets are fired in the same frame, 5 degrees apart. For example, an aim of 30
		// gives shots at 45, 40, 35, 30, 25, 20 and 15 degrees, all at speed increase 0.
		InstantiateBullet (angleToShoot+15, transform.position, 0);
		InstantiateBullet (angleToShoot+10, transform.position, 0);
		InstantiateBullet (angleToShoot+5, transform.position, 0);
		InstantiateBullet (angleToShoot, transform.position, 0);
		InstantiateBullet (angleToShoot-5, transform.position, 0);
		InstantiateBullet (angleToShoot-10, transform.position, 0);
		InstantiateBullet (angleToShoot-15, transform.position, 0);
	}

	/// <summary>
	/// Sweeps from about +15 to about -15 degrees one bullet at a time. Each off-centre shot is
	/// pulled up to one degree toward the aim, and the six waits of at most 0.1 seconds keep the
	/// whole sweep under 0.6 seconds.
	/// </summary>
	IEnumerator AttackYellowCubeAngleAssimetric(float angleToShoot) {

		InstantiateBullet (angleToShoot+Random.Range(14f, 15f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot+Random.Range(9f, 10f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot+Random.Range(4f, 5f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot, transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(4f, 5f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(9f, 10f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(14f, 15f), transform.position, 0);
	}

	/// <summary>
	/// Uses the same three-, five- and seven-shot waves as the first half of
	/// AttackRedCubeAngleAssimetricFollowedByAngleSimetric, but at speed increase 0 and without the
	/// closing volleys.
	/// </summary>
	IEnumerator AttackYellowCubeAngleAssimetricSparssed(float angleToShoot) {

		InstantiateBullet (angleToShoot+Random.Range(2f, 5f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot, transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(2f, 5f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

		InstantiateBullet (angleToShoot+Random.Range(6f, 10f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot+Random.Range(2f, 5f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot, transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(2f, 5f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(6f, 10f), transform.position, 0);

		yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

		InstantiateBullet (angleToShoot+Random.Range(11f, 15f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot+Random.Range(6f, 10f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot+Random.Range(2f, 5f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot, transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(2f, 5f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(6f, 10f), transform.position, 0);
		yield return new WaitForSeconds(Random.Range(0, 0.1f));
		InstantiateBullet (angleToShoot-Random.Range(11f, 15f), transform.position, 0);
	}

	//InstantiateBullet
	
	public void InstantiateBullet(float angleToShoot, Vector3 weaponHead, float speedBulletVelocityIncrease) {

		// weaponHead is a world position, and every caller here passes this enemy's own position.
		// The prefab is looked up in Resources on every shot, and the bullet is taken from the
		// "PathLogical" pool rather than newly instantiated.
		Transform bulletTransform = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn((Resources.Load("GBEnemySpiderFlyBullet") as GameObject).transform, weaponHead, Quaternion.Euler(0, 0, angleToShoot));
		GameObject bulletGO = bulletTransform.gameObject;
		Bullet bulletScript = bulletGO.transform.gameObject.GetComponent<Bullet>();
		bulletScript.isEnemyShot = true;

		// Both the GBSpiderFly and GBRedCube identities mark the bullet as GBSpiderFly; any other
		// value leaves the bullet's killedBy as it already was.
		switch(enemyMain.killedBy) {

		case KilledByManager.KilledBy.GBSpiderFly:
			bulletScript.killedBy = KilledByManager.KilledBy.GBSpiderFly;
			break;
			
		case KilledByManager.KilledBy.GBRedCube:
			bulletScript.killedBy = KilledByManager.KilledBy.GBSpiderFly;
			break;
		}

		// Position and rotation are written again after Spawn, so the bullet starts at weaponHead
		// facing angleToShoot before SetVelocity uses that same angle with the speed increase.
		bulletGO.transform.position = weaponHead;
		bulletGO.transform.rotation = Quaternion.Euler(new Vector3(0,0,angleToShoot));
		bulletScript.SetVelocity(angleToShoot, speedBulletVelocityIncrease);
		
		// The shot sound plays once per bullet, so a seven-bullet volley plays it seven times.
		AudioManager.Instance.BulletEnemyGhostHumanWeapon();
	}

}

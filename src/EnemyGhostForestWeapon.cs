/*
 * Turns a ghost enemy's weapon toward the public playerPosition field and fires bullets loaded
 * from Resources, either along the weapon's current z angle or in an eight-way ring. Update snaps
 * the rotation straight at the target at first, then after 0.2 seconds switches to easing toward
 * it. The fire methods use whatever rotation Update has left.
 */
using UnityEngine;

public class EnemyGhostForestWeapon : Photon.MonoBehaviour {

	private Vector3 vectorToTarget;
	private float angle;
	public Vector3 playerPosition; //Set by Enemy Master Controller
	private Quaternion newRotation;
	private float orientTransform;
	private float orientTarget;
	
	public Transform weaponHead;	//Set by inspector

	public GameObject weaponSpriteGO;//Set by inspector

	public GameObject bullet;
	
	//CONTROL BULLET FLIP
	public float elapsedTimeToFlip;
	//// ENEMY AIM	
	public float enemyAimSpeed = 5f;

	void Update () {

		//CONTROL BULLET FLIP++++++++++++++++++++++++
		elapsedTimeToFlip += Time.deltaTime;

		// The timer only ever grows in this class and is never reset here, so once it passes 0.2
		// this branch runs on every frame.
		if(elapsedTimeToFlip >=0.2f) {

			orientTransform = this.transform.position.x;
			orientTarget = playerPosition.x;


			if(orientTransform > orientTarget) {
				newRotation = Quaternion.LookRotation (this.transform.position - playerPosition, -Vector3.up);
			} else {
				newRotation = Quaternion.LookRotation (this.transform.position - playerPosition, Vector3.up);
			}

			// Zeroing x and y keeps only the z and w parts, a turn about the z axis.
			// Quaternion.Lerp normalises the result and eases toward it by enemyAimSpeed times the
			// frame time.
			newRotation.x = 0.0f;
			newRotation.y = 0.0f;
			this.transform.rotation = Quaternion.Lerp (this.transform.rotation , newRotation, Time.deltaTime * enemyAimSpeed);

		} else {

			vectorToTarget = playerPosition - this.transform.position;
			
			// Example: a target one unit left and one unit up gives Atan2(1, -1) = 135 degrees.
			angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
			
			Vector3 eulerAngles = new Vector3 (0, 0, angle);
			
			this.transform.rotation = Quaternion.Euler(eulerAngles);

		}

	}
	
	//ENEMY AIM--------------------------
	
	public void AttackRadial() {

		// Eight shots 45 degrees apart cover the full circle, and each call plays the shot sound
		// again.
		InstantiateBullet (bullet.name, 0);
		InstantiateBullet (bullet.name, 45);
		InstantiateBullet (bullet.name, 90);
		InstantiateBullet (bullet.name, 135);
		InstantiateBullet (bullet.name, 180);
		InstantiateBullet (bullet.name, 225);
		InstantiateBullet (bullet.name, 270);
		InstantiateBullet (bullet.name, 315);
	}

	public void AttackAngle() {
		InstantiateBullet (bullet.name, this.transform.localEulerAngles.z);
	}


	//INSTANTIATE BULLET
	public void InstantiateBullet(string bulletName, float angleToShoot) {
		// bullet.name must match a prefab path under Resources, since the prefab is loaded by name
		// on every shot; each bullet is destroyed three seconds after it is spawned.
		GameObject bulletGO = (GameObject)Instantiate(Resources.Load(bulletName), weaponHead.position, Quaternion.Euler(0, 0, angleToShoot));
		Bullet bulletScript = bulletGO.transform.gameObject.GetComponent<Bullet>();
		bulletScript.isEnemyShot = true;

		bulletScript.SetVelocity(angleToShoot);
		
		AudioManager.Instance.BulletEnemyGhostHumanWeapon();

		Destroy(bulletGO, 3f);
	}

}

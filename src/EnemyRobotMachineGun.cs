/*
 * Aims a weapon at `playerPosition` and fires enemy bullets from `weaponHead`. During the first
 * 0.2 s counted by `elapsedTimeToFlip`, `Update` snaps the rotation to the z angle toward the
 * target. After that it eases toward a z-only look rotation. Each frame it also flips the weapon
 * sprite whenever the aim points into the left half. `Attack` fires a pooled-by-name bullet along
 * the current z angle plus an offset.
 */
using UnityEngine;

public class EnemyRobotMachineGun : Photon.MonoBehaviour
{
	private Vector3 vectorToTarget;

	private float angle;

	public Vector3 playerPosition;

	public Transform weaponHead;

	private Quaternion newRotation;

	private float orientTransform;

	private float orientTarget;

	public float enemyAimSpeed = 5f;

	public GameObject weaponSpriteGO;

	public float elapsedTimeToFlip;

	private void Update()
	{
		elapsedTimeToFlip += Time.deltaTime;
		if (elapsedTimeToFlip >= 0.2f)
		{
			orientTransform = base.transform.position.x;
			orientTarget = playerPosition.x;
			if (orientTransform > orientTarget)
			{
				newRotation = Quaternion.LookRotation(base.transform.position - playerPosition, -Vector3.up);
			}
			else
			{
				newRotation = Quaternion.LookRotation(base.transform.position - playerPosition, Vector3.up);
			}
			// Zeroing x and y keeps only the z and w parts, so the interpolated rotation turns
			// about the z axis alone; `Quaternion.Lerp` normalizes its result.
			newRotation.x = 0f;
			newRotation.y = 0f;
			// `t` is `deltaTime * enemyAimSpeed`: at 60 fps with speed 5, t is about 0.083,
			// covering roughly 8% of the remaining turn per frame.
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, newRotation, Time.deltaTime * enemyAimSpeed);
		}
		else
		{
			vectorToTarget = playerPosition - base.transform.position;
			// Rad2Deg is 180/π, turning radians into degrees; Atan2 gives a z angle in -180..180.
			angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
			Vector3 eulerAngles = new Vector3(0f, 0f, angle);
			base.transform.rotation = Quaternion.Euler(eulerAngles);
		}
		// `localEulerAngles.z` is reported in 0..360, so an aim of -135 reads as 225 and flips the
		// sprite 180° about x to keep it upright.
		if (base.transform.localEulerAngles.z > 90f && base.transform.localEulerAngles.z < 270f)
		{
			weaponSpriteGO.transform.localRotation = Quaternion.Euler(new Vector3(180f, 0f, 0f));
		}
		else
		{
			weaponSpriteGO.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		}
	}

	public void Attack(int inaccuracy)
	{
		// `inaccuracy` is added in degrees: a z of 30 with inaccuracy -5 shoots at 25.
		InstantiateBullet("MSEnemyRobotBulletMachineGun", base.transform.localEulerAngles.z + inaccuracy);
	}

	public void InstantiateBullet(string bulletName, float angleToShoot)
	{
		GameObject bullet = (GameObject)Object.Instantiate(Resources.Load(bulletName), weaponHead.position, Quaternion.Euler(new Vector3(0f, 0f, angleToShoot)));
		Bullet bulletScript = bullet.GetComponent<Bullet>();
		bulletScript.isEnemyShot = true;
		bulletScript.SetVelocity(angleToShoot);
		bulletScript.killedBy = KilledByManager.KilledBy.MSRobot;
		AudioManager.Instance.BulletMachineGunTwo();
		// Every bullet is removed 1.5 s after spawning, whether or not it hit anything.
		Object.Destroy(bullet, 1.5f);
	}
}

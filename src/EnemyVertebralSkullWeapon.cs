/*
 * Aims the skull's gun at playerPosition, which its owner sets each frame, and spawns bullets on
 * request. For 0.2 s after elapsedTimeToFlip is reset, the gun snaps straight to the target angle;
 * after that it eases toward it. Attack adds a spread offset to the current z angle, and
 * InstantiateBullet creates a local enemy bullet that is removed within 3 s.
 */
using UnityEngine;

public class EnemyVertebralSkullWeapon : Photon.MonoBehaviour 
{
	private Vector3 vectorToTarget;
	private float angle;
	public float enemyAimSpeed = 5;
	public Vector3 playerPosition;
	private Quaternion newRotation;
	private float orientTransform;
	private float orientTarget;
	public Transform weaponHead;
	public GameObject weaponSpriteGO;
	public float elapsedTimeToFlip;
    public GameObject bullet;
	
	void Update ()
	{
		elapsedTimeToFlip += Time.deltaTime;

        if (elapsedTimeToFlip >= 0.2f)
        {
            orientTransform = this.transform.position.x;
            orientTarget = playerPosition.x;

            if (orientTransform > orientTarget)
            {
                newRotation = Quaternion.LookRotation(this.transform.position - playerPosition, -Vector3.up);
            }
            else
            {
                newRotation = Quaternion.LookRotation(this.transform.position - playerPosition, Vector3.up);
            }
            // Zeroing x and y keeps only the z and w parts, so the turn stays in the 2D plane.
            // Lerp with deltaTime × 5 closes about 8% of the gap per frame at 60 fps.
            newRotation.x = 0;
            newRotation.y = 0;
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * enemyAimSpeed);
        }
        else
        {
            
				// Snap aim: atan2 gives the angle to the target in degrees, which is applied
				// directly as the z rotation.
				vectorToTarget = playerPosition - transform.position;
				angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
				
                Vector3 eulerAngles = new Vector3 (0, 0, angle);
                
                transform.rotation = Quaternion.Euler(eulerAngles);			
        }
	}

    public void Attack(int inaccuracy)
    {
		// For example, a local z of 30 with inaccuracy -15 fires at 15 degrees.
		InstantiateBullet(bullet.name, transform.localEulerAngles.z + inaccuracy);
    }

    public void InstantiateBullet(string bulletName, float angleToShoot)
    {
        // The bullet is loaded from Resources by the prefab's name and created locally, so each
        // client spawns the bullets of the burst it runs.
        GameObject bullet = (GameObject)Instantiate(Resources.Load(bulletName), weaponHead.position, Quaternion.Euler(new Vector3(0, 0, angleToShoot)));
        Bullet bulletScript = bullet.transform.gameObject.GetComponent<Bullet>();
		bulletScript.isEnemyShot = true;
        bulletScript.SetVelocity(angleToShoot);
        AudioManager.Instance.BulletMachineGun();

        Destroy(bullet, 3.0f);
    }
}

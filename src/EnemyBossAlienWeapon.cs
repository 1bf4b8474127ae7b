/*
 * Aims the boss's weapon at playerPosition, which EnemyBossAlien sets every frame, and spawns its
 * pooled bullets. Update points straight at the target until elapsedTimeToFlip reaches 0.2 s.
 * Nothing here resets that timer, so from then on it eases toward a LookRotation-based rotation
 * whose up vector flips with the target's side. All firing goes through InstantiateBullet.
 */
using UnityEngine;

public class EnemyBossAlienWeapon : MonoBehaviour
{
    public float enemyAimSpeed = 5;
	
    // target
    Vector3 vectorToTarget;
    float angle;
    public Vector3 playerPosition;
	
	Quaternion newRotation;
	
	float orientTransform;
	float orientTarget;
	public float elapsedTimeToFlip = 0.0f;
	
	void Update ()
	{	
		// bypass no flip, ao ficar de ponta cabeça
        elapsedTimeToFlip += Time.deltaTime;
		if (elapsedTimeToFlip >= 0.2f){
			
			orientTransform = transform.position.x;
			orientTarget = playerPosition.x;
			
			if (orientTransform > orientTarget){
				newRotation = Quaternion.LookRotation(transform.position - playerPosition, -Vector3.up);
			}
			else{
				newRotation = Quaternion.LookRotation(transform.position - playerPosition, Vector3.up);
			}
		// Keeping only the z and w parts leaves a rotation about the z axis, which Lerp then
		// normalises.
		newRotation.x = 0.0f;
		newRotation.y = 0.0f;
		transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * enemyAimSpeed);
		}
		else{
		// ajusta rotacao
        vectorToTarget = playerPosition - transform.position;
        angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
		
        Vector3 torreRotation = new Vector3(0, 0, angle);

		transform.rotation = Quaternion.Euler(torreRotation);
		}

    }
	
	/// <summary>
	/// Fires along the weapon's current z angle, so the shot follows wherever the aim has turned
	/// to.
	/// </summary>
	public void AttackAnglePlayer (){
		InstantiateBullet("GBEnemyBoss01BulletWeapon",
			transform.localEulerAngles.z);
	}
	
	public void AttackAngle (float angleToShoot){
		InstantiateBullet("GBEnemyBoss01BulletWeapon",
			angleToShoot);
    }
	/// <summary>
	/// Pooled bullets get position and rotation set again, are marked as enemy fire, and take their
	/// velocity from the same angle.
	/// </summary>
	public void InstantiateBullet (string bulletName, float angleToShoot){

		Transform toSpawn = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn((Resources.Load(bulletName) as GameObject).transform,
		                new Vector2(transform.position.x, transform.position.y), 
		                 Quaternion.Euler(0,0, angleToShoot));
		GameObject bulletGO = toSpawn.gameObject;
		bulletGO.transform.position = new Vector2(transform.position.x, transform.position.y);
		bulletGO.transform.eulerAngles = new Vector3(0, 0, angleToShoot);
		Bullet bullet = bulletGO.GetComponent<Bullet>();
		bullet.isEnemyShot = true;
		bullet.SetVelocity (angleToShoot);
		bullet.killedBy = KilledByManager.KilledBy.MSBossTwo;
		AudioManager.Instance.BulletEnemyBossAlienWeapon ();
	}
}

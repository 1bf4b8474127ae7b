/*
 * Aims one boss machine gun at a position set each frame by the boss and fires pooled enemy
 * bullets along its current z rotation. For the first 0.2 s of its timer it snaps straight to the
 * target angle; after that it turns smoothly.
 */
using UnityEngine;
using PathologicalGames;

public class EnemyBossOneMachineGun : MonoBehaviour {
    Vector3 vectorToTarget;
    float angle;
    public Vector3 playerPosition;
    private Quaternion newRotation;
    private float orientTransform;
    private float orientTarget;
    public float elapsedTimeToFlip = 0f;
    public float enemyAimSpeed = 2f;

    void Update() {
        elapsedTimeToFlip += Time.deltaTime;

        // The timer only grows in this class, so after the first 0.2 s the smooth-turn branch is
        // the one used; the up vector flips when the gun is right of the target, which keeps the
        // rotation on the correct side.
        if (elapsedTimeToFlip >= 0.2f) {
            orientTransform = transform.position.x;
            orientTarget = playerPosition.x;
            if (orientTransform > orientTarget) {
                newRotation = Quaternion.LookRotation(transform.position - playerPosition, Vector3.up * -1);
            }
            else {
                newRotation = Quaternion.LookRotation(transform.position - playerPosition, Vector3.up);
            }
            newRotation.x = 0;
            newRotation.y = 0;
            // Lerp by deltaTime * enemyAimSpeed turns part of the remaining way each frame, so the
            // gun lags behind a moving target.
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * enemyAimSpeed);
        }
        else {
            vectorToTarget = playerPosition - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            Vector3 newAngle = new Vector3(0, 0, angle);
            transform.rotation = Quaternion.Euler(newAngle);
        }
    }

    public void Attack() {
        // The bullet leaves along the gun's current z angle, so a shot fired mid-turn goes where
        // the gun points, not where the player is.
        InstantiateBullet("MSEnemyBoss01BulletMachineGun",transform.localEulerAngles.z);
    }

    public void InstantiateBullet(string bulletName, float angleToShoot) {
        // Position and rotation are set again after Spawn, and the bullet is marked as an enemy
        // shot, given a velocity from the angle and tagged with the boss as the killer.
        Transform bulletTransform = PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load(bulletName)).transform, new Vector2(transform.position.x, transform.position.y), Quaternion.Euler(0, 0, angleToShoot));
        GameObject bulletGO = bulletTransform.gameObject;
        bulletGO.transform.position = new Vector2(transform.position.x, transform.position.y);
        bulletGO.transform.eulerAngles = new Vector3(0, 0, angleToShoot);
        Bullet bulletScript = bulletGO.GetComponent<Bullet>();
        bulletScript.isEnemyShot = true;
        bulletScript.SetVelocity(angleToShoot);
        bulletScript.killedBy = KilledByManager.KilledBy.MSBossOne;
        AudioManager.Instance.BulletMachineGunTwo();
    }
}

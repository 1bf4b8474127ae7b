/*
 * Drives the first boss's weapon on the master client. After a 4 to 5 second delay, it loops
 * forever, picking one of three bullet patterns at random, starting it as a coroutine and waiting
 * a short random time before the next pick. Patterns stop firing once enemyMain.isDead is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class GBEnemyBossOneWeapon : MonoBehaviour
{
    public EnemyMainTD enemyMain;
    public Transform weaponHead;
    float shootCooldown;
    float angleToShoot;
    Vector3 vectorToTarget;
    public Vector3 playerPosition;
    public float shootingRate = 0.4f;

    private int currentState;

    // Use this for initialization
    void Start()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // The loop starts only if the boss still has health when this Start runs.
            if (enemyMain.enemyHealth.currentHP > 0)
            {
                StartCoroutine(ChangeBehaviour());
            }
        }
    }

    IEnumerator ChangeBehaviour()
    {
        yield return new WaitForSeconds(Random.Range(4.0f, 5.0f));

        while (true)
        {
            currentState = Random.Range(0, 3);

            switch (currentState)
            {
                case 0:
                    // 12 to 16 aimed shots 0.5 seconds apart take 6 to 8 seconds, but the next
                    // pick comes after 1.5 to 2, so patterns overlap.
                    StartCoroutine(WeaponAttackPlayer(Random.Range(12, 17)));
                    yield return new WaitForSeconds(Random.Range(1.5f, 2.0f));
                    break;
                case 1:
                    // 4 to 7 bursts of eight bullets 45 degrees apart, 0.5 seconds between bursts.
                    StartCoroutine(WeaponAttackRadial(Random.Range(4, 8)));
                    yield return new WaitForSeconds(Random.Range(1.5f, 2.0f));
                    break;
                case 2:
                    // 20 to 29 single shots 0.1 seconds apart, each 25 degrees past the last; at j
                    // = 15 the angle is 375, the same direction as 15.
                    StartCoroutine(WeaponAttackEspiral(Random.Range(20, 30)));
                    yield return new WaitForSeconds(Random.Range(2.5f, 3.5f));
                    break;
            }

        }
    }

    IEnumerator WeaponAttackPlayer(int maxBulletsPerAttack)
    {
        for (int j = 0; j < maxBulletsPerAttack; j++)
        {
            // Once dead, the remaining iterations skip both the shot and the wait, so the
            // coroutine ends in that frame.
            if (enemyMain.isDead == false)
            {
                AttackAnglePlayer();
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    IEnumerator WeaponAttackRadial(int numberOfAttacks)
    {
        for (int j = 0; j < numberOfAttacks; j++)
        {
            if (enemyMain.isDead == false)
            {
                AttackAngle(0.0f);
                AttackAngle(45.0f);
                AttackAngle(90.0f);
                AttackAngle(135.0f);
                AttackAngle(180.0f);
                AttackAngle(225.0f);
                AttackAngle(270.0f);
                AttackAngle(315.0f);
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    IEnumerator WeaponAttackEspiral(int numberOfAttacks)
    {
        for (int j = 0; j < numberOfAttacks; j++)
        {
            if (enemyMain.isDead == false)
            {
                AttackAngle(j * 25);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    public void AttackAnglePlayer()
    {
        // Aims along this object's own local z rotation, so the shot follows however the weapon is
        // turned.
        InstantiateBullet("GBEnemyBoss01BulletWeapon", transform.localEulerAngles.z);
    }

    public void AttackAngle(float angleToShoot)
    {
        InstantiateBullet("GBEnemyBoss01BulletWeapon", angleToShoot);
    }

    public void InstantiateBullet(string bulletName, float angleToShoot)
    {
        // Spawns a pooled bullet at this object's x and y with z at 0, rotated about z by the shot
        // angle; its kill source is always GBBossOne.
        Transform bulletTransform = PoolManager.Pools["PathLogical"].Spawn((Resources.Load("GBEnemyBoss01BulletWeapon") as GameObject).transform, new Vector2(this.transform.position.x, this.transform.position.y), Quaternion.Euler(0, 0, angleToShoot));
        GameObject bulletGO = bulletTransform.gameObject;
        bulletGO.transform.position = new Vector2(this.transform.position.x, this.transform.position.y);
        bulletGO.transform.eulerAngles = new Vector3(0, 0, angleToShoot);
        Bullet bulletScript = bulletGO.GetComponent<Bullet>();
        bulletScript.isEnemyShot = true;
        bulletScript.SetVelocity(angleToShoot);
        bulletScript.killedBy = KilledByManager.KilledBy.GBBossOne;
        AudioManager.Instance.BulletEnemyBossAlienWeapon();
    }
}

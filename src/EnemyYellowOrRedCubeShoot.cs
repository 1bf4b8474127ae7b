/*
 * Makes a yellow or red cube enemy fire bullet patterns on a randomised timer. On the master
 * client, Update adds frame time to a timer. Once the timer passes a freshly drawn threshold,
 * Update resets it; if the cube is visible and a raycast reaches the nearest player, it turns the
 * cube and picks a pattern from enemyMain.killedBy. A pattern either spawns its whole row at once
 * or runs as a coroutine that spaces shots with short random waits, and every bullet goes through
 * InstantiateBullet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// Fires timed bullet volleys from a yellow or red cube at a visible player; only the master client
/// shoots.
/// </summary>
public class EnemyYellowOrRedCubeShoot : MonoBehaviour
{
    /// <summary>
    /// Fetched on every client, so a client that becomes master later can shoot.
    /// </summary>
    private EnemyMainTD enemyMain = null;
    private EnemyMovement enemyMovement = null;

    /// <summary>
    /// Seconds since the last shooting check; it grows by frame time and returns to zero at each
    /// check.
    /// </summary>
    private float lookForSpottedPLayer;

    /// <summary>
    /// Bounds in seconds for the threshold the timer is compared with: no check fires before the
    /// timer reaches the min, and one always fires once it reaches the max.
    /// </summary>
    public float lookForSpottedPLayerResetMin = 1.0f;
    public float lookForSpottedPLayerResetMax = 3.0f;

    // Use this for initialization
    void Start()
    {
        enemyMain = GetComponent<EnemyMainTD>();
        enemyMovement = GetComponent<EnemyMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        // Clients that are not master skip everything here, so their timer does not advance.
        if (PhotonNetwork.isMasterClient)
        {
            lookForSpottedPLayer += Time.deltaTime;

            // The threshold is drawn again every frame, so the wait is not one fixed value: with 1
            // and 3, a check can fire on any frame once the timer is at least 1, and surely fires
            // at 3.
            if (lookForSpottedPLayer >= Random.Range(lookForSpottedPLayerResetMin, lookForSpottedPLayerResetMax))
            {
                // Resetting before the visibility test means a check that finds no player still
                // waits a whole new interval.
                lookForSpottedPLayer = 0.0f;

                // Checks do not wait for earlier volleys, so a new pattern can start while an
                // older coroutine is still firing; the longest red pattern can run over 2 seconds
                // against a 1 second minimum interval.
                if (enemyMain.IsVisible() && enemyMain.RaycastingNearestPlayer() == true)
                {
                    // Look to player
                    enemyMain.FaceRight();

                    // Shoot    
                    switch (enemyMain.killedBy)
                    {
                        // The int overload excludes its max, so yellow cubes draw 0, 1 or 2; any
                        // killedBy value other than the two cube kinds fires nothing.
                        case KilledByManager.KilledBy.GBYellowCube:
                            switch (Random.Range(0, 3))
                            {
                                case 0:
                                    // Called directly rather than started as a coroutine, since it
                                    // spawns its whole row in this frame.
                                    AttackYellowCubeAngleSimetric(enemyMain.angle);
                                    break;
                                case 1:
                                    // The angle is copied when the coroutine starts, so every
                                    // later shot uses this moment's aim; only the spawn position,
                                    // read from transform.position at each shot, follows the cube.
                                    StartCoroutine(AttackYellowCubeAngleAssimetric(enemyMain.angle));
                                    break;
                                case 2:
                                    StartCoroutine(AttackYellowCubeAngleAssimetricSparssed(enemyMain.angle));
                                    break;
                            }
                            break;
                        case KilledByManager.KilledBy.GBRedCube:
                            switch (Random.Range(0, 2))
                            {
                                case 0:
                                    // Normal
                                    StartCoroutine(AttackRedCubeAngleSimetric(enemyMain.angle));
                                    break;
                                case 1:
                                    StartCoroutine(AttackRedCubeAngleAssimetricFollowedByAngleSimetric(enemyMain.angle));
                                    break;
                            }
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Three identical rows of seven bullets 5 degrees apart with a speed increase of 2 and a 0.1
    /// to 0.3 second pause between rows; with an aim of 90 each row goes to 105, 100, 95, 90, 85,
    /// 80 and 75.
    /// </summary>
    IEnumerator AttackRedCubeAngleSimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + 15, transform.position, 2.0f);
        InstantiateBullet(angleToShoot + 10, transform.position, 2.0f);
        InstantiateBullet(angleToShoot + 5, transform.position, 2.0f);
        InstantiateBullet(angleToShoot, transform.position, 2.0f);
        InstantiateBullet(angleToShoot - 5, transform.position, 2.0f);
        InstantiateBullet(angleToShoot - 10, transform.position, 2.0f);
        InstantiateBullet(angleToShoot - 15, transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15, transform.position, 2.0f);
        InstantiateBullet(angleToShoot + 10, transform.position, 2.0f);
        InstantiateBullet(angleToShoot + 5, transform.position, 2.0f);
        InstantiateBullet(angleToShoot, transform.position, 2.0f);
        InstantiateBullet(angleToShoot - 5, transform.position, 2.0f);
        InstantiateBullet(angleToShoot - 10, transform.position, 2.0f);
        InstantiateBullet(angleToShoot - 15, transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15, transform.position, 2.0f);
        InstantiateBullet(angleToShoot + 10, transform.position, 2.0f);
        InstantiateBullet(angleToShoot + 5, transform.position, 2.0f);
        InstantiateBullet(angleToShoot, transform.position, 2.0f);
        InstantiateBullet(angleToShoot - 5, transform.position, 2.0f);
        InstantiateBullet(angleToShoot - 10, transform.position, 2.0f);
        InstantiateBullet(angleToShoot - 15, transform.position, 2.0f);
    }

    /// <summary>
    /// Widening sweep of rows of three, five and seven bullets, each fired one at a time from the
    /// positive side to the negative side with up to 0.1 seconds between shots and 0.1 to 0.2
    /// between rows, then three fixed seven-bullet fans. The waits add up to between 0.4 and 2.2
    /// seconds.
    /// </summary>
    IEnumerator AttackRedCubeAngleAssimetricFollowedByAngleSimetric(float angleToShoot)
    {
        // Offsets are drawn per shot, so the same 2 to 5 degree band lands at a different angle
        // each time.
        InstantiateBullet(angleToShoot + Random.Range(2.0f, 5.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        // This mirrors the first shot on the other side of the aim line.
        InstantiateBullet(angleToShoot - Random.Range(2.0f, 5.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

        // Second row: +6..10, +2..5, 0, -2..-5, -6..-10 degrees.
        InstantiateBullet(angleToShoot + Random.Range(6.0f, 10.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(2.0f, 5.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(2.0f, 5.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(6.0f, 10.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

        InstantiateBullet(angleToShoot + Random.Range(11.0f, 15.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(6.0f, 10.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(2.0f, 5.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(2.0f, 5.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(6.0f, 10.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(11.0f, 15.0f), transform.position, 2.0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        // These closing fans use the same 5 degree spread as AttackRedCubeAngleSimetric but give
        // SetVelocity 0 instead of 2.
        InstantiateBullet(angleToShoot + 15, transform.position, 0.0f);
        InstantiateBullet(angleToShoot + 10, transform.position, 0.0f);
        InstantiateBullet(angleToShoot + 5, transform.position, 0.0f);
        InstantiateBullet(angleToShoot, transform.position, 0.0f);
        InstantiateBullet(angleToShoot - 5, transform.position, 0.0f);
        InstantiateBullet(angleToShoot - 10, transform.position, 0.0f);
        InstantiateBullet(angleToShoot - 15, transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15, transform.position, 0.0f);
        InstantiateBullet(angleToShoot + 10, transform.position, 0.0f);
        InstantiateBullet(angleToShoot + 5, transform.position, 0.0f);
        InstantiateBullet(angleToShoot, transform.position, 0.0f);
        InstantiateBullet(angleToShoot - 5, transform.position, 0.0f);
        InstantiateBullet(angleToShoot - 10, transform.position, 0.0f);
        InstantiateBullet(angleToShoot - 15, transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15, transform.position, 0.0f);
        InstantiateBullet(angleToShoot + 10, transform.position, 0.0f);
        InstantiateBullet(angleToShoot + 5, transform.position, 0.0f);
        InstantiateBullet(angleToShoot, transform.position, 0.0f);
        InstantiateBullet(angleToShoot - 5, transform.position, 0.0f);
        InstantiateBullet(angleToShoot - 10, transform.position, 0.0f);
        InstantiateBullet(angleToShoot - 15, transform.position, 0.0f);
    }

    /// <summary>
    /// Seven bullets in one frame at +15 to -15 degrees in 5 degree steps with no speed increase.
    /// </summary>
    public void AttackYellowCubeAngleSimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + 15, transform.position, 0);
        InstantiateBullet(angleToShoot + 10, transform.position, 0);
        InstantiateBullet(angleToShoot + 5, transform.position, 0);
        InstantiateBullet(angleToShoot, transform.position, 0);
        InstantiateBullet(angleToShoot - 5, transform.position, 0);
        InstantiateBullet(angleToShoot - 10, transform.position, 0);
        InstantiateBullet(angleToShoot - 15, transform.position, 0);
    }

    /// <summary>
    /// Fires the seven directions of AttackYellowCubeAngleSimetric one at a time, from +15 to -15,
    /// with up to 0.1 seconds between shots; each side offset is pulled up to 1 degree toward the
    /// aim, so +15 becomes 14 to 15.
    /// </summary>
    IEnumerator AttackYellowCubeAngleAssimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + Random.Range(14.0f, 15.0f), transform.position, 0);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(9.0f, 10.0f), transform.position, 0);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(4.0f, 5.0f), transform.position, 0);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 0);


        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        // This lands 4 to 5 degrees on the other side of the aim line.
        InstantiateBullet(angleToShoot - Random.Range(4.0f, 5.0f), transform.position, 0);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(9.0f, 10.0f), transform.position, 0);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(14.0f, 15.0f), transform.position, 0);
    }

    /// <summary>
    /// Same three rows, bands and waits as the opening of
    /// AttackRedCubeAngleAssimetricFollowedByAngleSimetric, but with no speed increase and no
    /// closing fans.
    /// </summary>
    IEnumerator AttackYellowCubeAngleAssimetricSparssed(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + Random.Range(2.0f, 5.0f), transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(2.0f, 5.0f), transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

        InstantiateBullet(angleToShoot + Random.Range(6.0f, 10.0f), transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(2.0f, 5.0f), transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(2.0f, 5.0f), transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(6.0f, 10.0f), transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

        InstantiateBullet(angleToShoot + Random.Range(11.0f, 15.0f), transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(6.0f, 10.0f), transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(2.0f, 5.0f), transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(2.0f, 5.0f), transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(6.0f, 10.0f), transform.position, 0.0f);

        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(11.0f, 15.0f), transform.position, 0.0f);
    }

    /// <summary>
    /// Spawns one pooled enemy bullet; enemyMain must be set, so this only works after Start.
    /// </summary>
    public void InstantiateBullet(float angleToShoot, Vector3 weaponHead, float speedBulletVelocityIncrease)
    {
        // Loads the prefab from Resources on each call and spawns a copy from the PathLogical pool
        // at weaponHead, rotated about z by the shot angle; callers pass the cube's current
        // position.
        Transform bulletTransform = PoolManager.Pools["PathLogical"].Spawn((Resources.Load("GBEnemyAngelBullet") as GameObject).transform, weaponHead, Quaternion.Euler(0, 0, angleToShoot));
        GameObject bulletGO = bulletTransform.gameObject;
        Bullet bulletScript = bulletGO.GetComponent<Bullet>();
        bulletScript.isEnemyShot = true;

        // Only the two cube kinds are copied onto the bullet; for any other value the bullet's
        // field is left as it was.
        switch (enemyMain.killedBy)
        {
            case KilledByManager.KilledBy.GBYellowCube:
                bulletScript.killedBy = KilledByManager.KilledBy.GBYellowCube;
                break;
            case KilledByManager.KilledBy.GBRedCube:
                bulletScript.killedBy = KilledByManager.KilledBy.GBRedCube;
                break;
        }

        bulletGO.transform.position = weaponHead;
        bulletGO.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angleToShoot));
        bulletScript.SetVelocity(angleToShoot, speedBulletVelocityIncrease);
        // One sound per bullet, so a seven-bullet fan plays it seven times in one frame.
        AudioManager.Instance.BulletEnemyGhostHumanWeapon();
    }
}

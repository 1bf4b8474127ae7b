/*
 * Drives the ranged attacks of a ghost-human enemy, running only on the Photon master client.
 * Update waits a randomized interval and checks that the enemy is visible and has a line to the
 * nearest player. It then picks a bullet pattern by the enemy's killedBy variant: three patterns
 * for MSGhostHuman and two for MSGhostHumanSpecial. Every pattern is a sequence of
 * InstantiateBullet calls around the aim angle, with coroutine delays between shots in the
 * staggered ones. InstantiateBullet takes a bullet from the pool, orients it and its sprite, marks
 * it as an enemy shot of the right variant and sets its velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGhostHumanShoot : MonoBehaviour
{
    /// <summary>
    /// Seconds accumulated since the last attack check. It goes back to zero whenever a check runs,
    /// whether or not a shot follows.
    /// </summary>
    private float lookForSpottedPLayer;
    /// <summary>
    /// Bounds, in seconds, of the random threshold the check timer must reach.
    /// </summary>
    public float lookForSpottedPLayerResetMin = 1f;
    public float lookForSpottedPLayerResetMax = 3f;

    private EnemyMainTD enemyMain;
    private EnemyMovement enemyMovement;

    private void Start()
    {
        // Components are cached on every client, so a client that becomes master later can shoot.
        enemyMain = GetComponent<EnemyMainTD>();

        enemyMovement = GetComponent<EnemyMovement>();
    }

    private void Update()
    {
        // Only the master client runs the attack timer and spawns bullets.
        if (PhotonNetwork.isMasterClient)
        {
            lookForSpottedPLayer += Time.deltaTime;
            // The threshold is redrawn every frame from [min, max], so the check fires on the
            // first frame the timer exceeds that frame's draw. With 1 and 3 it fires after at
            // least one second and by three at most. It tends toward the early end because each
            // frame gets a fresh chance.
            if (lookForSpottedPLayer >= Random.Range(lookForSpottedPLayerResetMin, lookForSpottedPLayerResetMax))
            {
                lookForSpottedPLayer = 0f;
                if (enemyMain.IsVisible())
                {
                    if (enemyMain.RaycastingNearestPlayer())
                    {
                        enemyMain.FaceRight();

                        // Each pattern receives enemyMain.angle as it is at this moment. The
                        // staggered patterns keep that one angle for all their shots, so they
                        // don't follow a player who moves during the burst.
                        switch (enemyMain.killedBy)
                        {
                            case KilledByManager.KilledBy.MSGhostHuman:

                                // Random.Range with int arguments excludes the upper bound, so
                                // this picks 0, 1 or 2 with equal chance. The first pattern fires
                                // at once; the other two run as coroutines.
                                switch (Random.Range(0, 3))
                                {
                                    case 0:

                                        AttackYellowCubeAngleSimetric(enemyMain.angle);

                                    break;
                                    case 1:

                                        StartCoroutine(AttackYellowCubeAngleAssimetric(enemyMain.angle));

                                    break;
                                    case 2:

                                        StartCoroutine(AttackYellowCubeAngleAssimetricSparssed(enemyMain.angle));

                                    break;
                                }

                            break;
                            case KilledByManager.KilledBy.MSGhostHumanSpecial:

                                // Picks 0 or 1, choosing between the two patterns of the special
                                // variant.
                                switch (Random.Range(0, 2))
                                {
                                    case 0:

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
    }

    /// <summary>
    /// Fires three identical fans of seven bullets at 5° steps from angle+15 to angle-15, with a
    /// random 0.1–0.3 s pause between fans. For example, aim 90 gives 105, 100, 95, 90, 85, 80, 75.
    /// Each fan uses transform.position at the moment it fires, so later fans leave from wherever
    /// the enemy has moved.
    /// </summary>
    private IEnumerator AttackRedCubeAngleSimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + 15f, transform.position, 2f);
        InstantiateBullet(angleToShoot + 10f, transform.position, 2f);
        InstantiateBullet(angleToShoot + 5f, transform.position, 2f);
        InstantiateBullet(angleToShoot, transform.position, 2f);
        InstantiateBullet(angleToShoot - 5f, transform.position, 2f);
        InstantiateBullet(angleToShoot - 10f, transform.position, 2f);
        InstantiateBullet(angleToShoot - 15f, transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15f, transform.position, 2f);
        InstantiateBullet(angleToShoot + 10f, transform.position, 2f);
        InstantiateBullet(angleToShoot + 5f, transform.position, 2f);
        InstantiateBullet(angleToShoot, transform.position, 2f);
        InstantiateBullet(angleToShoot - 5f, transform.position, 2f);
        InstantiateBullet(angleToShoot - 10f, transform.position, 2f);
        InstantiateBullet(angleToShoot - 15f, transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15f, transform.position, 2f);
        InstantiateBullet(angleToShoot + 10f, transform.position, 2f);
        InstantiateBullet(angleToShoot + 5f, transform.position, 2f);
        InstantiateBullet(angleToShoot, transform.position, 2f);
        InstantiateBullet(angleToShoot - 5f, transform.position, 2f);
        InstantiateBullet(angleToShoot - 10f, transform.position, 2f);
        InstantiateBullet(angleToShoot - 15f, transform.position, 2f);
    }

    /// <summary>
    /// Builds three widening fans one bullet at a time, with three, five and seven bullets. Their
    /// outer offsets are jittered within 2–5°, 6–10° and 11–15°. Shots within a fan are up to 0.1 s
    /// apart, and the fans are 0.1–0.2 s apart. After a 0.1–0.3 s pause it ends with three even
    /// seven-bullet fans laid out like the red symmetric pattern, but passing 0 instead of 2 as the
    /// last argument.
    /// </summary>
    private IEnumerator AttackRedCubeAngleAssimetricFollowedByAngleSimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(2f, 5f), transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));


        InstantiateBullet(angleToShoot + Random.Range(6f, 10f), transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(2f, 5f), transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(6f, 10f), transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));


        InstantiateBullet(angleToShoot + Random.Range(11f, 15f), transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(6f, 10f), transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(2f, 5f), transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(6f, 10f), transform.position, 2f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(11f, 15f), transform.position, 2f);


        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15f, transform.position, 0f);
        InstantiateBullet(angleToShoot + 10f, transform.position, 0f);
        InstantiateBullet(angleToShoot + 5f, transform.position, 0f);
        InstantiateBullet(angleToShoot, transform.position, 0f);
        InstantiateBullet(angleToShoot - 5f, transform.position, 0f);
        InstantiateBullet(angleToShoot - 10f, transform.position, 0f);
        InstantiateBullet(angleToShoot - 15f, transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15f, transform.position, 0f);
        InstantiateBullet(angleToShoot + 10f, transform.position, 0f);
        InstantiateBullet(angleToShoot + 5f, transform.position, 0f);
        InstantiateBullet(angleToShoot, transform.position, 0f);
        InstantiateBullet(angleToShoot - 5f, transform.position, 0f);
        InstantiateBullet(angleToShoot - 10f, transform.position, 0f);
        InstantiateBullet(angleToShoot - 15f, transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15f, transform.position, 0f);
        InstantiateBullet(angleToShoot + 10f, transform.position, 0f);
        InstantiateBullet(angleToShoot + 5f, transform.position, 0f);
        InstantiateBullet(angleToShoot, transform.position, 0f);
        InstantiateBullet(angleToShoot - 5f, transform.position, 0f);
        InstantiateBullet(angleToShoot - 10f, transform.position, 0f);
        InstantiateBullet(angleToShoot - 15f, transform.position, 0f);
    }

    /// <summary>
    /// Fires a single seven-bullet fan at 5° steps from angle+15 to angle-15 within one frame. It
    /// needs no coroutine and is called directly.
    /// </summary>
    public void AttackYellowCubeAngleSimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + 15f, transform.position, 0f);
        InstantiateBullet(angleToShoot + 10f, transform.position, 0f);
        InstantiateBullet(angleToShoot + 5f, transform.position, 0f);
        InstantiateBullet(angleToShoot, transform.position, 0f);
        InstantiateBullet(angleToShoot - 5f, transform.position, 0f);
        InstantiateBullet(angleToShoot - 10f, transform.position, 0f);
        InstantiateBullet(angleToShoot - 15f, transform.position, 0f);
    }

    /// <summary>
    /// Sweeps seven bullets from about angle+15 to angle-15, one at a time and up to 0.1 s apart.
    /// Each outer offset is jittered by up to one degree; for example, the first bullet lands
    /// between +14 and +15.
    /// </summary>
    private IEnumerator AttackYellowCubeAngleAssimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + Random.Range(14f, 15f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(9f, 10f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(4f, 5f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(4f, 5f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(9f, 10f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(14f, 15f), transform.position, 0f);
    }

    /// <summary>
    /// Fires the same three widening fans of three, five and seven jittered bullets as the first
    /// part of the red staggered pattern. It passes 0 as the last argument and stops after the
    /// seven-bullet fan.
    /// </summary>
    private IEnumerator AttackYellowCubeAngleAssimetricSparssed(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(2f, 5f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));


        InstantiateBullet(angleToShoot + Random.Range(6f, 10f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(2f, 5f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(6f, 10f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));


        InstantiateBullet(angleToShoot + Random.Range(11f, 15f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(6f, 10f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot, transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(2f, 5f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(6f, 10f), transform.position, 0f);

        yield return new WaitForSeconds(Random.Range(0f, 0.1f));

        InstantiateBullet(angleToShoot - Random.Range(11f, 15f), transform.position, 0f);
    }

    public void InstantiateBullet(float angleToShoot, Vector3 weaponHead, float speedBulletVelocityIncrease)
    {
        // Angles strictly between 90 and 270 degrees point leftward, so the sprite is flipped 180°
        // about Y to keep it upright. For example, 180 gives 180, while 90, 270 and 45 give 0.
        int facingRotation = 0;
        if (angleToShoot > 90f && angleToShoot < 270f)
        {
            facingRotation = 180;
        }

        // Spawns from the pool named PathLogical, using the prefab loaded by resource name on each
        // call. Position and rotation are then also set on the returned instance.
        Transform bulletTransform = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("MSEnemyGhostHumanBullet")).transform, weaponHead, Quaternion.Euler(0f, 0f, angleToShoot));

        GameObject bulletGO = bulletTransform.gameObject;
        bulletGO.transform.position = weaponHead;
        bulletGO.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angleToShoot));

        // Only the first child SpriteRenderer found is flipped, which leaves the root's aim
        // rotation untouched. The Vector2 becomes the euler angles (0, facingRotation, 0).
        bulletGO.GetComponentInChildren<SpriteRenderer>().gameObject.transform.eulerAngles = new Vector2(0f, facingRotation);

        Bullet bulletScript = bulletGO.GetComponent<Bullet>();
        // Pooled bullets can be reused, so the enemy flag and the killer variant are written on
        // every spawn. For any killedBy other than the two listed variants, the bullet keeps the
        // killedBy it already had.
        bulletScript.isEnemyShot = true;
        switch (enemyMain.killedBy)
        {
            case KilledByManager.KilledBy.MSGhostHuman:

                bulletScript.killedBy = KilledByManager.KilledBy.MSGhostHuman;

            break;
            case KilledByManager.KilledBy.MSGhostHumanSpecial:

                bulletScript.killedBy = KilledByManager.KilledBy.MSGhostHumanSpecial;

            break;
        }
        // SetVelocity receives the same angle as the root rotation.
        bulletScript.SetVelocity(angleToShoot);

        // The weapon sound plays once per bullet, so a seven-bullet fan triggers it seven times.
        AudioManager.Instance.BulletEnemyGhostHumanWeapon();
    }
}

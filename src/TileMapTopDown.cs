/*
 * A ground tile in a top-down grid map that reacts to triggers. When canBeDestroyed is set, a boss
 * tagged EnemyLiveBoss, a qualifying bullet or an Explosion-tagged collider can break it. The tile
 * is not removed here; it is handed, with its grid index and exploded sprites, to whichever map
 * generator singleton exists. Bullets first get an impact effect chosen by weapon type, and a
 * separate check then decides whether that weapon breaks the tile, so effects and destruction are
 * set independently.
 */
using UnityEngine;
using PathologicalGames;

public class TileMapTopDown : MonoBehaviour
{
    /// <summary>
    /// Grid index passed to the generator's ExplodeTile to name this tile's cell.
    /// </summary>
    public int indexX;
    public int indexY;
    public bool canBeDestroyed;
    /// <summary>
    /// Sprites the generator is given for the cell after this tile explodes.
    /// </summary>
    public Sprite spriteGroundExploded;
    public Sprite spriteGroundExplodedBorder;


    void OnTriggerEnter2D(Collider2D coll)
    {
        // A boss touching a destroyable tile breaks it immediately.
        if (coll.gameObject.CompareTag("EnemyLiveBoss"))
        {
            if (canBeDestroyed)
            {
                DestroyMapBorder();

                AudioManager.Instance.XTSlidingStones();
            }
        }

        // An object has a single tag, so each contact takes at most one of the boss, bullet and
        // explosion paths.
        if (coll.gameObject.CompareTag("Bullet"))
        {

            // A Bullet-tagged object needs a Bullet component; the switches below read its
            // weaponType and isEnemyShot.
            Bullet bullet = coll.gameObject.GetComponent<Bullet>();

           

            // Every bullet plays the ricochet sound, whatever its weapon type.
            AudioManager.Instance.BulletRicochet();

            //FX
            switch (bullet.weaponType)
            {
                // Effects only: most types destroy the bullet and spawn the shared impact effect
                // from the pool. The bazooka also does this here, and it breaks tiles only in the
                // later check.
                case PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver:
                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;

                case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGun:
                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;

                case PlayerWeaponMain.WeaponType.GBPickupWeaponBazooka:
                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;

                // The bouncing ball keeps flying, with no impact effect.
                case PlayerWeaponMain.WeaponType.MSPickupWeaponBouncingBall:
                    break;

                case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGunTwo:
                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;

                // Rockets spawn an explosion, a point light only when the ExplosionLight setting
                // is 1, particles and a camera shake. The bullet is destroyed last, after its
                // position has been used for every spawn.
                case PlayerWeaponMain.WeaponType.MSRocketLauncher:
                    AudioManager.Instance.Explosion();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("MSExplosion")).transform, bullet.transform.position, Quaternion.identity);
                    if (SettingsManager.Instance.ExplosionLight == 1)
                    {
                        PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionPointLight")).transform, bullet.transform.position, Quaternion.identity);
                    }
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionParticleSystem")).transform, bullet.transform.position, Quaternion.identity);
                    CameraFollowMain.Instance.ShakeCameraExplosion();
                    bullet.Destroy();
                    break;

                // Shotgun and grenade launcher bullets are left as they are here.
                case PlayerWeaponMain.WeaponType.MSPickupWeaponShotGun:
                   
                    break;

                case PlayerWeaponMain.WeaponType.MSPickupWeaponAssaultRiffle:
                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;

                case PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher:

                    break;

                case PlayerWeaponMain.WeaponType.GBEnemyBoss01BulletWeapon:

                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;

                case PlayerWeaponMain.WeaponType.GBPickupWeaponRevolverTwo:
                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;

                case PlayerWeaponMain.WeaponType.GBPickupWeaponArrowBow:
                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;

                case PlayerWeaponMain.WeaponType.GBPickupWeaponDevilFork:
                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;

                case PlayerWeaponMain.WeaponType.HSPickupWeaponRifle:
                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;

                // This rifle spawns the impact but keeps its bullet alive.
                case PlayerWeaponMain.WeaponType.HSPickupWeaponRiffleReflect:
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;

                case PlayerWeaponMain.WeaponType.USPickupWeaponMagicWandRose:
                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;
            }

            // Weapon types without a case above, such as MSGranadeLauncherExplosion, get no effect
            // and keep their bullet. Player shots break a destroyable tile with the bazooka,
            // bouncing ball, rocket launcher or grenade explosion types.
            if ((!bullet.isEnemyShot) && canBeDestroyed){
                //FX
                switch (bullet.weaponType)
                {
                    case PlayerWeaponMain.WeaponType.GBPickupWeaponBazooka:
                        DestroyMapBorder();
                        AudioManager.Instance.BulletBazookaExplosion();
                        break;

                    case PlayerWeaponMain.WeaponType.MSPickupWeaponBouncingBall:
                        DestroyMapBorder();
                        AudioManager.Instance.Explosion();
                        break;

                    case PlayerWeaponMain.WeaponType.MSRocketLauncher:
                        DestroyMapBorder();
                        AudioManager.Instance.Explosion();
                        break;

                        case PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher:
                        if (bullet.weaponType == PlayerWeaponMain.WeaponType.MSGranadeLauncherExplosion)
                        {
                            DestroyMapBorder();
                            AudioManager.Instance.Explosion();
                        }
                        break;


                    case PlayerWeaponMain.WeaponType.MSGranadeLauncherExplosion:
                        DestroyMapBorder();
                        AudioManager.Instance.Explosion();
                        break;

                }
            }

            // Enemy shots break a destroyable tile with the rocket launcher or
            // GBEnemyBoss01BulletWeapon; the rocket uses the bazooka explosion sound here.
            if ((bullet.isEnemyShot) && canBeDestroyed)
            {
                //FX
                switch (bullet.weaponType)
                {
                    case PlayerWeaponMain.WeaponType.MSRocketLauncher:
                        DestroyMapBorder();
                        AudioManager.Instance.BulletBazookaExplosion();
                        break;

                    case PlayerWeaponMain.WeaponType.GBEnemyBoss01BulletWeapon:
                        DestroyMapBorder();
                        AudioManager.Instance.Explosion();
                        break;
                }
            }
        }

        if (coll.gameObject.CompareTag("Explosion"))
        {
            if (canBeDestroyed)
            {
                // Invoke calls by method name, so renaming DestroyMapBorder breaks this without
                // any error. The random 0.01 to 0.3 second delay staggers the removal of the tiles
                // one explosion reaches.
                Invoke("DestroyMapBorder", UnityEngine.Random.Range(0.01f, 0.3f));
            }
        }
    }

    /// <summary>
    /// Rotates the bullet to face its velocity; for example (-1, 0) gives atan2(0, -1) = 180
    /// degrees.
    /// </summary>
    public void ReflectBullet(Bullet bullet, Collider2D coll)
    {
        Vector3 vel = bullet.GetComponent<Rigidbody2D>().velocity;
        float angle = (Mathf.Atan2(vel.y,vel.x) * Mathf.Rad2Deg);
        bullet.GetComponent<Rigidbody2D>().MoveRotation(angle);
    }

    /// <summary>
    /// Asks the first generator singleton found, in the order cave, random, dungeon, to explode
    /// this cell; if none is present, nothing happens and the tile stays as it is.
    /// </summary>
    public void DestroyMapBorder()
    {
        if (MapGeneratorCave.Instance != null)
        {
            MapGeneratorCave.Instance.ExplodeTile(indexX, indexY, spriteGroundExploded, spriteGroundExplodedBorder);
        }
        else if (MapGeneratorRandom.Instance != null){
            MapGeneratorRandom.Instance.ExplodeTile(indexX, indexY, spriteGroundExploded, spriteGroundExplodedBorder);
        }
        else if (MapGeneratorDungeon.Instance != null)
        {
            MapGeneratorDungeon.Instance.ExplodeTile(indexX, indexY, spriteGroundExploded, spriteGroundExplodedBorder);
        }
    }
}

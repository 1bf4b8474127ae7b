/*
 * Base for damageable enemies that turns 2D trigger contacts into damage both ways and leaves the
 * actual response to the abstract Hit. Bullets not fired by enemies, explosions and the level
 * border send damage through HitEnemy, which may double it under the doubleDamage pickup. Touching
 * a player calls that player's DealDamage with damage, killedBy and angle. OnTriggerEnter2D
 * handles the first touch and OnTriggerStay2D repeats on every physics step of overlap.
 * SetDifficult rescales health and damage from the difficulty setting.
 */
using UnityEngine;

public abstract class Enemy : Photon.MonoBehaviour
{
    public KilledByManager.KilledBy killedBy;
    public int damage = 1;
    /// <summary>
    /// The setter turns any value of zero or below into 1; writing the public damage field directly
    /// skips that rule.
    /// </summary>
    public int Damage
    {
        get { return damage; }
        set
        {
            // damage no puede ser 0 ni negativo
            if (value <= 0)
            {
                damage = 1;
            }
            else
            {
                damage = value;
            }
        }
    }

    public bool isDead;
    public bool spottedPlayer;
    public Vector3 vectorToTarget;
    public float angle;
    public GameObject spotlightGO;

    void Start() {
        if (spotlightGO != null )
            spotlightGO.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Dead enemies ignore bullets and player contact, but the explosion check below still
        // applies.
        if (coll.gameObject.CompareTag("Bullet") && !isDead)
        {
            Bullet currentBullet = coll.gameObject.GetComponent<Bullet>();
            // Shots flagged isEnemyShot pass through. Every Bullet-tagged object needs a Bullet
            // component for this read.
            if (!currentBullet.isEnemyShot)
            {
                // Most types destroy the bullet, then deal its damage. Bouncing ball, arrow, axe,
                // mace and sword deal damage but leave the bullet in play; the three melee types
                // also play the hit sound and a revolver-strength shake. Types without a case do
                // nothing.
                switch (currentBullet.weaponType)
                {
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGun:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.GBPickupWeaponBazooka:
                        currentBullet.Destroy();
                        AudioManager.Instance.BulletBazookaExplosion();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponBouncingBall:
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGunTwo:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponShotGun:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponAssaultRiffle:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    // The grenade-launcher shell only explodes here and deals no direct hit.
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher:
                        BulletGranadeLauncher currentBulletGL = coll.gameObject.GetComponent<BulletGranadeLauncher>();
                        currentBulletGL.Explode();
                        break;
                    case PlayerWeaponMain.WeaponType.MSGranadeLauncherExplosion:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.GBPickupWeaponRevolverTwo:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.GBPickupWeaponArrowBow:
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.GBPickupWeaponAxe:
                        HitEnemy(currentBullet.damage);
                        AudioManager.Instance.AxeHitted();
                        CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
                        break;
                    case PlayerWeaponMain.WeaponType.GBPickupWeaponDevilFork:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponMaceOne:
                        HitEnemy(currentBullet.damage);
                        AudioManager.Instance.AxeHitted();
                        CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
                        break;
                    case PlayerWeaponMain.WeaponType.HSPickupWeaponRifle:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.HSPickupWeaponRiffleReflect:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.HSPickupWeaponRevolverReflect:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.USPickupWeaponSwordOne:
                        HitEnemy(currentBullet.damage);
                        AudioManager.Instance.AxeHitted();
                        CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
                        break;
                }
            }
        }

        if (coll.gameObject.CompareTag("Player") && !isDead)
        {
            // With this pickup active, touching a player also costs the enemy 3 damage, which
            // still goes through the double-damage roll.
            if (PickupItemManager.Instance.moreOneDamageToEnemiesOnCollision)
            {
                HitEnemy(3);
            }

            PlayerController pc = coll.GetComponent<PlayerController>();

            if (pc != null)
            {
                pc.DealDamage(damage, killedBy, angle);
            }
        }

        // This check does not test isDead, so an explosion reaching a dead enemy still calls
        // HitEnemy.
        if (coll.gameObject.CompareTag("Explosion"))
        {
            HitEnemy(6);
        }

		if (coll.gameObject.CompareTag("LimitBorder") && !isDead) {
			HitEnemy(10000);
		}
    }

    /// <summary>
    /// Runs every physics step while the overlap lasts. Bouncing ball and arrow are not destroyed
    /// here, so they deal damage on each step; axe and mace are destroyed on this pass, unlike in
    /// Enter. Types without a case here, such as the sword and rifles, hit only on Enter.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("Bullet") && !isDead)
        {
            Bullet currentBullet = coll.gameObject.GetComponent<Bullet>();
            if (!currentBullet.isEnemyShot)
            {
                switch (currentBullet.weaponType)
                {
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGun:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.GBPickupWeaponBazooka:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponBouncingBall:
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGunTwo:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponShotGun:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponAssaultRiffle:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher:
                        BulletGranadeLauncher currentBulletGL = coll.gameObject.GetComponent<BulletGranadeLauncher>();
                        currentBulletGL.Explode();
                        break;
                    case PlayerWeaponMain.WeaponType.MSGranadeLauncherExplosion:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.GBPickupWeaponRevolverTwo:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.GBPickupWeaponArrowBow:
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.GBPickupWeaponAxe:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.GBPickupWeaponDevilFork:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                    case PlayerWeaponMain.WeaponType.MSPickupWeaponMaceOne:
                        currentBullet.Destroy();
                        HitEnemy(currentBullet.damage);
                        break;
                }

            }
        }

        // Contact damage to the player repeats every step of overlap, with no pickup self-damage
        // here.
        if (coll.gameObject.CompareTag("Player") && !isDead)
        {
            PlayerController pc = coll.GetComponent<PlayerController>();

            if (pc != null)
            {
                pc.DealDamage(damage, killedBy, angle);
            }
        }
    }

    /// <summary>
    /// The int overload of Random.Range excludes 100, so the values 0–29 are 30 of 100 outcomes: a
    /// 30% chance to double, turning 5 into 10.
    /// </summary>
    public void HitEnemy(int damage)
    {
        int damageToHit = damage;

        if (PickupItemManager.Instance.doubleDamage)
        {
            if (Random.Range(0, 100) < 30)
            {
                damageToHit = damageToHit * 2;
                Hit(damageToHit);
            }
            else
                Hit(damageToHit);

        }
        else
        {
            Hit(damageToHit);
        }
    }

    /// <summary>
    /// Needs an EnemyHealth component. Level 0 halves and level 2 adds half, both with integer
    /// division; any other level changes nothing. maxHP 7 becomes 3 on easy and 10 on hard, and
    /// Damage 1 halves to 0, which the setter lifts back to 1. Each call compounds on the current
    /// values.
    /// </summary>
    public void SetDifficult()
    {
        EnemyHealth enemyHealth = GetComponent<EnemyHealth>();

        switch (SettingsManager.Instance.DifficultyLevels)
        {

            case 0: // Easy
                enemyHealth.maxHP = (enemyHealth.maxHP / 2);
                enemyHealth.SetHealth((enemyHealth.currentHP / 2));

                Damage = (Damage / 2);
                break;

            //----In case 1 (Medio) is default so there isn't change

            case 2: // Hard
                enemyHealth.maxHP = (enemyHealth.maxHP + (enemyHealth.maxHP / 2));
                enemyHealth.SetHealth((enemyHealth.currentHP + (enemyHealth.currentHP / 2)));

                Damage = (Damage + (Damage / 2));
                break;
        }

    }


    /// <summary>
    /// Subclasses apply the final damage here; HitEnemy is where the doubling roll happens.
    /// </summary>
    public abstract void Hit(int damage);

}

/*
 * Makes a breakable or hittable 2D obstacle that reacts to bullets and explosions.
 * OnTriggerEnter2D sorts incoming hits, and Hit plays a sound and passes damage to an EnemyHealth
 * on this object or a parent. Dead spawns pooled explosion effects, shakes the camera, leaves a
 * hole and removes the object through Destroy. Destroy is the single removal path for both offline
 * and networked play. Separately, on the master client the obstacle removes itself six seconds
 * after the enemy manager reports no live enemies.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

    // == Enums
    public enum ObstacleType {Undefined, MSObstacleMetalSound, MSObstacleRicochetSound}

    // ** Obstacle Type
    public ObstacleType obstacleType;

    // == Sprites
    SpriteRenderer spriteRenderer;

    // == Spotlight GO
    public GameObject spotlightGO;
   
    // == Bools 
    bool isDead;
    bool hited;
    public bool canBeDestroyed;
    bool invokedDestroy;
    
    // == Floats
    int enemiesLive = 1; 
    float hitTime = 0.1f;
    float hitTimeReset = 0.1f;

    void Start() {     
        spriteRenderer = GetComponent<SpriteRenderer> ();
        if (spotlightGO != null) {
            spotlightGO.SetActive(false);
        }
    }

    /// <summary>
    /// Offline the object is removed locally; online PhotonNetwork.Destroy is used so the removal
    /// reaches every client.
    /// </summary>
    void Destroy () {
        if (PhotonNetwork.offlineMode) {
            Destroy (gameObject);
        } else {
            PhotonNetwork.Destroy(gameObject); 
        }      
    }

    void Update () {
        if (!PhotonNetwork.isMasterClient) {
            return;
        }
        // invokedDestroy makes the six-second timer start once; without it a new Invoke would be
        // queued every frame while the count stays at zero.
        if (EnemyManagerr.Instance.enemiesLive == 0 && !invokedDestroy) {
            invokedDestroy = true; 
            Invoke ("Destroy", 6f);
        }
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.CompareTag("Bullet")) {
            Bullet bulletObject = coll.gameObject.GetComponent<Bullet>();
            // Enemy bullets, and any bullet hitting an obstacle with canBeDestroyed off, deal no
            // damage, but they still go through the bullet handling and flash below.
            if (!bulletObject.isEnemyShot && canBeDestroyed) {
                Hit(bulletObject.damage);
            }
            // Most bullet types are removed on impact. Bouncing ball, arrow bow and sword shots
            // are left alone and keep going. The grenade launcher shot is removed through its own
            // BulletGranadeLauncher component, and the bazooka also plays its explosion sound.
            switch (bulletObject.weaponType) {
                case PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver:
                    bulletObject.Destroy();
                    break;
                case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGun:
                    bulletObject.Destroy();
                    break;
                case PlayerWeaponMain.WeaponType.GBPickupWeaponBazooka:
                    bulletObject.Destroy();
                    AudioManager.Instance.BulletBazookaExplosion();
                    break;
                case PlayerWeaponMain.WeaponType.MSPickupWeaponBouncingBall:
                    break;
                case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGunTwo:
                    bulletObject.Destroy();
                    break;
                case PlayerWeaponMain.WeaponType.MSPickupWeaponShotGun:
                    bulletObject.Destroy();
                    break;
                case PlayerWeaponMain.WeaponType.MSPickupWeaponAssaultRiffle:
                    bulletObject.Destroy();
                    break;
                case PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher:
                    BulletGranadeLauncher bulletGranadeLauncherObject = coll.gameObject.GetComponent<BulletGranadeLauncher>();               
                    bulletGranadeLauncherObject.Destroy();
                    break;
                case PlayerWeaponMain.WeaponType.MSGranadeLauncherExplosion:
                    bulletObject.Destroy();
                    break;
                case PlayerWeaponMain.WeaponType.GBPickupWeaponArrowBow:
                    break;
                case PlayerWeaponMain.WeaponType.HSPickupWeaponRifle:
                    bulletObject.Destroy();
                    break;
                case PlayerWeaponMain.WeaponType.HSPickupWeaponRiffleReflect:
                    bulletObject.Destroy();
                    break;
                case PlayerWeaponMain.WeaponType.HSPickupWeaponRevolverReflect:
                    bulletObject.Destroy();
                    break;
                case PlayerWeaponMain.WeaponType.USPickupWeaponSwordOne:
                    break;
                 case PlayerWeaponMain.WeaponType.USPickupWeaponMagicWandOne:
                    bulletObject.Destroy();
                    break;
                case PlayerWeaponMain.WeaponType.USPickupWeaponMagicWandRose:
                    bulletObject.Destroy();
                    break;
            }
            // ** Flashing Object
            FlashingObject.Instance.MakeObjectFlashSprite(spriteRenderer);
        }
        // ** Check if explosion is inside our obstacle
        if (coll.gameObject.CompareTag("Explosion")) {
            // 1000 damage is far more than most health values, so an explosion overlapping the
            // obstacle normally finishes it.
            Hit(1000);
        }
    }


    public void Hit(int damage) {
        // ** Flashing Object
        FlashingObject.Instance.MakeObjectFlashSprite(spriteRenderer);
        // ObstacleType Undefined plays no hit sound.
        switch (obstacleType){
            case ObstacleType.MSObstacleMetalSound:
                AudioManager.Instance.Metal();
                break;
            case ObstacleType.MSObstacleRicochetSound:
                AudioManager.Instance.BulletRicochet();
                break;
        }

        // GetComponentInParent also checks this object. With no EnemyHealth found, no damage is
        // applied and Dead is never reached from Hit.
        EnemyHealth enemyHealthScript = GetComponentInParent<EnemyHealth>();
        if (enemyHealthScript != null) {
            enemyHealthScript.Damage(damage);
        }
        hited = true;
        hitTime = hitTimeReset;
        // Any HP at or below zero triggers Dead, so overkill damage still counts; once only.
        if (enemyHealthScript != null && enemyHealthScript.currentHP <= 0 && !isDead) {
            Dead();
        }
    }

    public void Dead() {
	    isDead = true;
        AudioManager.Instance.Explosion();
        // Both effect prefabs are loaded from Resources by name on every death and spawned from
        // the "PathLogical" pool. The light is spawned only when the ExplosionLight setting equals
        // 1.
        PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionParticleSystem"))
        .transform, transform.position, Quaternion.identity);
        // ** Check if Explosion Light is On    
        if (SettingsManager.Instance.ExplosionLight == 1) {   
            PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionPointLight"))
            .transform, transform.position, Quaternion.identity);
        }       
        CameraFollowMain.Instance.ShakeCameraExplosion();
        InstantiateExplosionHole();
        Destroy(); 
    }  

    public void InstantiateExplosionHole () {
        Instantiate(Resources.Load("MSExplosionHole"), transform.position, Quaternion.identity);
    }
}

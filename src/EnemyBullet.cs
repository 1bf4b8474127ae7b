/*
 * An enemy projectile that player shots can hit. It loses health or is destroyed on a hit,
 * optionally with an explosion, and its damage is scaled once at Start by the difficulty setting.
 */
using UnityEngine;
using PathologicalGames;

public class EnemyBullet : Bullet{
    private SpriteRenderer spriteRenderer;
    private bool isDead;
    private bool hited;
    private float hitTime = 0.1f;
    private float hitTimeReset = 0.1f;
	public bool canBeDestroyed = false;
	public bool withExplosion = false;
    public bool withFlashSprite = false;

	// Use this for initialization
    void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        SetDifficult();
    }

    /// <summary>
    /// Only objects tagged "Bullet" whose Bullet is a player shot count. Destroyable projectiles
    /// take that bullet's damage and consume revolver, machine gun, bazooka and bouncing ball
    /// shots. Other projectiles can only be cut by axe or mace, which deal 1000 damage.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag.Equals("Bullet")) {
            Bullet bullet = coll.gameObject.GetComponent<Bullet>();
			if (!bullet.isEnemyShot){
				if(canBeDestroyed){
					Hit(bullet.damage);
					switch (bullet.weaponType) {
						case PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver:
							bullet.Destroy();
						break;
						case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGun:
							bullet.Destroy();
						break;
						case PlayerWeaponMain.WeaponType.GBPickupWeaponBazooka:
							bullet.Destroy();
						break;
						case PlayerWeaponMain.WeaponType.MSPickupWeaponBouncingBall:
							bullet.Destroy();
						break;
						default:
						break;
					}
				}
				else{
					switch (bullet.weaponType) {
						case PlayerWeaponMain.WeaponType.GBPickupWeaponAxe:
							AudioManager.Instance.AxeHitted();
							Hit(1000);
						break;
						case PlayerWeaponMain.WeaponType.MSPickupWeaponMaceOne:
							AudioManager.Instance.AxeHitted();
							Hit(1000);
						break;
						default:
						break;
					}
				}
            }
        }
    }

    /// <summary>
    /// Damages the EnemyHealth on a parent if there is one. A projectile with no such health, or
    /// whose HP reaches zero, dies right away.
    /// </summary>
    public void Hit(int damage) {
        if (withFlashSprite) {
            FlashingObject.Instance.MakeObjectFlashSprite(spriteRenderer);
        }
        EnemyHealth enemyHealth = GetComponentInParent<EnemyHealth>();
        if (enemyHealth != null) {
            enemyHealth.Damage(damage);
        }
        hited = true;
        hitTime = hitTimeReset;
        // Health comes from a parent EnemyHealth; a bullet without one goes down at the first hit.
        if (enemyHealth == null || enemyHealth.currentHP <= 0) {
            Dead();
        }
    }

    /// <summary>
    /// The explosion, light, particles and camera shake appear only when withExplosion is set;
    /// Destroy comes from the Bullet base class.
    /// </summary>
    public void Dead() {
        isDead = true;
		if (withExplosion) {
			AudioManager.Instance.Explosion();

            PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("MSExplosion")).transform, transform.position, Quaternion.identity);
            if (SettingsManager.Instance.ExplosionLight == 1) {
                PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionPointLight")).transform, transform.position, Quaternion.identity);
            }
            PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionParticleSystem")).transform, transform.position, Quaternion.identity);
			CameraFollowMain.Instance.ShakeCameraExplosion();
		}
        Destroy();
    }

    /// <summary>
    /// Level 0 halves Damage and level 2 adds half again, so 10 becomes 5 or 15; any other level
    /// leaves it unchanged.
    /// </summary>
    public void SetDifficult() {
        switch (SettingsManager.Instance.DifficultyLevels) {
            case 0:
                this.Damage = this.Damage / 2;
				break;
            case 2:
                this.Damage = this.Damage + this.Damage / 2;
				break;
        }
    }
}

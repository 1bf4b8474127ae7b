/*
 * A destructible platform tile in a Photon scene. Bullets that hit it play a ricochet. Machine-gun
 * bullets are removed with an impact effect and, on a destroyable tile, damage the EnemyHealth
 * found on the tile or a parent. When that health reaches zero the tile explodes: debris spawns,
 * and the collider and sprites are switched off, leaving the object in place.
 */
using UnityEngine;

//fx
using PathologicalGames;

public class TileMapPlatform : Photon.MonoBehaviour
{
    public int indexX;
    public int indexY;
    public bool canBeDestroyed;

    public SpriteRenderer spriteRendererTile;
    public SpriteRenderer spriteRendererTileBorder;
    public Sprite[] spriteTile;
    public Sprite[] spriteTileBorder;

    bool isDead = false;
    bool hited = false;
    float hitTime = 0.1f;
    float hitTimeReset = 0.1f;

    public GameObject tileMapBackground;

    //particle system color
    public byte particleSystemColorR = 34;
    public byte particleSystemColorG = 34;
    public byte particleSystemColorB = 25;
    public byte particleSystemColorA = 255;

    void Start()
    {
        // Only the tile sprite is randomized; the border keeps the sprite it was given.
        spriteRendererTile.sprite = spriteTile[UnityEngine.Random.Range(0, spriteTile.Length)];
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag.Equals("Bullet"))
        {
            Bullet bullet = coll.gameObject.GetComponent<Bullet>();

            AudioManager.Instance.BulletRicochet();

            //FX
            switch (bullet.weaponTypePlatform)
            {
                // Other bullet types pass through here with only the ricochet sound.
                case PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun:
                    bullet.Destroy();
                    PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("XTShootImpact")).transform, bullet.transform.position, Quaternion.identity);
                    break;
            }

            // Player and enemy shots are handled alike, and only the machine-gun type does damage.
            if ((!bullet.isEnemyShot) && canBeDestroyed)
            {
                switch (bullet.weaponTypePlatform)
                {
                    case PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun:
                        Hit(bullet.damage);
                        break; 
                }
            }

            if ((bullet.isEnemyShot) && canBeDestroyed)
            {
                switch (bullet.weaponTypePlatform)
                {
                    case PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun:
                        Hit(bullet.damage);
                        break;
                }
            }
        }
    }

    public void Hit(int damage)
    {
        // GetComponentInParent also checks this object; with no EnemyHealth, the hit only sets the
        // hit flag and timer.
        EnemyHealth enemyHealth = GetComponentInParent<EnemyHealth>();
        if (enemyHealth != null)
        {
            enemyHealth.Damage(damage);
        }

        hited = true;
        hitTime = hitTimeReset;

        //explode if no heal
        if (enemyHealth != null && enemyHealth.currentHP <= 0)
        {
            // The tile explodes only after the damage has brought currentHP to zero or below.
            Explode(true);
        }
    }

    /// <summary>
    /// Turns the bullet to face along its velocity: (0, 1) gives atan2(1, 0) = 90 degrees.
    /// </summary>
    public void ReflectBullet(Bullet bullet, Collider2D coll)
    {
        Vector3 vel = bullet.GetComponent<Rigidbody2D>().velocity;
        float angle = (Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg);
        bullet.GetComponent<Rigidbody2D>().MoveRotation(angle);
    }

    //destory platfrom
    public void Explode(bool explodeAbove)
    {
        //FX
        Transform debrisParticles = PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("XTParticleTile01Ground01")).transform, transform.position, Quaternion.identity);
        // Debris comes from a shared pool and is tinted with the four byte colour fields.
        debrisParticles.gameObject.GetComponent<ParticleSystem>().startColor = new Color32(particleSystemColorR, particleSystemColorG, particleSystemColorB, particleSystemColorA);

        // The tile is hidden and made non-colliding rather than destroyed.
        GetComponent<BoxCollider2D>().enabled = false;
        spriteRendererTile.enabled = false;
        spriteRendererTileBorder.enabled = false;

        AudioManager.Instance.XTSlidingStones();
    }

    void Destroy()
    {
        // Offline play destroys the object locally; online, PhotonNetwork.Destroy removes it
        // across the network.
        if (PhotonNetwork.offlineMode)
        {
            Destroy(gameObject);
        }
        else
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }
}

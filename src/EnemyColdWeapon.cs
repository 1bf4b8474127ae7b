/*
 * Drives an enemy's melee swing. On the master client, a timer calls Attack when the owning enemy
 * is visible, alive and within 3 units of its target. Attack sends the hitbox spawn to every
 * client by RPC, or calls it directly when offline. Each spawn flips handWeaponUp, which Update
 * reads every frame to switch the weapon sprite between two poses.
 */
using UnityEngine;

/// <summary>
/// Class pra ataque de armas brancas/ corpo a corpo dos inimigos
/// /</summary>
public class EnemyColdWeapon : Photon.MonoBehaviour
{
	public EnemyMainTD enemyMain;
	//Ponto para instanciar a bala
	public Transform weaponHead;
	public SpriteRenderer weaponSprite;
	public GameObject weaponSpriteGO;
	//Cadencia do tiro
	public float shootingRate = 0.4f;
	private float shootCooldown;
	public float enemyAimSpeed = 2.0f;
	private float angleToShoot;
	public SpriteRenderer enemySprite;
	private bool handWeaponUp;
	private Vector3 vectorToTarget;
	public Vector3 playerPosition;
	private Quaternion newRotation;
	private float orientTransform;
	private float orientTarget;

	void Start()
	{
		weaponSprite.transform.localPosition = new Vector2(-0.1f, 0f);
		transform.localPosition = new Vector2(0f, 0.2f);
	}

	// Update is called once per frame
	void Update()
	{
		if (PhotonNetwork.isMasterClient)
		{
			if (enemyMain.IsVisible() && !enemyMain.isDead)
			{
				// With shootingRate 0.4 and 0.016 s frames, the timer needs about 26 frames to
				// pass 0.4. The frame that resets it adds no time.
				if (shootCooldown <= shootingRate)
				{
					shootCooldown += Time.deltaTime;
				}
				else
				{
					shootCooldown = 0f;

					if (enemyMain.GetDistance(gameObject, enemyMain.player) <= 3f)
					{
						Attack(enemyMain.angle);
					}

				}
			}
		}

		//Movimento Arma
		weaponSprite.sortingOrder = enemySprite.sortingOrder - 10;

		// Pose and sorting run on every client, so the pose toggled in InstantiateBullet shows
		// everywhere. The weapon is drawn 10 orders below the enemy sprite.
		if (handWeaponUp)
		{
			weaponSpriteGO.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 119f));
			weaponSpriteGO.transform.localPosition = new Vector2(-0.1f, 0.2f);
		}
		else
		{
			weaponSpriteGO.transform.localRotation = Quaternion.Euler(new Vector3(-180f, 0f, 119f));
			weaponSpriteGO.transform.localPosition = new Vector2(-0.1f, -0.2f);
		}

		transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, enemyMain.angle));
	}

	public void Attack(float angleToShoot)
	{
		// Angles from -90 to 90 put the target on the right, so the hitbox spawns 0.4 to the right
		// of weaponHead; any other angle puts it 0.4 to the left. For example, 45 gives x+0.4 and
		// 135 gives x-0.4.
		float bulletPositionX = 0f;
		//Se o angulo esta no quadrante OK, instancia a bala normalmente
		if ((angleToShoot >= 0f && (angleToShoot <= 90)) ||
		    (angleToShoot >= -90f && angleToShoot <= 0f))
		{
			bulletPositionX = weaponHead.transform.position.x + 0.4f;
		}
		//Senao altera a posicao de spawn da bala
		else
		{
			bulletPositionX = weaponHead.transform.position.x - 0.4f;
		}

		//Instacia a bala
		if (PhotonNetwork.offlineMode)
		{
			InstantiateBullet("GBBulletAxe", angleToShoot + Random.Range(-0.1f, 0.1f), bulletPositionX, weaponHead.transform.position.y);
		}
		else
		{
			// The random jitter is rolled once here and sent as an argument, so every client, this
			// one included through PhotonTargets.All, spawns with the same angle.
			photonView.RPC("InstantiateBullet", PhotonTargets.All, "GBBulletAxe", angleToShoot + Random.Range(-0.1f, 0.1f), bulletPositionX, weaponHead.transform.position.y);
		}
	}

	[PunRPC]
	public void InstantiateBullet(string bulletName, float angleToShoot, float weaponHeadPositionX, float weaponHeadPositionY)
	{
		Bullet bulletScript = null;
		GameObject bullet = null;

		//Instacia a bala atraves do Pool
		Transform bulletTransform = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USBulletAxe")).transform, 
		                                                                                       new Vector2(weaponHeadPositionX, weaponHeadPositionY),
		                                                                                       Quaternion.Euler(0, 0, angleToShoot));
		bullet = bulletTransform.gameObject;
		AudioManager.Instance.AxeSwosh();
		// Flipped on each spawn, so successive swings alternate between the raised and lowered
		// poses.
		handWeaponUp = !handWeaponUp;

		bulletScript = bullet.gameObject.transform.GetComponent<Bullet>();
		bulletScript.Damage = 2;
		bulletScript.killedBy = KilledByManager.KilledBy.USDungeoneer;
		// EnemyMain's trigger handler skips bullets with this flag set, so enemies are not hurt by
		// this hitbox.
		bulletScript.isEnemyShot = true;
		bulletScript.SetVelocity(angleToShoot);
	}
}

using UnityEngine;
using Photon;

/// <summary>
/// Class utilized for all enemies from the game.
/// </summary>
public abstract class EnemyMainTD : Photon.MonoBehaviour
{
	/// <summary>
	/// The killed by.
	/// </summary>
	public KilledByManager.KilledBy killedBy;

	/// <summary>
	/// The number of damage made by this enemy to the player.
	/// </summary>
	public int damage = 1;

	/// <summary>
	/// The enemy is dead. It's only temporary, before leave the scenario.
	/// </summary>
	[HideInInspector]
	public bool isDead = false;

	/// <summary>
	/// The enemy is invincible. Only can be hit by some types of bullets.
	/// </summary>
	[HideInInspector]
	public bool isInvincible = false;

	/// <summary>
	/// The enemy spotted player.
	/// </summary>
	[HideInInspector]
	public bool spottedPlayer = false;

	/// <summary>
	/// The GameObject collider from the enemy.
	/// </summary>
	public GameObject enemyCollider;

	/// <summary>
	/// The GameObject miniMap from the enemy.
	/// </summary>
	public GameObject miniMap;

	/// <summary>
	/// The Vector3 representing the distance from the enemy and the player.
	/// </summary>
	[HideInInspector]
	public Vector3 vectorToTarget;

	/// <summary>
	/// The distance between enemy and player. Angle.
	/// </summary>
	[HideInInspector]
	public float angle;

	/// <summary>
	/// The time nedded for set hited as false.
	/// </summary>
	[HideInInspector]
	public float hitTime = 0.1f;

	/// <summary>
	/// The hit time reset.
	/// </summary>
	public float hitTimeReset = 0.1f;
	
	/// <summary>
	/// The enemy health component.
	/// </summary>
	[HideInInspector]
	public EnemyHealth enemyHealth;

	/// <summary>
	/// true if the enemy was hitted.
	/// </summary>
	[HideInInspector]
	public bool hited = false;

	/// <summary>
	/// GameObject containing a spotlight to activate when the enemy spotted the player.
	/// </summary>
	public GameObject spotlightGO;

	/// <summary>
	/// The enemies live.
	/// </summary>
	private int enemiesLive= 1;

	/// <summary>
	/// The animator controller element.
	/// </summary>
	public Animator animator;

	/// <summary>
	/// The player from the GameObject.
	/// </summary>
	[HideInInspector]
	public GameObject player;

	/// <summary>
	/// The player looking towards for right.
	/// </summary>
	[HideInInspector]
	public bool facingRight = true;

	/// <summary>
	/// The level point that this enemy gives to the killer.
	/// </summary>
	public int levelPoint = 1;

	/// <summary>
	/// For launching Raycast based on the bit enabled. Mask for Physics Layers.
	/// </summary>
	private int mask = -646657;

	/// <summary>
	/// The sprite shape GameObject.
	/// </summary>
	public GameObject spriteShape;

	/// <summary>
	/// The is first apparition.
	/// </summary>
	public bool isFirstApparition = false;

	/// <summary>
	/// Defines if will play boss fight at the end of all enemies have been spawned.
	/// </summary>
	public bool playBossFight = false;

	/// <summary>
	/// Defines if this enemy hits the player, when have collision.
	/// </summary>
	public bool hitDamage = true;

	/// <summary>
	/// Invokes one time the Destroy method.
	/// </summary>
	private bool invokedDestroy = false;

	/// <summary>
	/// The sprite gameobject.
	/// </summary>
	public SpriteRenderer spriteGO;

	/// <summary>
	/// The sprite renderer that will blinks.
	/// </summary>
	public SpriteRenderer sprite;

	/// <summary>
	/// The enemy movement component.
	/// </summary>
	[HideInInspector]
	public EnemyMovement enemyMovement;

	/// <summary>
	/// The GameObject shadow.
	/// </summary>
	public GameObject shadow;

	/// <summary>
	/// Defines if this enemy is punching the player.
	/// </summary>
	public bool isPunching = false;

	/// <summary>
	/// The trigger punch.
	/// </summary>
	public GameObject triggerPunch;

	/// <summary>
	/// The Damage.
	/// </summary>
	public int Damage
	{
		get { return damage; }
		set
		{
			// A zero or negative value becomes 1, so halving on easy difficulty can never leave an
			// enemy harmless; for example a damage of 1 halves to 0 and is stored as 1.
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

	/// <summary>
	/// Hit the enemy.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="bulletAngle">Bullet angle.</param>
	public abstract void Hit(int damage, float bulletAngle);

	/// <summary>
	/// Hit the enemy based on player controller.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="bulletAngle">Bullet angle.</param>
	/// <param name="playerController">Player controller.</param>
	public abstract void Hit(int damage, float bulletAngle, PlayerController playerController);

	/// <summary>
	/// Dead the enemy.
	/// </summary>
	/// <param name="bulletAngle">Bullet angle.</param>
	public abstract void Dead(float bulletAngle);

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
	{
		if (animator == null)
		{
			animator = GetComponent<Animator>();
		}

		if (animator == null)
		{
			animator = GetComponentInChildren<Animator>();
		}

		if (sprite == null)
		{
			sprite = GetComponent<SpriteRenderer>();
		}

		if (sprite == null)
		{
			sprite = GetComponentInChildren<SpriteRenderer>();
		}
		
		// Start reads currentHP from this component on the master client, so an enemy without
		// EnemyHealth fails there.
		enemyHealth = GetComponent<EnemyHealth>();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		if(spotlightGO != null)
		{
			spotlightGO.SetActive(false);
		}

		// Difficulty scaling and movement setup run only on the master client, which owns enemy
		// state; other clients see the results through the network.
		if (PhotonNetwork.isMasterClient) 
		{
			// An enemy already at zero HP is not scaled, because halving or adding half of zero
			// changes nothing and it has no movement to drive.
			if (enemyHealth.currentHP > 0)
			{
				enemyMovement = GetComponent<EnemyMovement>();
				SetDifficult();
			}
		}

		if(triggerPunch != null)
		{
			triggerPunch.SetActive (false);
		}
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	private void Update()
	{
		// Not Master Client. Only Master Client controls the enemies.
		if (!PhotonNetwork.isMasterClient) {
			return;
		}

		hitTime -= Time.deltaTime;

		if(hited && hitTime <= 0)
		{
			hited = false;
		}

		// No enemy alive
		if (EnemyManagerr.Instance.enemiesLive == 0 && invokedDestroy == false)
		{
			invokedDestroy = true;
			Invoke("Destroy", 6);
		}

		// Targeting only begins once a player is within 100 units; until then player stays null
		// and facing is skipped.
		if (player == null)
		{
			SetNearestPlayerTargetIntoMaxDistance (100);
		}
		
		if (!isDead && player != null)
		{
			vectorToTarget = player.transform.position - transform.position;
			// Rad2Deg converts radians to degrees, so angle runs from -180 to 180 with 0 pointing
			// right; for example a target straight above gives 90.
			angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
		}

		if(IsVisible() && isFirstApparition == true)
		{
			isFirstApparition = false;
		}

		// Runs every frame, so any facing set elsewhere is overwritten from angle on the next
		// frame while a player is targeted.
		FaceRight();
	}

	/// <summary>
	/// If the sprite is visible by the camera return true.
	/// </summary>
	/// <returns><c>true</c>, if visible, <c>false</c> otherwise.</returns>
	public bool IsVisible()
	{
		// If it's visible from MainCamera
		return sprite.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
	}

	/// <summary>
	/// Select the nearest player target.
	/// </summary>
	public void ChooseNearestPlayerTarget()
	{
		float nearestDistance = 0;
		float distance = 0;
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		
		// With several players the first is taken as the starting guess and replaced by any
		// strictly closer one; on a tie the earlier player in the array is kept.
		if(players.Length > 1)
		{
			player = players[0];
			nearestDistance = GetDistance(gameObject, players[0]);
			
			for (int i = 1; i < players.Length; i++)
			{
				distance = GetDistance(gameObject, players[i]);

				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					player = players[i];
				}
			}
		}
		else if(players.Length == 1)
		{
			// With no tagged players, player keeps its previous value rather than being cleared.
			player = players[0];
		}
	}

	/// <summary>
	/// Select the nearest player target limited by a max distance.
	/// </summary>
	/// <param name="maxDistance">Max distance.</param>
	public void SetNearestPlayerTargetIntoMaxDistance(int maxDistance)
	{
		float nearestDistance = 0;
		float distance = 0;
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		
		if(players.Length > 1)
		{
			GameObject nearest = players[0];
			nearestDistance = GetDistance(gameObject, players[0]);

			for (int i = 1; i < players.Length; i++)
			{
				distance = GetDistance(gameObject, players[i]);
				
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					nearest = players[i];
				}
			}

			// The nearest player is taken only within maxDistance, as with a single player.
			if(nearestDistance <= maxDistance)
			{
				player = nearest;
			}
		}
		else if(players.Length == 1)
		{
			nearestDistance = GetDistance(gameObject, players[0]);

			if(nearestDistance <= maxDistance)
			{
				player = players[0];
			}
		}
	}

	/// <summary>
	/// Gets the distance between the target (gameObject) and the player.
	/// </summary>
	/// <returns>The distance.</returns>
	/// <param name="target">Target.</param>
	/// <param name="player">Player.</param>
	public float GetDistance(GameObject target, GameObject player)
	{
		if(target == null || player == null)
		{
			// A null object gives distance 0, which passes any maximum-distance check.
			return 0;
		}

		return Vector2.Distance(target.transform.position, player.transform.position);
	}

	/// <summary>
	/// Destroy this instace enemy.
	/// </summary>
	void Destroy()
	{
		if (PhotonNetwork.offlineMode)
		{
			Destroy(gameObject);
		}
		else
		{
			PhotonNetwork.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Knock back the object based on angle and force.
	/// </summary>
	/// <param name="angle">Angle.</param>
	/// <param name="force">Force.</param>
	public void KnockBack(float angle, int force)
	{
		// An angle of exactly 0 means no knockback; the explosion, contact and border hits pass 0
		// so that they never push the enemy.
		if (angle != 0)
		{
			// Rotating -right by the angle pushes the body opposite to that direction;
			// KnockBackReverse pushes along it instead.
			Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
			GetComponent<Rigidbody2D>().AddForce(direction * force);
		}
	}

	/// <summary>
	/// Knock back the object based on angle and force.
	/// </summary>
	/// <param name="angle">Angle.</param>
	/// <param name="force">Force.</param>
	public void KnockBackReverse(float angle, int force)
	{
		if (angle != 0)
		{
			Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
			GetComponent<Rigidbody2D>().AddForce(direction * force);
		}
	}

	/// <summary>
	/// Instantiate the Blood prefab.
	/// </summary>
	public void InstantiateBlood()
	{
		Instantiate(Resources.Load("MSBloodGreen"), transform.position, Quaternion.identity);
	}

	/// <summary>
	/// Raycastings the nearest player into max distance.
	/// </summary>
	/// <returns><c>true</c>, if nearest player into max distance was raycastinged, <c>false</c> otherwise.</returns>
	/// <param name="maxDistance">Max distance.</param>
	public bool RaycastingNearestPlayerIntoMaxDistance(int maxDistance)
	{
		bool spottedPlayer = false;

		// Choose Nearest Player
		ChooseNearestPlayerTarget();
		
		if (player != null && GetDistance(gameObject, player) <= maxDistance && !isDead)
		{
			// Both ends are raised by 0.4 so the line runs from roughly body height rather than
			// the feet; the mask picks which physics layers can block the view.
			RaycastHit2D hit = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y + 0.4f),
			                                      new Vector2(player.transform.position.x, player.transform.position.y + 0.4f),
			                                      mask);
			if (hit)
			{
				// Sight counts only when the first collider hit belongs to the player; any other
				// collider in between blocks it.
				if (hit.collider.gameObject.tag.Equals("Player") || hit.collider.gameObject.tag.Equals("PlayerCollider"))
				{
					spottedPlayer = true;
				}
				else
				{
					spottedPlayer = false;
				}
			}
			else
			{
				spottedPlayer = false;
			}
		}
		
		return spottedPlayer;
	}

	/// <summary>
	/// Raycastings the nearest player.
	/// </summary>
	/// <returns><c>true</c>, if nearest player was raycastinged, <c>false</c> otherwise.</returns>
	public bool RaycastingNearestPlayer()
	{
		bool spottedPlayer = false;
		
		// Mask for Physics Layers
		int mask = -646657;
		
		// Choose Nearest Player
		ChooseNearestPlayerTarget();
		
		if (player != null && !isDead)
		{
			RaycastHit2D hit = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y + 0.4f),
			                                      new Vector2(player.transform.position.x, player.transform.position.y + 0.4f),
			                                      mask);
			// Unlike the ranged version, this method has no distance limit.
			if (hit)
			{
				if (hit.collider.gameObject.tag.Equals("Player") || hit.collider.gameObject.tag.Equals("PlayerCollider"))
				{
					spottedPlayer = true;
				}
				else
				{
					spottedPlayer = false;
				}
			}
		}
		
		return spottedPlayer;
	}

    /// <summary>
    /// Collision the specified object.
    /// </summary>
    /// <param name="coll">Coll.</param>
    private void OnTriggerEnter2D(Collider2D coll)
	{
		// Hitted by a bullet
		if (coll.gameObject.CompareTag("Bullet") && !isDead)
		{
			Bullet bullet = coll.gameObject.GetComponent<Bullet>();

			// Shots fired by enemies pass through other enemies without effect.
			if(bullet.isEnemyShot == false)
			{
				switch (bullet.weaponType)
				{
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGun:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.GBPickupWeaponBazooka:
					bullet.Destroy();

					// Audio
					AudioManager.Instance.BulletBazookaExplosion();

					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Does not Destroy bullet
				case PlayerWeaponMain.WeaponType.MSPickupWeaponBouncingBall:
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGunTwo:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.MSPickupWeaponShotGun:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.MSPickupWeaponAssaultRiffle:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Explode bullet
				case PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher:
					// The grenade itself does no direct damage here; it pushes the enemy and
					// explodes, and the explosion arrives as its own weapon type.
					BulletGranadeLauncher bulletGranade = coll.gameObject.GetComponent<BulletGranadeLauncher>();
					KnockBackReverse(bullet.transform.eulerAngles.z, 800);
					bulletGranade.Explode();
					break;
					
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.MSGranadeLauncherExplosion:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.GBPickupWeaponRevolverTwo:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Does not Destroy bullet
				case PlayerWeaponMain.WeaponType.GBPickupWeaponArrowBow:
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Does not Destroy bullet
				case PlayerWeaponMain.WeaponType.GBPickupWeaponAxe:
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					
					// Audio
					AudioManager.Instance.AxeHitted();

					// Shake camera
					CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
					break;
					
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.GBPickupWeaponDevilFork:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Does not Destroy bullet
				case PlayerWeaponMain.WeaponType.MSPickupWeaponMaceOne:
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					
					// Audio
					AudioManager.Instance.AxeHitted();
					
					// Shake camera
					CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
					break;
					
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.HSPickupWeaponRifle:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;

				// Destroy bullet
				case PlayerWeaponMain.WeaponType.HSPickupWeaponRiffleReflect:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;

				// Destroy bullet
				case PlayerWeaponMain.WeaponType.HSPickupWeaponRevolverReflect:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					break;
					
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.USPickupWeaponSwordOne:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					
					// Audio
					AudioManager.Instance.AxeHitted();
					
					// Shake camera
					CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
					break;
					
				// Destroy bullet
				case PlayerWeaponMain.WeaponType.USPickupWeaponMagicWandOne:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					
					// Audio
					AudioManager.Instance.AxeHitted();
					
					// Shake camera
					CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
					break;

					// Destroy bullet
				case PlayerWeaponMain.WeaponType.USPickupWeaponMagicWandRose:
					bullet.Destroy();
					HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
					
					// Audio
					AudioManager.Instance.AxeHitted();
					
					// Shake camera
					CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
					break;

				default:
					break;
				}
			}
		}
		else if (coll.gameObject.CompareTag("Explosion"))
		{
			// Explosion-tagged hits do 6 damage with angle 0, so there is no knockback, and they
			// are not filtered by isDead.
			HitEnemy(6, 0);
		}
		else if (coll.gameObject.CompareTag("Player") && !isDead && hitDamage)
		{
			// Player
			PlayerController playerScript = coll.GetComponent<PlayerController>();

			// It's not null
			if(playerScript != null)
			{
				// Contact damage uses the field, which was already scaled for difficulty in Start,
				// and angle tells the player which way the hit came from.
				playerScript.DealDamage(damage, killedBy, angle);
			}
			
			// Damage
			if(PickupItemManager.Instance.moreOneDamageToEnemiesOnCollision)
			{
				HitEnemy(3, 0, playerScript);
			}
		}
		else if (coll.gameObject.CompareTag("LimitBorder") && !isDead)
		{
			// Touching the level border deals 1000 damage, enough to remove the enemy.
			HitEnemy(1000, 0);
		}
	}

	/// <summary>
	/// Hit the enemy.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="bulletAngle">Bullet angle.</param>
	public void HitEnemy(int damage, float bulletAngle)
	{		
		// Damage
		int newDamage = damage;

		// This overload always applies knockback and skips the isInvincible check, so invincible
		// enemies still take these hits.
		KnockBackReverse(bulletAngle, 800);

		// Double damage
		if(PickupItemManager.Instance.doubleDamage && Random.Range (0, 100) < 30)
		{
			newDamage = newDamage * 2;
			Hit(newDamage, bulletAngle);
		}
		else
		{
			Hit(newDamage, bulletAngle);
		}

		// Enemy is dead. HP <= 0
		if (enemyHealth.currentHP <= 0)
		{
			// Speech bubble
			if(Random.Range (0, 10) <= 3)
			{
				// Dialog text
				SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer(GameManager.Instance.currentPlayerGO.transform.position, true);
			}

			EnemyManagerr.Instance.enemiesKilledPerScene++;
		}
	}

	/// <summary>
	/// Hit the enemy.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="bulletAngle">Bullet angle.</param>
	/// <param name="playerController">Player controller.</param>
	public void HitEnemy(int damage, float bulletAngle, PlayerController playerController)
	{		
		// Damage
		int newDamage = damage;
		
		if(bulletAngle != 0)
		{
			// In BE cartridge mode a directional hit shakes the camera instead of knocking the
			// enemy back.
			if(GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.BE)
			{
				CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
			}
			else
			{
				KnockBackReverse(bulletAngle, 800);
			}
		}

		// Double damage
		if(PickupItemManager.Instance.doubleDamage && Random.Range (0, 100) < 30)
		{
			newDamage = newDamage * 2;

			if(!isInvincible)
			{
				Hit(newDamage, bulletAngle, playerController);
			}
		}
		else
		{
			if(!isInvincible)
			{
				Hit(newDamage, bulletAngle, playerController);
			}
		}
		
		// Enemy is dead. HP <= 0
		if (enemyHealth.currentHP <= 0)
		{
			// Speech bubble
			if(Random.Range (0, 10) <= 3)
			{
				// Dialog text
				SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer(playerController.transform.position, true);
			}
			
			EnemyManagerr.Instance.enemiesKilledPerScene++;
		}
	}

	/// <summary>
	/// Sets the level difficult.
	/// </summary>
	public void SetDifficult()
	{
		EnemyHealth enemyHealth = GetComponent<EnemyHealth>();
		
		switch (SettingsManager.Instance.DifficultyLevels)
		{
		case 0:
			// Easy halves HP and damage with integer division; for example 5 HP becomes 2. Hard
			// adds half, so 5 becomes 7.
			enemyHealth.maxHP = enemyHealth.maxHP / 2;
			enemyHealth.SetHealth(enemyHealth.currentHP / 2);
			Damage = Damage / 2;
			break;
		case 2:
			enemyHealth.maxHP = enemyHealth.maxHP + enemyHealth.maxHP / 2;
			enemyHealth.SetHealth(enemyHealth.currentHP + enemyHealth.currentHP / 2);
			Damage = Damage + (Damage / 2);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Sets the face right.
	/// </summary>
	/// <param name="facingRight">If set to <c>true</c> facing right.</param>
	public void SetFaceRight(bool facingRight)
	{
		if(player != null && !isDead)
		{
			this.facingRight = facingRight;
			
			if (facingRight)
			{
				// The yaw is set to 0 or 180 through a Vector2, so the x rotation becomes 0 and
				// the y rotation becomes the given value, turning the sprite around.
				transform.eulerAngles = new Vector2(0,0);
			}
			else
			{
				transform.eulerAngles = new Vector2(0,180);
			}
		}
	}

	/// <summary>
	/// Face Right.
	/// </summary>
	public void FaceRight()
	{
		if(player != null && !isDead)
		{
			// The exact angles 0, 90 and -90, and values from -1 to 0, match no range, so the
			// previous facing is kept.
			if(angle > 0 && angle < 90)
			{
				facingRight = true;
			}
			
			if(angle > 90 && angle < 180)
			{
				facingRight = false;
			}
			
			if(angle < -90 && angle > -180)
			{
				facingRight = false;
			}
			
			if(angle < -1 && angle > -90)
			{
				facingRight = true;
			}
			
			if (facingRight)
			{
				transform.eulerAngles = new Vector2(0,0);
			}
			else
			{
				transform.eulerAngles = new Vector2(0,180);
			}
		}
	}
}

/*
 * Shared base for enemies: it tracks the nearest player, computes the angle to it and turns the
 * body to face it. It also turns trigger contacts from bullets, explosions, players and level
 * borders into damage. Damage flows from OnTriggerEnter2D through HitEnemy to the subclass's
 * abstract Hit, with a chance of doubling, knockback and a kill count. Targeting, the hit timer
 * and difficulty scaling run only on the master client. When the enemy manager reports no live
 * enemies, each instance schedules its own removal six seconds later.
 */
using UnityEngine;

//Class principal dos inimigos
public abstract class EnemyMain : Photon.MonoBehaviour
{
	//Killed By
	public KilledByManager.KilledBy killedBy;

	//Dano que o inimigo causa no player
	public int damage = 1;
	/// <summary>
	/// Any value of zero or less is stored as 1, so difficulty scaling never leaves an enemy
	/// harmless; for example, 1 * 0.5 truncates to 0 and is stored as 1.
	/// </summary>
	public int Damage
	{
		get
		{
			return damage;
		}
		set
		{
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

	//Tempo do efeito do hit
	[HideInInspector]public float hitTime = 0.1f;
	//Auxilia a zerar o tempo do efeito do hit
	public float hitTimeReset = 0.1f;
	//auxiliar na checagem se esta encostando na parede
	private int enemiesLive = 1;

	/// <summary>
	/// Set by FaceRight and SetFaceRight; false mirrors the transform with a 180 degree Y rotation.
	/// </summary>
	[HideInInspector]public bool facingRight = true;
	//LevelPoints
	public int levelPoint = 1;
	//Raycast
	//Layer Mask que ira ingorar Bullet Enemy; EnemySpotLight; etc
	private int mask = -646657;
	//Bool pra saber se esta morto
	[HideInInspector]public bool isDead = false;
	[HideInInspector]public bool isInvincible = false;
	[HideInInspector]public bool spottedPlayer = false;
	[HideInInspector]public Vector3 vectorToTarget;
	/// <summary>
	/// Degrees from Atan2, from -180 to 180, with 0 pointing right and 90 pointing up. It is
	/// updated only on the master client while the enemy is alive and has a target.
	/// </summary>
	[HideInInspector]public float angle;
	[HideInInspector]public EnemyHealth enemyHealth;
	[HideInInspector]public bool hited = false;
	//Animation
	public Animator animator;
	//Player
	[HideInInspector]public GameObject player;
	public GameObject enemyCollider;
	public GameObject miniMap;
	public GameObject spotlightGO;
	//True = Primeira batalha do Boss
	public bool isFirstApparition = false;
	//Toca a música da batalha
	public bool playBossFight = false;
	//Destroi Boss
	private bool invokedDestroy = false;
	public GameObject spriteShape;
	public SpriteRenderer spriteGO;
	public SpriteRenderer sprite;
	public bool hitDamage = true;

	//Movement
	[HideInInspector]public EnemyMovement enemyMovement;

	//Sombra
	public GameObject shadow;

	//soco
	public bool isPunching = false;
	public GameObject triggerPunch;

	protected EnemyMain()
	{
	}
	//Reset do tempo quando o player atinge o inimigo
	public abstract void Hit(int damage, float bulletAngle);

	//Sobrecarga pra verificar o ataque corpo a corpo
	public abstract void Hit(int damage, float bulletAngle, PlayerController playerController);

	public abstract void Dead(float bulletAngle);

	/// <summary>
	/// Fills animator and sprite only when they are unassigned, looking first on this object and
	/// then in its children, so inspector values win. enemyHealth is needed by Start, HitEnemy and
	/// SetDifficult.
	/// </summary>
	void Awake()
	{
		if (animator == null)
		{
			animator = gameObject.GetComponent<Animator>();
		}

		if (animator == null)
		{
			animator = GetComponentInChildren<Animator>();
		}

		if (sprite == null)
		{
			sprite = gameObject.GetComponent<SpriteRenderer>();
		}

		if (sprite == null)
		{
			sprite = GetComponentInChildren<SpriteRenderer>();
		}

		enemyHealth = GetComponent<EnemyHealth>();
	}

	void Start()
	{
		if (spotlightGO != null)
		{
			spotlightGO.SetActive(false);
		}

		// Difficulty scaling is applied once, on the master client, and only to enemies that still
		// have health.
		if (PhotonNetwork.isMasterClient)
		{
			if (enemyHealth.currentHP > 0)
			{
				enemyMovement = GetComponent<EnemyMovement>();
				SetDifficult();
			}
		}

		// triggerPunch must be assigned, because it is deactivated here without a check.
		triggerPunch.SetActive(false);
	}

	void Update()
	{
		if (PhotonNetwork.isMasterClient)
		{
			//Hit Time
			hitTime -= Time.deltaTime;

			// hitTime counts down every frame, and hited is cleared once hitTime reaches zero.
			// Whatever sets hited must also reset hitTime for the flag to last.
			if (hited && hitTime <= 0)
			{
				hited = false;
			}

			//Mata os inimigos da fase se todos estiverem mortos
			if (EnemyManagerr.Instance.enemiesLive == 0)
			{
				// This check repeats every frame while the count stays at zero, and the flag keeps
				// the six second Destroy from being scheduled more than once.
				if (!invokedDestroy)
				{
					invokedDestroy = true;
					Invoke("Destroy", 6f);
				}
			}

			//Calculando Angulo
			if (player == null)
			{
				// Only takes a target within 100 units; until one comes that close, player stays
				// null and angle keeps its last value.
				SetNearestPlayerTargetIntoMaxDistance(100);
			}


			if (!isDead)
			{
				if (player != null)
				{
					vectorToTarget = player.transform.position - transform.position;
					angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
				}
			}

			// Clears the first-appearance flag on the first frame the main camera sees the enemy.
			if (IsVisible() && isFirstApparition)
			{
				isFirstApparition = false;
			}

			FaceRight();



		}
	}

	//Verifica se o inimigo esta visivel na camera
	public bool IsVisible()
	{
		//Inimigo visivel apenas pela layer
		return RendererExtensions.IsVisibleFrom(sprite.GetComponent<Renderer>(), Camera.main);
	}

	//Melhorando o target
	public void ChooseNearestPlayerTarget()
	{
		float distance = 0f;
		float otherDistance = 0f;

		//Pegando o player mais proximo na cena
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

		// Picks the closest object tagged Player, with no range limit. On ties the earlier array
		// entry wins, because the test is strictly less than. With no players the current target
		// is kept.
		if (players.Length > 1)
		{
			player = players[0];
			distance = GetDistance(gameObject, players[0]);
			
			for (int i = 1; i < players.Length; i++)
			{
				otherDistance = GetDistance(gameObject, players[i]);
				
				if (otherDistance < distance)
				{
					distance = otherDistance;
					player = players[i];
				}
			}
		}
		else if (players.Length == 1)
		{
			player =  players[0];
		}
	}

	public void SetNearestPlayerTargetIntoMaxDistance(int maxDistance)
	{
		float distance = 0f;
		float otherDistance = 0f;

		//Pegando o player mais proximo na cena
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

		if (players.Length > 1)
		{
			GameObject nearest = players[0];
			distance = GetDistance(gameObject, players[0]);

			for (int i = 1; i < players.Length; i++)
			{
				otherDistance = GetDistance(gameObject, players[i]);
				
				if (otherDistance < distance)
				{
					distance = otherDistance;
					nearest = players[i];
				}
			}

			// The nearest player is adopted only within maxDistance; otherwise the previous
			// target, possibly null, stays.
			if(distance <= maxDistance)
			{
				player = nearest;
			}
		}
		else if (players.Length == 1)
		{
			distance = GetDistance(gameObject, players[0]);

			if(distance <= maxDistance)
			{
				player =  players[0];
			}
		}
	}

	//Pega a distancia do alvo, utilizado para verificar se nao esta vendo o player
	public float GetDistance(GameObject target, GameObject player)
	{
		// Returns 0 when either object is null, so a caller comparing the result with a maximum
		// treats a missing object as in range.
		if ((target == null) || (player == null))
		{
			return 0f;
		}

		// The Vector2 conversion drops Z, so distance is measured in the XY plane.
		return Vector2.Distance(target.transform.position, player.transform.position);
	}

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

	//Kockback do inimigo quando tomar hit
	public void KnockBack(float angle, int force)
	{
		// An angle of exactly 0 skips the force, so callers pass 0 to mean no knockback. The push
		// is opposite the angle: 90 degrees rotates -right into (0,-1).
		if (angle != 0)
		{
			Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
			gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
		}

	}

	public void KnockBackReverse(float angle, int force)
	{
		if (angle != 0)
		{
			// Pushes along the angle: 90 degrees rotates right into (0,1), so the enemy moves up.
			Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
			gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
		}

	}

	//Instantiate Blood
	public void InstantiateBlood()
	{
		//Instanciando Blood
		Instantiate(Resources.Load("MSBloodGreen"), 
		            transform.position,
		            Quaternion.identity);
	}

	//Usando Raycast para detectar se esta olhando pro Player
	public bool RaycastingNearestPlayerIntoMaxDistance(int maxDistance)
	{
		// Chooses the nearest player with no range limit first. It returns true only if that
		// player is within maxDistance, the enemy is alive, and the first collider on the line
		// between points 0.4 above each position, filtered by mask, is tagged Player or
		// PlayerCollider. Anything else in between gives false.
		bool isSeeing = false;

		//Pegando o player mais perto
		ChooseNearestPlayerTarget();

		if (player != null)
		{
			if (GetDistance(gameObject, player) <= maxDistance)
			{

				if (!isDead)
				{
					//Raycast ignora essas layers
					RaycastHit2D hit = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y + 0.4f),
					                                      new Vector2(player.transform.position.x, player.transform.position.y + 0.4f), mask);

					if (hit)
					{
						if ((hit.collider.gameObject.tag.Equals("Player")) || (hit.collider.gameObject.tag.Equals("PlayerCollider")))
						{
							isSeeing = true;
						}
						else
						{
							isSeeing = false;
						}
					}
					else
					{
						isSeeing = false;
					}
				}
			}
		}

		return isSeeing;
	}

	//Usando Raycast para detectar se esta olhando pro Player
	public bool RaycastingNearestPlayer()
	{
		// Same line-of-sight test as RaycastingNearestPlayerIntoMaxDistance, but with no distance
		// limit; the local mask holds the same value as the field.
		bool isSeeing = false;

		//Raycast ignora essas layers
		int mask = -646657;
		//Pegando o player mais perto
		ChooseNearestPlayerTarget();

		if (player != null)
		{
			if (!isDead)
			{
				RaycastHit2D hit = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y + 0.4f),
				                                      new Vector2(player.transform.position.x, player.transform.position.y + 0.4f), mask);

				if (hit)
				{
					if ((hit.collider.gameObject.tag.Equals("Player")) || (hit.collider.gameObject.tag.Equals("PlayerCollider")))
					{
						isSeeing = true;
					}
					else
					{
						isSeeing = false;
					}
				}
			}
		}

		return isSeeing;
	}

	//Trigger Enter pra detectar se o inimigo foi atingido por alguma bala
	void OnTriggerEnter2D(Collider2D coll)
		{
			// Only player bullets hitting a live enemy count. Most weapon types destroy the bullet
			// and pass its damage and Z rotation to HitEnemy. Bouncing ball, arrow bow, axe and
			// mace leave the bullet in place. Sword, wand, axe and mace add a hit sound and camera
			// shake. Types not listed have no effect.
			if (coll.gameObject.CompareTag("Bullet"))
			{
				if (!isDead)
				{
					Bullet bullet = coll.gameObject.GetComponent<Bullet>();

					if (bullet.isEnemyShot == false)
					{
						switch (bullet.weaponType)
						{
						case PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGun:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.GBPickupWeaponBazooka:
							bullet.Destroy();
							AudioManager.Instance.BulletBazookaExplosion();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.MSPickupWeaponBouncingBall:
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGunTwo:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.MSPickupWeaponShotGun:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.MSPickupWeaponAssaultRiffle:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher:
							BulletGranadeLauncher bulletGranadeLauncher = coll.gameObject.GetComponent<BulletGranadeLauncher>();
							// Grenade launcher shells push the enemy and call Explode instead of
							// going through HitEnemy.
							KnockBackReverse(bullet.transform.eulerAngles.z, 800);
							bulletGranadeLauncher.Explode();
							break;
						case PlayerWeaponMain.WeaponType.MSGranadeLauncherExplosion:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.GBPickupWeaponRevolverTwo:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.GBPickupWeaponArrowBow:
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.GBPickupWeaponAxe:
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							AudioManager.Instance.AxeHitted();
							CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
							break;
						case PlayerWeaponMain.WeaponType.GBPickupWeaponDevilFork:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.MSPickupWeaponMaceOne:
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							AudioManager.Instance.AxeHitted();
							CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
							break;
						case PlayerWeaponMain.WeaponType.HSPickupWeaponRifle:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.HSPickupWeaponRiffleReflect:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.HSPickupWeaponRevolverReflect:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							break;
						case PlayerWeaponMain.WeaponType.USPickupWeaponSwordOne:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							AudioManager.Instance.AxeHitted();
							CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
							break;
						case PlayerWeaponMain.WeaponType.USPickupWeaponMagicWandOne:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							AudioManager.Instance.AxeHitted();
							CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
							break;
						case PlayerWeaponMain.WeaponType.USPickupWeaponMagicWandRose:
							bullet.Destroy();
							HitEnemy(bullet.damage, bullet.transform.eulerAngles.z, bullet.playerController);
							AudioManager.Instance.AxeHitted();
							CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
							break;
						}
					}
				}
			}
		
			//OnColl Explosion
			if (coll.gameObject.CompareTag("Explosion"))
			{
					// Explosions deal a fixed 6 damage; passing angle 0 disables knockback.
					HitEnemy(6, 0f);
			}

			//Colisão com o player
			if (coll.gameObject.CompareTag("Player"))
			{			
				if (!isDead)
				{
					if (hitDamage)	
					{
						PlayerController playerController = coll.GetComponent<PlayerController>();

						if (playerController != null)
						{
							// Contact hurts the player with this enemy's damage and its current
							// angle to its target.
							playerController.DealDamage(damage, killedBy, angle);
						}

						if (PickupItemManager.Instance.moreOneDamageToEnemiesOnCollision)
						{
								// With this pickup flag on, touching the player also deals 3 to
								// the enemy through the overload that honours isInvincible.
								HitEnemy(3, 0f, playerController);
						}
					}
				}
			}

			if (coll.gameObject.CompareTag("LimitBorder"))
			{
				if (!isDead)
				{
						// Touching a level border deals 1000 damage to a live enemy.
						HitEnemy(1000, 0f);
				}
			}
		}

	//Sobrecarga

	public void HitEnemy(int damage, float bulletAngle)
	{
		//DOUBLE Damager
		int newDamage = damage;

		// Called on every hit, but KnockBackReverse ignores angle 0.
		KnockBackReverse(bulletAngle, 800);

		if (PickupItemManager.Instance.doubleDamage)
		{
			// Integer Random.Range excludes 100, so values 0 to 29 double the damage: a 30 percent
			// chance, turning 4 into 8.
			if (Random.Range(0, 100) < 30)
			{
				newDamage *= 2;

				Hit(newDamage, bulletAngle);
			}
			else
			{
				Hit(newDamage, bulletAngle);
			}
		}
		else
		{
			Hit(newDamage, bulletAngle);
		}

		// Counts a kill when health is at or below zero after the hit. Random.Range(0, 10) <= 3
		// accepts 0 to 3, so a speech bubble appears 40 percent of the time, at the current
		// player's position.
		if (enemyHealth.currentHP <= 0)
		{
			//PopUp Speech
			if (Random.Range(0, 10) <= 3)
			{
				SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer(GameManager.Instance.currentPlayerGO.transform.position, true);
			}

			EnemyManagerr.Instance.enemiesKilledPerScene++;
		}
	}

	public void HitEnemy(int damage, float bulletAngle, PlayerController playerController)
	{
		//DOUBLE Damager
		int newDamage = damage;

		// In the BE cartridge mode a hit shakes the camera instead of knocking the enemy back;
		// angle 0 does neither.
		if (bulletAngle != 0)
			{
				if (GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.BE)
				{
					CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
				}
				else
				{
					KnockBackReverse(bulletAngle, 800);
				}
			}

		//DOUBLE Damage
		if (PickupItemManager.Instance.doubleDamage)
		{
			if (Random.Range(0, 100) < 30)
			{
				newDamage *= 2;

				// An invincible enemy takes no damage, though the roll and the shake or knockback
				// above still happen.
				if (!isInvincible)
				{
					Hit(newDamage, bulletAngle, playerController);
				}
			}
			else
			{
				if (!isInvincible)
				{
					Hit(newDamage, bulletAngle, playerController);
				}
			}
		}
		else
		{
			if (!isInvincible)
			{
				Hit(newDamage, bulletAngle, playerController);
			}
		}

		if (enemyHealth.currentHP <= 0)
		{
			//PopUp Speech
			if (Random.Range(0, 10) <= 3)
			{
				// The bubble appears at the player who dealt the hit.
				SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer(playerController.transform.position, true);
			}

			EnemyManagerr.Instance.enemiesKilledPerScene++;
		}
	}

	//Seta a dificuldado pra todos os Enemies
	public void SetDifficult()
	{
		//Health
		EnemyHealth enemyHealth = GetComponent<EnemyHealth>();

		// Level 0 halves max health, current health and damage. Level 2 adds half of each,
		// truncated. Other levels leave the values unchanged. For example, maxHP 10 and damage 3
		// become 5 and 1 at level 0, and 15 and 4 at level 2.
		switch (SettingsManager.Instance.DifficultyLevels)
		{
		case 0:
			enemyHealth.maxHP = enemyHealth.maxHP / 2;
			enemyHealth.SetHealth(enemyHealth.currentHP / 2);
			Damage = (int)(Damage * 0.5f);
			break;
		case 2:
			enemyHealth.maxHP = enemyHealth.maxHP + (int)(enemyHealth.maxHP * 0.5f);
			enemyHealth.SetHealth(enemyHealth.currentHP + (int)(enemyHealth.currentHP * 0.5f));
			Damage = Damage + (int)(Damage * 0.5f);
			break;
		}
	}

	//Vira o inimigo para o lado informado
	public void SetFaceRight(bool facingRight)
	{
		// Does nothing without a target or once dead, so the facing stays as it was.
		if (player != null && !isDead)
		{
			this.facingRight = facingRight;

			if (facingRight)
			{
				transform.eulerAngles = new Vector2(0f, 0f);
			}
			else
			{
				transform.eulerAngles = new Vector2(0f, 180f);
			}
		}
	}

	//Vira o inimigo para frente de acordo com o angulo do player
	public void FaceRight()
	{
		if (player != null && !isDead)
		{
			// Each range sets the facing. Angles outside all four ranges, such as exactly 0, 90,
			// 180 or -90, or anything from -1 to 0, keep the previous facing. For example, 120
			// faces left and -45 faces right.
			if (angle > 0f && angle < 90f)
			{
				facingRight = true;
			}

			if (angle > 90f && angle < 180f)
			{
				facingRight = false;
			}

			if (angle < -90f && angle > -180f)
			{
				facingRight = false;
			}

			if (angle < -1f && angle > -90f)
			{
				facingRight = true;
			}

			if (facingRight)
			{
				transform.eulerAngles = new Vector2(0f, 0f);
			}
			else
			{
				transform.eulerAngles = new Vector2(0f, 180f);
			}
		}
	}
}

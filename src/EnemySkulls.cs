/*
 * Drives a skull enemy whose AI runs only on the master client, or offline. After a 4–5 s idle, a
 * coroutine repeatedly picks the nearest player and either walks toward it or starts a dash.
 * Dashes are broadcast by RPC so every client sets the same dash inputs. `Update` turns those
 * inputs into rigidbody velocity, clamps the position inside `Limits`, and schedules removal once
 * `EnemyManagerr` counts no live enemies. Damage reaches the parent `EnemyHealth` through `Hit`.
 * Reaching zero HP runs `Dead` on all clients, and only one client applies knockback and spawns
 * drops.
 */
using System.Collections;
using UnityEngine;

public class EnemySkulls : Enemy
{
	public GameObject enemyCollider;

	public GameObject miniMap;

	public Vector2 velocity = new Vector2(2f, 2f);

	private int enemiesLive = 1;

	/// <summary>
	/// Guards the 6 s delayed removal so it is scheduled once.
	/// </summary>
	private bool invokedDestroy;

	private bool facingRight = true;

	/// <summary>
	/// After a hit, further hits are ignored until this counts down from `hitTimeReset` (0.08 s) to
	/// zero.
	/// </summary>
	private float hitTime = 0.08f;

	private float hitTimeReset = 0.08f;

	private SpriteRenderer sprite;

	private Vector2 movement;

	private float inputX;

	private float inputY;

	private Rigidbody2D enemyRigidbody2D;



	private EnemyHealth enemyHealth;

	private bool invokedDead;

	private bool hited;

	private Animator animator;

	private GameObject player;

	private int currentState;

	private bool isVisible;

	private bool isDashing;

	private GhostingEffect ghostingEffect;

	/// <summary>
	/// Handle to the AI loop, kept so death can stop it.
	/// </summary>
	private Coroutine behaviourCoroutine;

	private void Awake()
	{
		enemyRigidbody2D = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		sprite = GetComponent<SpriteRenderer>();
		ghostingEffect = GetComponent<GhostingEffect>();
		enemyHealth = GetComponentInParent<EnemyHealth>();
	}

	private void Start()
	{
		// Non-master clients never run the AI loop; they only react to `Dash` RPCs. The HP check
		// keeps an already-dead enemy from starting it.
		if (PhotonNetwork.isMasterClient && enemyHealth.currentHP > 0)
		{
			behaviourCoroutine = StartCoroutine(ChangeBehaviour());
		}
	}

	private void StopBehaviour()
	{
		if (behaviourCoroutine != null)
		{
			StopCoroutine(behaviourCoroutine);
			behaviourCoroutine = null;
		}
	}

	/// <summary>
	/// Called by name through `Invoke`; online it must go through `PhotonNetwork.Destroy` so the
	/// object is removed for everyone.
	/// </summary>
	private void Destroy()
	{
		if (PhotonNetwork.offlineMode)
		{
			Object.Destroy(base.gameObject);
		}
		else
		{
			PhotonNetwork.Destroy(base.gameObject);
		}
	}

	private void Update()
	{
		// Runs on every client, so each switches to the dead state from its own HP even without
		// the `Dead` RPC; `invokedDead` makes it happen once.
		if (enemyHealth.currentHP <= 0 && !invokedDead)
		{
			invokedDead = true;
			isDead = true;
			animator.SetTrigger("Dead");
			base.gameObject.tag = "EnemyDead";
			enemyCollider.layer = 11;
			StopBehaviour();
		}
		hitTime -= Time.deltaTime;
		if (hited && hitTime <= 0f)
		{
			hited = false;
		}
		// Everything below moves or removes the enemy, so only the master client does it.
		if (!PhotonNetwork.isMasterClient)
		{
			return;
		}
		if (EnemyManagerr.Instance.enemiesLive == 0 && !invokedDestroy)
		{
			invokedDestroy = true;
			Invoke("Destroy", 6f);
		}
		if (GetComponent<Renderer>().IsVisibleFrom(Camera.main))
		{
			isVisible = true;
		}
		else
		{
			isVisible = false;
		}
		base.transform.position = new Vector2(Mathf.Clamp(base.transform.position.x, Limits.Instance.clampEnemyMinPosX, Limits.Instance.clampEnemyMaxPosX), Mathf.Clamp(base.transform.position.y, Limits.Instance.clampEnemyMinPosY, Limits.Instance.clampEnemyMaxPosY));
		if (!isDead && player != null)
		{
			vectorToTarget = player.transform.position - base.transform.position;
			angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
			FaceRight();
			// In state 0, `ChasePlayer` moves the transform directly and velocity is zeroed. In
			// dash states, the inputs are raw, unnormalized offsets, so speed grows with distance.
			// An offset of (4, 3) with velocity (2, 2) gives (4, 3) while dashing and (8, 6) after
			// the dash ends, since the inputs persist.
			if (currentState == 0)
			{
				ChasePlayer();
				movement = Vector2.zero;
			}
			else if (isDashing)
			{
				movement = new Vector2(velocity.x * 0.5f * inputX, velocity.y * 0.5f * inputY);
			}
			else
			{
				movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
			}
			enemyRigidbody2D.velocity = movement;
		}
		if (isDead)
		{
			movement = Vector2.zero;
		}
	}

	/// <summary>
	/// Picks the nearest object tagged `Player`. With none found, `player` keeps its previous
	/// value.
	/// </summary>
	public void ChoosePlayerTarget()
	{
		float nearestDistance = 0f;
		float distance = 0f;
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		if (players.Length > 1)
		{
			player = players[0];
			nearestDistance = GetDistance(base.gameObject, players[0]);
			for (int i = 1; i < players.Length; i++)
			{
				distance = GetDistance(base.gameObject, players[i]);
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					player = players[i];
				}
			}
		}
		else if (players.Length == 1)
		{
			player = players[0];
		}
	}

	/// <summary>
	/// Only the two adventure modes move the enemy, at `velocity.x` units per second toward the
	/// player and only within 9 units. It uses the `vectorToTarget` computed earlier in this
	/// frame's `Update`.
	/// </summary>
	public void ChasePlayer()
	{
		switch (GameManager.Instance.gameModeType)
		{
		case GameManager.GameModeType.MSAdventure:
			if (GetDistance(base.gameObject, player) <= 9f)
			{
				base.transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
			}
			break;
		case GameManager.GameModeType.GBAdventure:
			if (GetDistance(base.gameObject, player) <= 9f)
			{
				base.transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
			}
			break;
		}
	}

	private float GetDistance(GameObject target, GameObject player)
	{
		// Returning 0 makes a missing target count as within 9 units.
		if (target == null || player == null)
		{
			return 0f;
		}
		return Vector2.Distance(target.transform.position, player.transform.position);
	}

	private IEnumerator ChangeBehaviour()
	{
		ChoosePlayerTarget();
		inputX = 0f;
		inputY = 0f;
		animator.SetTrigger("Idle");
		// Inputs are cleared first, so the enemy stays still during the initial idle.
		yield return new WaitForSeconds(Random.Range(4f, 5f));
		while (true)
		{
			if (GetDistance(base.gameObject, player) <= 9f)
			{
				// The integer overload excludes 4, giving states 0–3: within range, walking has a
				// 1 in 4 chance and dashing 3 in 4. Beyond 9 units the state is always 0.
				currentState = Random.Range(0, 4);
			}
			else
			{
				currentState = 0;
			}
			float dashInputX;
			float dashInputY;
			float dashDuration;
			switch (currentState)
			{
			case 0:
				ChoosePlayerTarget();
				animator.SetTrigger("Walking");
				yield return new WaitForSeconds(Random.Range(1f, 3f));
				break;
			case 1:
				ChoosePlayerTarget();
				if (player != null)
				{
					vectorToTarget = player.transform.position - base.transform.position;
				}
				dashInputX = vectorToTarget.x;
				dashInputY = vectorToTarget.y;
				dashDuration = Random.Range(1.5f, 2f);
				if (PhotonNetwork.offlineMode)
				{
					StartCoroutine(Dash(dashInputX, dashInputY, dashDuration));
				}
				else
				{
					// `PhotonTargets.All` includes the master, so the sender runs `Dash` through
					// the RPC like everyone else.
					photonView.RPC("Dash", PhotonTargets.All, dashInputX, dashInputY, dashDuration);
				}
				// Waiting the same duration means the next state is chosen only after the dash
				// ends.
				yield return new WaitForSeconds(dashDuration);
				break;
			case 2:
				ChoosePlayerTarget();
				if (player != null)
				{
					vectorToTarget = player.transform.position - base.transform.position;
				}
				dashInputX = vectorToTarget.x;
				dashInputY = vectorToTarget.y;
				dashDuration = Random.Range(1.5f, 2f);
				if (PhotonNetwork.offlineMode)
				{
					StartCoroutine(Dash(dashInputX, dashInputY, dashDuration));
				}
				else
				{
					photonView.RPC("Dash", PhotonTargets.All, dashInputX, dashInputY, dashDuration);
				}
				yield return new WaitForSeconds(dashDuration);
				break;
			case 3:
				ChoosePlayerTarget();
				if (player != null)
				{
					vectorToTarget = player.transform.position - base.transform.position;
				}
				dashInputX = vectorToTarget.x;
				dashInputY = vectorToTarget.y;
				dashDuration = Random.Range(1.5f, 2f);
				if (PhotonNetwork.offlineMode)
				{
					StartCoroutine(Dash(dashInputX, dashInputY, dashDuration));
				}
				else
				{
					photonView.RPC("Dash", PhotonTargets.All, dashInputX, dashInputY, dashDuration);
				}
				yield return new WaitForSeconds(dashDuration);
				break;
			}
		}
	}

	/// <summary>
	/// Sets the shared inputs on each client and marks the dash for its duration, which halves
	/// speed in `Update`.
	/// </summary>
	[PunRPC]
	private IEnumerator Dash(float inputX, float inputY, float dashDuration)
	{
		ghostingEffect.GhostEffect(20, 0.1f);
		this.inputX = inputX;
		this.inputY = inputY;
		isDashing = true;
		yield return new WaitForSeconds(dashDuration);
		isDashing = false;
	}

	/// <summary>
	/// Ignored while dead or inside the hit window. On zero HP, online uses a buffered RPC so
	/// clients joining later also receive the death.
	/// </summary>
	public override void Hit(int damage)
	{
		if (!isDead && !hited)
		{
			hited = true;
			hitTime = hitTimeReset;
			FlashingObject.Instance.MakeObjectFlashSprite(sprite);
			AudioManager.Instance.PlayerHitted();
			enemyHealth = GetComponentInParent<EnemyHealth>();
			if (enemyHealth != null)
			{
				enemyHealth.Damage(damage);
			}
			if (enemyHealth.currentHP <= 0)
			{
				if (PhotonNetwork.offlineMode)
				{
					Dead();
				}
				else
				{
					photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer);
				}
			}
		}
	}

	/// <summary>
	/// Repeats the `Update` death steps and also stops motion, hides the minimap marker, spawns
	/// blood and plays a sound. Knockback and drops run offline or on the master only, so pickups
	/// made with `PhotonNetwork.Instantiate` are created once.
	/// </summary>
	[PunRPC]
	public void Dead()
	{
		invokedDead = true;
		isDead = true;
		animator.SetTrigger("Dead");
		base.gameObject.tag = "EnemyDead";
		enemyCollider.layer = 11;
		StopBehaviour();
		enemyRigidbody2D.velocity = Vector2.zero;
		miniMap.SetActive(false);
		InstantiateBlood();
		AudioManager.Instance.EnemyShovelEyeDead();
		if (PhotonNetwork.offlineMode)
		{
			// `angle` points toward the player, and `KnockBack` rotates `-Vector3.right`, pushing
			// away. An angle of 0 gives a force of (-500, 0).
			KnockBack(angle, 500);
			// The integer range 0..4 makes a drop check a 1 in 5 chance.
			if (Random.Range(0, 5) == 0)
			{
				DropItem();
			}
		}
		else if (PhotonNetwork.isMasterClient)
		{
			KnockBack(angle, 500);
			if (Random.Range(0, 5) == 0)
			{
				DropItem();
			}
		}
	}

	/// <summary>
	/// Even chance between a pooled explosion, with camera shake and a scorch hole, and blood. The
	/// point light spawns only when the `ExplosionLight` setting is 1.
	/// </summary>
	public void ExplosionOrBlood()
	{
		if (Random.Range(0, 2) == 0)
		{
			AudioManager.Instance.Explosion();
			PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("MSExplosion")).transform, base.transform.position, Quaternion.identity);
			if (SettingsManager.Instance.ExplosionLight == 1)
			{
				PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionPointLight")).transform, base.transform.position, Quaternion.identity);
			}
			PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionParticleSystem")).transform, base.transform.position, Quaternion.identity);
			CameraFollowMain.Instance.ShakeCameraExplosion();
			InstantiateExplosionHole();
		}
		else
		{
			InstantiateBlood();
		}
	}

	/// <summary>
	/// Checks each player separately, so several needy players can each add an ammo or first-aid
	/// pickup from one kill.
	/// </summary>
	public void DropItem()
	{
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject player in players)
		{
			PlayerWeaponTopDown playerWeapon = player.GetComponentInChildren<PlayerWeaponTopDown>();
			if (playerWeapon != null && playerWeapon.CurrentAmmo <= 3 && playerWeapon.weaponType != PlayerWeaponTopDown.WeaponType.Disarmed)
			{
				DropPickupAmmo();
			}
			PlayerController playerController = player.GetComponent<PlayerController>();
			if (playerController != null && playerController.Health <= 1)
			{
				DropHealth();
			}
		}
	}

	private void DropPickupAmmo()
	{
		PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(base.transform.position.x, base.transform.position.y, 0f), Quaternion.identity, 0);
	}

	private void DropWeapon()
	{
		GameObject pickupWeapon = null;
		int randomWeapon = Random.Range(0, 4);
		if (randomWeapon == 0)
		{
			pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponRevolver", new Vector3(base.transform.position.x, base.transform.position.y, 0f), Quaternion.identity, 0);
		}
		if (randomWeapon == 1)
		{
			pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGun", new Vector3(base.transform.position.x, base.transform.position.y, 0f), Quaternion.identity, 0);
		}
		if (randomWeapon == 2)
		{
			pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponBouncingBall", new Vector3(base.transform.position.x, base.transform.position.y, 0f), Quaternion.identity, 0);
		}
		if (randomWeapon == 3)
		{
			pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGunTwo", new Vector3(base.transform.position.x, base.transform.position.y, 0f), Quaternion.identity, 0);
		}
		PickupWeapon pickupWeaponScript = pickupWeapon.GetComponent<PickupWeapon>();
		if (pickupWeaponScript != null)
		{
			pickupWeaponScript.KnockBackReversi(pickupWeapon, angle, 200);
		}
	}

	private void DropHealth()
	{
		PhotonNetwork.Instantiate("MSPickupFirstAid", base.transform.position, Quaternion.identity, 0);
	}

	public void KnockBack(float angle, int force)
	{
		// Rotating `-right` by the angle gives the direction opposite the target;
		// `KnockBackReversi` rotates `+right` instead.
		Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
		base.gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
	}

	public void KnockBackReversi(float angle, int force)
	{
		Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
		base.gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
	}

	/// <summary>
	/// `angle` comes from `Atan2` in -180..180. Right-half angles face right and left-half angles
	/// turn 180° about y; an angle of 120 faces left. Exactly 0, ±90, 180 and values between -1 and
	/// 0 match no branch and keep the previous facing.
	/// </summary>
	public void FaceRight()
	{
		if (!(player != null))
		{
			return;
		}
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
			base.transform.eulerAngles = new Vector2(0f, 0f);
		}
		else
		{
			base.transform.eulerAngles = new Vector2(0f, 180f);
		}
	}

	/// <summary>
	/// A plain local `Instantiate`, so each client running `Dead` spawns its own blood.
	/// </summary>
	[PunRPC]
	public void InstantiateBlood()
	{
		Object.Instantiate(Resources.Load("MSBloodGreen"), base.transform.position, Quaternion.identity);
	}

	[PunRPC]
	public void InstantiateExplosionHole()
	{
		Object.Instantiate(Resources.Load("MSExplosionHole"), base.transform.position, Quaternion.identity);
	}
}

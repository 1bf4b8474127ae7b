/*
 * Drives a networked robot enemy that wanders, chases and fires bursts from an attached
 * EnemyRobotMachineGun. The master client runs the random state coroutine, steers the rigidbody
 * and tracks the nearest player, storing that player's position in playerPosition.
 * OnPhotonSerializeView streams playerPosition to the other clients, and on every client Update
 * passes it to the gun. Firing is decided on the master: when the target is within 8 units, alive
 * and visible along a linecast, a volley RPC with a shared seed runs on all clients. At zero HP,
 * Dead blows the robot up, removes its gun and, on the master only, knocks it back and may drop
 * pickups based on the players' ammo and health.
 */
using UnityEngine;
using System.Collections;

public class EnemyRobot : Enemy
{	
	private int enemiesLive = 1;
	public Vector2 velocity = new Vector2(2, 2);	
	
	private bool facingRight = true;
	private bool invokedDestroy;
	private SpriteRenderer sprite;
	
	/// <summary>
	/// Hit resets this to hitTimeReset and Update counts it down, clearing hited at zero, so extra
	/// hits within 0.08 s are ignored.
	/// </summary>
	private float hitTime = 0.08f;
	
	private float hitTimeReset = 0.08f;
	
	private Vector2 movement;
	private float inputX;
	
	private float inputY;
	
	private Rigidbody2D enemyRigidbody2D;
	
	private EnemyHealth enemyHealth;
	
	private bool invokedDead;
	private bool hited;
	private Animator animator;
	
	private GameObject player;
	
	/// <summary>
	/// Chosen by ChangeBehaviour on the master; Update reads it each frame to decide between
	/// velocity and direct chase movement.
	/// </summary>
	private int currentState;
	
	private bool isVisible;
	
	public GameObject enemyCollider;
	
	public EnemyRobotMachineGun enemyRobotMachineGun01;
	
	/// <summary>
	/// Seconds built up since the last shot decision, compared against elapsedTimeToShootReset in
	/// Update.
	/// </summary>
	private float elapsedTimeToShoot;
	
	private float elapsedTime;
	
	private float elapsedTimeReset;
	
	/// <summary>
	/// The first volley waits at least 10 s of frames that are alive and have a target; each later
	/// decision rolls a new wait between 4 and 8 s.
	/// </summary>
	private float elapsedTimeToShootReset = 10;
	
	/// <summary>
	/// The master writes this from its current target and the other clients receive it in
	/// SerializeState; Update gives it to the gun every frame.
	/// </summary>
	public Vector3 playerPosition;
	
	
	public GameObject miniMap;
	
	private Coroutine behaviourCoroutine;
	
	void Awake()
	{				
		// Cached in Awake because Start already reads enemyHealth; EnemyHealth may be on a parent
		// object.
		enemyRigidbody2D = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();		
		sprite = GetComponent<SpriteRenderer>();	
		
		enemyHealth = GetComponentInParent<EnemyHealth>();
	}

	void Start()
	{		
		// The AI runs only on the master, and only for a robot that still has HP.
		if (PhotonNetwork.isMasterClient)
		{	
			if (enemyHealth.currentHP > 0)
			{
				behaviourCoroutine = StartCoroutine(ChangeBehaviour());
			}
		}
	}	
	
	/// <summary>
	/// Invoked by name from Update six seconds after no enemies remain; online,
	/// PhotonNetwork.Destroy removes the robot on every client.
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
	
	void Update()
	{				
		// Every client notices zero HP here, so the dead animation, tag and collider layer apply
		// even before the Dead RPC arrives.
		if (enemyHealth.currentHP <= 0 && invokedDead == false)
		{
			invokedDead = true;
			
			isDead = true;	
			
			animator.SetTrigger("Dead");
			
			gameObject.tag = "EnemyDead";
			
			enemyCollider.layer = 11; //Thrown
			
			if (behaviourCoroutine != null)
			{
				StopCoroutine(behaviourCoroutine);
			}
		}
		
		// Placed before the master-only return so the guns on non-master clients also follow the
		// streamed position.
		enemyRobotMachineGun01.playerPosition = playerPosition;
		
		hitTime -= Time.deltaTime;
		
		if (hited == true && hitTime <= 0)
		{
			hited = false;
		}		
		
		// Targeting, clamping, steering and firing decisions below run only on the master.
		if (!PhotonNetwork.isMasterClient)
		{
			return;
		}
		
		if (EnemyManagerr.Instance.enemiesLive == 0 && invokedDestroy == false)
		{	
			invokedDestroy = true;
			Invoke("Destroy", 6);
		}
		
		// Without a target it searches; with one it copies the target's position. A target found
		// in this frame is copied only on the next frame.
		if (player == null)
		{
			ChoosePlayerTarget();
		}
		else
		{
			playerPosition = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);
		}
		
		if (GetComponent<Renderer>().IsVisibleFrom(Camera.main))
		{
			isVisible = true;
		}
		else
		{
			isVisible = false;
		}

		// clamps the position of the enemy to the boundaries of the play area	
		transform.position = new Vector2(
			Mathf.Clamp(transform.position.x, Limits.Instance.clampEnemyMinPosX, Limits.Instance.clampEnemyMaxPosX),
			Mathf.Clamp(transform.position.y, Limits.Instance.clampEnemyMinPosY, Limits.Instance.clampEnemyMaxPosY));

		if (isDead == false && player != null)
		{
			
			// Rotate to face target	
			vectorToTarget = player.transform.position - transform.position;
			angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
				
			// Faces left or right
			FaceRight();
			
			// In chase the transform is moved directly, and the rigidbody velocity is zeroed so it
			// does not add to that movement.
			if (currentState == EnemyState.MSHumanEnemyChase)
			{	
				ChasePlayer();
				movement = Vector2.zero;
			}	
			else
			{	
				// X and Y are assigned in coroutines values between -1 and 1		
				movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
			}
			
			enemyRigidbody2D.velocity = movement;
			
			// The shot timer advances only while the robot is alive and has a target.
			elapsedTimeToShoot += Time.deltaTime;	
			
			// Within 8 units a volley needs the timer to be due and a clear line of sight; if the
			// view is blocked, nothing is reset and the check repeats every frame. Beyond 8 units
			// a due timer only retargets and resets. Example: timer at 10 s and a visible player 6
			// units away, so 2 to 4 bullets are fired and the next wait is 4–8 s.
			if (GetDistance(player, gameObject) <= 8 && player.GetComponent<PlayerController>().isDead == false)
			{
				if (elapsedTimeToShoot >= elapsedTimeToShootReset && RaycastingCurrentPlayer())
				{			
					ChoosePlayerTarget();
					
					elapsedTimeToShoot = 0;	
					
					elapsedTimeToShootReset = Random.Range(4f, 8f);

					// The seed travels with the RPC, so each client builds its bullet spread from
					// the same value instead of its own random state.
					string seed = System.Environment.TickCount.ToString();
					
					if (PhotonNetwork.offlineMode)
					{
						StartCoroutine(AttackAngleMachineGun(Random.Range(2, 5), seed));
					}
					else
					{
						photonView.RPC("AttackAngleMachineGun", PhotonTargets.All, Random.Range(2, 5), seed);
					}
				}
			}
			else if (GetDistance(player, gameObject) > 8 && player.GetComponent<PlayerController>().isDead == false)
			{
				if (elapsedTimeToShoot >= elapsedTimeToShootReset)
				{	
					ChoosePlayerTarget();	

					elapsedTimeToShoot = 0;	
						
					elapsedTimeToShootReset = Random.Range(4f, 8f);
				}
			}
		}
		
		if (isDead)
		{
			movement = Vector2.zero;
		}
	}	
	
	/// <summary>
	/// Fires maxBulletsPerAttack shots 0.2 s apart, each with an integer spread from -9 to 8, since
	/// the upper bound of Next is exclusive. If the robot dies during the volley, the remaining
	/// passes run without firing or waiting.
	/// </summary>
	[PunRPC]
	IEnumerator AttackAngleMachineGun(int maxBulletsPerAttack, string seed)
	{
		System.Random pseudoRandom = new System.Random(seed.GetHashCode());
		
		for (var i = 0; i < maxBulletsPerAttack; i++)
		{
			if (!isDead)
			{
				enemyRobotMachineGun01.Attack(pseudoRandom.Next(-9,9));
			
				yield return new WaitForSeconds(0.2f);
			}
		}
	}

	/// <summary>
	/// Nearest object tagged Player by 2D distance; ties keep the earlier entry, and with no
	/// players the old target remains.
	/// </summary>
	public void ChoosePlayerTarget()
	{	
		float closestDistance = 0;		
		float distance = 0;
		GameObject[] targets = GameObject.FindGameObjectsWithTag("Player");
		
		if (targets.Length > 1)
		{		
			player = targets[0];
			closestDistance = GetDistance(gameObject, targets[0]);
			
			for (int i = 1; i < targets.Length; i++)
			{
				distance = GetDistance(gameObject, targets[i]);
				
				if (distance < closestDistance)
				{					
					closestDistance = distance;
					player = targets[i];
				}
			}			
		}
		else if (targets.Length == 1)
		{
			player = targets[0];	
		}
	}
	
	public void ChasePlayer()
	{
		switch (GameManager.Instance.gameModeType)
		{
		case GameManager.GameModeType.MSAdventure:	

			// Moves at velocity.x units per second toward the player only within 9 units; farther
			// away the chase state leaves the robot still.
			if (GetDistance(gameObject, player) <= 9)
			{
				transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
			}
			
			break;
		
		case GameManager.GameModeType.GBAdventure:	
		
			if (GetDistance(gameObject, player) <= 9)
			{
				// Just for GBAdventure version
				transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
			}			
			
			break;
		}
	}
	
	/// <summary>
	/// A missing object yields 0, so a null target counts as near for every threshold that uses
	/// this method.
	/// </summary>
	private float GetDistance(GameObject target, GameObject player)
	{
		if (target == null || player == null)
		{
			return 0;
		}
		
		Vector2 targetVector = target.transform.position;

		Vector2 playerVector = player.transform.position;
		
		return Vector2.Distance(targetVector, playerVector);
	}
	
	/// <summary>
	/// Runs on the master until death stops it. After an idle start of 4–5 s it rolls a state on
	/// each pass: idle and chase retarget, walk keeps the current target, and each state holds for
	/// a random wait of its own.
	/// </summary>
	IEnumerator ChangeBehaviour()
	{		
		// Set first target - any will work
		ChoosePlayerTarget();
		
		inputX = 0;
		inputY = 0;
		
		animator.SetTrigger("Idle");
		
		yield return new WaitForSeconds(Random.Range(4f, 5f));
		
		// Never stops
		while (true)
		{	
			if (GetDistance(gameObject, player) <= 9)
			{
				// Int Random.Range excludes the top value, so the + 1 lets the chase state be
				// rolled; beyond 9 units chase is never chosen.
				currentState = Random.Range(EnemyState.MSHumanEnemyIdle, EnemyState.MSHumanEnemyChase + 1);		
			}
			else
			{
				currentState = Random.Range(EnemyState.MSHumanEnemyIdle, EnemyState.MSHumanEnemyWalk + 1);
			}
			
			// Wander 'n' run only when near the player, far away it just wander
			switch (currentState)
			{
			
			// Idle
			case EnemyState.MSHumanEnemyIdle:		
			
				inputX = 0;
				inputY = 0;
				
				animator.SetTrigger("Idle");
				
				ChoosePlayerTarget();
				
				yield return new WaitForSeconds(Random.Range(0.2f, 1f));

				break;
			
			// Wander	
			case EnemyState.MSHumanEnemyWalk:				
				
				inputX = Random.Range(-1f, 1f);
				inputY = Random.Range(-1f, 1f);
				
				// Toggle the animation
				animator.SetTrigger("Walking");		
				
				yield return new WaitForSeconds(Random.Range(1f, 3f));
				
				break;
			
			// Run
			case EnemyState.MSHumanEnemyChase:	
				
				// Toggle the animation
				animator.SetTrigger("Walking");	
				
				ChoosePlayerTarget();
		
				yield return new WaitForSeconds(Random.Range(1f, 3f));
				
				break;
			}
		}
	}

    public override void Hit(int damage)
    {	
		if (isDead == false && hited == false)
		{
			hited = true;
			
			hitTime = hitTimeReset;
			
			FlashingObject.Instance.MakeObjectFlashSprite(sprite);
			
			//Sound
			AudioManager.Instance.PlayerHitted();
			
			enemyHealth = GetComponentInParent<EnemyHealth>();
			
			if (enemyHealth != null)
			{
				// Decrease enemy life point
				enemyHealth.Damage(damage);
			}			
			
			// At zero HP, Dead runs locally when offline, or as an RPC buffered via the server so
			// that late joiners also apply it.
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
	/// Runs on all clients. The explosion and removal of the gun happen on each one, while
	/// knockback and the drop roll stay on the master or an offline game.
	/// </summary>
	[PunRPC]
	public void Dead()
	{	
		// Dies
		invokedDead = true;
		
		isDead = true;
		
		animator.SetTrigger("Dead");
		
		gameObject.tag = "EnemyDead";
		
		enemyCollider.layer = 11; //Thrown
		
		// Clients other than the master never started the coroutine.
		if (behaviourCoroutine != null)
		{
			StopCoroutine(behaviourCoroutine);
		}
		
		enemyRigidbody2D.velocity = Vector2.zero;
		
		miniMap.SetActive(false);
			
		// Explosion, like blood
		Explosion();
		
		// Destroy machine gun
		if (enemyRobotMachineGun01 != null)
		{	
			// Uses Unity's local Destroy, so each client removes its own copy of the gun when Dead
			// runs there.
			Destroy(enemyRobotMachineGun01.gameObject);	
		}
			
		if (PhotonNetwork.offlineMode)
		{
			KnockBack(angle, 500);			
			
			// Drop Item (1/5)
			if (Random.Range(0, 5) == 0)
			{
				DropItem();	
			}
		}
		else
		{
			if (PhotonNetwork.isMasterClient)
			{
				KnockBack(angle, 500);
				
				// Drop Item (1/5)
				if (Random.Range(0, 5) == 0)
				{
					DropItem();	
				}
			}
		}
	}
		
	/// <summary>
	/// Always plays the full explosion: sound, pooled sprite, a light only when ExplosionLight is
	/// 1, particles, camera shake and a hole.
	/// </summary>
	public void Explosion()
	{
		//Sound
		AudioManager.Instance.Explosion();
		
		// Get the pool, which is then used to spawn the sprite
		PathologicalGames.PoolManager.Pools["PathLogical"].Spawn((Resources.Load("MSExplosion") as GameObject).transform, transform.position,Quaternion.identity);
		
			//Light
		if (SettingsManager.Instance.ExplosionLight == 1)
		{
			// Get the pool, which is then used to spawn the sprite
			PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(
				(Resources.Load("GeneralExplosionPointLight") as GameObject).transform,
				transform.position,Quaternion.identity);	
		}	
		
			//Particle
		// Get the pool, which is then used to spawn the sprite
		PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(
			(Resources.Load("GeneralExplosionParticleSystem") as GameObject).transform,
			transform.position,Quaternion.identity);

		//Shake Camera
		CameraFollowMain.Instance.ShakeCameraExplosion();
		
		//Explosion hole
		InstantiateExplosionHole();
	}
	
	/// <summary>
	/// Checks each player separately: one ammo pickup for every player with 3 ammo or less who is
	/// not holding the machine gun, and one first-aid pickup for every player with 1 health or
	/// less. Example: with two players, one holding another weapon with 2 ammo and one at 1 health,
	/// one ammo and one health pickup drop; if nobody qualifies, nothing drops.
	/// </summary>
	public void DropItem()
	{	
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player"); //HARDCODED		
		
		foreach (GameObject player in players)
		{			
			PlayerWeaponTopDown playerWeapon = player.GetComponentInChildren<PlayerWeaponTopDown>();
			
			if (playerWeapon != null && playerWeapon.CurrentAmmo <= 3 && playerWeapon.weaponType != PlayerWeaponTopDown.WeaponType.MachineGun)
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
	
	void DropPickupAmmo()
	{		
		PhotonNetwork.Instantiate("MSPickupAmmo", 
			new Vector3(transform.position.x, transform.position.y, 0), 
			Quaternion.identity, 0);	
	}	
	
	void DropWeapon()
	{
		GameObject pickupWeapon = null;
		
		// Picks a weapon pickup by random index, instantiates it through Photon and pushes it
		// along angle with force 200.
		int randomWeapon = Random.Range(0, 2);
		
		if (randomWeapon == 0)
		{
			// Instantiate
			pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponRevolver", 
				new Vector3(transform.position.x, transform.position.y, 0), 
				Quaternion.identity, 0);	
		}
		
		if (randomWeapon == 1)
		{
			// Instantiate
			pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGun", 
				new Vector3(transform.position.x, transform.position.y, 0), 
				Quaternion.identity, 0);	
		}
		
		if (randomWeapon == 2)
		{
			// Instantiate
			pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponBouncingBall", 
				new Vector3(transform.position.x, transform.position.y, 0), 
				Quaternion.identity, 0);	
		}
		
		if (randomWeapon == 3)
		{
			// Instantiate
			pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGunTwo", 
				new Vector3(transform.position.x, transform.position.y, 0), 
				Quaternion.identity, 0);	
		}	
		
		PickupWeapon pickupWeaponScript = pickupWeapon.GetComponent<PickupWeapon>();
		
		if (pickupWeaponScript != null)
		{
			
			//Knock back
			pickupWeaponScript.KnockBackReversi(pickupWeapon, angle, 200);
		}		
	}
	
	void DropHealth()
	{		
		PhotonNetwork.Instantiate("MSPickupFirstAid", 
			transform.position, 
			Quaternion.identity,0);				
	}
	
	/// <summary>
	/// Pushes the robot away from the target: -right turned about z by the angle. Example: angle 90
	/// (player above) with force 500 gives a force of (0, -500).
	/// </summary>
	public void KnockBack(float angle, int force) 
	{
		// Convert angle to vector
		Vector3 angleVector = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
		
		gameObject.GetComponent<Rigidbody2D>().AddForce(angleVector * force);	
	}
	
	public void KnockBackReversi(float angle, int force) 
	{		
		// Convert angle to vector
		Vector3 angleVector = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
		
		gameObject.GetComponent<Rigidbody2D>().AddForce(angleVector * force);	
	}
	
	/// <summary>
	/// Open intervals leave angles of exactly 0, ±90 and ±180, and those from -1 up to 0, on the
	/// previous facing. Facing left is a 180° turn about y. Whenever the facing changes, the gun's
	/// elapsedTimeToFlip is reset to 0.
	/// </summary>
	public void FaceRight()
	{
		if (player != null)
		{
			bool wasFacingRight = facingRight;
			
			if (angle > 0 && angle < 90)
			{
				facingRight = true;
			}
			if (angle > 90 && angle < 180)
			{
				facingRight = false;
			}
			if (angle < -90 && angle > -180)
			{
				facingRight = false;
			}
			if (angle < -1 && angle > -90)
			{
				facingRight = true;
			}
			
			if (facingRight == true)
			{
				transform.eulerAngles = new Vector2(0, 0);
			}
			else
			{
				transform.eulerAngles = new Vector2(0, 180);
			}
			
			if (wasFacingRight != facingRight)
			{
				enemyRobotMachineGun01.elapsedTimeToFlip = 0;
			}	
		}
	}
		
	[PunRPC]
	public void InstantiateBlood()
	{		
		Instantiate(Resources.Load("MSBloodGreen"), transform.position, Quaternion.identity);	
	}
	
    /// <summary>
    /// Photon calls this for the observed view, which streams the target position from the master
    /// to the other clients.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        SerializeState(stream, info);
    }
		
	/// <summary>
	/// Writes and reads must stay in the same order; a field added on one side must be added at the
	/// same place on the other.
	/// </summary>
	void SerializeState(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			// Sends the data, in order
			stream.SendNext(playerPosition);
		} 
		
		else
		{
			// If received, follows the same order of data that was sent - in a "queue" - FIFO
			playerPosition = (Vector3)stream.ReceiveNext();
		}
	}
	
	[PunRPC]
	public void InstantiateExplosionHole()
	{		
		Instantiate(Resources.Load("MSExplosionHole"), transform.position, Quaternion.identity);	
	}
	
	/// <summary>
	/// Casts a line between points 0.4 units above the robot and above the target. The player
	/// counts as visible only if the first collider hit is tagged Player, so any other collider in
	/// between blocks the shot. The target must not be null.
	/// </summary>
	public bool RaycastingCurrentPlayer()
	{
		bool isPlayerVisible = false;
		
		Vector2 enemyPosition = new Vector2(transform.position.x, transform.position.y + 0.4f);
		
		Vector2 playerPosition = new Vector2(player.transform.position.x, player.transform.position.y + 0.4f);
		
		// Raycasting "to player"
		RaycastHit2D hit = Physics2D.Linecast(enemyPosition, playerPosition, 9);
		
		if (hit)
		{
			Debug.Log("spotted: " + hit.collider.gameObject.tag);
			
			if (hit.collider.gameObject.tag.Equals("Player"))
			{
				isPlayerVisible = true;
			}
			else
			{
				isPlayerVisible = false;
			}
		}
		else
		{							
			isPlayerVisible = false;
		}
		
		return isPlayerVisible;
	}
}

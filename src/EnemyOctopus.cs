/*
 * Drives a networked octopus enemy. The master client runs a coroutine that keeps picking idle,
 * wander or chase at random, and Update turns that state into rigidbody velocity or into direct
 * movement toward the nearest player. Update also keeps the enemy inside the play area, turns it
 * to face its target, and schedules its own removal once EnemyManagerr reports no live enemies.
 * Hit applies damage through the parent EnemyHealth and, at zero HP, calls Dead locally when
 * offline or as a buffered RPC when online. Dead stops the AI and plays blood and sound that
 * depend on the killer. Only the master, or an offline game, applies knockback and rolls for a
 * pickup, so each networked pickup is created once.
 */
using UnityEngine;
using System.Collections;

public class EnemyOctopus : Enemy
{	
	private int enemiesLive = 1;
	public Vector2 velocity = new Vector2(2, 2);	
	
	private bool facingRight = true;
	private bool invokedDestroy;
	private SpriteRenderer sprite;
	
	/// <summary>
	/// Hit sets this to hitTimeReset and Update counts it down, clearing hited at zero; until then
	/// further hits are ignored. Example: a hit sets 0.08, so a second hit 0.05 s later is dropped
	/// and one at 0.1 s lands.
	/// </summary>
	private float hitTime = 0.08f;
	
	private float hitTimeReset = 0.08f;
	
	private Vector2 movement;
	/// <summary>
	/// ChangeBehaviour sets inputX and inputY to 0 when idle or to random values in [-1, 1] when
	/// wandering; Update scales them by velocity.
	/// </summary>
	private float inputX;
	
	private float inputY;
	
	private Rigidbody2D enemyRigidbody2D;
	
	private EnemyHealth enemyHealth;
	
	/// <summary>
	/// Set by both Update and Dead so the death switch runs only once, whichever path sees zero HP
	/// first.
	/// </summary>
	private bool invokedDead;
	private bool hited;
	private Animator animator;
	
	private GameObject player;
	
	private bool isVisible;
	
	/// <summary>
	/// Written only by ChangeBehaviour on the master and read by Update each frame to choose how to
	/// move.
	/// </summary>
	private int currentState;
	
	public GameObject enemyCollider;
	
	public GameObject miniMap;
	
	private Coroutine behaviourCoroutine;
	
	void Awake()
	{				
		// Cached in Awake because Start already reads enemyHealth; EnemyHealth may sit on this
		// object or on a parent.
		enemyRigidbody2D = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();		
		sprite = GetComponent<SpriteRenderer>();	
		
		enemyHealth = GetComponentInParent<EnemyHealth>();
	}

	void Start()
	{		
		// The AI runs only on the master, and an enemy that starts with no HP never gets a
		// behaviour coroutine.
		if (PhotonNetwork.isMasterClient)
		{	
			if (enemyHealth.currentHP > 0)
			{
				behaviourCoroutine = StartCoroutine(ChangeBehaviour());
			}
		}
	}	
	
	/// <summary>
	/// Called by name through Invoke from Update. Offline it removes the object locally; online
	/// PhotonNetwork.Destroy removes it for every client.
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
		// Every client catches zero HP here, even clients that never ran Hit. This path only
		// switches the look, tag and layer and stops the AI; velocity, minimap, effects and drops
		// are handled by Dead.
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
		
		hitTime -= Time.deltaTime;
		
		if (hited == true && hitTime <= 0)
		{
			hited = false;
		}		
		
		// Everything below (despawn timer, clamping, facing and steering) runs only on the master;
		// other clients stop after the death and hit-flag handling above.
		if (!PhotonNetwork.isMasterClient)
		{
			return;
		}
		
		// invokedDestroy makes this schedule Destroy once, six seconds after the live count
		// reaches zero, instead of once every frame.
		if (EnemyManagerr.Instance.enemiesLive == 0 && invokedDestroy == false)
		{	
			invokedDestroy = true;
			Invoke("Destroy", 6);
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

		// Steering needs a live target; until ChoosePlayerTarget finds a player, the rigidbody
		// keeps whatever velocity it had.
		if (isDead == false && player != null)
		{
			
			// Rotate to face target	
			vectorToTarget = player.transform.position - transform.position;
			// Direction to the player in degrees from -180 to 180, with 0 pointing right.
			// FaceRight and the knockback in Dead both reuse this value.
			angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
				
			// Faces left or right
			FaceRight();
			
			// State 2 moves the transform directly toward the player, so the rigidbody is given no
			// movement of its own.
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
			
			// Velocity is overwritten every frame, so only the current state's input counts.
			// Example: velocity (2, 2) with inputX 0.5 and inputY -1 gives (1, -2).
			enemyRigidbody2D.velocity = movement;
		}
		
		if (isDead)
		{
			movement = Vector2.zero;
		}
	}	

	/// <summary>
	/// Picks the nearest object tagged Player by 2D distance. On a tie the earlier entry in the
	/// array wins, and when no players are found the previous target is left unchanged.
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
		// Any other game mode makes the chase state stand still.
		switch (GameManager.Instance.gameModeType)
		{
		case GameManager.GameModeType.MSAdventure:	

			// Moves only within 9 units, at velocity.x units per second along the line to the
			// player; farther away the enemy stands still in this state.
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
	/// Returns 0 when either object is missing, so a missing player counts as being within every
	/// distance threshold; z is ignored.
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
	/// Runs on the master until death stops it. After an idle start of 4–5 s it loops forever: each
	/// pass rolls a state, sets inputs and animation, retargets, and waits a random time that
	/// depends on the state before rolling again.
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
				// Random.Range with int arguments excludes the upper bound, so the + 1 lets the
				// last state be picked. Beyond 9 units only idle and walk are possible.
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
				
				// Each wander period gets a new random direction and speed scale, which stay fixed
				// until the next roll.
				inputX = Random.Range(-1f, 1f);
				inputY = Random.Range(-1f, 1f);
				
				// Toggle the animation
				animator.SetTrigger("Walking");	
				
				ChoosePlayerTarget();
				
				yield return new WaitForSeconds(Random.Range(1f, 3f));
				
				break;
			
			// Run
			case EnemyState.MSHumanEnemyChase:		
					
				ChoosePlayerTarget();
				
				// Toggle the animation
				animator.SetTrigger("Walking");	
		
				yield return new WaitForSeconds(Random.Range(3f, 5f));
				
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
			
			// At zero HP, Dead runs directly when offline, or as an RPC buffered through the
			// server so that players who join later also see the enemy as dead.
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
	/// Runs on every client through the RPC. State, animation and effects change everywhere, but
	/// knockback and the drop roll stay on the master or an offline game, so physics and the
	/// networked pickup come from one place.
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
		
		if (behaviourCoroutine != null)
		{
			StopCoroutine(behaviourCoroutine);
		}
		
		enemyRigidbody2D.velocity = Vector2.zero;
		
		miniMap.SetActive(false);	

		// Only these two killers spawn blood and play the death sound; any other killedBy value
		// adds no effect here.
		switch(killedBy)
		{
		case KilledByManager.KilledBy.MSOctopus:
			
			//Blood
			InstantiateBlood();
			
			//Sound
			AudioManager.Instance.EnemyShovelEyeDead();
			
			break;
			
		case KilledByManager.KilledBy.GBEnemyTurtle:
			
			//Blood
			InstantiateBlood();
			
			//Sound
			AudioManager.Instance.EnemyShovelEyeDead();
			
			break;
		}		
		
		// Random.Range(0, 9) returns 0 to 8, so a pickup drops one time in nine.
		if (PhotonNetwork.offlineMode)
		{
			KnockBack(angle, 500);			
			
			// Drop Item (1/9)
			if (Random.Range(0, 9) == 0)
			{
				DropItem();	
			}
		}
		else
		{
			if (PhotonNetwork.isMasterClient)
			{
				KnockBack(angle, 500);
				
				// Drop Item (1/9)
				if (Random.Range(0, 9) == 0)
				{
					DropItem();	
				}
			}
		}
	}
		
	/// <summary>
	/// Even chance of a full explosion (sound, pooled sprite, a light when ExplosionLight is 1,
	/// particles, camera shake and a hole) or of blood alone.
	/// </summary>
	public void ExplosionOrBlood()
	{
		if (Random.Range(0, 2) == 0)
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
		else
		{
			//Blood
			InstantiateBlood();
		}
	}
	
	public void DropItem()
	{			
		DropPickupAmmo();
	}
	
	void DropPickupAmmo()
	{		
		// Instantiated through Photon so every client sees the pickup; z is forced to 0.
		PhotonNetwork.Instantiate("MSPickupAmmo", 
			new Vector3(transform.position.x, transform.position.y, 0), 
			Quaternion.identity, 0);	
	}	
	
	void DropWeapon()
	{
		// Picks a weapon pickup by random index, instantiates it over the network and pushes it
		// along angle with force 200.
		GameObject pickupWeapon = null;
		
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
	/// AngleAxis rotates about z, so -right turned by the angle points away from the target.
	/// Example: player straight to the right gives angle 0, and a force of 500 gives (-500, 0).
	/// </summary>
	public void KnockBack(float angle, int force) 
	{
		// Convert angle to vector
		Vector3 angleVector = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
		
		gameObject.GetComponent<Rigidbody2D>().AddForce(angleVector * force);	
		
	}
	
	/// <summary>
	/// Same as KnockBack but pushes toward the angle rather than away from it.
	/// </summary>
	public void KnockBackReversi(float angle, int force) 
	{		
		// Convert angle to vector
		Vector3 angleVector = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
		
		gameObject.GetComponent<Rigidbody2D>().AddForce(angleVector * force);	
	}
	
	/// <summary>
	/// Only open intervals are tested, so angles of exactly 0, ±90 and ±180, and those from -1 up
	/// to 0, keep the previous facing. Example: a player straight above gives 90, so the facing
	/// stays as it was. Facing left is a 180° turn about y, which mirrors the sprite.
	/// </summary>
	public void FaceRight()
	{
		if (player != null)
		{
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
		}
	}
		
	/// <summary>
	/// Uses Unity's local Instantiate, so the blood appears only on the client that runs this
	/// method.
	/// </summary>
	[PunRPC]
	public void InstantiateBlood()
	{		
		Instantiate(Resources.Load("MSBloodGreen"), transform.position, Quaternion.identity);	
	}
	
	[PunRPC]
	public void InstantiateExplosionHole()
	{		
		Instantiate(Resources.Load("MSExplosionHole"), transform.position, Quaternion.identity);	
	}
}

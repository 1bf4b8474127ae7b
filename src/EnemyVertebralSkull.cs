/*
 * Drives a ranged enemy that wanders, chases and fires bursts at the nearest player. The master
 * client makes the decisions, while every client plays out the bursts and the death. Start spawns
 * a light that follows the enemy and, on the master, launches the ChangeBehaviour coroutine, which
 * sets currentState and the wander inputs that Update reads each frame. On the master, Update
 * picks the target, moves, faces and times the shots. The target position reaches other clients
 * through OnPhotonSerializeView and is handed each frame to the separate weapon object. Death goes
 * through Dead, which may drop pickups for players who are low on ammo or health.
 */
using UnityEngine;
using System;
using System.Collections;
using PathologicalGames;
using ExitGames.Client.Photon;

public class EnemyVertebralSkull : Enemy
{
	private bool invokedDestroy;
	private SpriteRenderer sprite;
	private Vector2 movement;
	private float inputX;
	private float inputY;
	private int enemiesLive = 1;	
	private Rigidbody2D enemyRigidbody2D;
	public Vector2 velocity = new Vector2(2f, 2f);
	private EnemyHealth enemyHealth;
	private bool invokedDead;
	private bool facingRight = true;  
	private bool hited;
	/// <summary>
	/// hitTime counts down in Update, and hited clears once it reaches zero. 0.08 s is about five
	/// frames at 60 fps.
	/// </summary>
	private float hitTime = 0.08f;
	private float hitTimeReset = 0.08f;
	private Animator animator;
	private GameObject player;
	private int currentState;
	private bool isVisible;
	public GameObject enemyCollider;
	private float elapsedTimeToShoot;
	/// <summary>
	/// Seconds until the next attack check. It starts at 5 and is re-rolled to 4–8 s after each
	/// check.
	/// </summary>
	private float elapsedTimeToShootReset = 5;
	public EnemyVertebralSkullWeapon enemyVertebralSkullWeapon;
	private float elapsedTime;
	private float elapsedTimeReset;
	/// <summary>
	/// The target position, written by the master each frame and streamed to the other clients.
	/// </summary>
	public Vector3 playerPosition;
	public GameObject shadow;
	public GameObject miniMap;
	/// <summary>
	/// Kept so that StopChangeBehaviour can stop this particular coroutine.
	/// </summary>
	private Coroutine changeBehaviourCoroutine;
	private GameObject pointLight;

    private void Awake()
    {
        enemyRigidbody2D = GetComponent<Rigidbody2D>();	
		animator = GetComponent<Animator>();
		sprite = GetComponent<SpriteRenderer>();
        // EnemyHealth is found on a parent object, not on this one.
        enemyHealth = GetComponentInParent<EnemyHealth>();
    }

    void Start()
    {
		// An enemy that starts with zero HP gets no light and no behaviour loop.
		if(enemyHealth.currentHP > 0)
		{
			InstantiatePointLight ();
		}

        // Only the master client runs the behaviour loop; other clients follow through the stream
        // and RPCs.
        if (PhotonNetwork.isMasterClient)
        {
            if (enemyHealth.currentHP > 0)
            {
                changeBehaviourCoroutine = StartCoroutine(ChangeBehaviour());
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke in Update. Offline, the plain Unity Destroy is used; online,
    /// PhotonNetwork.Destroy removes the object on all clients.
    /// </summary>
    private void Destroy()
    {
        if(PhotonNetwork.offlineMode)
        {
            Destroy(this.gameObject);
        }
        else
        {
            PhotonNetwork.Destroy(this.gameObject);
        }
        
    }

	public void InstantiatePointLight()
	{
		// This is a local Instantiate, so each client creates its own light, and OnDestroy removes
		// it along with the skull.
		pointLight = (GameObject) Instantiate (Resources.Load ("MSEnemyGhostHumanPointLightFollow"), this.transform.position, Quaternion.identity);
		PointLightFollow pointLightFollow = pointLight.GetComponent<PointLightFollow> ();
		pointLightFollow.objectToFollow = this.gameObject;
	}

	/// <summary>
	/// The light is a separate object, so it goes with the skull on every client.
	/// </summary>
	private void OnDestroy()
	{
		if (pointLight != null)
		{
			Destroy(pointLight);
		}
	}


    private void Update()
    {

		// This runs on every client, so zero HP is caught here even before the Dead RPC arrives.
		// invokedDead, which Dead also sets, keeps this to a single pass.
		if(enemyHealth.currentHP <= 0 && !invokedDead)
		{
			invokedDead = true;
			isDead = true;
			animator.SetTrigger("Dead");
			this.gameObject.tag = "EnemyDead";
			enemyCollider.layer =  11;
			StopChangeBehaviour();
		}

		// Non-master clients receive playerPosition from the stream, so copying it here keeps the
		// weapon aiming on every client.
		enemyVertebralSkullWeapon.playerPosition = playerPosition;
		
		hitTime -= Time.deltaTime;
		if(hited && hitTime <= 0)
		{
			hited = false;
		}


		if (PhotonNetwork.isMasterClient)
        {

			// Once the manager reports no enemies alive, the skull removes itself after 6 s.
			// invokedDestroy stops the Invoke from being scheduled again on every later frame.
			if(EnemyManagerr.Instance.enemiesLive == 0 && !invokedDestroy)
			{
				invokedDestroy = true;
                Invoke("Destroy", 6f);
			}


			// A missing target is replaced; otherwise its position is recorded for streaming.
			if(player == null)
			{
				ChoosePlayerTarget();
			}
			else
			{
				playerPosition = player.transform.position;
			}



			if(this.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
			{
				isVisible = true;
			}
			else
			{
				isVisible = false;
			}



			//Clamp
			transform.position = new Vector2(Mathf.Clamp(transform.position.x, Limits.Instance.clampEnemyMinPosX, Limits.Instance.clampEnemyMaxPosX), Mathf.Clamp(transform.position.y, Limits.Instance.clampEnemyMinPosY, Limits.Instance.clampEnemyMaxPosY));


			//Sprite
			if(isDead == false && player != null)
			{
				// angle is the direction from the skull to the player in degrees, from -180 to
				// 180. FaceRight and the knockback in Dead both read it.
				vectorToTarget = player.transform.position - transform.position;
				angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
				FaceRight();

				// In the idle state inputX and inputY are 0, so the skull stands still. In the
				// walk state they are between -1 and 1, so with velocity 2 it drifts up to 2 units
				// per second per axis; for example, inputX 0.5 gives 1.
				if(currentState == EnemyState.MSHumanEnemyChase)
				{
					ChasePlayer();
					movement = Vector2.zero;
					//Walk
				}
				else
				{
					//Idle
					movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
				}

				
				// Chase moves the transform directly, so the rigidbody is given no movement of its
				// own then.
				enemyRigidbody2D.velocity = movement;



				//********* Weapon ***********
				elapsedTimeToShoot += Time.deltaTime;
				// The skull fires only when it is within 8 units, the target is alive, the timer
				// has run out and the linecast reaches the player. If sight is blocked, neither
				// branch runs and the timer keeps growing, so the burst fires on the first frame
				// that sight returns.
				if(GetDistance(player, gameObject) <= 8 && player.GetComponent<PlayerController>().isDead == false && elapsedTimeToShoot >= elapsedTimeToShootReset && RaycastingCurrentPlayer())
				{
					ChoosePlayerTarget();
					
					elapsedTimeToShoot = 0;
					elapsedTimeToShootReset = UnityEngine.Random.Range (4f, 8f);

                    // The tick count becomes a shared seed, so every client draws the spread
                    // angles for this burst from the same seed.
                    string seedTimeStamp = Environment.TickCount.ToString();

                    if (PhotonNetwork.offlineMode)
                    {
                        // The int overload of Random.Range gives 15 to 19 bullets.
                        StartCoroutine(AttackAngleMachineGun(UnityEngine.Random.Range(15, 20), seedTimeStamp));
                    }
                    else
                    {
                        // Sent to all clients, so each one plays the burst locally.
                        photonView.RPC("AttackAngleMachineGun", PhotonTargets.All, UnityEngine.Random.Range(15, 20), seedTimeStamp);
                    }

				}
				else if(GetDistance(player, gameObject) > 8 && player.GetComponent<PlayerController>().isDead == false && elapsedTimeToShoot >= elapsedTimeToShootReset)
				{
					// Beyond 8 units the timer is still used up: the skull retargets and waits
					// another 4–8 s without shooting.
					ChoosePlayerTarget();
					
					elapsedTimeToShoot = 0;
					elapsedTimeToShootReset = UnityEngine.Random.Range (4f, 8f);
				}
			}
			
			if(isDead == true)
			{
				movement = Vector2.zero;
			}
		}
    }

    [PunRPC]
    IEnumerator AttackAngleMachineGun(int maxBulletsPerAttack, string seed)
    {
        // Clients seeded with the same string draw the same Next sequence. Next(-15, 15) returns
        // -15 to 14 degrees of spread.
        System.Random pseudoRandom = new System.Random(seed.GetHashCode());
        
        for (int i = 0; i < maxBulletsPerAttack; i++)
        {
            // After death, the remaining iterations finish at once without firing or waiting.
            if(isDead == false)
            {
                enemyVertebralSkullWeapon.Attack(pseudoRandom.Next(-15, 15));
                // At 0.05 s per bullet, a 19-bullet burst lasts under a second.
                yield return new WaitForSeconds(0.05f);
            }
        }
    }

	/// <summary>
	/// Picks the nearest object tagged Player; on a tie, the earlier one in the array is kept. If
	/// no players are found, player keeps its previous value.
	/// </summary>
	public void ChoosePlayerTarget()
	{
		float currentDistance = 0;
		float newDistance = 0;

		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

		
		if(players.Length > 1)
		{
			player = players[0];
			currentDistance = GetDistance(this.gameObject, players[0]);
			
			for (int i = 1; i < players.Length; i++) 
			{
				newDistance = GetDistance(this.gameObject, players[i]);
				
				if(newDistance < currentDistance)
				{
					currentDistance = newDistance;
					player = players[i];
				}
			}
		}
		else if(players.Length == 1)
		{
			player = players[0];
		}
	}

	public void ChasePlayer()
	{
		switch (GameManager.Instance.gameModeType)
        {
            case GameManager.GameModeType.MSAdventure:
                // Only the two adventure modes move the skull, and only within 8 units. It steps
                // velocity.x units per second toward the target, about 0.03 units per frame at 60
                // fps with velocity 2.
                if (GetDistance(this.gameObject, player) <= 8)
                {

                    transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
                }
                break;

            case GameManager.GameModeType.GBAdventure:
                if (GetDistance(this.gameObject, player) <= 8)
                {

                    transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
                }
                break;
        }
	}

	private float GetDistance(GameObject target, GameObject player)
	{
		// A missing object yields 0, which passes every "within range" check. For example, a null
		// player still passes the 9-unit check in ChangeBehaviour.
		if(target == null || player == null)
		{
			return 0;
		}
		else
		{
			return Vector2.Distance(target.transform.position, player.transform.position);
		}
	}

    private IEnumerator ChangeBehaviour()
    {
		// The skull starts idle for 4–5 s before the first random state.
		ChoosePlayerTarget();
		inputX = 0;
		inputY = 0;
		animator.SetTrigger("Idle");
        yield return new WaitForSeconds(UnityEngine.Random.Range(4f, 5f));
		
		while(true)
		{
			if(GetDistance(this.gameObject, player) <= 9)
			{
				// The int Range excludes its maximum, so the +1 makes the chase value selectable.
				// Within 9 units every state can be picked; farther away the pick stops at walk.
				currentState = UnityEngine.Random.Range(EnemyState.MSHumanEnemyIdle, EnemyState.MSHumanEnemyChase + 1);
			}
			else
			{
				currentState = UnityEngine.Random.Range(EnemyState.MSHumanEnemyIdle, EnemyState.MSHumanEnemyWalk + 1);
			}
			// Each state sets the inputs and animation that Update uses, then holds for a random
			// time: idle 0.2–1 s, walk 1–3 s, chase 3–5 s.
			switch(currentState)
			{
			case EnemyState.MSHumanEnemyIdle:
				inputX = 0;
				inputY = 0;
				animator.SetTrigger("Idle");
				ChoosePlayerTarget();
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 1));
				break;
			case EnemyState.MSHumanEnemyWalk:
				inputX = UnityEngine.Random.Range(-1f, 1f);
				inputY = UnityEngine.Random.Range(-1f, 1f); 
				animator.SetTrigger("Walking");
				ChoosePlayerTarget();
				yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));
				break;
			case EnemyState.MSHumanEnemyChase:
				ChoosePlayerTarget();
				animator.SetTrigger("Walking");
				yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 5f));
				break;
			}
		}

    }

    private void StopChangeBehaviour()
    {
        // Nulling the handle lets both Update and Dead call this without stopping the coroutine
        // twice.
        if (changeBehaviourCoroutine != null)
        {
            StopCoroutine(changeBehaviourCoroutine);
            changeBehaviourCoroutine = null;
        }
    }

	public override void Hit(int damage)
	{
		if(!isDead && !hited)
		{
			hited = true;
			hitTime = hitTimeReset;	
			FlashingObject.Instance.MakeObjectFlashSprite(sprite);

			AudioManager.Instance.PlayerHitted();
			
			// The health component is looked up again before damage is applied.
			enemyHealth = GetComponentInParent<EnemyHealth> ();
			if (enemyHealth != null) {
				enemyHealth.Damage (damage);
			}
			
			if (enemyHealth.currentHP <= 0) {
                if (PhotonNetwork.offlineMode)
                {
                    Dead();
                }
                else
                {
                    // Buffered via the server, so every client, late joiners included, runs Dead.
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer);
                }
			}
		}
	}

    [PunRPC]
    public void Dead()
    {
        invokedDead = true;
        isDead = true;
        animator.SetTrigger("Dead");
        this.gameObject.tag = "EnemyDead";
        enemyCollider.layer = 11;
        shadow.transform.localPosition = new Vector2(0, 0.2f);
        miniMap.SetActive(false);

        StopChangeBehaviour();
        // Motion is cleared before the knockback force so that only the death push moves the body.
        enemyRigidbody2D.velocity = Vector2.zero;

        if (enemyVertebralSkullWeapon != null)
        {
            // Removing the weapon object stops its aiming and firing.
            Destroy(enemyVertebralSkullWeapon.gameObject);
        }

        InstantiateBlood();

        AudioManager.Instance.EnemyShovelEyeDead();

        // Knockback and the drop roll run on one side only, so the force and pickups are applied
        // once. Range(0, 5) gives 0 to 4, a 1 in 5 chance.
        if (PhotonNetwork.offlineMode)
        {
            KnockBack(angle, 500);

            if (UnityEngine.Random.Range(0, 5) == 0)
            {
                DropItem();
            }
        }
        else if (PhotonNetwork.isMasterClient)
        {
            KnockBack(angle, 500);

            if (UnityEngine.Random.Range(0, 5) == 0)
            {
                DropItem();
            }
        }
    }

	public void ExplosionOrBlood()
	{

		// A coin flip: 0 gives an explosion with sound, pooled effects, camera shake and a hole; 1
		// gives blood only.
		if(UnityEngine.Random.Range(0, 2) == 0)
		{
			AudioManager.Instance.Explosion();  
				
			PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("MSExplosion")).transform, transform.position, Quaternion.identity);
			
			// The extra light appears only when the ExplosionLight setting equals 1.
			if(SettingsManager.Instance.ExplosionLight == 1)
			{
				PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionPointLight")).transform, transform.position, Quaternion.identity);//PointLight mini explosion
			}
			
			PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionParticleSystem")).transform, transform.position, Quaternion.identity);//Small particles
			
			CameraFollowMain.Instance.ShakeCameraExplosion();
			
			InstantiateExplosionHole();
		}
		else
		{
			//Instantiate Blood
			InstantiateBlood();
		}
	}

	public void DropItem()
	{
		// Each player is checked separately, so every qualifying player adds a pickup; two players
		// each holding 3 or less ammo produce two ammo pickups. Ammo also requires a non-sniper
		// weapon, and first aid requires Health of 1 or less.
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject player in players)
		{
			PlayerWeaponTopDown playerWeaponTopDown = player.GetComponentInChildren<PlayerWeaponTopDown>();
			if(playerWeaponTopDown != null)
			{
				if(playerWeaponTopDown.CurrentAmmo <= 3 && playerWeaponTopDown.weaponType != PlayerWeaponTopDown.WeaponType.Sniper)
				{
					DropPickupAmmo();
				}
			}
			
			PlayerController playerController = player.GetComponent<PlayerController>();
			if(playerController != null)
			{
				if(playerController.Health <= 1)
				{
					DropHealth();
				}
			}
		}
	}
	
	private void DropPickupAmmo()
	{
		PhotonNetwork.Instantiate ("MSPickupAmmo", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
	}
	
	private void DropWeapon()
	{
        GameObject pickupWeapon = null;
		int randomWeapon = UnityEngine.Random.Range (0,2);
		if(randomWeapon == 0)
		{
			pickupWeapon = PhotonNetwork.Instantiate ("PickupWeaponRevolver", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
		}
		if(randomWeapon == 1)
		{
			pickupWeapon = PhotonNetwork.Instantiate ("PickupWeaponMachineGun", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
		}
		if(randomWeapon == 2)
		{
			pickupWeapon = PhotonNetwork.Instantiate ("PickupWeaponBouncingBall", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
		}
		if(randomWeapon == 3)
		{
			pickupWeapon = PhotonNetwork.Instantiate ("PickupWeaponMachineGunTwo", new Vector3 (transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
		}
		PickupWeapon pickupWeaponScript = pickupWeapon.GetComponent<PickupWeapon>();
		if(pickupWeaponScript != null)
		{
			pickupWeaponScript.KnockBackReversi(pickupWeapon, angle, 200);
		}
	}
	
	private void DropHealth()
	{
		PhotonNetwork.Instantiate ("MSPickupFirstAid", transform.position, Quaternion.identity, 0);
	}
	


	public void KnockBack(float angle, int force)
	{
		// Rotates -right by angle about z, so an angle of 0 pushes toward -x, and a force of 500
		// becomes AddForce(-500, 0). KnockBackReversi uses +right for the opposite push.
		Vector3 dir = Quaternion.AngleAxis(angle, Vector3.forward) * (-Vector3.right);
		gameObject.GetComponent<Rigidbody2D>().AddForce(dir * force);
	}
	
	public void KnockBackReversi(float angle, int force)
	{
		Vector3 dir = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
		gameObject.GetComponent<Rigidbody2D>().AddForce(dir * force);
	}


    public void FaceRight()
    {
		if(player != null)
		{
			bool tmpInitialOrientation = facingRight;
			// Angles inside the four open bands set the facing. Values on a boundary (0, ±90,
			// ±180) or between -1 and 0 leave it unchanged.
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
                // Facing left is a 180° turn about y, which mirrors the sprite and its children.
                transform.eulerAngles = new Vector2(0, 0);
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }

			// After a flip, the weapon's timer is reset, so for 0.2 s it snaps to the target
			// instead of easing toward it.
			if (tmpInitialOrientation != facingRight)
			{
				enemyVertebralSkullWeapon.elapsedTimeToFlip = 0;
			}
        }
    }

    [PunRPC]
    public void InstantiateBlood()
    {
        Instantiate(Resources.Load("MSBloodGreen"), transform.position, Quaternion.identity);
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Writing and reading must send the same values in the same order.
        SerializeState(stream, info);
    }

    void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // Only the writing side sends, and playerPosition is the only value streamed; death
            // and bursts arrive by RPC.
            stream.SendNext(playerPosition);
        }
        else
        {
            playerPosition = (Vector3)stream.ReceiveNext();
        }
    }

    [PunRPC()]
    public void InstantiateExplosionHole()
    {
        Instantiate(Resources.Load("MSExplosionHole"), transform.position, Quaternion.identity);
    }


    public bool RaycastingCurrentPlayer()
    {
        bool visible = false;

        // Traces from 0.4 above the skull's position to 0.4 above the player's. player must be
        // non-null, which Update ensures before calling.
        RaycastHit2D ray = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y + 0.4f), new Vector2(player.transform.position.x, player.transform.position.y + 0.4f), 9);
        if (ray)
        {
            // The player is visible only when the first collider hit is tagged Player; anything
            // else in between blocks the shot.
            if (ray.collider.gameObject.tag.Equals("Player"))
            {
                visible = true;
            }
            else
            {
                visible = false;
            }
        }
        else
        {
            visible = false;
        }
        return visible;
    }
}

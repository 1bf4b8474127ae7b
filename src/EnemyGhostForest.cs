/*
 * Runs a ghost enemy that floats after the nearest player and shoots at it. On the master client a
 * ChangeBehaviour coroutine cycles through idle, walk and chase. Update moves the ghost by
 * rigidbody velocity when walking or by transform when chasing, keeps it inside Limits and turns
 * it toward its target. On a random timer it fires a radial burst or a machine-gun string through
 * enemyGhostForestWeapon on every client by RPC. playerPosition is streamed so other clients can
 * pass it to the weapon. Death arrives as a buffered RPC, and once no enemies are left alive the
 * master removes the ghost six seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyGhostForest : Enemy
{
    private bool invokedDestroy;

	private int enemiesLive = 1;

	/// <summary>
	/// Walk speed per axis, scaled by inputX and inputY; velocity.x alone is the chase speed.
	/// </summary>
	public Vector2 velocity = new Vector2(2, 2);

	private bool facingRight = true;
	private bool hited = false;

	/// <summary>
	/// Counts down in Update; while it stays above zero after a hit, Hit ignores further damage.
	/// </summary>
	private float hitTime = 0.1f;
	private float hitTimeReset = 0.1f;

	private SpriteRenderer sprite;

	private Vector2 movement;
    
	private float inputX;
    private float inputY;

	private Rigidbody2D enemyRigidbody2D;


	private EnemyHealth enemyHealth;

	private Animator animator;
	private GameObject player;

	private int currentState;

	private bool isVisible;

    public GameObject enemyCollider;

	private float elapsedTimeToShoot;
	/// <summary>
	/// The first shot waits 5 seconds; later waits are drawn from 1 to 5 seconds.
	/// </summary>
	private float elapsedTimeToShootReset = 5;

    public EnemyGhostForestWeapon enemyGhostForestWeapon;
    private float elapsedTime;
    private float elapsedTimeReset;
    /// <summary>
    /// The target position, written on the sending side, read by the others in SerializeState and
    /// handed to the weapon every frame.
    /// </summary>
    public Vector3 playerPosition;

    public GameObject miniMap;

    private GameObject pointLight;

    /// <summary>
    /// Kept so that Dead can stop the behaviour loop.
    /// </summary>
    private Coroutine changeBehaviourCoroutine;

    void Awake()
    {
        enemyRigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        // EnemyHealth is looked up on this object or one of its parents.
        enemyHealth = GetComponentInParent<EnemyHealth>();
    }

	void Start()
	{
        InstantiatePointLight();

		if(PhotonNetwork.isMasterClient)
		{
			changeBehaviourCoroutine = StartCoroutine(ChangeBehaviour());
		}

		// A ghost that starts with zero or less HP dies at once, through the buffered RPC when
		// online.
		if(enemyHealth.currentHP <= 0)
		{
			if(PhotonNetwork.offlineMode)
			{
				Dead();
			}
			else
			{
				photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer);
			}
		}
	}

    public void InstantiatePointLight()
    {
        // The light is a separate object that follows the ghost, so it is removed by hand when the
        // ghost is destroyed on any client.
        pointLight = (GameObject)Instantiate(Resources.Load("MSEnemyGhostHumanPointLightFollow"), transform.position, Quaternion.identity);
        pointLight.GetComponent<PointLightFollow>().objectToFollow = gameObject;
    }

    /// <summary>
    /// Called by name through Invoke from Update. Offline the ghost is destroyed locally; online
    /// PhotonNetwork.Destroy removes it for all clients.
    /// </summary>
    private void Destroy()
    {
        Destroy(pointLight);

        if (PhotonNetwork.offlineMode)
        {
            Destroy(gameObject);
        }
        else
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        if (pointLight != null)
        {
            Destroy(pointLight);
        }
    }

	void Update()
	{
        // The hit window counts down on every client, not only on the master.
        hitTime -= Time.deltaTime;
        if (hited && hitTime <= 0)
        {
            hited = false;
        }

        // Runs on all clients, so the weapon always gets the latest known target position, which
        // arrives by stream on clients that do not write it.
        enemyGhostForestWeapon.playerPosition = playerPosition;
        if (PhotonNetwork.isMasterClient)
		{
            // With no enemies left alive, the ghost is removed six seconds later; invokedDestroy
            // stops the Invoke from being queued again every frame.
            if (EnemyManagerr.Instance.enemiesLive == 0 && !invokedDestroy)
            {
                invokedDestroy = true;

                Invoke("Destroy", 6);
            }

            if (player == null)
			{
				ChoosePlayerTarget();	
            }
            else
            {
                playerPosition = player.transform.position;
            }

			if(GetComponent<Renderer>().IsVisibleFrom(Camera.main))
			{
				isVisible = true;
			}
			else
			{
				isVisible = false;
			}

            // Keeps the ghost inside the enemy bounds from Limits on both axes.
            transform.position = new Vector2(Mathf.Clamp(transform.position.x, Limits.Instance.clampEnemyMinPosX, 
                                                         Limits.Instance.clampEnemyMaxPosX),
                                             Mathf.Clamp(transform.position.y, Limits.Instance.clampEnemyMinPosY,
                                                         Limits.Instance.clampEnemyMaxPosY));

            if (!isDead && player != null)
            {
                vectorToTarget = player.transform.position - transform.position;
                // angle is in degrees from -180 to 180, measured from +x; a player at offset (1,1)
                // gives 45.
                angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

                FaceRight();

                if (currentState == EnemyState.MSHumanEnemyChase)
                {
                    ChasePlayer();
                    movement = Vector2.zero;
                }
                else
                {
                    // Idle and walk move through the rigidbody using the inputs ChangeBehaviour
                    // set, and idle's zero inputs give no motion. For example, inputs (0.5,-1)
                    // with the default velocity (2,2) give (1,-2).
                    movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
                }

                // During chase, ChasePlayer moves the transform and the rigidbody stands still.
                enemyRigidbody2D.velocity = movement;

                elapsedTimeToShoot += Time.deltaTime;
                // Within 8 units a shot needs a living target, an expired timer and a clear line
                // of sight. A blocked line leaves the timer expired, so the check runs again next
                // frame. killedBy picks the pattern. Online, the RPC to All makes every client run
                // the same attack, with the bullet count, 3 to 8, drawn once here.
                if (GetDistance(player, gameObject) <= 8)
                {
                    if (!player.GetComponent<PlayerController>().isDead)
                    {
                        if (elapsedTimeToShoot >= elapsedTimeToShootReset)
                        {
                            if (RaycastingCurrentPlayer())
                            {
                                ChoosePlayerTarget();
                                elapsedTimeToShoot = 0;
                                elapsedTimeToShootReset = Random.Range(1f, 5f);
                                if (PhotonNetwork.offlineMode)
                                {
                                    if (killedBy == KilledByManager.KilledBy.GBGhostForest)
                                    {
                                        AttackRadial();
                                    }
                                    else
                                    {
                                        StartCoroutine(AttackAngleMachineGun(Random.Range(3, 9)));
                                    }
                                }
                                else
                                {
                                    if (killedBy == KilledByManager.KilledBy.GBGhostForest)
                                    {
                                        photonView.RPC("AttackRadial", PhotonTargets.All);
                                    }
                                    else
                                    {
                                        photonView.RPC("AttackAngleMachineGun", PhotonTargets.All, Random.Range(3, 9));
                                    }
                                }
                            }
                        }
                    }
                } else
                {
                    // Out of range the timer still expires and resets, but only to retarget, so
                    // the ghost can switch to a nearer player without firing.
                    if (!player.GetComponent<PlayerController>().isDead)
                    {
                        if (elapsedTimeToShoot >= elapsedTimeToShootReset)
                        {
                            ChoosePlayerTarget();
                            elapsedTimeToShoot = 0;
                            elapsedTimeToShootReset = Random.Range(1f, 5f);
                        }
                    }
                }
            }

            if (isDead)
            {
                movement = Vector2.zero;
            }
        }
	}

    [PunRPC]
    public void AttackRadial()
    {
        enemyGhostForestWeapon.AttackRadial();
    }

    [PunRPC]
    IEnumerator AttackAngleMachineGun(int maxBulletsPerAttack)
    {
        // Fires one aimed shot every 0.4 seconds, so five shots land at 0, 0.4, 0.8, 1.2 and 1.6
        // seconds. Once the ghost is dead, the remaining iterations pass without waiting or
        // shooting.
        for (int i = 0; i < maxBulletsPerAttack; i++)
        {
            if (!isDead)
            {
                enemyGhostForestWeapon.AttackAngle();
                yield return new WaitForSeconds(0.4f);
            }
        }
    }

	/// <summary>
	/// Picks the nearest object tagged Player and keeps the earlier one on ties. With no players
	/// the current target is kept, and it may be null.
	/// </summary>
	public void ChoosePlayerTarget()
	{
		float distanceTarget = 0;
		float distanceOtherTarget = 0;
        
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		
		if(players.Length > 1)
		{
			player = players[0];
			distanceTarget = GetDistance(gameObject, players[0]);
			
			for(int i = 1; i < players.Length; i++)
			{
				distanceOtherTarget = GetDistance(gameObject, players[i]);
				if(distanceOtherTarget < distanceTarget)
				{
					distanceTarget = distanceOtherTarget;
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
        // Chasing moves the ghost only in the two listed game modes, only within 8 units, at
        // velocity.x units per second; in any other mode a chasing ghost holds still.
        switch (GameManager.Instance.gameModeType)
        {
            case GameManager.GameModeType.MSAdventure:
                if (GetDistance(gameObject, player) <= 8)
                {
                    transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
                }
                break;
            case GameManager.GameModeType.GBAdventure:
                if (GetDistance(gameObject, player) <= 8)
                {
                    transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
                }
                break;
        }
    }

    /// <summary>
    /// Returns 0 when either object is missing, so a missing target passes every in-range test in
    /// this class.
    /// </summary>
    private float GetDistance(GameObject target, GameObject player)
    {
        if (target == null || player == null)
        {
            return 0;
        }
        return Vector2.Distance(target.transform.position, player.transform.position);
    }

    /// <summary>
    /// Runs only on the master client. After a first idle of 4 to 5 seconds, each pass draws a
    /// state. Within 9 units it can be any state from MSHumanEnemyIdle through MSHumanEnemyChase;
    /// farther away only up to MSHumanEnemyWalk. Idle lasts 0.2 to 1 s; walk lasts 1 to 3 s with
    /// new inputs from -1 to 1 per axis; chase lasts 3 to 5 s and leaves the inputs alone, since
    /// Update ignores them while chasing.
    /// </summary>
    IEnumerator ChangeBehaviour()
	{
		ChoosePlayerTarget();
		inputX = 0;
		inputY = 0;
        animator.SetTrigger("Idle");
		yield return new WaitForSeconds(Random.Range(4f, 5f));
		while(true)
		{
			if(GetDistance(gameObject, player) <= 9)
			{
				currentState = Random.Range(EnemyState.MSHumanEnemyIdle, EnemyState.MSHumanEnemyChase + 1);
			}
			else
			{
                currentState = Random.Range(EnemyState.MSHumanEnemyIdle, EnemyState.MSHumanEnemyWalk + 1);
            }
            switch (currentState)
            {
                case EnemyState.MSHumanEnemyIdle:
					inputX = 0;
					inputY = 0;
                    animator.SetTrigger("Idle");
					ChoosePlayerTarget();
					yield return new WaitForSeconds(Random.Range(0.2f, 1f));
					break;
                case EnemyState.MSHumanEnemyWalk:
					inputX = Random.Range(-1f, 1f);
					inputY = Random.Range(-1f, 1f);
                    animator.SetTrigger("Walking");
					ChoosePlayerTarget();
					yield return new WaitForSeconds(Random.Range(1f, 3f));
					break;
                case EnemyState.MSHumanEnemyChase:
					ChoosePlayerTarget();
                    animator.SetTrigger("Walking");
                    yield return new WaitForSeconds(Random.Range(3f, 5f));
					break;
			}
		}
	}

    public override void Hit(int damage)
    {
        if (!isDead && !hited)
        {
            hited = true;
            hitTime = hitTimeReset;
            FlashingObject.Instance.MakeObjectFlashSprite(sprite);
            AudioManager.Instance.PlayerHitted();
            // enemyHealth is looked up again on every hit.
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

    [PunRPC]
	public void Dead()
	{
		isDead = true;
		animator.SetTrigger("Dead");
		gameObject.tag = "EnemyDead";
		enemyCollider.layer = 11;
		// The behaviour coroutine exists only on the master client, hence the null check; stopping
		// it ends the state changes and animation triggers.
		if (changeBehaviourCoroutine != null)
		{
			StopCoroutine(changeBehaviourCoroutine);
		}
		enemyRigidbody2D.velocity = Vector2.zero;
        miniMap.SetActive(false);
        if (enemyGhostForestWeapon != null)
        {
            // Removing the weapon object ends its aiming and shooting along with the ghost.
            Destroy(enemyGhostForestWeapon.gameObject);
        }
        InstantiateBlood();
		AudioManager.Instance.EnemyGhostForestDead();

		// Knockback and the drop roll happen on one machine only: locally offline, or on the
		// master client online. KnockBack pushes along -x rotated by the aim angle, away from the
		// player: with the player to the right at angle 0, the 500 force points toward -x.
		// DropItem always gives first aid, so one death in 9 drops it.
		if (PhotonNetwork.offlineMode)
		{
			KnockBack(angle, 500);
			if (Random.Range (0, 9) == 0)
			{
				DropItem ();
			}
		}
		else
		{
			if (PhotonNetwork.isMasterClient)
			{
				KnockBack(angle, 500);
				if (Random.Range (0, 9) == 0)
				{
					DropItem ();
				}
			}
		}
	}

    public void DropItem()
    {
        DropHealth();
    }
	    
	private void DropPickupAmmo()
    {
        PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
    }

    private void DropWeapon()
    {
        GameObject pickupWeapon = null;
        int gun = Random.Range(0, 2);

        if (gun == 0)
        {
            pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponRevolver", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }

        if (gun == 1)
        {
            pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGun", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }

        if (gun == 2)
        {
            pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponBouncingBall", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }

        if (gun == 3)
        {
            pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGunTwo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }

        PickupWeapon pickupWeaponScript = pickupWeapon.GetComponent<PickupWeapon>();
        if (pickupWeaponScript != null)
        {
            pickupWeaponScript.KnockBackReversi(pickupWeapon, angle, 200);
        }
    }

    private void DropHealth()
    {
        Debug.Log("DropHealth");
        PhotonNetwork.Instantiate("MSPickupFirstAid", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
    }

	public void KnockBack(float angle, int force)
	{
		Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
		gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    public void KnockBackReversi(float angle, int force)
    {
        // Pushes along the aim angle itself, toward where the player was.
        Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    /// <summary>
    /// Angles of exactly 0, 90 and 180, and those between -1 and 0, fall in no band and keep the
    /// previous facing; -0.5, for example, leaves it unchanged. Facing left is a 180-degree turn
    /// about y, which also mirrors all children.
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
            if (facingRight)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }

            // A change of facing resets the weapon's elapsedTimeToFlip counter.
            if (wasFacingRight != facingRight)
            {
                enemyGhostForestWeapon.elapsedTimeToFlip = 0;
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
        SerializeState(stream, info);
    }

    /// <summary>
    /// The writing side sends playerPosition and every other client reads it; SendNext and
    /// ReceiveNext must stay in the same order and count.
    /// </summary>
    void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {     
        if (stream.isWriting)
        {
            stream.SendNext(playerPosition);
        }
        else
        {
            playerPosition = (Vector3)stream.ReceiveNext();
        }
    }

	[PunRPC]
	public void InstantiateExplosionHole()
	{
		Instantiate(Resources.Load("MSExplosionHole"), transform.position, Quaternion.identity);
	}

	/// <summary>
	/// Casts a line from 0.4 units above the ghost to 0.4 above the player, with 9 as the layer
	/// mask. It returns true only when the first collider hit is tagged Player, so a miss or any
	/// other first hit means no line of sight. player must not be null, which Update checks before
	/// calling.
	/// </summary>
	public bool RaycastingCurrentPlayer()
	{
		bool isPlayerVisible = false;
		RaycastHit2D hit = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y + 0.4f), 
		                                      new Vector2(player.transform.position.x, player.transform.position.y + 0.4f), 9);
		if(hit)
		{
			if(hit.collider.gameObject.tag.Equals("Player"))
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

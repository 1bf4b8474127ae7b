/*
 * Runs a networked boss enemy. On the master client a coroutine picks a random behaviour state
 * every few seconds: idle, chase, wander, dash, or one of three bullet patterns. Update turns the
 * chosen inputs into rigidbody velocity, clamps the boss to arena limits and keeps a target
 * player. Attacks run as local coroutines offline or as Photon RPCs to all clients online, and
 * each pattern fires through EnemyBossAlienWeapon, whose aim point is copied from playerPosition
 * every frame. Death, detected in Update or in Hit, stops the behaviour loop and plays an
 * explosion sequence that ends in network destruction.
 */
using UnityEngine;
using System.Collections;

public class EnemyBossAlien : Enemy
{
    /// <summary>
    /// Makes sure the delayed Destroy is scheduled only once after the last enemy is gone.
    /// </summary>
    bool invokedDestroy = false;
	
	SpriteRenderer sprite;
	/// <summary>
	/// The x and y components scale inputX and inputY; ChasePlayer uses only x as its speed, and
	/// dashing doubles both.
	/// </summary>
	public Vector2 velocity = new Vector2 (2.0f, 2.0f);
	Vector2 movement; 
	float inputX;
	float inputY;
	
	Rigidbody2D enemyRigidbody2D;
		
	bool facingRight = true;

    int enemiesLive = 1;

    EnemyHealth enemyHealth;
    bool invokedDead = false;
	
	/// <summary>
	/// While hited is set, further hits are ignored until hitTime counts down from hitTimeReset
	/// (0.1 s) to zero.
	/// </summary>
	bool hited = false;
	
	float hitTime = 0.1f;
	float hitTimeReset = 0.1f;
	
	Animator animator;

    // player target
    GameObject player;
    public Vector3 playerPosition = new Vector3();
	
	// 0 - idle
	// 1 - chase Player
	// 2 - randomTarget
	// 3 - random dash
	// 4 - Fire attack towards player
	// 5 - Fire attack 360
	// 6 - Fire attack espiral 360
    public byte playerNumber;
    /// <summary>
    /// Set only by ChangeBehaviour on the master client; Update reads it to decide whether to
    /// chase.
    /// </summary>
    int currentState;

	public bool isVisible;
	public GameObject enemyCollider;
	bool isDashing;
	
	GhostingEffect ghostingEffect;
	
	public EnemyBossAlienWeapon enemyBossAlienWeapon;
	
	/// <summary>
	/// Latches true the first frame the boss is visible to the main camera and is never cleared, so
	/// states 4 to 6 can only be drawn after that.
	/// </summary>
	bool canAttack;

    public GameObject miniMap;
    /// <summary>
    /// Kept so that both death paths can stop the behaviour loop.
    /// </summary>
    Coroutine behaviourCoroutine;
    private void Awake()
	{
        enemyRigidbody2D = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		sprite = GetComponent<SpriteRenderer>();
        enemyHealth = GetComponentInParent<EnemyHealth>();
		ghostingEffect = GetComponent<GhostingEffect>();
	}
	void Start ()
	{
        // Only the master client drives behaviour; the other clients get the target data through
        // OnPhotonSerializeView.
        if (PhotonNetwork.isMasterClient && enemyHealth.currentHP > 0)
        {
            // chama controle de comportamento
            behaviourCoroutine = StartCoroutine(ChangeBehaviour());
		}
	}	
	/// <summary>
	/// Called by name through Invoke; offline it uses Unity's Destroy, online the networked one.
	/// </summary>
	void Destroy () {
        if (PhotonNetwork.offlineMode){
            Destroy(gameObject);
        }
		else {
			PhotonNetwork.Destroy(gameObject);
		}
	}
	void Update ()
	{
        // Runs on every client before the master-only check, so each client switches to the dead
        // state when HP reaches zero. invokedDead keeps it to one run, and Dead sets it too.
        if (enemyHealth.currentHP <= 0 && !invokedDead){
            invokedDead = true;
            isDead = true;
            animator.SetTrigger("Dead");
            gameObject.tag = "EnemyDead";
            enemyCollider.layer = 11;
			if (behaviourCoroutine != null){
				StopCoroutine(behaviourCoroutine);
			}
        }
		// The timer keeps falling while the boss is not hit; Hit resets it before setting hited
		// again.
		hitTime -= Time.deltaTime;
		if (hited && hitTime <= 0){
			hited = false;
		}
		// Done on all clients so the weapon aims at the synced position even on non-master
		// clients.
		enemyBossAlienWeapon.playerPosition = playerPosition;
		
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
        // Once no enemies are live, the boss removes itself six seconds later.
        if (EnemyManagerr.Instance.enemiesLive == 0){
			if (!invokedDestroy){
                invokedDestroy = true;
                Invoke("Destroy", 6);
            }
        }
		
		if (player == null){
			ChoosePlayerTarget();
		}
		else{
			playerPosition = player.transform.position;
			playerNumber = player.GetComponent<PlayerController>().playerNumber;
		}
		
		if (GetComponent<Renderer>().IsVisibleFrom(Camera.main)){
			isVisible = true;
			if (!canAttack){
				canAttack = true;
			}
		}
		else{
			isVisible = false;
		}
		
        // Keeps the boss inside the rectangle from Limits every frame, whatever velocity or chase
        // step moved it.
        transform.position = new Vector2(Mathf.Clamp(transform.position.x, Limits.Instance.clampEnemyBossMinPosX, Limits.Instance.clampEnemyBossMaxPosX),
		                               Mathf.Clamp(transform.position.y, Limits.Instance.clampEnemyBossMinPosY, Limits.Instance.clampEnemyBossMaxPosY));
		if (!isDead && player != null){
            vectorToTarget = player.transform.position - transform.position;
            // Angle in degrees from the boss to the target; a target one unit right and one unit
            // up gives 45.
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
			
			// State 1 moves the transform directly, so the rigidbody is given no movement of its
			// own.
			if (currentState == 1){
            // Chasing moves the transform directly, so movement is zeroed to stop the rigidbody
            // adding a second motion.
            ChasePlayer ();
			movement = Vector2.zero;
			}
			else if (isDashing){
				// Dash doubles speed: with velocity (2, 2) and inputX 0.5, x speed is 2 units per
				// second instead of 1.
				movement = new Vector2(velocity.x * 2 * inputX, velocity.y * 2 * inputY);
			}
			else{
				movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
			}
			// velocidade
			enemyRigidbody2D.velocity = movement; 
		}
		if (isDead){
			movement = Vector2.zero;
		}
    }
	
	/// <summary>
	/// Targets the nearest Player-tagged object. Ties keep the earlier one because the test is
	/// strict, and if none is found the previous target is left unchanged.
	/// </summary>
	public void ChoosePlayerTarget ()
	{
		
		float minDist = 0;
		float tempDist = 0;
		
		// get players
		GameObject [] playersInGame = GameObject.FindGameObjectsWithTag("Player");
        
		// more than one player
		if (playersInGame.Length > 1){
			player = playersInGame[0];
			
			minDist = GetDistance(gameObject, playersInGame[0]);
			
			for (int i = 1; i < playersInGame.Length; i ++) {  
               
				tempDist = GetDistance(gameObject, playersInGame[i]);
                
				if(tempDist < minDist){
					minDist = tempDist;
					player = playersInGame[i]; 
					// pego a distancia do mais proximo
				}  
            }  
		}
		else if (playersInGame.Length == 1){
			player = playersInGame[0];
		}

	}
	/// <summary>
	/// Moves toward the target at velocity.x units per second, but only within 8 units; game modes
	/// other than the two listed don't move at all.
	/// </summary>
	public void ChasePlayer ()
	{
        switch (GameManager.Instance.gameModeType) {
		case GameManager.GameModeType.MSAdventure:				
			if (GetDistance(gameObject, player) <= 8){
				transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
			}
			break;
		case GameManager.GameModeType.GBAdventure:
			if (GetDistance(gameObject, player) <= 8){
				transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
			}
			break;
		}
	}
	
	/// <summary>
	/// A missing object yields distance 0 instead of an exception.
	/// </summary>
	private float GetDistance (GameObject target, GameObject player) 
	{ 
		if (target == null || player == null){
			return 0;
		}
		return Vector2.Distance(target.transform.position, player.transform.position); 
	}
	
	public void PlayCutScene (){
		AudioManager.Instance.CutScene ();
		Instantiate (Resources.Load ("CanvasCutSceneBoss01"), Vector2.zero, Quaternion.identity);
	}
	
	/// <summary>
	/// Waits 4 to 5 s at first, then loops forever: it draws a state and holds it for that state's
	/// wait. The integer Random.Range excludes its upper bound, so (0, 7) gives 0 to 6 and (0, 4)
	/// gives 0 to 3.
	/// </summary>
	IEnumerator ChangeBehaviour (){
		ChoosePlayerTarget ();
		inputX = 0;
		inputY = 0;
		yield return new WaitForSeconds(Random.Range(4f, 5f));
		while (true){
			if (canAttack){
            	currentState = Random.Range (0, 7);
			}
			else{
				currentState = Random.Range (0, 4);
			}
			
			switch (currentState) {
			case 0:
				inputX = 0;
				inputY = 0;
				yield return new WaitForSeconds(Random.Range(0.2f, 1));
            	break;
			case 1:
				ChoosePlayerTarget ();
				yield return new WaitForSeconds(Random.Range(1f, 3f));
				break;
			case 2:
				// Components are drawn independently and not normalised, so diagonal wandering can
				// be faster than straight wandering.
				inputX = Random.Range (-1.0f, 1.0f);
				inputY = Random.Range (-1.0f, 1.0f);
				yield return new WaitForSeconds(Random.Range(1f, 3f));
				break;
			case 3:
				// Ghost trail plus a random direction at double speed for 1.5 to 2 s; isDashing is
				// cleared when the wait ends.
				ghostingEffect.GhostEffect (20, 0.1f);
				inputX = Random.Range (-1.0f, 1.0f);
				inputY = Random.Range (-1.0f, 1.0f);
				isDashing = true;
                yield return new WaitForSeconds(Random.Range(1.5f, 2));
				isDashing = false;
				break;
			case 4: // attack
				ChoosePlayerTarget ();
				
				// Fires 8 to 12 aimed shots 0.5 s apart, which can run past the 2 to 3 s wait, so
				// the next state may start mid-burst.
				if (!playerIsDead()){
					if (PhotonNetwork.offlineMode){
						StartCoroutine(
							WeaponAttackPlayer (Random.Range (8, 13))
						);
					}
					else {
						// The count is drawn once on the master and sent in the RPC, so every
						// client, the master included, fires the same number.
						photonView.RPC("WeaponAttackPlayer", PhotonTargets.All, 
							Random.Range (8,13)
						);
					}
				}
                yield return new WaitForSeconds(Random.Range(2f, 3f));
				break;
			case 5:
				// Fires 4 to 6 rings of eight bullets.
				if (!playerIsDead()){
					if (PhotonNetwork.offlineMode){
						StartCoroutine(
							WeaponAttackRadial (Random.Range (4, 7))
						);
					}
					else {
						photonView.RPC("WeaponAttackRadial", PhotonTargets.All, 
							Random.Range (4,7)
						);
					}
				}
                yield return new WaitForSeconds(Random.Range(2f, 3f));
				break;
			case 6:
				// Fires 20 to 29 spiral shots.
				if (!playerIsDead()){
					if (PhotonNetwork.offlineMode){
						StartCoroutine(
							WeaponAttackEspiral (Random.Range (20, 30))
						);
					}
					else {
						photonView.RPC("WeaponAttackEspiral", PhotonTargets.All,
							Random.Range (20,30)
						);
					}
				}
                yield return new WaitForSeconds(Random.Range(3f, 4f));
				break;
			}
		}		
	}
	
	/// <summary>
	/// Reports false when there is no target, so attacks still go ahead.
	/// </summary>
	public bool playerIsDead (){
		bool playerIsDead = false;
		if (player != null){
			playerIsDead = player.GetComponent<PlayerController>().isDead;
		}
		return playerIsDead;
	}
		
	[PunRPC]
	IEnumerator WeaponAttackPlayer (int maxBulletsPerAttack){
			// After death the loop runs out its remaining iterations at once without firing or
			// waiting.
			for (int i = 0; i < maxBulletsPerAttack; i++) {
				if (!isDead){
				enemyBossAlienWeapon.AttackAnglePlayer ();
				yield return new WaitForSeconds(0.5f);
				}
		}
	}
	
	[PunRPC]
	IEnumerator WeaponAttackRadial (int numberOfAttacks){
			for (int i = 0; i < numberOfAttacks; i++) {
				if (!isDead){
				enemyBossAlienWeapon.AttackAngle (0);
				enemyBossAlienWeapon.AttackAngle (45);
				enemyBossAlienWeapon.AttackAngle (90);
				enemyBossAlienWeapon.AttackAngle (135);
				enemyBossAlienWeapon.AttackAngle (180);
				enemyBossAlienWeapon.AttackAngle (225);
				enemyBossAlienWeapon.AttackAngle (270);
				enemyBossAlienWeapon.AttackAngle (315);
				
				yield return new WaitForSeconds(0.7f);
				}
		}
	}
	
	[PunRPC]
	IEnumerator WeaponAttackEspiral (int numberOfAttacks){
			for (int i = 0; i < numberOfAttacks; i++) {
				if (!isDead){
				// Each shot turns 25 degrees further (0, 25, 50 and so on), so 29 shots sweep 700
				// degrees, almost two turns.
				enemyBossAlienWeapon.AttackAngle (i * 25);
				yield return new WaitForSeconds(0.1f);
				}
		}
	}
	
	// inimigo dano, apenas o hit enquanto a explosao nao começa
	public override void Hit (int damage)
	{
		// Ignored once the boss is dead or still inside the hit cooldown; health is looked up
		// again from the parent before damage is applied.
		if (!isDead && !hited) {
				hited = true;
				hitTime = hitTimeReset;
				FlashingObject.Instance.MakeObjectFlashSprite (sprite);
				AudioManager.Instance.PlayerHitted ();
				enemyHealth = GetComponentInParent<EnemyHealth> ();
				if (enemyHealth != null) {
					enemyHealth.Damage (damage);
		} 
		
		// On a lethal hit, offline runs Dead directly. Online, Dead is sent buffered through the
		// server so late joiners also see it, and only the master schedules the networked item
		// drops.
		if (enemyHealth.currentHP <= 0) {
            if (PhotonNetwork.offlineMode){			
				Dead();
				for (int i = 0; i < Random.Range(2,4); i ++){
					StartCoroutine(DropItem (Random.Range(0, 2), new Vector2(transform.position.x + Random.Range(-2.0f, 2.0f),transform.position.y + Random.Range(-2.0f, 2.0f))));
				}
			}
			else {
				photonView.RPC ("Dead", PhotonTargets.AllBufferedViaServer, new object[]{} );
				if (PhotonNetwork.isMasterClient) {
					for (int i = 0; i < Random.Range(2,4); i ++){
						StartCoroutine(DropItem (Random.Range(0, 2), new Vector2(transform.position.x + Random.Range(-2.0f, 2.0f),transform.position.y + Random.Range(-2.0f, 2.0f))));
					}
				}
			}
		}
		}
	}
	
	[PunRPC]
	public void Dead ()
	{
		// Sets the same flags as the death branch in Update, so whichever path runs first leaves
		// that branch idle.
		invokedDead = true;
		isDead = true;
        animator.SetTrigger("Dead");
        gameObject.tag = "EnemyDead";
        enemyCollider.layer = 11;
		if (behaviourCoroutine != null){
			StopCoroutine(behaviourCoroutine);
		}
		enemyRigidbody2D.velocity = Vector2.zero;
		
		miniMap.SetActive (false);
        
		if (PhotonNetwork.offlineMode){			
			StartCoroutine(ExplosionEffect ());
        }
        else {
            // Online, only the master starts the explosion, by RPC to every client.
            if (PhotonNetwork.isMasterClient) {
                photonView.RPC ("ExplosionEffect", PhotonTargets.All, new object[]{});
            }
        }
		
    }
	
	[PunRPC]
	IEnumerator ExplosionEffect (){
			// efeito flash
			FlashingObject.Instance.MakeObjectFlashSprite (sprite, 400, 0.025f, 1);
			for (int i = 0; i < 100; i++) {
				AudioManager.Instance.Explosion ();
				Vector2 pos = new Vector2(transform.position.x + Random.Range(-3.5f, 3.5f),transform.position.y + Random.Range(-1.0f, 4.0f));
				PathologicalGames.PoolManager.Pools ["PathLogical"].Spawn ((Resources.Load ("MSExplosion") as GameObject).transform, pos, Quaternion.identity);
				// The extra point light is spawned only when the setting equals 1.
				if (SettingsManager.Instance.ExplosionLight == 1){
					PathologicalGames.PoolManager.Pools ["PathLogical"].Spawn ((Resources.Load ("GeneralExplosionPointLight") as GameObject).transform, pos, Quaternion.identity);
				}
				PathologicalGames.PoolManager.Pools ["PathLogical"].Spawn ((Resources.Load ("GeneralExplosionParticleSystem") as GameObject).transform, pos, Quaternion.identity);
				CameraFollowMain.Instance.ShakeCameraExplosion ();
				InstantiateExplosionHole (new Vector2(transform.position.x + Random.Range(-3.5f, 3.5f),transform.position.y + Random.Range(-1.0f, 4.0f)));
                yield return new WaitForSeconds(Random.Range(0.08f, 0.1f));
			}
			// destroy
			PhotonNetwork.Destroy (gameObject);
	}
	
	/// <summary>
	/// Waits 8 s, then spawns ammo for type 0 and health for anything else; callers pass 0 or 1.
	/// </summary>
	IEnumerator DropItem (int typeOfItem, Vector2 position ){
		yield return new WaitForSeconds(8);
		// Spawn a bonus based on item type
		if (typeOfItem == 0) {
			DropAmmo (position);
		} else {
			DropHealth (position);
		}
	}	
	private void DropWeapon (){
		GameObject pickupWeapon = null;
		var randomWeapon = Random.Range (0,2);
		if (randomWeapon == 0) {			
			pickupWeapon = PhotonNetwork.Instantiate ("PickupWeaponRevolver", new Vector3(transform.position.x, transform.position.y, 0), 
			                                    Quaternion.identity, 0);
		}
        if (randomWeapon == 1) {
            pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGun", new Vector3(transform.position.x, transform.position.y, 0),
                                                Quaternion.identity, 0);
        }
        if (randomWeapon == 2) {
            pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponBouncingBall", new Vector3(transform.position.x, transform.position.y, 0),
                                                Quaternion.identity, 0);
        }
		if (randomWeapon == 3) {
		pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGunTwo", new Vector3(transform.position.x, transform.position.y, 0),
		                                    Quaternion.identity, 0);
		}
		PickupWeapon pickupWeaponScript = pickupWeapon.GetComponent<PickupWeapon> ();
		if (pickupWeaponScript != null) {
			// Pushes the pickup along the boss-to-target angle with force 200.
			pickupWeaponScript.KnockBackReversi (pickupWeapon, angle, 200);
		}
    }
    private void DropAmmo(Vector2 position) {
        PhotonNetwork.Instantiate("MSPickupAmmo", position, Quaternion.identity, 0);
    }
    private void DropHealth(Vector2 position) {
        PhotonNetwork.Instantiate("MSPickupFirstAid", position, Quaternion.identity, 0);
    }

	public void KnockBack(float angle, int force){
		// Rotates -x by angle about z, so angle 0 pushes toward negative x; KnockBackReversi
		// pushes the opposite way.
		Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
		gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
	}
    public void KnockBackReversi(float angle, int force) {
        Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
    }
	/// <summary>
	/// Picks facing from the quadrant of angle. Values on the bounds, such as exactly 90, keep the
	/// previous facing, and facing left is a 180-degree turn about y.
	/// </summary>
	public void FaceRight ()
	{
		if (player != null) {
			if (angle >  0 && angle < 90) {
				facingRight = true;
			}
			if (angle > 90 && angle < 180) {
				facingRight = false;
			}
			if (angle < -90 && angle > -180) {
				facingRight = false;
			}
			if (angle < -1 && angle > -90) {
				facingRight = true;
			}
        if (facingRight) {
		transform.eulerAngles = new Vector2 (0, 0);
        } else {
		transform.eulerAngles = new Vector2 (0, 180);
		}
		}
	}
	[PunRPC]
    public void InstantiateBlood ()
	{
		// Spawn blood effect
        Instantiate (Resources.Load ("MSBloodGreen"), 
                    transform.position, 
                    Quaternion.identity);
	}
	[PunRPC]
	public void InstantiateExplosionHole (Vector2 position)
	{
		Instantiate (Resources.Load ("MSExplosionHole"), position, Quaternion.identity);
	}
	
    /// <summary>
    /// The master writes and the other clients read; the two must keep the same order and types, a
    /// byte and then a Vector3.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
            SerializeState(stream, info);
    }
    private void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(playerNumber);
            stream.SendNext(playerPosition);
        }
        else
        {
            playerNumber = (byte)stream.ReceiveNext();
            playerPosition = (Vector3)stream.ReceiveNext();
        }
    }	
}

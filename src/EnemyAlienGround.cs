/*
 * Drives a ground enemy that idles, wanders, chases and dashes toward the nearest player, then
 * dies with knockback, effects and possible pickups. The master client picks the behaviour in the
 * ChangeBehaviour coroutine and writes the inputX/inputY and currentState fields, and Update turns
 * those into a Rigidbody2D velocity each frame. Dash runs on every client through an RPC and
 * temporarily overrides the inputs. Hit applies damage, and once health reaches zero it calls Dead
 * locally or through a buffered RPC; Update also catches health reaching zero on its own. Once no
 * enemies are left alive, the master destroys the object after a delay.
 */
using System.Collections;
using UnityEngine;

public class EnemyAlienGround : Enemy
{
  private bool invokedDestroy;
  private SpriteRenderer sprite;
  private Vector2 movement;
  private float inputX = 0;
  private float inputY = 0;
  public Vector2 velocity = new Vector2(2f, 2f); // Change Velocity From Editor Window
  private bool facingRight = true;

  private int enemiesLive = 1;
  private Rigidbody2D enemyRigidbody2D;
  private EnemyHealth enemyHealth;
  private bool invokedDead;
  /// <summary>
  /// Counts down every frame in Update; while it is above zero after a hit, hited stays true and
  /// further hits are ignored.
  /// </summary>
  private float hitTime = 0.1f;
  private float hitTimeReset = 0.1f; // time before hited resets, prevents hitting the enemy too fast
  private bool hited;
  private Animator animator;
  private GameObject player;

  private int currentState;
  private bool isVisible;

  public GameObject enemyCollider;

  private bool isDashing;
  private GhostingEffect ghostingEffect;

  public GameObject miniMap;

  private Coroutine behaviourRoutine;

  /// <summary>
  /// Rigidbody, animator, sprite and ghosting effect are on this object, but health lives on a
  /// parent, so it is found with GetComponentInParent.
  /// </summary>
  private void Awake()
  {
    // Getting references from components
    enemyRigidbody2D = GetComponent<Rigidbody2D>();
    animator = GetComponent<Animator>();
    sprite = GetComponent<SpriteRenderer>();
    ghostingEffect = GetComponent<GhostingEffect>();
    enemyHealth = GetComponentInParent<EnemyHealth>();
  }

  private void Start()
  {
    // Only the master client runs the behaviour loop, and other clients just mirror the state
    // through Photon. An enemy already at zero HP never starts the loop.
    if (PhotonNetwork.isMasterClient)
    {
      if (enemyHealth.currentHP > 0) // animator dead prevent to start
      {
        // Choose random behaviour to start with idle state
        behaviourRoutine = StartCoroutine(ChangeBehaviour());
      }
    }
  }

  /// <summary>
  /// The method is invoked by name from Update, so renaming it breaks the delayed destroy. The
  /// networked destroy is used whenever Photon is not in offline mode.
  /// </summary>
  private void Destroy()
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

  private void Update()
  {
    // Dead
    if (enemyHealth.currentHP <= 0 && !invokedDead)
    {
      invokedDead = true;
      isDead = true;
      animator.SetTrigger("Dead");
      gameObject.tag = "EnemyDead";
      enemyCollider.layer = 11;
      if (behaviourRoutine != null)
        StopCoroutine(behaviourRoutine);
    }

    // Reset Hit To Avoid Instant Hits In Enemy
    hitTime -= Time.deltaTime;
    // Example: after a hit, hitTime is set to 0.1; at 60 frames per second it drops to zero in
    // about six frames and hits are accepted again.
    if (hited && hitTime <= 0)
    {
      hited = false;
    }

    // Only Execute on Server (Master Client in Photon)
    if (!PhotonNetwork.isMasterClient)
      return;

    // The invokedDestroy flag stops the 6 second destroy from being scheduled again on every
    // following frame.
    if (EnemyManagerr.Instance.enemiesLive == 0 && !invokedDestroy)
    {      
      invokedDestroy = true;
      Invoke("Destroy", 6f);
    }

    if (RendererExtensions.IsVisibleFrom(GetComponent<Renderer>(), Camera.main))
    {
      isVisible = true;
    }
    else
    {
      isVisible = false;
    }

    // Limiting Clamp For Each World
    transform.position = new Vector2(Mathf.Clamp(transform.position.x, Limits.Instance.clampEnemyMinPosX, Limits.Instance.clampEnemyMaxPosX),
      Mathf.Clamp(transform.position.y, Limits.Instance.clampEnemyMinPosY, Limits.Instance.clampEnemyMaxPosY));

    if (!isDead && player != null)
    {
      // The angle to the target is in degrees from -180 to 180. FaceRight and the KnockBack calls
      // in Dead both read it.
      vectorToTarget = player.transform.position - transform.position;
      angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

      FaceRight();

      // Enemy State and Movement
      if (currentState == 2)
      {
        // Chasing moves the transform directly and sets the body's velocity to zero, so physics
        // movement does not add to the chase step.
        ChasePlayer();
        movement = Vector2.zero;
      }
      else if (isDashing)
      {
        // Dash inputs are the raw, unnormalised offset to the player, so dash speed grows with
        // distance. Example: velocity (2,2) and offset (4,-2) give a movement of (4,-2).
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

  public void ChoosePlayerTarget()
  {
    float distance = 0;
    float newDistance = 0;

    // Keeps the nearest player tagged Player. On a tie the earlier one in the array wins, and with
    // no players the old target is kept.
    GameObject[] targets = GameObject.FindGameObjectsWithTag("Player");
    if (targets.Length > 1)
    {
      player = targets[0];
      distance = GetDistance(this.gameObject, targets[0]);

      for (int i = 1; i < targets.Length; i++)
      {
        newDistance = GetDistance(this.gameObject, targets[i]);
        if (newDistance < distance)
        {
          distance = newDistance;
          player = targets[i];
        }
      }
    }
    else if (targets.Length == 1)
      player = targets[0];
  }

  public void ChasePlayer()
  {
    switch (GameManager.Instance.gameModeType)
    {
      case GameManager.GameModeType.MSAdventure:
        // Only in the two adventure modes and within 9 units does the enemy step toward the target
        // at velocity.x units per second; otherwise it stays still.
        if (GetDistance(gameObject, player) <= 9)
        {
          transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
        }
        break;

      case GameManager.GameModeType.GBAdventure:
        if (GetDistance(gameObject, player) <= 9)
        {
          transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
        }
        break;
    }
  }

  private float GetDistance(GameObject target, GameObject player)
  {
    // A missing object gives a distance of 0, which counts as "close" wherever the result is
    // compared with 9.
    if (target == null || player == null)
    {
      return 0;
    }

    return Vector2.Distance(target.transform.position, player.transform.position);
  }

  /// <summary>
  /// The sequence is idle for 4 to 5 seconds, then, in adventure modes only, walk for 5 to 10
  /// seconds. After that it loops forever and retargets the nearest player in every state. Stop it
  /// through behaviourRoutine.
  /// </summary>
  private IEnumerator ChangeBehaviour()
  {
    ChoosePlayerTarget();
    inputX = 0.0f;
    inputY = 0.0f;

    animator.SetTrigger("Idle");
    yield return new WaitForSeconds(Random.Range(4f, 5f));

    if (GameManager.Instance.gameModeType == GameManager.GameModeType.MSAdventure || GameManager.Instance.gameModeType == GameManager.GameModeType.GBAdventure)
    {
      currentState = 1; //walking
      animator.SetTrigger("Walking");
      yield return new WaitForSeconds(Random.Range(5f, 10f));
    }

    while (true)
    {
      if (GetDistance(gameObject, player) <= 9) // Only Enters When Player Close
      {
        // The integer Random.Range excludes its upper bound, so this picks 0 to 3 with equal odds.
        // A far target always gets state 1.
        currentState = Random.Range(0, 4); // Idle Walk Attack Dash
      }
      else
      {
        currentState = 1;
      }

      switch (currentState)
      {
        case 0:
          // Set
          inputX = 0;
          inputY = 0;
          animator.SetTrigger("Idle");

          //Reset
          ChoosePlayerTarget();

          //Wait
          yield return new WaitForSeconds(Random.Range(0.2f, 1));
          
          break;

        case 1:
          // Set
          inputX = Random.Range(-1f, 1f);
          inputY = Random.Range(-1f, 1f);
          animator.SetTrigger("Walking");

          //Reset
          ChoosePlayerTarget();

          //Wait
          yield return new WaitForSeconds(Random.Range(1f, 3f));
          
          break;

        case 2:
          animator.SetTrigger("Walking");

          //Reset
          ChoosePlayerTarget();

          //Wait
          yield return new WaitForSeconds(Random.Range(1f, 3f));

          break;

        case 3:
          ChoosePlayerTarget();

          if (player != null)
            vectorToTarget = player.transform.position - transform.position;

          // The offset is captured now so that every client receives the same dash inputs through
          // the RPC.
          float dashInputX = vectorToTarget.x;
          float dashInputY = vectorToTarget.y;
          float dashDuration = Random.Range(1.5f, 2);

          if (PhotonNetwork.offlineMode)
          {
            StartCoroutine(Dash(dashInputX, dashInputY, dashDuration));
          }
          else
          {
            photonView.RPC("Dash", PhotonTargets.All, dashInputX, dashInputY, dashDuration);
          }

          // The loop waits for the same duration the Dash coroutine uses, so the next state is
          // chosen when the dash ends.
          yield return new WaitForSeconds(dashDuration);

          break;
      }
    }
  }


  #region Dash

  /// <summary>
  /// When called through Photon, this runs as a coroutine on each client. It overwrites the shared
  /// inputX/inputY fields until the duration ends and isDashing clears.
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
  #endregion

  public override void Hit(int damage)
  {

    // Hits are ignored while dead or during the hitTime cooldown.
    if (!isDead && !hited)
    {
      hited = true; // prevents fast hit at the same time
      hitTime = hitTimeReset; // time to reset hit
      FlashingObject.Instance.MakeObjectFlashSprite(sprite);
      AudioManager.Instance.PlayerHitted();
      enemyHealth = GetComponentInParent<EnemyHealth>();

      // Killing Enemy
      if (enemyHealth != null)
      {
        enemyHealth.Damage(damage);
      }

      // Dead
      if (enemyHealth.currentHP <= 0)
      {      
        if (PhotonNetwork.offlineMode)
        {
          Dead();
        }
        else
        {
          // A buffered RPC also runs Dead for clients that join later, so they see the enemy as
          // dead.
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
    gameObject.tag = "EnemyDead";
    enemyCollider.layer = 11;
    if (behaviourRoutine != null)
      StopCoroutine(behaviourRoutine);
    // The body is stopped before the knockback force is added below, so the push starts from rest.
    enemyRigidbody2D.velocity = Vector2.zero;
    miniMap.SetActive(false);

    InstantiateBlood();

    AudioManager.Instance.EnemyShovelEyeDead();

  
    // Knockback and item drops happen only offline or on the master. This keeps the networked
    // pickups from being spawned once per client.
    if (PhotonNetwork.offlineMode)
    {
      KnockBack(angle, 500);

      // Random.Range(0, 5) returns 0 to 4, so a drop happens one time in five.
      if (Random.Range(0, 5) == 0) // 1/5 chance
      {
        DropItem();
      }
    }
    else if (PhotonNetwork.isMasterClient)
    {
      KnockBack(angle, 500);

      if (Random.Range(0, 5) == 0) // 1/5 chance
      {
        DropItem();
      }
    }
  }

  public void ExplosionOrBlood()
  {
    // Random.Range(0, 2) returns 0 or 1, giving an even split between the explosion with camera
    // shake and blood.
    if (Random.Range(0, 2) == 0)
    {
      // Instantiate Explosion
      AudioManager.Instance.Explosion();
      PathologicalGames.PoolManager.Pools["PathLogical"].Spawn((Resources.Load("MSExplosion") as GameObject).transform, transform.position, Quaternion.identity);

      // Explosion Light
      if (SettingsManager.Instance.ExplosionLight == 1)
      {
        PathologicalGames.PoolManager.Pools["PathLogical"].Spawn((Resources.Load("GeneralExplosionPointLight") as GameObject).transform, transform.position, Quaternion.identity);
      }

      // Particle System
      PathologicalGames.PoolManager.Pools["PathLogical"].Spawn((Resources.Load("GeneralExplosionParticleSystem") as GameObject).transform, transform.position, Quaternion.identity);

      // Shake
      CameraFollowMain.Instance.ShakeCameraExplosion();

      InstantiateExplosionHole();
    }
    else
    {
      InstantiateBlood();
    }
  }

  public void DropItem()
  {
    // Players List Got In This Script
    GameObject[] targets = GameObject.FindGameObjectsWithTag("Player");
    // Checked per player, so two low-ammo players each cause an ammo pickup at the same spot.
    // Pistol holders never trigger ammo drops.
    foreach (GameObject player in targets)
    {
      PlayerWeaponTopDown playerWeapons = player.GetComponentInChildren<PlayerWeaponTopDown>();
      if (playerWeapons != null && playerWeapons.CurrentAmmo <= 3 && playerWeapons.weaponType != PlayerWeaponTopDown.WeaponType.Pistol) // very small quantity of bullets, drop bullets
      {
        DropPickupAmmo();
      }

      // Health Drops
      PlayerController playerController = player.GetComponent<PlayerController>();
      if (playerController != null && playerController.Health <= 1)
      {
        DropHealth();
      }
    }
  }

  private void DropPickupAmmo()
  {
    PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0f), Quaternion.identity, 0);
  }

  private void DropWeapon()
  {
    GameObject pickupWeapon = null;

    int random = Random.Range(0, 2);

    if (random == 0)
    {
      pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponRevolver", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
    }
    if (random == 1)
    {
      pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGun", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
    }
    if (random == 2)
    {
      pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponBouncingBall", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
    }
    if (random == 3)
    {
      pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGunTwo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
    }

    // The spawned pickup is knocked away along the current angle with a force of 200.
    PickupWeapon pickupWeaponKnockBack = pickupWeapon.GetComponent<PickupWeapon>();
    if (pickupWeaponKnockBack != null)
    {
      pickupWeaponKnockBack.KnockBackReversi(pickupWeapon, angle, 200);
    }
  }

  private void DropHealth()
  {
    PhotonNetwork.Instantiate("MSPickupFirstAid", transform.position, Quaternion.identity, 0);
  }

  public void KnockBack(float angle, int force)
  {
    // The angle points toward the player, and rotating -right by it pushes away from the player.
    // Example: angle 0 (player to the right) gives a direction of (-1,0) and a force of (-500,0)
    // from Dead.
    Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
    gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
  }

  public void KnockBackReversi(float angle, int force)
  {
    // Same as KnockBack but uses +right, so the push goes toward the target angle.
    Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * (Vector3.right);
    gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
  }
  #region JustFacingRight

  public void FaceRight()
  {
    const int faceRightAngle = 0;
    const int faceLeftAngle = 180;

    if (player != null)
    {

      // Angles outside these ranges (exactly 0, ±90, 180, or between -1 and 0) keep the previous
      // facing.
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

      // Turning 180 degrees around Y mirrors the enemy to face left.
      if (facingRight)
      {
        transform.eulerAngles = new Vector2(0, faceRightAngle);
      }
      else
      {
        transform.eulerAngles = new Vector2(0, faceLeftAngle);
      }
    }
  }
  #endregion

  #region Instantiate
  [PunRPC]
  public void InstantiateBlood()
  {
    // Spawned with plain Instantiate, so it appears only on the client that runs this, unless it
    // is called as an RPC.
    Instantiate(Resources.Load("MSBloodGreen"), transform.position, Quaternion.identity);
  }

  [PunRPC]
  public void InstantiateExplosionHole()
  {
    Instantiate(Resources.Load("MSExplosionHole"), transform.position, Quaternion.identity);
  }
  #endregion
}

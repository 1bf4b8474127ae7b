/*
 * Drives a multiplayer boss enemy: on the master client a looping coroutine picks a random
 * behaviour every few seconds (stop, chase, wander, dash, machine-gun burst, rocket volley), and
 * Update turns the chosen inputs into rigidbody velocity while keeping the boss inside the level
 * limits. Update also passes the current target's position and player number to the two machine
 * guns and two rocket launchers, which aim on their own. Other clients get those two values
 * through photon serialization. A lethal hit stops the behaviour loop, plays a timed chain of
 * explosions that ends in a network destroy, and, on the master or offline, drops pickups after a
 * delay.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;


public class EnemyBossOne : Enemy {

    /// <summary>
    /// Set the first frame the enemy manager reports zero live enemies, so the delayed Destroy is
    /// scheduled only once.
    /// </summary>
    private bool invokedDestroy;
    private int enemiesLive = 1;
    public Vector2 velocity = new Vector2(2, 2);

    private bool facingRight = true;

    private SpriteRenderer sprite;
    private Vector2 movement;
    private float inputX;
    private float inputY;
    private Rigidbody2D enemyRigidbody2D;
    private EnemyHealth enemyHealth;
    private bool invokedDead;
    /// <summary>
    /// Counts down every frame; Hit resets it to hitTimeReset, and while it stays above zero
    /// further hits are ignored (0.1 s of invulnerability).
    /// </summary>
    private float hitTime = 0.1f;
    private float hitTimeReset = 0.1f;
    private bool hited;
    private Animator animator;
    private GameObject player;
    public Vector3 playerPosition;
    /// <summary>
    /// Photon player number of the current target; the rocket launchers look the player up by this
    /// number, and it is serialized to non-master clients.
    /// </summary>
    public byte playerNumber;
    /// <summary>
    /// Behaviour chosen by ChangeBehaviour: 0 stop, 1 chase, 2 random move, 3 dash, 4 machine gun,
    /// 5 rockets; Update only treats 1 specially.
    /// </summary>
    private int currentState;
    public bool isVisible;
    public GameObject enemyCollider;
    private bool isDashing;
    private GhostingEffect ghostingEffect;
    public EnemyBossOneMachineGun enemyBossOneMachineGun01;
    public EnemyBossOneMachineGun enemyBossOneMachineGun02;
    public EnemyBossOneRocketLauncher enemyBossOneRocketLauncher01;
    public EnemyBossOneRocketLauncher enemyBossOneRocketLauncher02;
    /// <summary>
    /// Becomes true the first time the boss's renderer is visible to the main camera and is never
    /// cleared, which lets the attack states 4 and 5 be chosen from then on.
    /// </summary>
    private bool canAttack;
    public GameObject miniMap;
    /// <summary>
    /// Kept so the behaviour loop can be stopped by StopCoroutine when the boss dies.
    /// </summary>
    private Coroutine behaviourCoroutine;

    // Use this for initialization
    void Awake() {
        enemyRigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        enemyHealth = GetComponentInParent<EnemyHealth>();
        ghostingEffect = GetComponent<GhostingEffect>();
    }

    /// <summary>
    /// Only the master client runs the behaviour loop and difficulty setup, and only if the boss is
    /// not already at zero HP; other clients just mirror state.
    /// </summary>
    void Start() {
        if (PhotonNetwork.isMasterClient && enemyHealth.currentHP > 0) {
            behaviourCoroutine = StartCoroutine(ChangeBehaviour());
            SetDifficult();
        }
    }


    /// <summary>
    /// Removes the boss locally when offline and through Photon otherwise; it is called by name
    /// through Invoke in Update.
    /// </summary>
    void Destroy() {
        if (PhotonNetwork.offlineMode) {
            Destroy(gameObject);
        }
        else {
            PhotonNetwork.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Runs on every client up to pushing target data to the weapons; everything after the master
    /// check (target choice, visibility, clamping, movement) runs only on the master client.
    /// </summary>
    void Update() {

        // Detects death from HP alone, whatever path lowered it; Dead also sets invokedDead, so
        // the two paths do not repeat each other's work.
        if (enemyHealth.currentHP <= 0 && !invokedDead) {
            invokedDead = true;
            isDead = true;
            animator.SetTrigger("Dead");
            gameObject.tag = "EnemyDead";
            enemyCollider.layer = 11;
            if (behaviourCoroutine != null) {
                StopCoroutine(behaviourCoroutine);
            }
        }
        hitTime -= Time.deltaTime;
        if (hited && hitTime <= 0) {
            hited = false;
        }

        // Copied every frame so the guns aim at the latest target even on clients where
        // playerPosition arrives only through serialization.
        enemyBossOneMachineGun01.playerPosition = playerPosition;
        enemyBossOneMachineGun02.playerPosition = playerPosition;

        enemyBossOneRocketLauncher01.playerNumber = playerNumber;
        enemyBossOneRocketLauncher02.playerNumber = playerNumber;

        if (!PhotonNetwork.isMasterClient) {
            return;
        }
        // Once no enemies are left, the boss removes itself six seconds later.
        if (EnemyManagerr.Instance.enemiesLive == 0 && !invokedDestroy) {
            invokedDestroy = true;
            Invoke("Destroy", 6);
        }

        //find player
        if (player == null) {
            // With no target yet, the nearest player is chosen; when one exists its position and
            // number are refreshed each frame.
            ChoosePlayerTarget();
        }
        else {
            playerPosition = player.transform.position;
            playerNumber = player.GetComponent<PlayerController>().playerNumber;
        }

        if (RendererExtensions.IsVisibleFrom(GetComponent<Renderer>(), Camera.main)) {
            isVisible = true;
            //attack player if these are already visible
            if (!canAttack) {
                canAttack = true;
            }
        }
        else {
            isVisible = false;
        }

        //limits
        transform.position = new Vector2(Mathf.Clamp(transform.position.x, Limits.Instance.clampEnemyBossMinPosX, Limits.Instance.clampEnemyBossMaxPosX),
                Mathf.Clamp(transform.position.y, Limits.Instance.clampEnemyBossMinPosY, Limits.Instance.clampEnemyBossMaxPosY));

        // Atan2 gives the angle to the target in degrees within -180..180; a target up and to the
        // left, vectorToTarget (-1, 1), gives 135.
        if (!isDead && player != null) {
            vectorToTarget = player.transform.position - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

            // Chase changes transform.position directly, so the rigidbody is given no movement of
            // its own.
            if (currentState == 1) {
                ChasePlayer();
                movement = Vector2.zero;
            }
            else {
                // Dashing doubles speed: with velocity (2, 2) and inputX 0.5, the x speed is 2 * 2
                // * 0.5 = 2 instead of 1.
                if (isDashing) {
                    movement = new Vector2(velocity.x * 2 * inputX, velocity.y * 2 * inputY);
                }
                else {
                    movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
                }
            }
            //apply movement
            enemyRigidbody2D.velocity = movement;
        }

        if (isDead) {
            movement = Vector2.zero;
        }
    }

    /// <summary>
    /// Picks the closest object tagged "Player" by 2D distance; on a tie the earlier one in the
    /// array stays. With no players found, the previous target is left as it was, including null.
    /// </summary>
    public void ChoosePlayerTarget() {
        float playerMenorDistance = 0.0f;
        float currentPlayerDistance = 0.0f;
        GameObject[] aviablePlayers = GameObject.FindGameObjectsWithTag("Player");

        if (aviablePlayers.Length > 1) {
            player = aviablePlayers[0];
            playerMenorDistance = GetDistance(gameObject, aviablePlayers[0]);
            for (int i = 1; i < aviablePlayers.Length; i++) {
                currentPlayerDistance = GetDistance(gameObject, aviablePlayers[i]);
                if (currentPlayerDistance < playerMenorDistance) {
                    playerMenorDistance = currentPlayerDistance;
                    player = aviablePlayers[i];
                }
            }
        }
        else if (aviablePlayers.Length == 1) {
            player = aviablePlayers[0];
        }
    }

    /// <summary>
    /// Moves straight toward the target at velocity.x units per second, but only in the two
    /// adventure modes and only when the target is within 8 units; otherwise the boss stays still
    /// during the chase state.
    /// </summary>
    public void ChasePlayer() {
        switch (GameManager.Instance.gameModeType) {
            case GameManager.GameModeType.MSAdventure:
                if (GetDistance(gameObject, player) <= 8) {
                    transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
                }
                break;
            case GameManager.GameModeType.GBAdventure:
                if (GetDistance(gameObject, player) <= 8) {
                    transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
                }
                break;
        }
    }

    /// <summary>
    /// Returns 0 when either object is null, so a missing object counts as being at distance zero.
    /// </summary>
    private float GetDistance(GameObject target, GameObject player) {
        if (target == null || player == null) {
            return 0.0f;
        }

        return Vector2.Distance(target.transform.position, player.transform.position);
    }

    public void PlayCutScene() {
        AudioManager.Instance.CutScene();
        Instantiate(Resources.Load("CanvasCutSceneBoss01"), Vector2.zero, Quaternion.identity);
    }

    /// <summary>
    /// Zeroes inputs and waits 4–5 s before the first decision, then loops forever; the int
    /// overload of Random.Range excludes its upper bound, so states are 0..5 once canAttack is set
    /// and 0..3 before. Each state holds its inputs for the wait it yields.
    /// </summary>
    IEnumerator ChangeBehaviour() {
        ChoosePlayerTarget();
        inputX = 0;
        inputY = 0;
        yield return new WaitForSeconds(Random.Range(4.0f, 5.0f));
        while (true) {
            if (canAttack) {
                currentState = Random.Range(0, 6);
            }
            else {
                currentState = Random.Range(0, 4);
            }

            switch (currentState) {
                //stop
                case 0:
                    inputX = 0;
                    inputY = 0;
                    yield return new WaitForSeconds(Random.Range(0.2f, 1.0f));
                    break;
                //ChasePlayer
                case 1:
                    // Chase only re-picks the nearest target; the actual movement is done by
                    // ChasePlayer from Update while currentState is 1.
                    ChoosePlayerTarget();
                    yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
                    break;
                //RandomMove
                case 2:
                    inputX = Random.Range(-1f, 1f);
                    inputY = Random.Range(-1f, 1f);
                    yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
                    break;
                //Dash
                case 3:
                    // Dash direction is random like state 2, but isDashing doubles speed in Update
                    // for 1.5–2 s and is cleared after the wait.
                    ghostingEffect.GhostEffect(20, 0.1f);
                    inputX = Random.Range(-1f, 1f);
                    inputY = Random.Range(-1f, 1f);
                    isDashing = true;
                    yield return new WaitForSeconds(Random.Range(1.5f, 2f));
                    isDashing = false;
                    break;
                //AttackMachineGun
                case 4:
                    // The target is re-picked before each side fires, and the left and right
                    // bursts each draw their own count of 5..9 shots.
                    ChoosePlayerTarget();
                    if (!playerIsDead()) {
                        if (PhotonNetwork.offlineMode) {
                            StartCoroutine(AttackAngleMachineGunLeft(Random.Range(5, 10)));
                            ChoosePlayerTarget();
                            StartCoroutine(AttackAngleMachineGunRight(Random.Range(5, 10)));
                        }
                        else {
                            // Online, the RPC runs the burst on every client, so each client
                            // spawns the bullets for its own copy of the guns.
                            photonView.RPC("AttackAngleMachineGunLeft", PhotonTargets.All, Random.Range(5, 10));
                            ChoosePlayerTarget();
                            photonView.RPC("AttackAngleMachineGunRight", PhotonTargets.All, Random.Range(5, 10));
                        }
                    }
                    yield return new WaitForSeconds(Random.Range(1.5f, 2f));
                    break;
                //AttackRocket
                case 5:
                    ChoosePlayerTarget();
                    if (!playerIsDead()) {
                        if (PhotonNetwork.offlineMode) {
                            StartCoroutine(AttackRocketLauncherLeft());
                            ChoosePlayerTarget();
                            StartCoroutine(AttackRocketLauncherRight());
                        }
                        else {
                            photonView.RPC("AttackRocketLauncherLeft", PhotonTargets.All);
                            ChoosePlayerTarget();
                            photonView.RPC("AttackRocketLauncherRight", PhotonTargets.All);
                        }
                    }
                    yield return new WaitForSeconds(Random.Range(1.5f, 2.0f));
                    break;
            }
        }
    }

    /// <summary>
    /// Returns false when there is no target, so attacks still go ahead with no player chosen.
    /// </summary>
    public bool playerIsDead() {
        bool isPlayerDead = false;

        if (player != null) {
            isPlayerDead = player.GetComponent<PlayerController>().isDead;
        }

        return isPlayerDead;
    }


    /// <summary>
    /// Fires one bullet every 0.2 s; once isDead is set, the remaining iterations finish without
    /// firing or waiting.
    /// </summary>
    [PunRPC]
    IEnumerator AttackAngleMachineGunLeft(int maxBulletsPerAttack) {
        for (int i = 0; i < maxBulletsPerAttack; i++) {
            if (!isDead) {
                enemyBossOneMachineGun01.Attack();
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    [PunRPC]
    IEnumerator AttackAngleMachineGunRight(int maxBulletsPerAttack) {
        for (int i = 0; i < maxBulletsPerAttack; i++) {
            if (!isDead) {
                enemyBossOneMachineGun02.Attack();
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    /// <summary>
    /// Fires 1..3 rockets, one per second, each aimed by the launcher at the player with the
    /// current playerNumber.
    /// </summary>
    [PunRPC]
    IEnumerator AttackRocketLauncherLeft() {
        int maxBulletsPerAttack = Random.Range(1, 4);
        for (int i = 0; i < maxBulletsPerAttack; i++) {
            if (!isDead) {
                enemyBossOneRocketLauncher01.Attack();
                yield return new WaitForSeconds(1f);
            }
        }
    }

    [PunRPC]
    IEnumerator AttackRocketLauncherRight() {
        int maxBulletsPerAttack = Random.Range(1, 4);
        for (int i = 0; i < maxBulletsPerAttack; i++) {
            if (!isDead) {
                enemyBossOneRocketLauncher02.Attack();
                yield return new WaitForSeconds(1f);
            }
        }
    }

    #region HIT

    /// <summary>
    /// Ignored while dead or during the short invulnerability window. The flash and hit sound play
    /// on every accepted hit; damage goes to the EnemyHealth found on a parent.
    /// </summary>
    public override void Hit(int damage) {
        if (!isDead && !hited) {
            hited = true;
            hitTime = hitTimeReset;

            FlashingObject.Instance.MakeObjectFlashSprite(sprite);

            AudioManager.Instance.PlayerHitted();

            enemyHealth = GetComponentInParent<EnemyHealth>();
            if (enemyHealth != null) {
                enemyHealth.Damage(damage);
            }
            // Offline, death is handled locally. Online, Dead is sent buffered through the server
            // so clients that join later also see the boss dead, and only the master spawns
            // pickups so they are not duplicated.
            if (enemyHealth.currentHP <= 0) {
                if (PhotonNetwork.offlineMode) {
                    Dead();
                    // Each pickup is ammo or health (Random.Range(0, 2) gives 0 or 1) and appears
                    // up to 2 units away on each axis, two seconds later through DropItem.
                    for (int i = 0; i < Random.Range(2, 4); i++) {
                        StartCoroutine(DropItem(Random.Range(0, 2), new Vector2(transform.position.x + Random.Range(-2f, 2f), transform.position.y + Random.Range(-2f, 2f))));
                    }
                }
                else {
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer);
                    if (PhotonNetwork.isMasterClient) {
                        for (int i = 0; i < Random.Range(2, 4); i++) {
                            StartCoroutine(DropItem(Random.Range(0, 2), new Vector2(transform.position.x + Random.Range(-2f, 2f), transform.position.y + Random.Range(-2f, 2f))));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks the boss dead, stops the behaviour loop, halts the rigidbody and hides the minimap
    /// object. Online, only the master sends the ExplosionEffect RPC, so the explosion sequence
    /// starts once on each client.
    /// </summary>
    [PunRPC]
    public void Dead() {
        invokedDead = true;
        isDead = true;
        animator.SetTrigger("Dead");
        gameObject.tag = "EnemyDead";
        enemyCollider.layer = 11;
        if (behaviourCoroutine != null) {
            StopCoroutine(behaviourCoroutine);
        }
        enemyRigidbody2D.velocity = Vector2.zero;
        miniMap.SetActive(false);

        if (PhotonNetwork.offlineMode) {
            StartCoroutine(ExplosionEffect());
        }
        else {
            if (PhotonNetwork.isMasterClient) {
                photonView.RPC("ExplosionEffect", PhotonTargets.All);
            }
        }
    }

    /// <summary>
    /// Plays 35 explosion bursts 0.08–0.1 s apart, so about 2.8–3.5 s in all, each at a random
    /// point within 3.5 units sideways and from 1 below to 4 above the boss, then removes the boss
    /// through Photon.
    /// </summary>
    [PunRPC]
    IEnumerator ExplosionEffect() {
        FlashingObject.Instance.MakeObjectFlashSprite(sprite,400,0.025f,1);
        for (int i = 0; i < 35; i++) {
            AudioManager.Instance.Explosion();

            Vector2 pos = new Vector2(transform.position.x + Random.Range(-3.5f, 3.5f), transform.position.y + Random.Range(-1f, 4f));

            PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("MSExplosion")).transform, pos, Quaternion.identity);
            if (SettingsManager.Instance.ExplosionLight == 1) {
                PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionPointLight")).transform, pos, Quaternion.identity);
            }
            PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionParticleSystem")).transform, pos, Quaternion.identity);
            CameraFollowMain.Instance.ShakeCameraExplosion();
            // The scorch hole is placed at a second random point, not at the explosion position.
            InstantiateExplosionHole(new Vector2(transform.position.x + Random.Range(-3.5f, 3.5f), transform.position.y + Random.Range(-1f, 4f)));
            yield return new WaitForSeconds(Random.Range(0.08f, 0.1f));
        }
        PhotonNetwork.Destroy(gameObject);
    }

    /// <summary>
    /// Waits two seconds, then type 0 gives ammo and any other value gives health.
    /// </summary>
    IEnumerator DropItem(int typeOfItem, Vector2 position) {
        yield return new WaitForSeconds(2.0f);
        if (typeOfItem == 0) {
            DropAmmo(position);
        }
        else {
            DropHealth(position);
        }
    }

    private void DropWeapon() {
        GameObject pickupWeapon = null;

        int randomNumber = Random.Range(0, 2);

        if (randomNumber == 0) {
            pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponRevolver", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        if (randomNumber == 1) {
            pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGun", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        if (randomNumber == 2) {
            pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponBouncingBall", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }
        if (randomNumber == 3) {
            pickupWeapon = PhotonNetwork.Instantiate("PickupWeaponMachineGunTwo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
        }

        PickupWeapon pickupWeaponScript = pickupWeapon.GetComponent<PickupWeapon>();
        if (pickupWeaponScript != null) {
            pickupWeaponScript.KnockBackReversi(pickupWeapon, angle, 200);
        }
    }

    private void DropAmmo(Vector2 position) {
        PhotonNetwork.Instantiate("MSPickupAmmo", position, Quaternion.identity, 0);
    }

    private void DropHealth(Vector2 position) {
        PhotonNetwork.Instantiate("MSPickupFirstAid", position, Quaternion.identity, 0);
    }

    /// <summary>
    /// The force points along -x rotated by angle about the z axis, so angle 0 pushes left;
    /// KnockBackReversi uses +x, so the same angle pushes right.
    /// </summary>
    public void KnockBack(float angle, int force) {
        Vector3 knockBackForce = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(knockBackForce * force);
    }

    public void KnockBackReversi(float angle, int force) {
        Vector3 knockBackForce = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(knockBackForce * force);
    }

    #endregion

    /// <summary>
    /// Sets facing from the target angle: 0..90 and -90..-1 face right, 90..180 and -180..-90 face
    /// left by turning 180° about y. The exact boundary values and angles between -1 and 0 leave
    /// the previous facing.
    /// </summary>
    public void FaceRight() {
        if (player != null) {
            if (angle > 0 && angle < 90) {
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
                transform.eulerAngles = new Vector2(0, 0);
            }
            else {
                transform.eulerAngles = new Vector2(0, 180);
            }
        }
    }

    [PunRPC]
    public void InstantiateBlood() {
        Instantiate(Resources.Load("MSBloodGreen"),transform.position,Quaternion.identity);
    }

    [PunRPC]
    public void InstantiateExplosionHole(Vector2 position) {
        Instantiate(Resources.Load("MSExplosionHole"), position, Quaternion.identity);
    }
    #region PHOTON FUNCTIONS

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        SerializeState(stream, info);
    }

    /// <summary>
    /// The writer sends playerNumber and then playerPosition, and the reader must take them back in
    /// the same order and with the same types (byte, then Vector3).
    /// </summary>
    void SerializeState(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting) {
            //We own this object, send others our data

            stream.SendNext(playerNumber);
            stream.SendNext(playerPosition);

        }
        else {
            //We dont own this object, recieve others data
            playerNumber = (byte)stream.ReceiveNext();
            playerPosition = (Vector3)stream.ReceiveNext();
        }
    }

    #endregion

}

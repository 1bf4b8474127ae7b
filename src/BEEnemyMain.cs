/*
 * Holds the state and logic shared by these enemies. Subclasses read and write its fields from
 * their Update and FixedUpdate, and they supply audio, hits, death and behaviour through the
 * abstract members. Start spawns and wires a separate shadow object. On the master client it also
 * scales stats for difficulty, schedules target picking and starts the behaviour loop. A punch
 * enters through OnTriggerEnter and passes to HitEnemy, which opens the hit stun that the subclass
 * Update closes. On a kill, HitEnemy calls Dead directly offline or as a buffered RPC online, and
 * pickups are spawned only by the master.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class BEEnemyMain : Photon.MonoBehaviour
{
    public KilledByManager.KilledBy killedBy;

    public Transform groundCheck;

    [HideInInspector]
    public bool isGrounded;
    [HideInInspector]
    public bool isJumping;

    [HideInInspector]
    public bool isDead;

    [HideInInspector]
    public Vector3 vectorToTarget;
    [HideInInspector]
    public Vector3 direction;       // this is vectorToTarget.normalized
    /// <summary>
    /// A heading toward the player sampled every directionWithLagTimerReset seconds, so movement
    /// follows a slightly stale target. HitEnemy zeroes it.
    /// </summary>
    [HideInInspector]
    public Vector3 directionWithLag;
    [HideInInspector]
    public float directionWithLagTimer;

    [HideInInspector]
    public float distance;
    [HideInInspector]
    public float angle;

    public EnemyHealth enemyHealth;
    /// <summary>
    /// Hit stun flag. HitEnemy sets it and the subclass Update clears it after hitTimeReset
    /// seconds. While it is set, velocity is not driven, and attacks and further hits are ignored.
    /// </summary>
    [HideInInspector]
    public bool hited;
    [HideInInspector]
    public float hitTime;
    [HideInInspector]
    public int hitCounter;

    public Animator animator;

    [HideInInspector]
    public GameObject player;

    private int enemiesLive = 1;

    [HideInInspector]
    public bool isFirstApparition = false;

    public bool playBossFight = false;

    private bool invokedDestroy;
    /// <summary>
    /// Horizontal bounds the subclass Update clamps the enemy into every frame.
    /// </summary>
    public float minPosX = -12f;
    public float maxPosX = 8f;

    [HideInInspector]
    public bool facingRight = true;
    public int levelPoint = 1;
    public SpriteRenderer spriteRenderer;

    [HideInInspector]
    public bool isInvincible = false;
    public GameObject shadow;

    public Rigidbody rigidBody;

    [HideInInspector]
    public float walkRandomTimer;
    [HideInInspector]
    public float enemyStateTimer;

    public float walkRandomTimerReset = 3f;
    public float enemyStateTimerReset = 3f;

    /// <summary>
    /// 0 idle, 1 wander on inputX/inputY, 2 chase along directionWithLag, 3 dead (set by the
    /// subclass Update).
    /// </summary>
    public int enemyState = 0;
    /// <summary>
    /// Each input is -1, 0 or 1. inputY feeds the z axis (depth), not y.
    /// </summary>
    [HideInInspector]
    public float inputX;
    [HideInInspector]
    public float inputY;

    [HideInInspector]
    public float attackTimer;
    public float attackTimerReset = 1f;
    [HideInInspector]
    public bool canAttackPlayer;

    public bool isVisible;

    public int damage = 1;
    public int damagePunch = 1;

    /// <summary>
    /// The setter stores 1 for any value of 0 or below. For example, halving damage 1 in integer
    /// maths gives 0, which is stored as 1.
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
    [HideInInspector]
    public float widthSprite;

    [HideInInspector]
    public bool isPunching;
    [HideInInspector]
    public bool punchStrong;

    public float currentSpeed = 1f;
    public float maxSpeed = 1f;
    [HideInInspector]
    public bool canFlip = true;

    public float jumpForce = 400f;

    [HideInInspector]
    public GameObject shadowGO;

    public float shadowYOffSet = 0f;

    public float directionWithLagTimerReset = 1f;
    /// <summary>
    /// OnTriggerEnter overwrites this on every punch (0.1 s normal, 2 s strong or airborne), so the
    /// default holds only until the first hit.
    /// </summary>
    public float hitTimeReset = 0.5f;

    /// <summary>
    /// Scratch list rebuilt by ChoosePlayerNotDead on every call. playersOnlineLiveGO is replaced
    /// by the tag search result, so its starting length of 4 sets no limit.
    /// </summary>
    public List<GameObject> playersLocalMultiPlayerLiveGO = new List<GameObject>(4);
    public GameObject[] playersOnlineLiveGO = new GameObject[4];

    public void Start()
    {
        facingRight = true;
        
        // The shadow is spawned without a parent, so it is handed this transform, renderer and
        // component to follow. Destroy removes it alongside the enemy.
        shadowGO = Instantiate(Resources.Load("BEEnemyShadow"), transform.position, Quaternion.Euler(-100, 0, 0)) as GameObject;
        shadowGO.GetComponent<BEEnemyShadowEffect>().enemyTransform = transform;
        shadowGO.GetComponent<BEEnemyShadowEffect>().spriteRendererCharacter = spriteRenderer;
        shadowGO.GetComponent<BEEnemyShadowEffect>().beEnemyMain = this;
        shadowGO.GetComponent<BEEnemyShadowEffect>().yOffSet = shadowYOffSet;
        shadow = shadowGO;
        
        widthSprite = spriteRenderer.bounds.size.x;

        // Only the master scales difficulty and starts the AI schedule. The currentHP check skips
        // both for an enemy that starts with no health.
        if (PhotonNetwork.isMasterClient && enemyHealth.currentHP > 0)
        {
            SetDifficult();
            // The first pick comes after 1 s, then one every 7 s. Until the first pick, player is
            // null and the subclass movement, facing and tracking steps are skipped.
            InvokeRepeating("ChoosePlayerNotDead", 1.0f, 7);

            enemyState = 0;
            inputX = 0;                                                                                   // Idle
            inputY = 0;
            currentSpeed = 0;
            // Each enemy gets its own attack interval between 2 and 2.5 s, so a group's attacks
            // drift apart.
            attackTimerReset = UnityEngine.Random.Range(2f, 2.5f);
            // Invoked by name after 2 s, which starts the subclass's endless behaviour loop.
            Invoke("Behaviour", 2);
        }
    }

    public void ChoosePlayerNotDead()
    {
        // The list is cleared and reused in both modes. When no living player is found, player
        // keeps its previous value.
        playersLocalMultiPlayerLiveGO.Clear();

        if (PhotonNetwork.offlineMode)
        {
            // Indexes playerControllers and playersGO in step, so both lists must hold the same
            // players in the same order.
            for (int i = 0; i < PlayerManager.Instance.playerControllers.Count; i++)
            {
                if (!PlayerManager.Instance.playerControllers[i].isDead)
                {
                    playersLocalMultiPlayerLiveGO.Add(PlayerManager.Instance.playersGO[i]);
                }
            }

            if (playersLocalMultiPlayerLiveGO.Count > 0)
            {
                player = playersLocalMultiPlayerLiveGO[UnityEngine.Random.Range(0, playersLocalMultiPlayerLiveGO.Count)];
            }
        }
        else
        {
                // Online, players are found by the Player tag, and each one's PlayerController is
                // checked for isDead.
                playersOnlineLiveGO = GameObject.FindGameObjectsWithTag("Player");

                for (int i = 0; i < playersOnlineLiveGO.Length; i++)
                {
                    if (!playersOnlineLiveGO[i].GetComponent<PlayerController>().isDead)
                    {
                        playersLocalMultiPlayerLiveGO.Add(playersOnlineLiveGO[i]);
                    }
                }

                if (playersLocalMultiPlayerLiveGO.Count > 0)
                {
                    player = playersLocalMultiPlayerLiveGO[UnityEngine.Random.Range(0, playersLocalMultiPlayerLiveGO.Count)];
                }
        }
    }

    public void FollowPlayer()
    {
        // Forces the chase state until BehaviourCoroutine's next roll overwrites it.
        enemyStateTimer = 0;
        enemyState = 2;
    }

    /// <summary>
    /// Removes the separate shadow first, then the enemy. Online the removal goes through
    /// PhotonNetwork so it reaches every client.
    /// </summary>
    void Destroy()
    {
        Destroy(shadowGO);

        if (PhotonNetwork.offlineMode)
            Destroy(gameObject);
        else
            PhotonNetwork.Destroy(gameObject);
    }

    public void KnockBack(int force)
    {
        // Zeroing velocity first makes the impulse the whole resulting motion: a push away from
        // the facing side with a fixed upward 10.
        rigidBody.velocity = Vector3.zero;

        if (facingRight)
            rigidBody.AddRelativeForce(new Vector3(-(force), 10f, 0), ForceMode.Impulse);
        else
            rigidBody.AddRelativeForce(new Vector3((force), 10f, 0), ForceMode.Impulse);
    }

    /// <summary>
    /// To dead state
    /// </summary>
    public void KnockBack(int forceUp, float forceRight)
    {
        // Example: facing right with (20, 5f) gives a local impulse of (-5, 20, 0). Because the
        // force is relative, the enemy's rotation sets the final direction.
        rigidBody.velocity = Vector3.zero;

        if (facingRight)
            rigidBody.AddRelativeForce(new Vector3(-forceRight, (forceUp), 0), ForceMode.Impulse);
        else
            rigidBody.AddRelativeForce(new Vector3((forceRight), (forceUp), 0), ForceMode.Impulse);
    }

    public void KnockBack(float angle, int force)
    {
        rigidBody.velocity = Vector3.zero;

        // The angle is in degrees and rotates a leftward vector about the z axis. An angle of
        // exactly 0 skips the push and leaves only the stop. AddForce here uses the default
        // continuous mode, unlike the impulse overloads above.
        if (angle != 0)
        {
            Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
            rigidBody.AddForce(knockDirection * force);
        }
    }

    public void KnockBackReverse(float angle, int force)
    {
        rigidBody.velocity = Vector3.zero;

        if (angle != 0)
        {
            // Mirror of the previous overload, starting from a rightward vector.
            Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
            rigidBody.AddForce(knockDirection * force);
        }
    }

    public void SetDifficult()
    {
        // Reads EnemyHealth from this object; the local hides the enemyHealth field.
        EnemyHealth enemyHealth = GetComponent<EnemyHealth>();

        // Level 1 falls to default and leaves every stat unchanged.
        switch (SettingsManager.Instance.DifficultyLevels)
        {
            case 0: // Easy
                
                enemyHealth.maxHP = enemyHealth.maxHP / 2;
                enemyHealth.SetHealth(enemyHealth.currentHP / 2);
                // Integer halving: damage 3 becomes 1. Damage 1 becomes 0, which the Damage setter
                // raises back to 1.
                Damage = Damage / 2;
                break;

            case 2: // Hard
                
                enemyHealth.maxHP = enemyHealth.maxHP + (enemyHealth.maxHP/ 2);
                enemyHealth.SetHealth(enemyHealth.currentHP + (enemyHealth.currentHP /2));
                // Adds half, rounded down: damage 3 becomes 4, and damage 1 stays 1.
                Damage = Damage + (Damage /2);

                break;

            default:
                break;
        }
    }

    public void ResetSpeed()
    {
        currentSpeed = maxSpeed;
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.CompareTag("PlayerPunch"))
        {
            // The hited check ignores further punches during hit stun, and invincibility blocks
            // them entirely.
            if (!isDead && !hited && !isInvincible)
            {
                PlayerControllerBeatEmUp puncher = coll.gameObject.GetComponentInParent<PlayerControllerBeatEmUp>();

                if (puncher != null)
                {
                    // Strong or airborne punches give 2 s of stun, during which FixedUpdate leaves
                    // the knockback alone. Normal punches give only 0.1 s.
                    if (puncher.punchStrong || puncher.attackedInTheAir)
                    {
                        hitTimeReset = 2f;
                    }
                    else
                    {
                        hitTimeReset = 0.1f;
                    }

                    // The puncher's x and y are passed on only to place the speech bubble after a
                    // kill.
                    HitEnemy(puncher.punchDamage, puncher.transform.position.x, puncher.transform.position.y,
                        puncher.punchStrong, puncher);
                }
            }
        }
    }

    public void HitEnemy(int damage, float playerPosX, float playerPosY, bool punchStrong, PlayerController playerController)
    {
        if (!isDead && !hited)
        {
            // Movement is zeroed, so after the stun the enemy stands still until the lag timer and
            // BehaviourCoroutine refill the heading and inputs.
            hited = true;
            hitCounter++;
            hitTime = 0;
            inputX = 0;
            inputY = 0;
            currentSpeed = 0;
            directionWithLag = Vector3.zero;

            if (enemyHealth != null)
            {
                enemyHealth.Damage(damage);
            }

            if (enemyHealth.currentHP <= 0)
            {
                // Level points and the kill count are credited once, by the master.
                if (PhotonNetwork.isMasterClient)
                {
                    IncreasePlayerLevelPoint(playerController);
                    IncreasePlayerEnemiesKilled(playerController);
                }

                // Online, Dead is sent buffered to all clients, so clients that join later also
                // see this enemy as dead.
                if (PhotonNetwork.offlineMode)
                    Dead();
                else
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer);

                // Range(0, 10) gives 0–9, and 0–3 pass, a 4 in 10 chance of a bubble 2 units above
                // the puncher.
                if (UnityEngine.Random.Range(0, 10) <= 3)
                {
                    SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer(new Vector3(playerPosX, playerPosY + 2f, -10), true);
                }
                
                EnemyManagerr.Instance.enemiesKilledPerScene++;
                EnemyManagerr.Instance.enemiesKilledTotal++;
            }
            else
            {
                // A strong punch gives the same airborne knockback as a death but leaves the enemy
                // alive, with PunchedStrong set for the animator. A normal punch only fires the
                // Hitted trigger.
                if (punchStrong)
                {
                    CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
                    FlashingObject.Instance.MakeObjectFlashSpriteBE(spriteRenderer);
                    KnockBack(20, 5f);
                    isGrounded = false;
                    isDead = false;
                    animator.SetInteger("KickedNumber", 0);
                    animator.SetBool("IsDead", false);
                    animator.SetBool("IsGrounded", false);
                    animator.SetBool("PunchedStrong", true);
                    HitAudio();
                }
                else
                {
                    animator.SetTrigger("Hitted");
                    CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
                    FlashingObject.Instance.MakeObjectFlashSpriteBE(spriteRenderer);
                    HitAudio();
                }
                
            }
        }
    }

    public void IncreasePlayerLevelPoint(PlayerController playerController)
    {
        playerController.IncreasePlayerLevelPoint(levelPoint);
    }

    public void IncreasePlayerEnemiesKilled(PlayerController playerController)
    {
        playerController.enemiesKilled += 1;
    }

    public bool IsVisible(SpriteRenderer spriteRenderer)
    {
        return spriteRenderer.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
    }

    /// <summary>
    /// Picks the nearest tagged player if it is within maxDistance.
    /// </summary>
    public void SetNearestPlayerTargetIntoMaxDistance(int maxDistance)
    {
        // Ties keep the earlier player in the tag search result. If the nearest player is beyond
        // maxDistance, player keeps its current value.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        float nearestDistance = 0;
        float otherDistance = 0;

        if (players.Length > 1)
        {
            GameObject nearest = players[0];
            nearestDistance = GetDistance(this.gameObject, players[0]);

            for (int i = 1; i < players.Length; i++)
            {
                otherDistance = GetDistance(this.gameObject, players[i]);

                if (otherDistance < nearestDistance)
                {
                    nearestDistance = otherDistance;
                    nearest = players[i];
                }
            }

            if (nearestDistance <= maxDistance)
            {
                player = nearest;
            }
        }
        else if (players.Length == 1)
        {
            nearestDistance = GetDistance(this.gameObject, players[0]);
            if (nearestDistance <= maxDistance)
            {
                player = players[0];
            }
        }
    }

    public float GetDistance(GameObject source, GameObject target)
    {
        if (source == null || target == null)
        {
            // A null on either side counts as distance 0.
            return 0;
        }

        // Passing Vector3s to Vector2.Distance drops z, so depth is ignored.
        return Vector2.Distance(source.transform.position, target.transform.position);
    }

    public void ZeroSpeed()
    {
        // Sets isPunching here; ResetSpeed restores only currentSpeed.
        currentSpeed = 0;
        isPunching = true;
    }
    public void DropItem(int typeOfItem)
    {
        DropPickupItem(typeOfItem);
    }
    private void DropPickupItem(int typeOfItem)
    {
        // Only the master spawns, through PhotonNetwork.Instantiate, so each client gets the same
        // single pickup.
        if (PhotonNetwork.isMasterClient)
        {
            if (typeOfItem == 0)
            {
                PhotonNetwork.Instantiate("BEPickupFirstAid", transform.position, Quaternion.identity, 0);
            }
            else
            {
                // Every type other than 0 takes a random prefab out of PickupItemManager's list. A
                // null result drops nothing.
                GameObject pickupItemPrefab = PickupItemManager.Instance.ChooseRandomItemAndRemoveFromList();

                if (pickupItemPrefab != null)
                {
                    PhotonNetwork.Instantiate(pickupItemPrefab.name, transform.position, Quaternion.identity, 0);
                }
            }
        }
    }

    public static float AngleInRad(Vector3 vec1, Vector3 vec2)
    {
        // The angle from vec1 to vec2 in the x–y plane, with z ignored. Example: (0, 0) to (1, 1)
        // gives atan2(1, 1) = π/4, which AngleInDeg turns into 45.
        return Mathf.Atan2(vec2.y - vec1.y, vec2.x - vec1.x);
    }

    public static float AngleInDeg(Vector3 vec1, Vector3 vec2)
    {
        return AngleInRad(vec1, vec2) * 180 / (float)Math.PI;
    }

    /// <summary>
    /// HitEnemy calls HitAudio on hits that don't kill and Dead on a kill. Start reaches Behaviour
    /// through Invoke.
    /// </summary>
    public abstract void HitAudio();

    public abstract void Hit(int damage);

    public abstract void Hit(int damage, PlayerController playerController);

    public abstract void Dead();

    public abstract void Behaviour();
}

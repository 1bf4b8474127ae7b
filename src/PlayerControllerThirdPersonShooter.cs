/*
 * Drives a Photon-networked third-person player whose owner reads input, moves a
 * CharacterController and fires weapons, while remote copies only receive its health through
 * OnPhotonSerializeView. Update latches the jump press, tracks landing and leaving the ground, and
 * handles shooting and weapon change. FixedUpdate consumes that latch, builds the shared movement
 * vector along the ground and under gravity, moves the controller and advances the footstep cycle.
 * Pickup and level-up effects go through Send methods that either run the handler locally in
 * offline mode or let the owner broadcast it as an RPC to every client.
 */
using System;
using UnityEngine;

using Photon;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;
using Random = UnityEngine.Random;

/// <summary>
/// These attributes make Unity add both components, so the GetComponent calls in Start find them.
/// </summary>
[RequireComponent(typeof (CharacterController))]
[RequireComponent(typeof (AudioSource))]
public class PlayerControllerThirdPersonShooter : PlayerController
{
    /// <summary>
    /// Chooses walkSpeed or runSpeed in GetInput and the step-lengthening factor in
    /// ProgressStepCycle.
    /// </summary>
    [SerializeField] private bool isWalking;
    [SerializeField] private float walkSpeed = 3;
    [SerializeField] private float runSpeed = 6;       
    /// <summary>
    /// Scales how fast the step cycle advances while running, so a smaller value spaces running
    /// footsteps further apart.
    /// </summary>
    [SerializeField] [Range(0f, 1f)] private float runstepLenghten = 0.7f;
    [SerializeField] private float jumpSpeed = 5;
    /// <summary>
    /// Downward speed applied while grounded so the controller stays pressed onto slopes and steps.
    /// </summary>
    [SerializeField] private float stickToGroundForce = 10;
    [SerializeField] private float gravityMultiplier = 2;
    [SerializeField] private bool useFovKick = true;
    [SerializeField] private FOVKick fovKick = new FOVKick();
    [SerializeField] private AudioClip[] footstepSounds;    // an array of footstep sounds that will be randomly selected from.
    [SerializeField] private AudioClip jumpSound;           // the sound played when character leaves the ground.
    [SerializeField] private AudioClip landSound;           // the sound played when character touches back on ground.

    /// <summary>
    /// Set in Update and cleared only in FixedUpdate, so a press is not lost when several frames
    /// pass between physics steps.
    /// </summary>
    private bool jumpPressed = false;
    private float rotationY = 0F;

    private Vector2 moveInput;
    private CharacterController characterController;
    private CollisionFlags collisionFlags;
    /// <summary>
    /// Grounded state from the previous Update, compared with the current one to detect landing and
    /// walking off an edge.
    /// </summary>
    private bool previouslyGrounded;
    private Vector3 originalCameraPosition;
    /// <summary>
    /// Grows with distance moved, and a footstep plays each time it passes nextStep.
    /// </summary>
    private float stepCycle;
    private float nextStep;
    /// <summary>
    /// True from the jump in FixedUpdate until Update sees the landing.
    /// </summary>
    private bool jumping;
    private AudioSource audioSource;

    /// <summary>
    /// Gap in step-cycle units between footsteps.
    /// </summary>
    [SerializeField]
    private float stepInterval = 2;

    // Use this for initialization
    private void Awake()
    {
        // Keeps the player object alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
    private void Start()
    {
        playerWeaponThirdPersonShooter = GetComponentInChildren<PlayerWeaponThirdPersonShooter>();
        characterController = GetComponent<CharacterController>();
        stepCycle = 0f;
        // stepCycle is 0 here, so nextStep is 0 and the first movement that advances the cycle
        // plays a footstep.
        nextStep = stepCycle/2f; // set the next step time to be half the step cycle
        jumping = false;
        audioSource = GetComponent<AudioSource>();
        // Only the owner takes the hash code and applies difficulty; remote copies get their
        // health from SerializeState.
        if (photonView.isMine)
        {
            hashCode = GameManager.Instance.hashCode;
            SetDifficult();
        }
    }
    
    
    private void Update()
    {
        if (photonView.isMine)
        {
            // The facing yaw is copied to the weapon each frame so it aims where the body points.
            angleToShootY = transform.rotation.eulerAngles.y;
            playerWeaponThirdPersonShooter.angleToShootY = transform.rotation.eulerAngles.y;
            if (!jumpPressed)
            {
                jumpPressed = playerActions.Jump.WasPressed;
            }

            // Landing: an airborne-to-grounded change plays the sound, clears vertical speed and
            // ends the jump.
            if (!previouslyGrounded && characterController.isGrounded)
            {
                PlayLandingSound();
                movement.y = 0f;
                jumping = false;
            }
            // Walking off an edge without jumping clears the -stickToGroundForce push, so the fall
            // starts from rest.
            if (!characterController.isGrounded && !jumping && previouslyGrounded)
            {
                movement.y = 0f;
            }

            // Must follow both checks above, which compare against last frame's value.
            previouslyGrounded = characterController.isGrounded;

            if (playerActions != null && PauseMenuManager.Instance != null)
            {
                // Automatic weapons fire on every frame the button is held, others only on the
                // frame it goes down.
                if (playerWeaponThirdPersonShooter.isAutomatic)
                {
                    if (!PauseMenuManager.Instance.isPaused && playerActions.Shoot.IsPressed && !isDead)
                    {
                        playerWeaponThirdPersonShooter.Attack(angleToShoot);
                    }
                }
                else
                {
                    if (!PauseMenuManager.Instance.isPaused && playerActions.Shoot.WasPressed && !isDead)
                    {
                        playerWeaponThirdPersonShooter.Attack(angleToShoot);
                    }
                }
                
                // The FPS weapon, if present, also fires on each new press.
                if (playerWeaponFPS != null && !PauseMenuManager.Instance.isPaused && playerActions.Shoot.WasPressed && !isDead)
                {
                    playerWeaponFPS.Attack();
                }

                if (!PauseMenuManager.Instance.isPaused && playerActions.ChangeWeapon.WasPressed && !isDead)
                {
                    playerWeaponThirdPersonShooter.ChangeWeapon();
                }
            }                
        }
    }

    private void PlayLandingSound()
    {
        audioSource.clip = landSound;
        audioSource.Play();
        // Delays the next footstep by half a step unit so it does not play on top of the landing
        // sound.
        nextStep = stepCycle + .5f;
    }

    private void FixedUpdate()
    {
        // As in Update: only the owner reads input and moves; remote copies follow the network.
        if (!photonView.isMine)
            return;

        float speed;
        GetInput(out speed);

        // always move along the camera forward as it is the direction that it being aimed at
        Vector3 desiredMove = transform.forward*moveInput.y + transform.right*moveInput.x;

        // get a normal for the surface that is being touched to move along it
        RaycastHit hitInfo;
        // Casts a sphere of the controller's radius downward for half its height, against all
        // layers and ignoring triggers, to find the ground normal.
        Physics.SphereCast(transform.position, characterController.radius, Vector3.down, out hitInfo,
                           characterController.height/2f, ~0, QueryTriggerInteraction.Ignore);
        // Projecting onto the ground plane makes movement follow slopes; normalizing gives any
        // nonzero input full speed, so analog magnitude is not kept.
        desiredMove = Vector3.ProjectOnPlane(desiredMove, hitInfo.normal).normalized;
        movement.x = desiredMove.x*speed;
        movement.z = desiredMove.z*speed;
        
        if (characterController.isGrounded)
        {
            // While grounded, the vertical speed is replaced each step rather than accumulated.
            movement.y = -stickToGroundForce;

            // A press made in the air stays latched and fires the jump on the first grounded
            // physics step.
            if (jumpPressed)
            {
                movement.y = jumpSpeed;
                PlayJumpSound();
                jumpPressed = false;
                jumping = true;
            }
        }
        else
        {
            // Airborne speed accumulates gravity; with gravity -9.81, multiplier 2 and a 0.02 s
            // step, it drops by about 0.39 per step.
            movement += Physics.gravity*gravityMultiplier*Time.fixedDeltaTime;
        }

        // Move takes a displacement, so the velocity is scaled by the step time.
        collisionFlags = characterController.Move(movement*Time.fixedDeltaTime);

        ProgressStepCycle(speed);
    }

    private void PlayJumpSound()
    {
        audioSource.clip = jumpSound;
        audioSource.Play();
    }

    private void ProgressStepCycle(float speed)
    {
        // The cycle advances only when the controller actually moves and there is input, so
        // pushing against a wall or sliding adds nothing.
        if (characterController.velocity.sqrMagnitude > 0 && (moveInput.x != 0 || moveInput.y != 0))
        {
            // Running with default values at velocity 6: (6 + 6*2.5*0.7) * 0.02 = 0.33 per step,
            // so with stepInterval 2 a footstep plays about every seven physics steps.
            stepCycle += (characterController.velocity.magnitude + (speed*2.5f*((isWalking)?1f:runstepLenghten)))*Time.fixedDeltaTime;
        }

        if (!(stepCycle > nextStep))
        {
            return;
        }

        nextStep = stepCycle + stepInterval;

        PlayFootStepAudio();
    }
    private void PlayFootStepAudio()
    {
        if (!characterController.isGrounded)
        {
            return;
        }
        // The int Range excludes its maximum, so this picks from index 1 up, which needs at least
        // two clips.
        int clipIndex = Random.Range(1, footstepSounds.Length);
        audioSource.clip = footstepSounds[clipIndex];
        audioSource.PlayOneShot(audioSource.clip);

        // Swapping the played clip into slot 0 keeps it out of the next pick, so the same clip
        // never plays twice in a row.
        footstepSounds[clipIndex] = footstepSounds[0];
        footstepSounds[0] = audioSource.clip;
    }
    private void GetInput(out float speed)
    {
        // Read input
        float horizontal = playerActions.Move.X;
        float vertical = playerActions.Move.Y;

        bool wasWalking = isWalking;

        // set the desired speed to be walking or running
        speed = isWalking ? walkSpeed : runSpeed;
        moveInput = new Vector2(horizontal, vertical);

        // normalize input if it exceeds 1 in combined length:
        if (moveInput.sqrMagnitude > 1)
        {
            moveInput.Normalize();
        }

        // handle speed change to give an fov kick
        // only if the player is going to a run, is running and the fovkick is to be used
        if (isWalking != wasWalking && useFovKick && characterController.velocity.sqrMagnitude > 0)
        {
            // Stops any running kick (and every other coroutine on this component) before starting
            // the opposite one.
            StopAllCoroutines();
            StartCoroutine(!isWalking ? fovKick.FOVKickUp() : fovKick.FOVKickDown());
        }
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Pushes loose rigidbodies the controller walks into.
        Rigidbody body = hit.collider.attachedRigidbody;
        //dont move the rigidbody if the character is on top of it
        if (collisionFlags == CollisionFlags.Below)
        {
            return;
        }

        if (body == null || body.isKinematic)
        {
            return;
        }
        // An impulse of a tenth of the controller's velocity, applied at the contact point.
        body.AddForceAtPosition(characterController.velocity*0.1f, hit.point, ForceMode.Impulse);
    }

    public override void SetTeam(Team team)
    {
        this.m_Team = team;
    }
    
    /// <summary>
    /// Photon calls this for observed views; the owner writes health and other clients overwrite
    /// theirs, so only health is synced here.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        SerializeState(stream, info);
    }

    void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(health);
        }
        else
        {
            // The cast must match the type the owner wrote with SendNext.
            this.health = (int)stream.ReceiveNext();
        }
    }

    public override void KnockBack(float angle, int force)
    {
        Vector3 vectorToTarget = Quaternion.AngleAxis(angle, Vector3.forward)*-Vector3.right;

    }

    public override void KnockBackReverse(float angle, int force)
    {
        // Rotates the right vector about Z, so angle 90 gives (0, 1, 0); the 2D force drops the Z
        // part.
        Vector3 vectorToTarget = Quaternion.AngleAxis(angle, Vector3.forward)*Vector3.right;
        GetComponent<Rigidbody2D>().AddForce(vectorToTarget*force);
    }

    public override void IncreasePlayerLevelPoint(int ammountLevelPoint)
    {
        int oldLevel = Level;
        currentLevelPoint += ammountLevelPoint;
        // Points are reset to zero rather than reduced, so with nextLevelPoint 100, 90 points plus
        // 30 gains a level and the extra 20 are lost.
        if (currentLevelPoint >= nextLevelPoint)
        {
            Level++;
            if (oldLevel != Level)
            {
                currentLevelPoint = 0;
                // Each level adds 1 to max health and heals 1.
                SendIncreaseMaxHealth(1);
                SendPickupFirstAid(1);
                AudioManager.Instance.PickupItem();

                //Instantiate level up prefab
                GameObject levelUpTxt = (GameObject) Instantiate(Resources.Load("MSLevelUp"),
                                                                 new Vector2(transform.position.x,
                                                                             transform.position.y + 1.5f),
                                                                                  Quaternion.identity);
                // The level-up text spawned 1.5 units above the player keeps following it.
                levelUpTxt.GetComponent<FollowGO>().objectToFollow = gameObject;
                SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("Level " + Level, transform.position, true);
            }
        }
    }

    /// <summary>
    /// Nothing in this class counts hitTime down, so there is no hit window here, and no Dead: a
    /// killing hit only marks the player dead, which stops its shooting.
    /// </summary>
    public override void DealDamage(int damage, KilledByManager.KilledBy killedBy)
    {
        if (!isDead)
        {
            // Immortality skips only the health loss; the hit sound and hit canvas still play.
            if (ModManager.Instance.IsImmortal == 0)
            {
                // PickupBasketItem: Less Damage and Semi Immortal
                if ((!PickupItemManager.Instance.lessDamage || Random.Range(0, 100) >= 30) && (!PickupItemManager.Instance.semiImmortal || Random.Range(0, 100) >= 50))
                {
                    Health -= damage;
                }
            }

            AudioManager.Instance.PlayerHitted();

            Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);

            // Death only records the killer and sets isDead, which stops shooting in Update.
            if (Health <= 0)
            {
                KilledByManager.Instance.killedBy = killedBy;
                isDead = true;
            }
        }
    }

    /// <summary>
    /// The character controller has no rigidbody to push, so the angle is not used.
    /// </summary>
    public override void DealDamage(int damage, KilledByManager.KilledBy killedBy, float angleHitted)
    {
        DealDamage(damage, killedBy);
    }

    public override void SendIncreaseMaxHealth(int healthAmount)
    {
        // Offline the handler runs directly; online only the owner broadcasts to all clients
        // including itself, and calls on other copies do nothing.
        if (PhotonNetwork.offlineMode)
        {
            OnIncreaseMaxHealth(healthAmount);
        }
        else if (photonView.isMine)
        {
            // The RPC is found by this name, so it must match the handler method.
            photonView.RPC("OnIncreaseMaxHealth", PhotonTargets.All, healthAmount);
        }
    }

    [PunRPC]
    void OnIncreaseMaxHealth(int healthAmount)
    {
        // Runs on every client, so each copy keeps the same max health.
        maxHealth += healthAmount;
    }

    public override void SendPickupAmmo(int pickupAmmoMultiplayer)
    {
        if (PhotonNetwork.offlineMode)
        {
            OnPickupAmmo(pickupAmmoMultiplayer);
        }
        else if (photonView.isMine)
        {
            photonView.RPC("OnPickupAmmo", PhotonTargets.All, pickupAmmoMultiplayer);
        }
    }

    [PunRPC]
    void OnPickupAmmo(int pickupAmmoMultiplayer)
    {
        AudioManager.Instance.PickupAmmo();
    }

    public override void SendPickupFirstAid(int healAmount)
    {
        if (PhotonNetwork.offlineMode)
        {
            OnPickupFirstAid(healAmount);
        }
        else if (photonView.isMine)
        {
            photonView.RPC("OnPickupFirstAid", PhotonTargets.All, healAmount);
        }
    }

    [PunRPC]
    void OnPickupFirstAid(int healAmount)
    {
        // The Health setter clamps at maxHealth; the bubble shows the requested heal.
        Health += healAmount;

        AudioManager.Instance.PickupFirstAid();

        SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("+" + healAmount + " HP", transform.position, true);
    }

    public override void SendPickupMoney(int moneyAmount)
    {
        if (PhotonNetwork.offlineMode)
        {
            OnPickupMoney(moneyAmount);
        }
        else if (photonView.isMine)
        {
            photonView.RPC("OnPickupMoney", PhotonTargets.All, moneyAmount);
        }
    }

    [PunRPC]
    void OnPickupMoney(int moneyAmount)
    {
        // The Money setter caps at maxMoney.
        Money += moneyAmount;

        AudioManager.Instance.PickupFirstAid();
    }

    public override void SendPickupNextLevel()
    {
        if (PhotonNetwork.offlineMode)
        {
            OnPickupNextLevel();
        }
        else if (photonView.isMine)
        {
            photonView.RPC("OnPickupNextLevel", PhotonTargets.All);
        }
    }

    [PunRPC]
    void OnPickupNextLevel()
    {
        // Every client receiving the RPC calls this.
        GameModeAdventure.Instance.LoadNextMapPublicMethod();
    }

    public override void PickupCar(Vector2 carPosition, GameObject carGO)
    {
    }

    /// <summary>
    /// With integer values, easy (0) raises 10 to 15 and hard (2) halves 10 to 5 (5 to 2); other
    /// levels change nothing.
    /// </summary>
    public void SetDifficult()
    {
        switch (SettingsManager.Instance.DifficultyLevels)
        {
            case 0:
                // Max health changes before Health in each case, so Health stays within the clamp
                // its setter applies against maxHealth.
                maxHealth += maxHealth/2;                
                Health += Health/2;                
                break;
            case 2:
                maxHealth = maxHealth/2;
                Health = Health/2;               
                break;
        }
    }
}

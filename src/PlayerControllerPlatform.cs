/*
 * Drives a networked 2D platformer player: on the Photon owner, FixedUpdate turns desktop
 * (InControl) or mobile (CFInput) axes into Rigidbody2D velocity through Move, while Update does
 * the ground check, the hit cooldown and the button actions for shooting, jumping, zooming and
 * restarting. Damage and triggers lower health through DealDamage, which ends in Dead once health
 * reaches zero; falling onto the bottom limit goes to DeadLimitBottom instead. Both death paths
 * set isDead, switch layer and tag, pause the timer and record statistics, and RestartGame undoes
 * this before leaving the network and destroying the player. Pickups go through Send* methods that
 * call their PunRPC handler directly offline or broadcast it from the owner, and health alone is
 * streamed through OnPhotonSerializeView.
 */
using UnityEngine;
using System.Collections;
using InControl;
using PathologicalGames;

public class PlayerControllerPlatform : PlayerController
{

    /// <summary>
    /// Last axes passed to Move, stored even while the player is dead.
    /// </summary>
    [HideInInspector]
    public float inputX;

    [HideInInspector]
    public float inputY;

	/// <summary>
	/// Recomputed every Update on the owner only. It gates jumping, footstep effects and ladder
	/// descent.
	/// </summary>
	[HideInInspector]
	public bool isGrounded;

    /// <summary>
    /// Applied in a single AddForce call with the default force mode each time a jump starts.
    /// </summary>
    public float jumpForce;
	public Transform groundCheck;
    /// <summary>
    /// Guard so that only one MoveFootSteps coroutine runs at a time. It is cleared 0.12 s after it
    /// was set.
    /// </summary>
    private bool isMovingFootSteps;

    /// <summary>
    /// While true, jumping is blocked and vertical input sets vertical velocity directly instead of
    /// leaving it to gravity.
    /// </summary>
    [HideInInspector]
    public bool isLaddering;
    /// <summary>
    /// X position the player is snapped to while climbing, under the thresholds tested in Move.
    /// </summary>
    [HideInInspector]
    public float ladderPosX;

    public Transform footSmokePos;

    public BoxCollider2D boxCollider2D;

    public PhysicsMaterial2D originalPhysicsMaterial2D;
    public PhysicsMaterial2D zeroFrictionPhysicsMaterial2D;

    void Awake()
    {
        // The player survives scene loads, so RestartGame has to destroy it explicitly.
        DontDestroyOnLoad(gameObject);
        
    }

    // Use this for initialization
    void Start()
    {
        playerRigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        // Overwrites any Inspector value with the material the collider actually starts with.
        originalPhysicsMaterial2D = boxCollider2D.sharedMaterial;

        // Everything below runs only on the owning client. Remote copies get no bindings, no
        // joystick and no difficulty scaling.
        if (photonView.isMine)
        {
            if (!GameManager.Instance.isMobileVersion)
            {
                // Adds left-stick bindings to the directional actions that Move reads through
                // playerActions.Move on desktop.
                playerActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
                playerActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
                playerActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
                playerActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
            }
            
            if (GameManager.Instance.isMobileVersion)
            {
                // Once the joystick object exists, Update also reads the CFInput buttons; the
                // object is kept across scene loads like the player.
                joystickGO = Instantiate(Resources.Load("XTJoystickDPad"), transform.position, Quaternion.identity) as GameObject;
                DontDestroyOnLoad(joystickGO);
            }

            if (GameManager.Instance.isMobileVersion)
            {
                // speedX scales horizontal input, and on ladders vertical input is scaled by twice
                // speedY.
                speedX = 3.8f;
                maxSpeedX = 3.8f;
                speedY = 3f;
                maxSpeedY = 3f;
            }
            else
            {
                speedX = 3.4f;
                maxSpeedX = 3.4f;
                speedY = 3f;
                maxSpeedY = 3f;
            }

			if (GameObject.Find("CameraFollow") != null)
			{
				if (GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>() != null)
				{
					GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>().playerController = this;
				}
			}

            // Runs once per Start, after the speeds are set. Each call to SetDifficult scales
            // health again, so it must not be repeated.
            SetDifficult();
        }
    }

    /// <summary>
    /// Moves only the locally owned player with this machine's input; remote copies are left alone.
    /// </summary>
    void FixedUpdate()
    {
        if (!photonView.isMine)
        {
            return;
        }

        if (!GameManager.Instance.isMobileVersion)
        {
            Move(playerActions.Move.X, playerActions.Move.Y);
        }
        else
        {
            // Mobile reads the virtual joystick axes instead of the InControl actions.
            Move(CFInput.GetAxis("Horizontal"), CFInput.GetAxis("Vertical"));
        }
    }

    void Update()
    {
        if (!photonView.isMine)
        {
            return;
        }

		// Casts from the player's pivot to groundCheck against the Ground layer only. The
		// RaycastHit2D result converts to true when anything is hit, and the Ground trigger is set
		// again on every grounded frame.
		isGrounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
		if (isGrounded)
		{
			animator.SetTrigger("Ground");
		}

        // Registration is repeated every frame so that a CameraFollow that only appears later, for
        // example in a newly loaded scene, still gets this player.
        if (GameObject.Find("CameraFollow") != null)
        {
            if (GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>() != null)
            {
                GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>().playerController = this;
            }
        }
        
        // hited blocks DealDamage until this countdown passes zero. With a hitTimeReset of 0.5, a
        // hit at time t ignores every further hit until about t + 0.5.
        hitTime -= Time.deltaTime;
        if (hited && hitTime <= 0)
        {
            hited = false;
        }

        // Desktop path. Shoot uses IsPressed, so Attack is called on every frame the button is
        // held; Jump uses WasPressed, so it fires only on the press frame.
        if (playerActions != null)
        {
            if (PauseMenuManager.Instance != null)
            {
                if (!PauseMenuManager.Instance.isPaused && playerActions.Shoot.IsPressed && !isDead)
                {
                    playerWeaponPlatform.Attack(angleToShoot);
                }
                
                if (!PauseMenuManager.Instance.isPaused && playerActions.Jump.WasPressed && !isDead)
                {
                    // A jump needs ground contact and no ladder, which prevents mid-air jumps and
                    // jumping off a ladder.
                    if(isGrounded && !isLaddering)
                    {
                        Jump();
                    }
                }

                // Restart game
                if (isDead && playerActions.RestartGame)
                {
                    RestartGame();
                }


                // Each press changes the stored camera size by 0.05. These zoom actions also work
                // while dead.
                if (!PauseMenuManager.Instance.isPaused && playerActions.ZoomIn.WasPressed)
                {
                    SettingsManager.Instance.OrthographicSizeAdventurePC += 0.05f;
                }

                if (!PauseMenuManager.Instance.isPaused && playerActions.ZoomOut.WasPressed)
                {
                    SettingsManager.Instance.OrthographicSizeAdventurePC -= 0.05f;
                }

                if (!PauseMenuManager.Instance.isPaused && playerActions.Zoom1.WasPressed)
                {
                    SettingsManager.Instance.OrthographicSizeAdventurePC -= 0.05f;
                }

                if (!PauseMenuManager.Instance.isPaused && playerActions.Zoom4.WasPressed)
                {
                    SettingsManager.Instance.OrthographicSizeAdventurePC += 0.05f;
                }
            }
        }

        // Mobile path, active only when the joystick object was created. GetButton on the zoom
        // buttons changes the size by 0.05 on every frame the button is held.
        if (joystickGO != null)
        {
            if (PauseMenuManager.Instance != null)
            {
                if (CFInput.GetButtonDown("Jump") && !PauseMenuManager.Instance.isPaused && !isDead)
                {
                    if (isGrounded && !isLaddering)
                    {
                        Jump();
                    }
                }
                
                if (CFInput.GetButton("Shoot") && !PauseMenuManager.Instance.isPaused && !isDead)
                {
                    playerWeaponPlatform.Attack(angleToShoot);
                }
                
                if (CFInput.GetButton("ZoomIn") && !PauseMenuManager.Instance.isPaused)
                {
                    SettingsManager.Instance.OrthographicSizeAdventurePC -= 0.05f;
                }
                
                if (CFInput.GetButton("ZoomOut") && !PauseMenuManager.Instance.isPaused)
                {
                    SettingsManager.Instance.OrthographicSizeAdventurePC += 0.05f;
                }
            }
        }
    }

    /// <summary>
    /// Facing left is a 180° rotation about Y, so transform.up still points up and jumps have the
    /// same direction either way.
    /// </summary>
    void Jump()
    {
        playerRigidbody2D.AddForce(transform.up * jumpForce);
        animator.SetTrigger("Jump");
    }

    /// <summary>
    /// Called each physics step on the owner, it assigns Rigidbody2D velocity outright rather than
    /// adding force. With speedX 3.4 and moveX 0.5, horizontal velocity becomes 1.7 while vertical
    /// velocity is kept, unless a ladder branch overrides it.
    /// </summary>
    public void Move(float moveX, float moveY)
    {
        inputX = moveX;
        inputY = moveY;

        if (!isDead)
        {
            // Velocity for animator
            velocity = Mathf.Abs(moveX) + Mathf.Abs(moveY);

            // Moving foot steps
            if (velocity > 0f && !isMovingFootSteps && isGrounded)
            {
                StartCoroutine(MoveFootSteps());
            }

            // Player X movement
            if (moveX > 0)
            {
                angleToShoot = 0;
                playerWeaponPlatform.angleToShoot = 0;
                facingRight = true;
                // Turning by rotation rather than by scale flips the child transforms too. The 0
                // or 180 aim angle is copied to the weapon so that shots follow the facing.
                transform.eulerAngles = new Vector2(0, 0);
                movement = new Vector2(speedX * moveX, playerRigidbody2D.velocity.y);
            }
            if (moveX < 0)
            {
                angleToShoot = 180;
                playerWeaponPlatform.angleToShoot = 180;
                facingRight = false;
                transform.eulerAngles = new Vector2(0, 180);
                movement = new Vector2(speedX * moveX, playerRigidbody2D.velocity.y);
            }
            if (moveX == 0)
            {
                // Don´t slip platforms
                movement = new Vector2(0, playerRigidbody2D.velocity.y);
                // Keep current look at
            }

            // Player Y movement
            if (moveY > 0 && isLaddering)
            {
                // Climbing overrides gravity with 2 × speedY × moveY. The snap to ladderPosX is
                // skipped only for moveY strictly between 0.95 and 1, so 0.5 and 1.0 snap but 0.97
                // does not.
                movement = new Vector2(speedX * moveX, speedY * 2 * moveY);
                // Move in target position
                if (!(moveY > 0.95f && moveY < 1f))
                {
                    transform.position = new Vector2(ladderPosX, transform.position.y);
                }
            }

			// Descending uses the same velocity on the ground and in the air. In the air the snap
			// happens only when moveY is -0.6 or lower, so -0.8 snaps and -0.3 does not.
			if (moveY < 0 && isLaddering)
            {
                // Player on the ground
                if (isGrounded)
                {
                    movement = new Vector2(speedX * moveX, speedY * 2 * moveY);
                }
                // Player on air
                else
                {
                    movement = new Vector2(speedX * moveX, speedY * 2 * moveY);
                    // Move in target position
                    if (!(moveY > -0.6f && moveY < 1f))
                    {
                        transform.position = new Vector2(ladderPosX, transform.position.y);
                    }
                }
            }

            if (moveY == 0 && isLaddering)
            {
                // Player slide in the fucking ladder bug :D :D :D
                movement = new Vector2(speedX * moveX, 0f);
            }

            playerRigidbody2D.velocity = movement;
        }


        // Updated even when dead, so the animator keeps the last velocity computed before death.
        animator.SetFloat("Velocity", velocity);
    }

    /// <summary>
    /// Difficulty 0 raises maxHealth and Health by half and 2 halves them; other levels leave them
    /// unchanged. A maxHealth of 6 becomes 9 or 3.
    /// </summary>
    public void SetDifficult()
	{
        switch (SettingsManager.Instance.DifficultyLevels)
        {
            case 0:
                maxHealth = maxHealth + (maxHealth / 2);
                Health = Health + (Health / 2);
                break;
            case 2:
                maxHealth = (maxHealth / 2);
                Health = Health / 2;
                break;
        }
    }

	/// <summary>
	/// Managers are reset and the alive state is restored before the network teardown. Destroy
	/// takes effect at the end of the frame, so the scene switch below still runs; only the XT
	/// cartridge loads a scene here.
	/// </summary>
	void RestartGame()
	{
        PlayerManager.Instance.Reset();
        Timer.Instance.ResetTimeStored();

        PickupItemManager.Instance.Reset();

        isDead = false;
		// Restores the layer and tag pair that Dead and DeadLimitBottom replace with 11 and
		// "Dead".
		gameObject.layer = 8;
		gameObject.tag = "Player";
		cameraFollowAttached = false;
		health = maxHealth;

        // Leaves the room and lobby, then disconnects, and only when a connection exists.
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LeaveLobby();
            PhotonNetwork.Disconnect();
        }


        Destroy(gameObject);

        switch (GameManager.Instance.gameModeCartridge)
        {
            default:
                break;
            case GameManager.GameModeCartridge.XT:
                GameManager.Instance.playMainMenuMusic = true;
                UnityEngine.SceneManagement.SceneManager.LoadScene("XTSceneMainMenu");
                break;
        }
    }

	/// <summary>
	/// Fall death skips the death animation, delayed music and game-over canvas that Dead uses, and
	/// spawns a blood effect 0.7 units above the player instead.
	/// </summary>
	public void DeadLimitBottom()
	{
        // Pausing is disabled once dead, so the game-over state can't be covered by the pause
        // menu.
        PauseMenuManager.Instance.canPause = false;

		isDead = true;
		gameObject.layer = 11;
		gameObject.tag = "Dead";
        AudioManager.Instance.XTBlood();
        Destroy(playerWeaponPlatform);

        // Stop timer
        Timer.Instance.Pause();


        // Statistics
        PlayerStatistics.Instance.IncreaseNumberDeaths();
        // Played time is read after the timer is paused, so the stored total matches the moment of
        // death.
        PlayerStatistics.Instance.IncreaseTotalTimePlayed(Timer.Instance.GetPlayedStoredTime());
        PickupItemManager.Instance.Reset();

        Instantiate(Resources.Load("XTParticleBloodLimitBorder"), new Vector2(transform.position.x, transform.position.y + 0.7f), Quaternion.Euler(-25f, 0.45f, 90));
    }

	public void Dead()
	{
        PauseMenuManager.Instance.canPause = false;

		isDead = true;
		gameObject.layer = 11;
		gameObject.tag = "Dead";
		animator.SetTrigger ("Dead");
        AudioManager.Instance.PlayerDead();
        // Invoked by method name, so renaming MusicGameOver silently stops the game-over music.
        Invoke("MusicGameOver", 1);
        Destroy(playerWeaponPlatform.gameObject);

		// Stop timer
		Timer.Instance.Pause ();
		// Statistics
        PlayerStatistics.Instance.IncreaseNumberDeaths ();
		PlayerStatistics.Instance.IncreaseTotalTimePlayed (Timer.Instance.GetPlayedStoredTime ());
        PickupItemManager.Instance.Reset();
        // Game Over Canvas
        ShowCanvasGameOver();
    }

    void MusicGameOver()
    {
        AudioManager.Instance.GameOver();
    }

    void ShowCanvasGameOver()
    {
        // Only the owner sees a game-over canvas; the prefab is picked by cartridge, and any
        // unlisted cartridge shows none.
        if (photonView.isMine)
        {
            switch (GameManager.Instance.gameModeCartridge)
            {
                case GameManager.GameModeCartridge.MS:
                    Instantiate(Resources.Load("MSCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
                    break;
                case GameManager.GameModeCartridge.GB:
                    Instantiate(Resources.Load("MSCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
                    break;
                case GameManager.GameModeCartridge.US:
                    Instantiate(Resources.Load("USCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
                    break;
                case GameManager.GameModeCartridge.XT:
                    Instantiate(Resources.Load("MSCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Plays hit feedback without touching health or the hit cooldown.
    /// </summary>
    public void DealDamageFake()
    {
        if (!isDead)
        {
            AudioManager.Instance.PlayerHitted();
        }
    }

    /// <summary>
    /// Falling onto the limit kills outright whatever the health, the cooldown or immortality.
    /// </summary>
    public void DealDamageLimitBottom()
    {
        if (!isDead)
        {
            AudioManager.Instance.PlayerHitted();

            DeadLimitBottom();
        }
    }

    /// <summary>
    /// The cooldown starts even when the damage itself is avoided. lessDamage skips it on 30 of the
    /// 100 possible Random.Range(0, 100) results and semiImmortal on 50, so with both the damage is
    /// skipped 65% of the time (1 − 0.7 × 0.5).
    /// </summary>
    public override void DealDamage(int damage, KilledByManager.KilledBy killedBy)
    {        
        if (!isDead && !hited)
        {
            hited = true;
            hitTime = hitTimeReset;

            // With the immortal mod on, hit sound, feedback and cooldown still happen, but health
            // can't drop, so this overload can't reach Dead.
            if (ModManager.Instance.IsImmortal == 0)
            {
                // PickupBasketItem: Less Damage and Semi Immortal
                if ((!PickupItemManager.Instance.lessDamage || Random.Range(0, 100) >= 30) && (!PickupItemManager.Instance.semiImmortal || Random.Range(0, 100) >= 50))
                {
                    health -= damage;
                }
            }

            AudioManager.Instance.PlayerHitted();

            Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);

            if (health <= 0)
            {
                KilledByManager.Instance.killedBy = killedBy;

                Dead();
            }
        }
    }

    /// <summary>
    /// Same rules as the overload above, but feedback is a knockback of force 340 along angleHitted
    /// instead of the hit canvas.
    /// </summary>
    public override void DealDamage(int damage, KilledByManager.KilledBy killedBy, float angleHitted)
    {
        if (!isDead && !hited)
        {
            hited = true;
            hitTime = hitTimeReset;

            if (ModManager.Instance.IsImmortal == 0)
            {
                // PickupBasketItem: Less Damage and Semi Immortal
                if ((!PickupItemManager.Instance.lessDamage || Random.Range(0, 100) >= 30) && (!PickupItemManager.Instance.semiImmortal || Random.Range(0, 100) >= 50))
                {
                    health -= damage;
                }
            }

            AudioManager.Instance.PlayerHitted();

            KnockBackReverse(angleHitted, 340);

            if (health <= 0)
            {
                KilledByManager.Instance.killedBy = killedBy;

                Dead();
            }
        }
    }

    /// <summary>
    /// Rotates -X by the angle about Z, so 0 pushes toward -X. KnockBackReverse rotates +X instead,
    /// so 0 pushes toward +X and 90 toward +Y.
    /// </summary>
    public override void KnockBack(float angle, int force)
    {
        Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * (-Vector3.right);
        GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    public override void KnockBackReverse(float angle, int force)
    {
        Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * (Vector3.right);
        GetComponent<Rigidbody2D>().AddForce(direction * force);
    }

    public override void PickupCar(Vector2 carPosition, GameObject carGO)
    {
        // Only raises the flag; nothing in this class reads it.
        isDrivingVehicle = true;
    }

    /// <summary>
    /// Offline, the handler runs directly. Online, only the owner broadcasts to All, including
    /// itself, so each client applies the change once and calls from non-owners do nothing.
    /// </summary>
    public override void SendIncreaseMaxHealth(int healthAmount)
	{
        if (PhotonNetwork.offlineMode)
        {
            OnIncreaseMaxHealth(healthAmount);
        }
        else if (photonView.isMine)
        {
            photonView.RPC("OnIncreaseMaxHealth", PhotonTargets.All, healthAmount);
        }
	}

    [PunRPC]
    void OnIncreaseMaxHealth(int healthAmount)
    {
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
        // Only plays the sound on every client; no ammo value changes here.
        AudioManager.Instance.PickupAmmo();
    }



    /// <summary>
    /// Runs locally with no RPC; the rewards go out through the Send methods. With 8 of 10 points,
    /// adding 5 gives 13, which raises Level, resets the points to 0, and grants +1 max health and
    /// a 1 HP heal.
    /// </summary>
    public override void IncreasePlayerLevelPoint(int ammountLevelPoint)
    {
        int previousLevel = Level;

        currentLevelPoint += ammountLevelPoint;
        if (currentLevelPoint >= nextLevelPoint)
        {
            // previousLevel catches the case where the Level setter refuses to raise the level, for
            // example at a cap. Points then keep growing and no reward is given. Any extra points
            // past nextLevelPoint are discarded by the reset.
            Level += 1;
            if (previousLevel != Level)
            { 
                currentLevelPoint = 0;

                // Max health is raised before the heal, so the heal is clamped against the raised
                // cap.
                SendIncreaseMaxHealth(1);
                SendPickupFirstAid(1);

                AudioManager.Instance.PickupItem();

                GameObject leveled = Instantiate(Resources.Load("MSLevelUp"), new Vector2(transform.position.x, transform.position.y + 1.5f), Quaternion.identity) as GameObject;
                leveled.GetComponent<FollowGO>().objectToFollow = gameObject;
                SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("Level " + Level, transform.position, true);
            }
        }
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
        // Clamped at maxHealth: Health 4, max 5, heal 3 gives 5. The bubble still shows the
        // requested amount.
        if (Health + healAmount > maxHealth)
        {
            Health = maxHealth;
        }
        else
        {
            Health += healAmount;
        }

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
        // Clamped at maxMoney in the same way as healing, and it reuses the first-aid sound.
        if (Money + moneyAmount > maxMoney)
        {
            Money = maxMoney;
        }
        else
        {
            Money += moneyAmount;
        }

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
            // Sent to All, so every client loads the next map itself.
            photonView.RPC("OnPickupNextLevel", PhotonTargets.All);
        }
    }

    [PunRPC]
    void OnPickupNextLevel()
    {
        // Grant next level
        GameModeAdventure.Instance.LoadNextMapPublicMethod();
    }


    /// <summary>
    /// Each footstep plays a sound and spawns smoke from the pool, turned 180° about Y when facing
    /// left, then holds the guard for 0.12 s to space the steps.
    /// </summary>
    IEnumerator MoveFootSteps()
    {
        isMovingFootSteps = true;
        AudioManager.Instance.XTFootStepGround();

        if (facingRight)
        {
            PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("XTFootSmoke")).transform, footSmokePos.position, Quaternion.identity);
        }
        else
        {
            PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("XTFootSmoke")).transform, footSmokePos.position, Quaternion.Euler(0, 180, 0));
        }
        
        yield return new WaitForSeconds(0.12f);
        isMovingFootSteps = false;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // The level's bottom limit: falling off the level kills the player.
        if (coll.gameObject.CompareTag("LimitBorder"))
        {
            // Leads to DeadLimitBottom, which ignores the hit cooldown.
            DealDamageLimitBottom();
        }

        if (coll.gameObject.CompareTag("Bullet"))
        {
            if (isDead) return; 

            Bullet bullet = coll.gameObject.GetComponent<Bullet>();

            // In these four modes, enemy shots of the machine-gun weapon type hurt the player.
            // Both checks need that weapon type, so bullets of any other type pass through.
            if (GameManager.Instance.gameModeType == GameManager.GameModeType.Noob || GameManager.Instance.gameModeType == GameManager.GameModeType.GBAdventure || GameManager.Instance.gameModeType == GameManager.GameModeType.USAdventure || GameManager.Instance.gameModeType == GameManager.GameModeType.XTAdventure)
            {
                if (bullet.isEnemyShot && bullet.weaponTypePlatform == PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun)
                {
                    DealDamage(bullet.damage, bullet.killedBy, bullet.transform.eulerAngles.z);
                    bullet.Destroy();
                }
            }

            // In Noob and GBAdventure, player-fired shots of that type hurt as well. isEnemyShot
            // can't be both true and false, so at most one branch applies to a bullet.
            if (GameManager.Instance.gameModeType == GameManager.GameModeType.Noob || GameManager.Instance.gameModeType == GameManager.GameModeType.GBAdventure)
            {
                if (!bullet.isEnemyShot && bullet.weaponTypePlatform == PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun)
                {
                    DealDamage(bullet.damage, bullet.killedBy, bullet.transform.eulerAngles.z);
                    // The bullet is destroyed even when DealDamage ignored it because of the
                    // cooldown.
                    bullet.Destroy();
                }
            }
        }
    }


    public override void SetTeam(Team team)
    {
        m_Team = team;
    }

    /// <summary>
    /// The owner writes health and every other client overwrites its copy; nothing else of the
    /// state travels through this stream.
    /// </summary>
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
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
            // The cast requires the sender to have written an int, which the writing branch above
            // does.
            health = (int)stream.ReceiveNext();
        }
    }
}

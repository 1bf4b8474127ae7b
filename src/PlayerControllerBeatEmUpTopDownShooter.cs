/*
 * Drives the local player of a networked beat 'em up mode. Start caches components, binds stick
 * input or spawns an on-screen joystick, and applies difficulty. FixedUpdate feeds axis input into
 * Move, which sets rigidbody velocity and facing. Update reads presses to advance the parachute
 * sequence, start punch and jump coroutines, restart after death and change zoom; these coroutines
 * run locally offline and go to every client as RPCs online. Damage, death, pickups and level-ups
 * change the health, money and level state inherited from PlayerController, and each Send method
 * applies its change directly offline or broadcasts it from the owning client only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InControl;
using PathologicalGames;

public class PlayerControllerBeatEmUpTopDownShooter : PlayerController
{   
    [HideInInspector]
    public bool isDashing;

    [HideInInspector]
    public float inputX;
    [HideInInspector]
    public float inputY;
    bool isMovingFootSteps;

    bool canWalk = true;

    public GameObject spriteGO;
    public SpriteRenderer sprite;
    [HideInInspector]
    public int spriteBoundSizeY;
    float distance, rightBorder, leftBorder;

    [HideInInspector]
    public bool isPunching;
    public GameObject triggerPunch;
    public float punchTimeInterval = 0.2f;

    [HideInInspector]
    public bool isJumpingAndPunching;
    [HideInInspector]
    public bool isJumping;
    [HideInInspector]
    public float jumpTime;

    bool isPunched;

    public SpriteRenderer imageSpecialAttack;
    public BoxCollider2D boxCollider2DBody;

    public Transform footSmokePos;

    public byte parachuteClosed;
    public Sprite parachuteClosedImage;
    public Sprite parachuteOpenedImage;


    void Awake()
    {
        // Keeps the player alive across scene loads, which is why RestartGame has to destroy it
        // explicitly before loading a menu scene.
        DontDestroyOnLoad(this.gameObject);
    }

    // use this for initialization
    void Start()
    {
        playerRigidbody2D = GetComponent<Rigidbody2D>();

        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }

        if (sprite == null)
        {
            sprite = GetComponentInChildren<SpriteRenderer>();
        }

        // Sprite height in world units times 100, rounded; a sprite 1.28 units tall gives 128. If
        // neither the field nor a child SpriteRenderer supplies a sprite, this line fails.
        spriteBoundSizeY = Mathf.RoundToInt(sprite.bounds.size.y * 100);

        // Depth offset from the main camera, passed as the viewport z in Update so the screen
        // edges are converted to world X at the player's own depth.
        distance = (transform.position - Camera.main.transform.position).z;

        // The punch hitbox starts off; AttackPunchCoroutine switches it on only for half a punch
        // interval.
        triggerPunch.SetActive(false);

        // Input bindings, the joystick, camera hookup and difficulty are set up only on the owning
        // client, so remote copies never halve or raise their own health here.
        if (photonView.isMine)
        {        
            hashCode = GameManager.Instance.hashCode;


            if (!GameManager.Instance.isMobileVersion)
            {
                playerActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
                playerActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
                playerActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
                playerActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
            }



            if (GameManager.Instance.isMobileVersion)
            {
                // The touch joystick also persists across scenes; Update's touch block runs only
                // while joystickGO is non-null.
                joystickGO = Instantiate(Resources.Load("XTJoystickDPad"), transform.position, Quaternion.identity) as GameObject; 
                DontDestroyOnLoad(joystickGO);
            }

            if(GameObject.Find("CameraFollow") != null && GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>() != null)
            {
                GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>().playerController = this;
            }

            SetDifficult();
        }

        // The sprite stays hidden until the parachute sequence in Update reaches state 3.
        sprite.enabled = false;
    }

    void FixedUpdate()
    {
        if(!photonView.isMine)
            return;

        // Both branches pass the same input to Move; isDashing matters inside Move, where it
        // scales speed by 1.8 and skips the speed clamp.
        if(isDashing)
        {
            if (!GameManager.Instance.isMobileVersion)
            {
                Move(playerActions.Move.X, playerActions.Move.Y);
            }
            else
            {
                Move(CFInput.GetAxis("Horizontal"), CFInput.GetAxis("Vertical"));
            }
        }
        else
        {
            if (playerActions == null)
            {
                // With no action set the player is held still; Move(0, 0) also zeroes the
                // rigidbody velocity.
                Move(0, 0);
            }
            else if(!GameManager.Instance.isMobileVersion)
            {
                Move(playerActions.Move.X, playerActions.Move.Y);
            }
            else
            {
                Move(CFInput.GetAxis("Horizontal"), CFInput.GetAxis("Vertical"));
            }
        }
        
    }

    // Update is called once per frame
    void Update()
    {     
        if(!photonView.isMine)
            return;

        // Reassigns the follow target every frame, so the camera picks this player up even if the
        // follower object appears after Start.
        if(GameObject.Find("CameraFollow") != null && GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>() != null)
        {
            GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>().playerController = this;
        }

        // World X of the right and left screen edges, recomputed each frame because the camera
        // moves.
        rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;
        leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;

        // Counts down the hit window DealDamage opens; when it reaches zero hited clears and the
        // next hit can land.
        hitTime -= Time.deltaTime;

        if (hited && hitTime <= 0)
            hited = false;

        if (playerActions != null && PauseMenuManager.Instance != null)
        {   
            // Parachute states run 0 to 1 to 2 to 3, and the checks are ordered from the last
            // transition to the first so one press advances only one step; in the reverse order a
            // single press would go from 0 straight to 3 in one frame. The same press also passes
            // the punch check below, which ignores the parachute state.
            if(!GameManager.Instance.isIntoAirplane && playerActions.AttackPunch.WasPressed && 
                !PauseMenuManager.Instance.isPaused && !isDead && parachuteClosed == 2)
            {
                // State 3 shows the sprite again, and Move plays footsteps only in this state.
                parachuteClosed = 3;

                GameObject.Find("ImageCharacterParachute").GetComponent<Image>().GetComponent<Animator>().SetTrigger("ParachuteTransparent");

                sprite.enabled = true;
            }

            if(!GameManager.Instance.isIntoAirplane && playerActions.AttackPunch.WasPressed && 
                !PauseMenuManager.Instance.isPaused && !isDead && parachuteClosed == 1)
            {
                parachuteClosed = 2;

                GameObject.Find("ImageCharacterParachute").GetComponent<Image>().GetComponent<Animator>().SetTrigger("ParachuteOpened");

                sprite.enabled = false;
            }
                
            if(GameManager.Instance.isIntoAirplane && playerActions.AttackPunch.WasPressed && 
                !PauseMenuManager.Instance.isPaused && !isDead && parachuteClosed == 0)
            {
                GameManager.Instance.isIntoAirplane = false;
                parachuteClosed = 1;

                GameObject.Find("ImageCharacterParachute").GetComponent<Image>().GetComponent<Animator>().SetTrigger("ParachuteClosed");

                sprite.enabled = false;
            }
            
            // Offline the coroutine runs here; online the RPC starts it on every client, this one
            // included, so punch state and animation run on each copy.
            if (!PauseMenuManager.Instance.isPaused && playerActions.AttackPunch.WasPressed && 
                !isDead && !isPunching && !isJumping && !isJumpingAndPunching)
            {
                if (PhotonNetwork.offlineMode)
                {
                    StartCoroutine(AttackPunchCoroutine());
                }
                else
                {
                    photonView.RPC("AttackPunchCoroutine", PhotonTargets.All);
                }
            }

            // Two coroutines make up a jump: one times the jump state, the other moves only the
            // sprite up and back.
            if (!PauseMenuManager.Instance.isPaused && playerActions.Jump.WasPressed && !isDead && 
                !isJumping && !isPunching)
            {
                if (PhotonNetwork.offlineMode)
                {
                    StartCoroutine(JumpCoroutine());
                    StartCoroutine(JumpSpriteCoroutine());
                }
                else
                {
                    photonView.RPC("JumpCoroutine", PhotonTargets.All);
                    photonView.RPC("JumpSpriteCoroutine", PhotonTargets.All);
                }
            }

            // Because the ground punch above requires !isJumping, one press gives either a ground
            // punch or a jump punch, never both.
            if (!PauseMenuManager.Instance.isPaused && playerActions.AttackPunch.WasPressed && 
                !isDead && isJumping && !isPunching)
            {
                if (PhotonNetwork.offlineMode)
                {
                    StartCoroutine(AttackJumpPunchCoroutine());
                }
                else
                {
                    photonView.RPC("AttackJumpPunchCoroutine", PhotonTargets.All);
                }
            }

            // Restarts while the restart action is held, not only on the press frame.
            if(isDead && playerActions.RestartGame)
            {
                RestartGame();
            }

            // Keyboard zoom changes the stored orthographic size by 1 or 0.5 per press; on touch,
            // held buttons change it by 0.05 every frame.
            if(!PauseMenuManager.Instance.isPaused && playerActions.ZoomIn.WasPressed)
            {
                SettingsManager.Instance.OrthographicSizeAdventurePC++;
            }

            if(!PauseMenuManager.Instance.isPaused && playerActions.ZoomOut.WasPressed)
            {
                SettingsManager.Instance.OrthographicSizeAdventurePC--;
            }

            if(!PauseMenuManager.Instance.isPaused && playerActions.Zoom1.WasPressed)
            {
                SettingsManager.Instance.OrthographicSizeAdventurePC -= 0.5f;
            }

            if(!PauseMenuManager.Instance.isPaused && playerActions.Zoom4.WasPressed)
            {
                SettingsManager.Instance.OrthographicSizeAdventurePC += 0.5f;
            } 
        }

        
        if (joystickGO != null && PauseMenuManager.Instance != null)
        {
            if (CFInput.GetButtonDown("Punch") && 
                !PauseMenuManager.Instance.isPaused && !isDead && !isJumping && !isPunching && !isPunched)
            {
                if (PhotonNetwork.offlineMode)
                {
                    StartCoroutine(AttackPunchCoroutine());
                }
                else
                {
                    photonView.RPC("AttackPunchCoroutine", PhotonTargets.All);
                }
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

    [PunRPC]
    IEnumerator AttackPunchCoroutine()
    {
        // With the default 0.2 s interval: the hitbox is live for 0.1 s, isPunching clears 0.2 s
        // later (0.3 s in), and walking resumes after another 0.15 s (0.45 s in). Move holds the
        // player still while canWalk is false.
        isPunching = true;
        canWalk = false;

        // Integer Random.Range excludes the upper bound, so this is 0 or 1 with equal chance.
        int punchType = Random.Range(0, 2);
        if(punchType == 0)
        {
            animator.SetTrigger("PunchRight");
        }
        else
        {
            animator.SetTrigger("PunchLeft");
        }
        
        AudioManager.Instance.AxeSwosh();     

        triggerPunch.SetActive(true);

        yield return new WaitForSeconds(punchTimeInterval / 2);

        triggerPunch.SetActive(false);

        yield return new WaitForSeconds(punchTimeInterval);

        isPunching = false;

        yield return new WaitForSeconds (0.15f);

        canWalk = true;
    }

    [PunRPC]
    IEnumerator JumpCoroutine()
    {
        isJumping = true;
        animator.SetTrigger("Jump");
        animator.SetBool("IsJumping", true);

        AudioManager.Instance.AxeSwosh();

        // For jumpTimeInterval seconds new jumps and ground punches are refused and a jump punch
        // is accepted instead.
        yield return new WaitForSeconds(jumpTimeInterval);

        isJumping = false;
        animator.SetBool("IsJumping", false);
    }

    /// <summary>
    /// Total jump length; JumpSpriteCoroutine splits it into equal rise and fall halves.
    /// </summary>
    public float jumpTimeInterval = 0.5f;
    public float jumpTimeReset = 0.25f;

    [PunRPC]
    IEnumerator JumpSpriteCoroutine()
    {
        // Only the sprite child moves, 1 unit up and back over half the interval each (0.25 s at
        // the default 0.5), while the body and its collider stay in place. Both endpoints are read
        // from transform every frame, so the arc follows the player as it walks.
        float elapsedTime = 0.0f;
        while (elapsedTime < (jumpTimeInterval / 2.0f))
        {
            spriteGO.transform.position = Vector2.Lerp(transform.position, new Vector2(transform.position.x, transform.position.y + 1), (elapsedTime / (jumpTimeInterval / 2.0f)));
            elapsedTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        elapsedTime = 0.0f;
        while (elapsedTime < (jumpTimeInterval / 2.0f))
        {
            spriteGO.transform.position = Vector2.Lerp(new Vector2(transform.position.x, transform.position.y + 1), transform.position, (elapsedTime / (jumpTimeInterval / 2.0f)));
            elapsedTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
    }

    [PunRPC]
    IEnumerator AttackJumpPunchCoroutine()
    {
        // While this flag is set Move leaves the Velocity animator value untouched.
        isJumpingAndPunching = true;
        animator.SetTrigger("JumpPunch");

        yield return new WaitForSeconds(punchTimeInterval);       

        isJumpingAndPunching = false;
    }

    public void Move(float moveX, float moveY)
    {   
        // Raw input is stored even when the player cannot move, for other scripts to read.
        inputX = moveX;
        inputY = moveY;

        if (!isDead && !isPunching && canWalk)
        {
            // Sum of absolute axes, used as a speed measure; diagonal input (0.7, 0.7) gives 1.4,
            // and 0 means idle.
            velocity = (Mathf.Abs(moveX) + Mathf.Abs(moveY));
            if (velocity > 0)
            {

                // The isMovingFootSteps flag limits footsteps to one per 0.18 s, and none play
                // mid-jump or before landing.
                if(!isMovingFootSteps && !isJumping && parachuteClosed == 3)
                {
                    StartCoroutine(MoveFootSteps());
                }

                // Only a nonzero X changes facing, so purely vertical movement keeps the last
                // direction; the 180° Y rotation mirrors the whole object.
                if (moveX > 0)
                {
                    angleToShoot = 0;
                    facingRight = true;
                    transform.eulerAngles = new Vector2(0, 0);
                }

                if (moveX < 0)
                {
                    angleToShoot = 180;
                    facingRight = false;
                    transform.eulerAngles = new Vector2(0, 180);
                }

                // Dashing multiplies speed by 1.8 and the moveFaster pickup adds 1 to speedX; with
                // speedX 3, both active and input (1, 0), velocity is (4 × 1.8, 0) = (7.2, 0).
                if(isDashing)
                {
                    if (PickupItemManager.Instance.moveFaster == true)
                    {
                        movement = new Vector2((speedX + 1f) * 1.8f * inputX, (speedX + 1f) * 1.8f * inputY);
                    }
                    else
                    {
                        movement = new Vector2(speedX * 1.8f * inputX, speedX * 1.8f * inputY);
                    }
                }
                else
                {
                    if (PickupItemManager.Instance.moveFaster == true)
                    {
                        movement = new Vector2((speedX + 1f) * moveX, (speedX + 1f) * moveY);
                    }
                    else
                    {
                        movement = new Vector2(speedX * moveX, speedX * moveY);
                    }
                }
           

                playerRigidbody2D.velocity = movement;
            }
            else
            {
                playerRigidbody2D.velocity = Vector2.zero;
                velocity = 0;
            }

       
            // Outside a dash, speed above maxSpeedX is rescaled to speedX itself; with speedX 3,
            // maxSpeedX 4 and input (1, 1), magnitude 4.24 becomes 3.
            if (playerRigidbody2D.velocity.magnitude > maxSpeedX && isDashing == false)
            {
                playerRigidbody2D.velocity = playerRigidbody2D.velocity.normalized * speedX;
            }
        }
        else
        {
            // Dead, punching or recovering from a punch: the player is stopped.
            velocity = 0;
            playerRigidbody2D.velocity = Vector2.zero;
        }

        // During jumps the Velocity parameter keeps its last value.
        if(!isJumping && !isJumpingAndPunching)
        {
            animator.SetFloat("Velocity", velocity);
        }
    }
   
    /// <summary>
    /// Resets timer and pickups, restores the live state that Dead changed, leaves Photon if
    /// connected, destroys this persistent player and loads the menu scene for the current
    /// cartridge; a cartridge with no case loads nothing.
    /// </summary>
    void RestartGame()
    {
        Timer.Instance.ResetTimeStored();
        PickupItemManager.Instance.Reset();
        
        isDead = false;
        // Reverses Dead's switch to layer 11 and the "Dead" tag.
        gameObject.layer = 8;
        gameObject.tag = "Player";
        cameraFollowAttached = false;    
        health = maxHealth;
        

        // desconecta e retorna pro menu principal quando morrer //
        if (PhotonNetwork.connected)
        {			    		
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LeaveLobby();
            PhotonNetwork.Disconnect();
        }

        // Destroy takes effect at the end of the frame, so the scene load below still runs.
        Destroy(this.gameObject);
        switch(GameManager.Instance.gameModeCartridge)
        {
            case GameManager.GameModeCartridge.MS:
                GameManager.Instance.playMainMenuMusic = true;
                UnityEngine.SceneManagement.SceneManager.LoadScene("MSSceneMainMenu");
                break;
            case GameManager.GameModeCartridge.GB:
                GameManager.Instance.playMainMenuMusic = true;
                UnityEngine.SceneManagement.SceneManager.LoadScene("GBSceneMainMenu");
                break;
            case GameManager.GameModeCartridge.US:
                GameManager.Instance.playMainMenuMusic = true;
                UnityEngine.SceneManagement.SceneManager.LoadScene("USSceneMainMenu");
                break;
            case GameManager.GameModeCartridge.XT:
                GameManager.Instance.playMainMenuMusic = true;
                UnityEngine.SceneManagement.SceneManager.LoadScene("XTSceneMainMenu");
                break;
            case GameManager.GameModeCartridge.BE:
                GameManager.Instance.playMainMenuMusic = true;
                UnityEngine.SceneManagement.SceneManager.LoadScene("BESceneMainMenu");
                break;
        }
    }

    /// <summary>
    /// Level 0 raises both values by half and level 2 halves them; any other level leaves them
    /// unchanged. With maxHealth 10, level 0 gives 15 and level 2 gives 5.
    /// </summary>
    public void SetDifficult()
    {
        switch (SettingsManager.Instance.DifficultyLevels)
        {
            case 0:
                maxHealth += (maxHealth / 2);
                Health += (Health / 2);
                break;                 
            case 2:
                maxHealth = maxHealth / 2;
                Health = Health / 2;
                break;
        }
    }

    public void Dead()
    {
        
        // Turns off pausing, swaps layer and tag so the player reads as dead, and starts the death
        // animation and sound.
        PauseMenuManager.Instance.canPause = false;
        isDead = true;
        gameObject.layer = 11;
        gameObject.tag = "Dead";
        animator.SetTrigger("Dead");
        AudioManager.Instance.PlayerDead();

        // Invoke finds the method by name string, so renaming MusicGameOver silently stops the
        // game-over music.
        Invoke("MusicGameOver", 1);

        Timer.Instance.Pause();

        PlayerStatistics.Instance.IncreaseNumberDeaths();
        // The stored played time goes into the statistics after the timer is paused.
        PlayerStatistics.Instance.IncreaseTotalTimePlayed(Timer.Instance.GetPlayedStoredTime());

        PickupItemManager.Instance.Reset();

        ShowCanvasGameOver();
    }

    void MusicGameOver()
    {
        AudioManager.Instance.GameOver();
    }

    void ShowCanvasGameOver()
    {
        // Only the owning client gets a game-over canvas, and a cartridge with no case gets none.
        if(photonView.isMine)
        {
            // GB and XT reuse the MS canvas and BE the US one.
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
                case GameManager.GameModeCartridge.BE:
                    Instantiate(Resources.Load("USCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
                    break;
            }
        }
    }
    

    public override void DealDamage(int damage, KilledByManager.KilledBy killedBy)
    {   
        // While hited is set every further hit is ignored entirely; Update clears it once hitTime
        // runs out.
        if(!isDead && !hited)
        {       
            hited = true;
            hitTime = hitTimeReset;
            // The immortal mod only skips the health loss; the hit window, flash and sound still
            // apply. Below, each pickup held gives its own roll to skip the damage: 30% for
            // lessDamage and 50% for semiImmortal. Integer Random.Range excludes the upper bound,
            // so each roll is 0 to 99.
            if (ModManager.Instance.IsImmortal == 0)
            {
                //pickupItemManager
                if((!PickupItemManager.Instance.lessDamage || Random.Range(0, 100) >= 30) && 
                    (!PickupItemManager.Instance.semiImmortal || Random.Range(0, 100) >= 50))
                {
                    health -= damage;
                }
            }
            FlashingObject.Instance.MakeObjectFlashSprite(sprite);

            AudioManager.Instance.PlayerHitted();
            Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);
            
            // The death check runs even when the pickups or the mod skipped the damage.
            if (health <= 0)
            {
                // The cause of death is stored before Dead runs.
                KilledByManager.Instance.killedBy = killedBy;
                Dead();
            }
        }
    }

    public override void DealDamage(int damage, KilledByManager.KilledBy killedBy, float angleHitted)
    {   
        // Same damage rules as the two-argument overload, plus a knockback and a low-health
        // bubble.
        if (!isDead && !hited)
        {   
            hited = true;
            hitTime = hitTimeReset;
            if (ModManager.Instance.IsImmortal == 0)
            {
                //pickupItemManager
                if((!PickupItemManager.Instance.lessDamage || Random.Range(0, 100) >= 30) && 
                    (!PickupItemManager.Instance.semiImmortal || Random.Range(0, 100) >= 50))
                {
                    health -= damage;
                }
            }

            FlashingObject.Instance.MakeObjectFlashSprite(sprite);
            AudioManager.Instance.PlayerHitted();
            Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);

            // Pushes along angleHitted with force 800; at 90° the direction is (0, 1), so the
            // force is (0, 800).
            KnockBackReverse(angleHitted, 800);

            if (health <= 0)
            {   
                KilledByManager.Instance.killedBy = killedBy;
                Dead();
            }

            // Shows the bubble only while the player survives with 1 to 3 health; 5 health and 3
            // damage leaves 2 and shows it.
            if (health > 0 && health <= 3)
            {
                SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("LOW HP", (Vector2)transform.position, false);   
            }
        }
    }

    /// <summary>
    /// Hit feedback only: no health change and no hit window.
    /// </summary>
    public void DealDamageFake()
    {   
        if (!isDead)
        {
            FlashingObject.Instance.MakeObjectFlashSprite(sprite);
            AudioManager.Instance.PlayerHitted();
        }
    }

    /// <summary>
    /// Plays a step sound and spawns a smoke prefab from the "PathLogical" pool at the foot point,
    /// mirrored when facing left; the flag blocks another step for 0.18 s.
    /// </summary>
    IEnumerator MoveFootSteps()
    {
        isMovingFootSteps = true;
        AudioManager.Instance.BEFootStepGround();

        if(facingRight)
        {
            PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("XTFootSmoke")).transform, footSmokePos.position, Quaternion.identity);
        }
        else
        {
            PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("XTFootSmoke")).transform, footSmokePos.position, Quaternion.Euler(0f, 180f, 0f));
        }

        yield return new WaitForSeconds(0.18f);

        isMovingFootSteps = false;
    }


    public override void IncreasePlayerLevelPoint(int ammountLevelPoint)
    {   
        // The rewards run only if Level actually changed when read back after the increment.
        int levelStored = Level;

        currentLevelPoint += ammountLevelPoint;
        if (currentLevelPoint >= nextLevelPoint)
        {
            Level++; 
            if(levelStored != Level)
            {
                // Points restart at zero, so any surplus is lost: 8 points plus 5 with a threshold
                // of 10 levels up and leaves 0, not 3.
                currentLevelPoint = 0;

                // Each level-up grants +1 max health, then heals 1, both through the networked
                // Send methods.
                SendIncreaseMaxHealth(1);
                SendPickupFirstAid(1);
                AudioManager.Instance.PickupItem();

                GameObject levelUp = Instantiate(Resources.Load("MSLevelUp"), new Vector2(transform.position.x, transform.position.y + 1.5f), Quaternion.identity) as GameObject;
                levelUp.GetComponent<FollowGO>().objectToFollow = gameObject;

                //show speech bubble
                SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("Level "+Level, (Vector2)transform.position, true);
            }
        }
    }


    public override void KnockBack(float angle, int force)
    {
        // Rotates -X about the Z axis by the angle, so the push is opposite to KnockBackReverse's;
        // at 90° the direction is (0, -1).
        Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(knockDirection * force);
    }

    public override void KnockBackReverse(float angle, int force)
    {
        Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(knockDirection * force);
    }



    /// <summary>
    /// Car pickups have no effect on this player type.
    /// </summary>
    public override void PickupCar(Vector2 carPosition, GameObject carGO)
    {   
    }

    /// <summary>
    /// Offline the change applies directly; online only the owner sends the RPC to every client,
    /// itself included, so a call on a remote copy does nothing.
    /// </summary>
    public override void SendIncreaseMaxHealth(int healthAmount)
    {
        if (PhotonNetwork.offlineMode)
        {
            OnIncreaseMaxHealth(healthAmount);
        }
        else
        {
            if (photonView.isMine)
            {
                photonView.RPC("OnIncreaseMaxHealth", PhotonTargets.All, healthAmount);
            }
        }
    }

    [PunRPC]
    void OnIncreaseMaxHealth(int healthAmount)
    {
        // Raises the cap without healing; SendPickupFirstAid does the healing.
        maxHealth += healthAmount;
    }

    public override void SendPickupAmmo(int pickupAmmoMultiplayer)
    {
        if (PhotonNetwork.offlineMode)
        {
            OnPickupAmmo(pickupAmmoMultiplayer);
        }
        else
        {
            if (photonView.isMine)
            {
                photonView.RPC("OnPickupAmmo", PhotonTargets.All, pickupAmmoMultiplayer);
            }
        }
    }

    [PunRPC]
    void OnPickupAmmo(int pickupAmmoMultiplayer)
    {   
        playerWeapon.OnPickupAmmoIncreaseCurrentAmmo(pickupAmmoMultiplayer);
        AudioManager.Instance.PickupAmmo();
    }

    public override void SendPickupFirstAid(int healAmount)
    {
        if(PhotonNetwork.offlineMode)
        {
            OnPickupFirstAid(healAmount);
        }
        else
        {
            if (photonView.isMine)
            {
                photonView.RPC("OnPickupFirstAid", PhotonTargets.All, healAmount);
            }
        }
    }

    [PunRPC]
    void OnPickupFirstAid(int healAmount)
    {
        // Heal is capped at maxHealth; 9 health, max 10 and a heal of 5 give 10.
        if (Health + healAmount > maxHealth)
        {
            Health = maxHealth;
        }
        else
        {
            Health = Health + healAmount;
        }
        AudioManager.Instance.PickupFirstAid();

        SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("+"+healAmount+" HP", (Vector2)transform.position, true);
    }

    public override void SendPickupMoney(int moneyAmount)
    {
        if (PhotonNetwork.offlineMode)
        {
            OnPickupMoney(moneyAmount);
        }
        else
        {
            if (photonView.isMine)
            {
                photonView.RPC("OnPickupMoney", PhotonTargets.All, moneyAmount);
            }
        }
    }

    [PunRPC]
    void OnPickupMoney(int moneyAmount)
    {
        // Money is capped at maxMoney the same way, and this plays the first-aid sound.
        if (Money + moneyAmount > maxMoney)
        {
            Money = maxMoney;
        }
        else
        {
            Money = Money + moneyAmount;
        }
        AudioManager.Instance.PickupFirstAid();
    }

    public override void SendPickupNextLevel()
    {
        if (PhotonNetwork.offlineMode)
        {
            OnPickupNextLevel();
        }
        else
        {
            if (photonView.isMine)
            {
                photonView.RPC("OnPickupNextLevel", PhotonTargets.All);
            }
        }
    }

    [PunRPC]
    void OnPickupNextLevel()
    {   
        // Runs on every client that receives the RPC, so each loads the next map.
        GameModeAdventure.Instance.LoadNextMapPublicMethod();
    }

    public override void SetTeam(Team team)
    {
        // Only stores the team in the inherited field.
        m_Team = team;
    }
}

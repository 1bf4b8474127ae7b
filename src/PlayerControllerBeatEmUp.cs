/*
 * Drives a locally owned beat-'em-up player on a 3D Rigidbody. Update reads ground contact and
 * jump, punch and kick input from bound actions or on-screen controls, then clamps x to
 * camera-derived borders; FixedUpdate turns the stored input into velocity and applies the jump
 * that Update flagged. Damage arrives through enemy punch triggers or the DealDamage overrides,
 * sets the hited/hitTime pair that Update clears after hitTimeReset, and can end in Dead. Pickups
 * and level-ups go through Send methods that call the matching PunRPC handler directly when
 * offline, or broadcast it when this view is owned. RestartGame clears network, player and shadow
 * state and loads a menu scene.
 */
using UnityEngine;
using System.Collections;

public class PlayerControllerBeatEmUp : PlayerController
{
	/// <summary>
	/// When true, FixedUpdate moves with the last stored inputX/inputY scaled by 1.8 instead of
	/// reading fresh input.
	/// </summary>
	[HideInInspector]
	public bool isDashing;

	/// <summary>
	/// Last axis values read in FixedUpdate, kept so a dash can reuse them on later physics steps.
	/// </summary>
	[HideInInspector]
	public float inputX;
	[HideInInspector]
	public float inputY;

	/// <summary>
	/// End point of the linecast from the player's position that decides isGrounded against the
	/// "Ground" layer.
	/// </summary>
	public Transform groundCheck;
	public bool isGrounded;
	/// <summary>
	/// Set by Update on a jump press and consumed once in FixedUpdate, so the force is applied on a
	/// physics step.
	/// </summary>
	public bool isJumping;
	/// <summary>
	/// True between ZeroSpeed and ResetSpeed; while set, movement, jumping and new attacks are
	/// refused.
	/// </summary>
	public bool isPunching;

	public float jumpForce = 450.0f;

	/// <summary>
	/// Clamp bounds for x: minPosX is overwritten every frame from the camera's left edge, maxPosX
	/// only in BEBeatYourScore mode, otherwise it keeps its initial value.
	/// </summary>
	[HideInInspector]
	public float minPosX = -6.0f;
	[HideInInspector]
	public float maxPosX = 135.0f;

	[HideInInspector]
	public float distance;
	[HideInInspector]
	public float leftBorder;
	[HideInInspector]
	public float rightBorder;
	[HideInInspector]
	public GameObject shadowGO;

	public float shadowYOffSet;

	/// <summary>
	/// Replaced in Start by the measured width of the sprite bounds.
	/// </summary>
	[HideInInspector]
	public float widthSprite = 6.0f;

	public CustomGravity customGravity;

	public bool canPunch = true;
	public bool canKick = true;
	public bool canJump = true;

	/// <summary>
	/// Guards the mobile auto-restart so the coroutine is started only once per death.
	/// </summary>
	private bool isRestartGameStarted;

	// Awake is called when the script instance is being loaded
	void Awake()
	{
		// Makes the game object NOT be destroyed when load new scene
		DontDestroyOnLoad(this.gameObject);

		// Get componenets if rigidbody is null
		if(this.playerRigidbody == null)
		{
			// Falls back to the Rigidbody on this object when none was assigned.
			this.playerRigidbody = GetComponent<Rigidbody>();
		}

		// Gravity stays off at load; Start turns it on one second later.
		this.playerRigidbody.useGravity = false;
	}

	// Called when the script is enabled
	void Start()
	{
		speedX = maxSpeedX;
		speedY = maxSpeedY;

		facingRight = true;
		playerRigidbody.useGravity = false;
		// Invoked by string name, so renaming EnableGravitity stops gravity from ever being
		// enabled without any compile error.
		Invoke("EnableGravitity", 1.0f);

		// Instantiate Player Shadow
		shadowGO = Instantiate(Resources.Load("BEPlayerShadow"), transform.position, Quaternion.Euler(-100.0f, 0.0f, 0.0f)) as GameObject;
		// The shadow gets the transform, sprite renderer and controller it needs to follow and
		// mirror this player.
		shadowGO.GetComponent<ShadowEffect>().playerTransform = transform;
		shadowGO.GetComponent<ShadowEffect>().spriteRendererCharacter = this.spriteRenderer;
		shadowGO.GetComponent<ShadowEffect>().playerControllerBeatEmUp = this;

		// Measured here, after the sprite renderer is available, rather than kept at its initial
		// value.
		this.widthSprite = this.spriteRenderer.bounds.size.x;

		// Make de object not be destroyed
		DontDestroyOnLoad(this.shadowGO);

		// Networking
		if(photonView.isMine)
		{
			// HashCode to share messages between multiple clients
			this.hashCode = GameManager.Instance.hashCode;

			// Default control bindings (Left stick)
			if(playerActions != null)
			{
				// Adds left-stick bindings on top of whatever the actions already have, only for
				// the local player.
				this.playerActions.Up.AddDefaultBinding(InControl.InputControlType.LeftStickUp);
				this.playerActions.Down.AddDefaultBinding(InControl.InputControlType.LeftStickDown);
				this.playerActions.Left.AddDefaultBinding(InControl.InputControlType.LeftStickLeft);
				this.playerActions.Right.AddDefaultBinding(InControl.InputControlType.LeftStickRight);
			}

			if(GameManager.Instance.isMobileVersion)
			{
				// The on-screen joystick exists only for the local mobile player; its presence
				// also enables the touch input block in Update.
				joystickGO = (GameObject)Instantiate(Resources.Load("BEJoystickDPad"), transform.position, Quaternion.identity);

				DontDestroyOnLoad(joystickGO);

				// Increase Speed
				speedX = speedX + (speedX / 3.0f);
				// Adds one third: a speed of 6 becomes 8. The max values are raised too, so
				// ResetSpeedInvoke restores the boosted speed.
				maxSpeedX = maxSpeedX + (maxSpeedX / 3.0f);
				speedY = speedY + (speedY / 3.0f);
				maxSpeedY = maxSpeedY + (maxSpeedY / 3.0f);
			}

			// Set Difficult
			SetDifficult();
		}
	}
	
	/// <summary>
	/// Target of the delayed Invoke in Start.
	/// </summary>
	void EnableGravitity()
	{
		playerRigidbody.useGravity = true;
	}
	
	// Called every frame
	void Update()
	{
		// Remote copies take no input here; their state comes from the network.
		if(photonView.isMine == false)
		{
			return;
		}

		// Get Is Grounded
		isGrounded = Physics.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
		
		// Fed every frame, dead or alive, so the animator can play falls and landings.
		animator.SetBool("IsGrounded", isGrounded);

		// A dead player only handles restart; the early return skips all input, hit recovery and
		// border clamping.
		if(isDead == true)
		{
			animator.SetFloat("Velocity", 0.0f);

			if(GameManager.Instance.isMobileVersion)
			{
				// The restart is queued once, 3 seconds after the death.
				if(!isRestartGameStarted)
				{
					isRestartGameStarted = true;
					// Mobile restarts with no key press and no check of the other players' state.
					StartCoroutine(RestartGameCoroutine());
				}
			} 
			else 
			{
				// On desktop a restart needs the key press and every player being dead or the round
				// finished. On mobile it happens automatically.
				if (playerActions.RestartGame.WasPressed && (PlayerManager.Instance.isAllPlayersDead == true || PlayerManager.Instance.isRoundFinished == true)) 
				{
					RestartGame ();
				}
			}
			return;
		}

		// Recovery timer: once hitTime reaches hitTimeReset (1.5 s after a strong hit, 0.1 s after
		// a light one) hited clears and damage, jumping and movement resume.
		hitTime += Time.deltaTime;
		if(hitTime >= hitTimeReset)
		{
			hited = false;
			hitTime = 0;
		}

		// Keyboard and gamepad input needs both the action set and the pause manager to exist.
		if(playerActions != null && PauseManager.Instance != null)
		{
			if(playerActions.RestartGame.WasPressed)
			{
				if (PlayerManager.Instance.isAllPlayersDead == true || PlayerManager.Instance.isRoundFinished == true) 
				{
					RestartGame ();
				}
			}

			if(PlayerManager.Instance.isRoundFinished == false && PauseManager.Instance.isPaused == false)
			{
				// speedX > 0 blocks a jump while ZeroSpeed has stopped the player during an
				// attack.
				if (playerActions.Jump.WasPressed && isGrounded == true && speedX > 0 && isPunching == false  && hited == false && canJump == true)
				{
					isJumping = true;
					AudioManager.Instance.JumpBreathOne();
				}
			}
			
			if(PlayerManager.Instance.isRoundFinished == false && PauseManager.Instance.isPaused == false)
			{
				if (playerActions.AttackPunch.WasPressed && isPunching == false && canPunch == true)
				{
					// In the air only one attack is allowed; it is marked strong and
					// attackedInTheAir holds until the player is grounded again further below.
					if(isGrounded == false && attackedInTheAir == false)
					{
						attackedInTheAir = true;
						punchStrong = true;

						animator.SetTrigger("AttackPunch");

						AudioManager.Instance.AxeSwosh();
					}
					
					// A grounded attack is always a light one and may repeat freely.
					if(isGrounded == true)
					{
						punchStrong = false;

						animator.SetTrigger("AttackPunch");

						AudioManager.Instance.AxeSwosh();
					}
				}
			}


			if(PlayerManager.Instance.isRoundFinished == false && PauseManager.Instance.isPaused == false)
			{
				// Kick follows the same air and ground rules as punch, with its own trigger.
				if (playerActions.AttackKick.WasPressed && isPunching == false && canKick == true)
				{
					if(isGrounded == false && attackedInTheAir == false)
					{
						attackedInTheAir = true;
						punchStrong = true;

						animator.SetTrigger("AttackKick");

						AudioManager.Instance.AxeSwosh();
					}
					
					if(isGrounded == true)
					{
						punchStrong = false;

						animator.SetTrigger("AttackKick");

						AudioManager.Instance.AxeSwosh();
					}
				}
			}
		}

		// Mobile Input
		if(joystickGO != null && PauseManager.Instance != null)
		{
			// Touch buttons apply exactly the same conditions as the bound actions above.
			if(PlayerManager.Instance.isRoundFinished == false && PauseManager.Instance.isPaused == false)
			{
				if(CFInput.GetButtonDown("Jump") && isGrounded == true && speedX > 0  && isPunching == false  && hited == false && canJump == true)
				{
					isJumping = true;
					AudioManager.Instance.JumpBreathOne();
				}
			}
			
			if(PlayerManager.Instance.isRoundFinished == false && PauseManager.Instance.isPaused == false)
			{
				if(CFInput.GetButtonDown("Punch") && isPunching == false && canPunch == true)
				{
					if(isGrounded == false && attackedInTheAir == false)
					{
						attackedInTheAir = true;
						punchStrong = true;

						animator.SetTrigger("AttackPunch");

						AudioManager.Instance.AxeSwosh();
					}
					
					if(isGrounded == true)
					{
						punchStrong = false;

						animator.SetTrigger("AttackPunch");

						AudioManager.Instance.AxeSwosh();
					}
				}
			}

			if(PlayerManager.Instance.isRoundFinished == false && PauseManager.Instance.isPaused == false)
			{
				if(CFInput.GetButtonDown("Kick") && isPunching == false && canKick == true)
				{
					if(isGrounded == false && attackedInTheAir == false)
					{
						attackedInTheAir = true;
						punchStrong = true;

						animator.SetTrigger("AttackKick");

						AudioManager.Instance.AxeSwosh();
					}
					
					if(isGrounded == true)
					{
						punchStrong = false;

						animator.SetTrigger("AttackKick");

						AudioManager.Instance.AxeSwosh();
					}
				}
			}
		}

		// Set "Velocity" (Speed) animator parameter
		if(isGrounded == true)
		{
			// Landing re-arms the single air attack.
			attackedInTheAir = false;

			// Velocity is only refreshed while grounded, so in the air the animator keeps the last
			// grounded value.
			animator.SetFloat("Velocity", Mathf.Abs(playerRigidbody.velocity.magnitude));
		}

		// Setup Camera Borders
		this.distance = (transform.localPosition - Camera.main.transform.position).z;

		// Left screen edge in world space at the player's depth; distance is the z gap between
		// player and camera.
		this.leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.0f,0.0f,distance)).x;
		this.minPosX = leftBorder;

		// Setup Right Border
		if(GameManager.Instance.gameModeType == GameManager.GameModeType.BEBeatYourScore)
		{
			// Only this mode also limits the right side to the camera edge; other modes keep the
			// fixed maxPosX.
			this.rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1.0f,0.0f,distance)).x;
			this.maxPosX = rightBorder;
		}

		// Clamps only x; y and z are left as they are.
		transform.position = new Vector3 (Mathf.Clamp (transform.position.x, minPosX, maxPosX), transform.position.y, transform.position.z);

	}

	IEnumerator RestartGameCoroutine()
	{
		// Three-second delay before a mobile restart, so the death plays out.
		yield return new WaitForSeconds (3.0f);

		RestartGame ();
	}

	// Called every fixed framerate frame
	void FixedUpdate()
	{
		// Do not move if is Dead, hit or not the local player
		if(isDead == true || hited==true)
		{
			// A hit freezes movement input until Update clears hited.
			return;
		}

		if(!photonView.isMine)
		{
			return;
		}

		// Movement and jumping need the player manager singleton to exist.
		if(PlayerManager.Instance == null)
		{
			return;
		}

		// Movement
		if(isPunching == false && canMove == true)
		{
			// A dash reuses the input captured before it began, scaled by 1.8.
			if(isDashing == true)
			{
				// Use multiplier for dash purpose
				Move(inputX * 1.8f, inputY * 1.8f);
			} 
			else
			{
				// Use input from touch input or keyboard input
				if(GameManager.Instance.isMobileVersion)
				{
					// Touch axes replace keyboard axes on mobile; both are stored for a later
					// dash.
					this.inputX = CFInput.GetAxis("Horizontal");
					this.inputY = CFInput.GetAxis("Vertical");

					Move(inputX, inputY);
				} 
				else 
				{
					this.inputX = playerActions.Move.X;
					this.inputY = playerActions.Move.Y;
					
					Move(inputX, inputY);
				}
			}
		}

		if(isJumping == true)
		{
			isJumping = false;
			// Default ForceMode.Force added once, on the physics step after the press.
			playerRigidbody.AddForce(Vector3.up * jumpForce);
		}
	}
	
	// Movement
	public void Move(float moveX, float moveY)
	{
		// Screen x maps to world x and screen y to world z (depth); world y velocity is kept so
		// gravity and jumps are untouched. Example: input (1, -0.5) with speedX 6 and speedY 4
		// gives velocity (6, current y, -2).
		if(isDead == false && hited == false)
		{
			this.movement.x = moveX;
			this.movement.y = moveY;

			playerRigidbody.velocity = new Vector3(this.movement.x * speedX, playerRigidbody.velocity.y, this.movement.y * speedY);
			
			// Flip sprite
			if(movement.x > 0.0f && facingRight == false)
			{
				// The sprite flips only when direction changes, and zero x input keeps the current
				// facing.
				FlipSprite();
			}
			else
			{
				if(movement.x < 0.0f && facingRight == true)
				{
					FlipSprite();
				}
			}
		} 
		else 
		{
			// Dead or hit players are stopped outright, vertical velocity included.
			playerRigidbody.velocity = Vector3.zero;
		}
	}
	
	void FlipSprite()
	{
		// Facing is shown by negating the x scale, which also mirrors every child object.
		facingRight = !facingRight;
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;
	}

	// Zero speed of character
	public void ZeroSpeed()
	{
		// Called through PlayerControllerBeatEmUpSprite when an attack starts; zero speedX also
		// blocks jumping in Update.
		this.speedX = 0.0f;
		this.speedY = 0.0f;

		this.isPunching = true;
	}

	// Reset speed of character
	public void ResetSpeed()
	{
		this.isPunching = false;
		// Speed returns 0.4 s later, not at once.
		Invoke("ResetSpeedInvoke", 0.4f);
	}

	public void ResetSpeedInvoke()
	{
		// If another attack called ZeroSpeed within those 0.4 s, the player stays stopped.
		if(this.isPunching == false)
		{
			speedX = maxSpeedX;
			speedY = maxSpeedY;
		}
	}
	
	public override void IncreasePlayerLevelPoint(int ammountLevelPoint)
	{
		// Points pile up until they reach nextLevelPoint. Example: 8 of 10 plus 3 gives 11, the
		// level goes up and points return to 0, so the extra point is dropped. Each level-up adds
		// 1 max health and heals 1.
		int currentPlayerLevel = this.Level;
		this.currentLevelPoint += ammountLevelPoint;
		
		if(this.currentLevelPoint >= this.nextLevelPoint)
		{
			this.Level++;
			
			if(currentPlayerLevel != this.Level)
			{
				this.currentLevelPoint = 0;

				SendIncreaseMaxHealth(1);
				SendPickupFirstAid(1);
				
				AudioManager.Instance.PickupItem();

				SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("Level " + this.Level.ToString(),
					transform,
					0,
					3,
					0,
					true,
					1.0f);
			}
		}
	}

	/// <summary>
	/// Cars are not used by this controller, so the pickup does nothing.
	/// </summary>
	public override void PickupCar (Vector2 carPosition, GameObject carGO)
	{
	}

	public override void SendIncreaseMaxHealth (int healthAmount)
	{
		// Offline the handler runs locally; online only the owning client broadcasts, and
		// PhotonTargets.All includes the sender, so every copy applies it once.
		if(PhotonNetwork.offlineMode == true)
		{
			OnIncreaseMaxHealth(healthAmount);
		} 
		else 
		{
			if(photonView.isMine)
			{
				photonView.RPC ("OnIncreaseMaxHealth", PhotonTargets.All, healthAmount);
			}
		}
	}

	[PunRPC]
	void OnIncreaseMaxHealth (int healthAmount)
	{
		// No upper limit on max health.
		this.maxHealth += healthAmount;
	}

	public override void SendPickupAmmo(int pickupAmmoMultiplayer)
	{
		if(PhotonNetwork.offlineMode == true)
		{
			OnPickupAmmo(pickupAmmoMultiplayer);
		} 
		else 
		{
			if(photonView.isMine)
			{
				photonView.RPC ("OnPickupAmmo", PhotonTargets.All, pickupAmmoMultiplayer);
			}
		}
	}

	[PunRPC]
	void OnPickupAmmo(int pickupAmmoMultiplayer)
	{
		// Forwards the multiplier to the player's weapon.
		this.playerWeapon.OnPickupAmmoIncreaseCurrentAmmo(pickupAmmoMultiplayer);

		AudioManager.Instance.PickupAmmo();
	}

	public override void SendPickupFirstAid (int healAmount)
	{
		if(PhotonNetwork.offlineMode == true)
		{
			OnPickupFirstAid(healAmount);
		} 
		else 
		{
			if(photonView.isMine)
			{
				photonView.RPC ("OnPickupFirstAid", PhotonTargets.All, healAmount);
			}
		}
	}

	[PunRPC]
	void OnPickupFirstAid(int healAmount)
	{
		// Healing is capped at maxHealth: 9 of 10 healed by 3 gives 10.
		if(this.Health + healAmount > this.maxHealth)
		{
			this.Health = this.maxHealth;
		}
		else 
		{
			this.Health += healAmount;
		}

		AudioManager.Instance.PickupFirstAid();
		
		// The speech bubble shows the requested amount even when the cap cut the real gain.
		SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("+" + healAmount + " HP",
		                                  transform,
		                                  0,
		                                  2,
		                                  0,
		                                  true);
	}

	public override void SendPickupMoney(int moneyAmount)
	{
		if(PhotonNetwork.offlineMode == true)
		{
			OnPickupMoney(moneyAmount);
		} 
		else 
		{
			if(photonView.isMine)
			{
				photonView.RPC ("OnPickupMoney", PhotonTargets.All, moneyAmount);
			}
		}
	}

	[PunRPC]
	void OnPickupMoney(int moneyAmount)
	{		
		// Money is capped at maxMoney in the same way as health.
		if(this.Money + moneyAmount > this.maxMoney)
		{
			this.Money = this.maxMoney;
		}
		else 
		{
			this.Money += moneyAmount;
		}
		
		// Money reuses the first-aid sound.
		AudioManager.Instance.PickupFirstAid();
	}

	public override void SendPickupNextLevel()
	{
		if(PhotonNetwork.offlineMode == true)
		{
			OnPickupNextLevel();
		} 
		else 
		{
			if(photonView.isMine)
			{
				photonView.RPC ("OnPickupNextLevel", PhotonTargets.All);
			}
		}
	}

	[PunRPC]
	void OnPickupNextLevel()
	{
		// Every client that receives the RPC asks the adventure mode to load the next map.
		GameModeAdventure.Instance.LoadNextMapPublicMethod();
	}

	public override void SetTeam (Team team)
	{
		m_Team = team;
	}

	void OnTriggerEnter(Collider coll)
	{
		// No contact damage once the round is finished.
		if(PlayerManager.Instance.isRoundFinished == false)
		{
			if(coll.gameObject.CompareTag("EnemyPunch") && isDead == false && hited == false)
			{
				// Searches upward because the enemy's punch collider is a child of the object that
				// carries BEEnemyMain.
				BEEnemyMain beEnemyMain = coll.gameObject.GetComponentInParent<BEEnemyMain>();

				if(beEnemyMain != null)
				{
					DealDamage(beEnemyMain.punchStrong, beEnemyMain.damagePunch, beEnemyMain.killedBy, beEnemyMain.facingRight);
				}
			}
		}
	}

	public void DealDamage(bool punchStrong, int damage, KilledByManager.KilledBy killedBy, bool enemyFacingRight)
	{
		if(isDead == false && hited == false)
		{
			// Resetting hitTime restarts the recovery timer in Update.
			hited = true;
			hitTime = 0.0f;
			// Blocks enemy attacks until CanAttackPlayer runs four seconds later or RestartGame
			// resets it.
			GameManager.Instance.canAttackPlayer = false;
			
			if(ModManager.Instance.IsImmortal == 0)
			{
				// Random.Range(0, 100) returns 0 to 99, so with lessDamage half the rolls (50 to
				// 99) deal damage and half skip it.
				if(PickupItemManager.Instance.lessDamage == false || Random.Range(0, 100) >= 50)
				{
					Health -= damage;
				}
			}
			
			if(Health <= 0)
			{
				CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
				AudioManager.Instance.PlayerHitted();
				AudioManager.Instance.PunchOne();			
				FlashingObject.Instance.MakeObjectFlashSpriteBE(spriteRenderer);
				
				KilledByManager.Instance.killedBy = killedBy;
				
				Dead(enemyFacingRight);
			} 
			else 
			{
				// Only a surviving player gets the delayed re-enable.
				Invoke("CanAttackPlayer", 4.0f);

				if(punchStrong == true)
				{
					// A strong hit keeps the player stunned 1.5 s.
					hitTimeReset = 1.5f;

					animator.SetBool("PunchedStrong", true);



					if(enemyFacingRight == true)
					{
						KnockBack(17, 6.0f);
					} 
					else 
					{
						KnockBack(17, 6.0f);
					}
				} 
				else 
				{
					// A light hit clears almost at once, 0.1 s.
					hitTimeReset = 0.1f;

					animator.SetTrigger("Hited");
					AudioManager.Instance.PunchOne();			
					FlashingObject.Instance.MakeObjectFlashSpriteBE(spriteRenderer);
					
					CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
					
					AudioManager.Instance.PlayerHitted();
					
					// Spawns the hit overlay canvas at the origin.
					Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);
				}
			}
		}
	}

	public void CanAttackPlayer()
	{
		GameManager.Instance.canAttackPlayer = true;
	}

	public override void DealDamage(int damage, KilledByManager.KilledBy killedBy)
	{
		if(isDead == false && hited == false)
		{
			hited = true;
			// hitTime starts at hitTimeReset, so Update clears hited on the next frame and this
			// path gives almost no stun.
			hitTime = hitTimeReset;
			
			if(ModManager.Instance.IsImmortal == 0)
			{
				// Skip chances: lessDamage skips on rolls 0–29 (30%); otherwise semiImmortal skips
				// on rolls 0–49 (50%). With both on, 0.3 + 0.7 × 0.5 = 65% of hits do no damage.
				if((PickupItemManager.Instance.lessDamage == true && Random.Range(0, 100) < 30) || (PickupItemManager.Instance.semiImmortal == true && Random.Range(0, 100) < 50))
				{
					
				} 
				else 
				{
					health -= damage; 
				}
			}
			
			animator.SetTrigger("Hited");
			AudioManager.Instance.PunchOne();			
			FlashingObject.Instance.MakeObjectFlashSpriteBE(spriteRenderer);
			
			CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
			
			AudioManager.Instance.PlayerHitted();
			
			Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);
			
			// Feedback plays before this check, so a fatal hit still flashes and shakes.
			if(health <= 0)
			{
				KilledByManager.Instance.killedBy = killedBy;
				Dead(true);
			}
		}
		
	}

	/// <summary>
	/// Plays the hit sound with no change to health or state.
	/// </summary>
	public void DealDamageFake()
	{
		if(isDead == false)
		{
			AudioManager.Instance.PlayerHitted();
		}
	}

	public void Dead(bool enemyFacingRight)
	{
		// Update's dead branch reads this flag from the next frame on.
		isDead = true;

		// Layer to be on middle of enemies and ground (ground layer is 9)
		gameObject.layer = 11;	
		gameObject.tag = "Dead";

		// Drives the death animation; the sprite relay's events continue it.
		animator.SetBool ("IsDead", isDead);
		
		// Sound dead
		AudioManager.Instance.PlayerDead();

		// Knockback
		if(enemyFacingRight == true)
		{
			KnockBack(15, 6.0f);
		}
		else
		{
			KnockBack(15, 6.0f);
		}

		// Shared counter; every death adds one.
		PlayerManager.Instance.totalPlayersDead ++;
	}

	// Show Game Over Canvas
	void ShowCanvasGameOver()
	{
		// Only the owner builds the game-over canvas.
		if(photonView.isMine)
		{
			Instantiate(Resources.Load("BECanvasGameOverPC"), Vector2.zero, Quaternion.identity);

			if(GameManager.Instance.gameModeType == GameManager.GameModeType.BEBeatYourScore)
			{
				// GameObject.Find needs objects with these exact names in the loaded canvas; a
				// missing one throws.
				GameObject.Find("LabelTime").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
				GameObject.Find("LabelEnemies").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
				
				GameObject.Find("HudTimeLeftSecondsText").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
				GameObject.Find("HudEnemiesKilledText").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
			}
		}
	}

	/// <summary>
	/// This angle-based variant does nothing for this controller.
	/// </summary>
	public override void DealDamage(int damage, KilledByManager.KilledBy killedBy, float angleHitted)
	{
	}

	public void SetDifficult()
	{
		// Easy raises health by half (10 becomes 15), hard halves it (10 becomes 5); normal and
		// any other value leave it alone. Called from Start for the owned player only.
		switch(SettingsManager.Instance.DifficultyLevels)
		{
			// Easy
			case 0:
			{
				maxHealth = maxHealth + (maxHealth / 2);
				Health = Health + (Health / 2);
				
				break;
			}
				
			// Normal
			case 1:
			{
				
				break;
			}
				
			// Hard
			case 2:
			{
				maxHealth = maxHealth / 2;
				Health = Health / 2;
				
				break;
			}
				
			// Normal (Default)
			default:
			{
				
				break;
			}
		}
	}

	/// <summary>
	/// Ends the round without the death knockback or animation flag that Dead sets.
	/// </summary>
	public void FinishRoundAndShowHUDScore()
	{
		// Kill Hero
		this.isDead = true;

		// Layer to be on middle of enemies and ground (ground layer is 9)
		gameObject.layer = 11;	
		gameObject.tag = "Dead";

		// The timer must be paused before the played time is read from it.
		AudioManager.Instance.PlayerDead();

		// Stop Timer
		Timer.Instance.Pause();

		// Increase Time Played
		PlayerStatistics.Instance.IncreaseTotalTimePlayed(Timer.Instance.GetPlayedStoredTime());

		// Reset Pickups
		PickupItemManager.Instance.Reset();

		// Show Canvas Scores
		ShowCanvasRoundFinished();
	}

	void ShowCanvasRoundFinished()
	{
		// Canvas and text changes happen only on the owning client.
		if(photonView.isMine)
		{
			if(GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.BE)
			{
				Instantiate(Resources.Load("BECanvasRoundFinishedPC"), Vector2.zero, Quaternion.identity);

				if(GameManager.Instance.gameModeType == GameManager.GameModeType.BEBeatYourScore)
				{
					// Text objects are found by name in the canvas just spawned, so it must be
					// created first.
					GameObject.Find("PersonalBestText").GetComponent<UnityEngine.UI.Text>().text = PlayerStatistics.Instance.GetPersonalBestScore().ToString();
					GameObject.Find("LabelTime").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
					GameObject.Find("LabelEnemies").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
					GameObject.Find("HudTimeLeftSecondsText").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
					GameObject.Find("HudEnemiesKilledText").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
				} 
				else 
				{
					GameObject.Find("LabelPersonalBest").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
					GameObject.Find("PersonalBestText").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
				}
			}

			if(GameManager.Instance.gameModeType == GameManager.GameModeType.BEBeatYourScore)
			{
				// The unlock image is shown once: the flag is cleared before the coroutine starts.
				if(PlayerLockedManager.Instance.StatusCharacterLocked03 == 1)
				{
					PlayerLockedManager.Instance.StatusCharacterLocked03 = 0;
					StartCoroutine(PlayerLockedManager.Instance.ShowImageCharacterUnlockedRoundFinished(PlayerLockedManager.Instance.imageCharacterUnlockedInGame03, 0));
				}
			}
		}
	}

	void MusicGameOver()
	{
		AudioManager.Instance.GameOver();
	}

	void RestartGame()
	{
		// Undoes the attack block that a hit may have left set.
		GameManager.Instance.canAttackPlayer = true;
		
		EnemyManagerr.Instance.Reset();
		Timer.Instance.Reset();
		PickupItemManager.Instance.Reset ();
		
		// Reverses the layer and tag that Dead and FinishRoundAndShowHUDScore assign.
		isDead = false;
		
		gameObject.layer = 8;	
		gameObject.tag = "Player";
		
		cameraFollowAttached = false;
		health = maxHealth;
		
		// Leaves the room and lobby before disconnecting.
		if (PhotonNetwork.connected)
		{
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.LeaveLobby();
			PhotonNetwork.Disconnect();
		}
		
		// Destroys every player object, this one included; the rest of the method still runs this
		// frame.
		for(int i=0; i<PlayerManager.Instance.playersGO.Count; i++)
		{
			Destroy(PlayerManager.Instance.playersGO[i]);	
		}
		
		// Reset player manager (after the players are destroyed: it empties playersGO)
		PlayerManager.Instance.Reset();
		PlayerManager.Instance.playersGO.Clear();
		PlayerManager.Instance.playerControllers.Clear();
		
		// Destroy only the items with Tag Shadow (Because it isn't destroyed)
		GameObject[] shadows = GameObject.FindGameObjectsWithTag("Shadow");
		
		// Shadows survive scene loads, so they are destroyed by tag here.
		for(int i=0; i<shadows.Length; i++)
		{
			Destroy(shadows[i]);
		}
		
		// Tells the menu scene to start its music.
		GameManager.Instance.playMainMenuMusic = true;
		
		// The menu scene depends on the mobile flag.
		if(GameManager.Instance.isMobileVersion)
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("BESceneMainMenuMobile");
		}
		else
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("BESceneMainMenu");
		}
	}

	/// <summary>
	/// Clears velocity first so the impulse fully replaces any motion; the push is opposite the
	/// facing with a fixed 10 upward.
	/// </summary>
	public void KnockBack(int force)
	{
		playerRigidbody.velocity = Vector3.zero;

		if(facingRight == true)
		{
			// Knock Back
			playerRigidbody.AddRelativeForce(new Vector3(-force, 10.0f, 0.0f), ForceMode.Impulse);
		} 
		else 
		{
			// Knock Back
			playerRigidbody.AddRelativeForce(new Vector3(force, 10.0f, 0.0f), ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Same as the one-argument version, but both the upward and sideways sizes are given by the
	/// caller.
	/// </summary>
	public void KnockBack(int forceUp, float forceRight)
	{
		playerRigidbody.velocity = Vector3.zero;

		if(facingRight == true)
		{
			// Knock Back
			playerRigidbody.AddRelativeForce(new Vector3(-forceRight, forceUp, 0.0f), ForceMode.Impulse);
		} 
		else 
		{
			// Knock Back
			playerRigidbody.AddRelativeForce(new Vector3(forceRight, forceUp, 0.0f), ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Rotates -right by angle around z: angle 90 gives (0, -1, 0). An angle of exactly 0 skips the
	/// force but still zeroes velocity.
	/// </summary>
	public override void KnockBack (float angle, int force)
	{
		playerRigidbody.velocity = Vector3.zero;

		// Knockback relative to player angle/side
		if(angle != 0)
		{
			Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
			
			gameObject.GetComponent<Rigidbody2D>().AddForce(knockDirection * force);
		}
	}

	public override void KnockBackReverse(float angle, int force)
	{
		playerRigidbody.velocity = Vector3.zero;
		
		// Knockback relative to player angle/side
		if(angle != 0)
		{
			// Same as KnockBack with the direction flipped: angle 90 gives (0, 1, 0).
			Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
			
			gameObject.GetComponent<Rigidbody2D>().AddForce(knockDirection * force);
		}
	}
}

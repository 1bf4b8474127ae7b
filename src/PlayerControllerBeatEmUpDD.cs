/*
 * Drives one beat-'em-up player. Update turns button presses into flags and animator triggers,
 * keeps the player inside horizontal borders taken from the camera, and offers a restart once the
 * round ends. FixedUpdate turns stick input into rigidbody velocity and runs a jump that Update
 * queued. ZeroSpeed freezes the body and sets isPunching, which blocks movement, jumps and new
 * attacks until ResetSpeed clears it. Stat changes go through the Send methods, which either apply
 * the matching On handler locally or broadcast it over Photon. Enemy punches reach DealDamage,
 * which uses hited and hitTime as a short invulnerability window and calls Dead once health runs
 * out.
 */
using InControl;
using StatsAll;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerControllerBeatEmUpDD : PlayerController {
	public PlayerControllerBeatEmUpDDAnimator playerControllerBeatEmUpDDAnimator;
	public bool isGrounded = true;
	[HideInInspector]
	public bool isDashing;
	[HideInInspector]
	public float inputX;
	[HideInInspector]
	public float inputY;

	public bool isJumping;
	public bool isPunching;
	public float checkEnemiesAttackingTimerReset = 2f; 
	[HideInInspector]
	public float checkEnemiesAttackingTimer;
	[HideInInspector]public float distance;

	[HideInInspector]public float minPosX = -6.0f;
	[HideInInspector]public float leftBorder;
	
	[HideInInspector]public float maxPosX = 135.0f;
	[HideInInspector]public float rightBorder;

	[HideInInspector]public float widthSprite = 6;
	[HideInInspector]public bool isMovingFootSteps;
	[HideInInspector]public bool isMovingFootWaterSteps;
	public WaterFoot waterFoot;

	private void Awake()
	{
		// The player object survives scene loads, which is why RestartGame has to destroy it
		// explicitly before it loads the menu.
		DontDestroyOnLoad(this.gameObject);
	}

	private void Start()
	{	
		// Speeds start at their maxima; ZeroSpeed sets them to zero and ResetSpeedInvoke restores
		// them from these same maxima.
		this.speedX = this.maxSpeedX;
		this.speedY = this.maxSpeedY;
		this.facingRight = true;
		this.IsGrounded(true);
		// The width is measured from the rendered sprite bounds and replaces the inspector default
		// of 6.
		widthSprite =this.spriteRenderer.bounds.size.x;

		// Only the locally owned instance binds the left stick to the directional actions and
		// scales its health by difficulty.
		if(this.photonView.isMine)
		{
			hashCode = GameManager.Instance.hashCode;
			
			this.playerActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
			this.playerActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
			this.playerActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
			this.playerActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
			
			this.SetDifficult();
		}
	}

	/// <summary>
	/// Keeps the isGrounded field and the animator's IsGrounded parameter in step, so grounded
	/// state should change through this method and not through the field alone.
	/// </summary>
	public void IsGrounded(bool grounded)
	{
		this.isGrounded = grounded;
		this.animator.SetBool("IsGrounded", grounded);
	}

	private void Update()
	{
		if(!this.isDead)
		{		
			// hitTime counts the seconds since the last hit; once it reaches hitTimeReset, hited
			// clears and DealDamage accepts hits again, so with hitTimeReset 1 a hit at t=0 blocks
			// damage until about t=1.
			this.hitTime += Time.deltaTime;
			this.checkEnemiesAttackingTimer += Time.deltaTime;

			if(this.hitTime >= this.hitTimeReset)
			{
				this.hited = false;
				this.hitTime = 0;
			}

			// This only queues the jump, and FixedUpdate performs it; a zero speedX, as left by
			// ZeroSpeed, also prevents it.
			if(this.playerActions.Jump.WasPressed && this.isGrounded && this.speedX > 0 && !isPunching)
			{
				this.isJumping = true;
			}

			if(this.playerActions.AttackPunch.WasPressed && !isPunching) 
			{
				// attackedInTheAir is shared by punch and kick, so only one strong attack plays
				// per airborne spell, whether it is a punch or a kick; on the ground every press
				// plays a normal attack.
				if(!this.isGrounded && !attackedInTheAir) 
				{
					this.attackedInTheAir = true;
					this.punchStrong = true;
					this.animator.SetTrigger("AttackPunch");
					AudioManager.Instance.AxeSwosh();
				}

				if (this.isGrounded) 
				{
					this.punchStrong = false;
					this.animator.SetTrigger("AttackPunch");
					AudioManager.Instance.AxeSwosh();
				}
			}

			if(this.playerActions.AttackKick.WasPressed && !isPunching) 
			{
				if(!this.isGrounded && !attackedInTheAir) 
				{
					this.attackedInTheAir = true;
					this.punchStrong = true;
					this.animator.SetTrigger("AttackKick");
					AudioManager.Instance.AxeSwosh();
				}
				
				if (this.isGrounded) 
				{
					this.punchStrong = false;
					this.animator.SetTrigger("AttackKick");
					AudioManager.Instance.AxeSwosh();
				}
			}

			if(this.isGrounded) 
			{
				// Landing re-arms the single air attack.
				this.attackedInTheAir = false;

				if(this.isDead) 
				{
					this.animator.SetFloat("Velocity", 0);
				} 
				else 
				{
					// Velocity is updated only while grounded, so during a jump the animator keeps
					// the last ground value.
					this.animator.SetFloat("Velocity", Mathf.Abs(this.playerRigidbody2D.velocity.magnitude));
				}
			}

			// distance is the player's z offset from the camera and serves as viewport depth, so
			// ViewportToWorldPoint at viewport x 0 gives the world x of the camera's left edge at
			// the player's depth.
			this.distance = (this.transform.localPosition - Camera.main.transform.position).z;
			this.leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, this.distance)).x;
			minPosX = this.leftBorder;

			// Only BROBeatYourScore makes the right border follow the camera; in other modes
			// maxPosX keeps its current value, which defaults to 135.
			if(GameManager.Instance.gameModeType == GameManager.GameModeType.BROBeatYourScore)
			{
				this.rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, this.distance)).x;
				maxPosX = this.rightBorder;
			}

			// Only x is clamped; for example, with the left edge at 10, a player at x 9.4 snaps to
			// 10.
			this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x, minPosX, maxPosX), this.transform.position.y, this.transform.position.z);
		}

		// This check sits outside the isDead guard, so a dead player can still restart once all
		// players are dead or the round has finished.
		if(PlayerManager.Instance.isAllPlayersDead || PlayerManager.Instance.isRoundFinished)
		{
			if(this.playerActions.RestartGame)
			{	
				animator.SetFloat("Velocity", 0);
				this.RestartGame();
			}
		}
	}

	private void FixedUpdate()
	{
		if(!this.isDead)
		{
			if(!isPunching)
			{
				if(this.isDashing)
				{
					// A dash reuses the last stored input scaled by 1.8, which locks the
					// direction; input (1, 0.5) moves as (1.8, 0.9) times the speeds.
					this.Move(this.inputX * 1.8f, this.inputY * 1.8f);
				}
				else
				{
					this.inputX = this.playerActions.Move.X;
					this.inputY = this.playerActions.Move.Y;
					this.Move(this.inputX, this.inputY);
				}
			}
			
			if(this.isJumping)
			{
				this.Jump();
			}
		}
	}

	public void Move(float moveX, float moveY)
	{
		// Returns early only when the player is dead and the body is Static; a dead body that is
		// still Dynamic keeps receiving velocity.
		if(this.isDead && this.playerRigidbody2D.bodyType == RigidbodyType2D.Static)
		{
			return;
		}
		else
		{
			movement.x = moveX;
			movement.y = moveY;
			
			// Setting velocity directly replaces whatever velocity forces such as KnockBack left
			// from the previous physics step.
			this.playerRigidbody2D.velocity = new Vector2 (this.movement.x * this.speedX, this.movement.y * this.speedY);
			
			// Facing flips only when the sign of the x input opposes it; an x input of zero keeps
			// the current facing.
			if(this.movement.x > 0 && !this.facingRight)
			{
				this.FlipSprite();
			}
			else if(this.movement.x < 0 && this.facingRight)
			{
				this.FlipSprite();
			}

			if(Mathf.Abs(playerRigidbody2D.velocity.x) > 0 || Mathf.Abs(playerRigidbody2D.velocity.y) > 0)
			{
				// A footstep run starts only when none is running, the player is not jumping, and
				// waterFoot has instantiateFootSteps set.
				if(!isMovingFootWaterSteps && !isJumping && waterFoot.instantiateFootSteps)
				{
					StartCoroutine(MoveFootSteps(gameObject));
				}
			}
		}
	}

	private IEnumerator MoveFootSteps(GameObject go)
	{
		// Spawns 7 footsteps 0.18 s apart, about 1.26 s in all, then clears
		// waterFoot.instantiateFootSteps, so no new run starts until that flag is true again.
		isMovingFootWaterSteps = true;

		for (int i = 0; i < 7; i++)
		{
			waterFoot.InstantiateFootSteps(go);

			yield return new WaitForSeconds(0.18f);
		}

		isMovingFootWaterSteps = false;
		waterFoot.instantiateFootSteps = false;
	}

	private void FlipSprite()
	{
		// facingRight and the sign of the x scale must change together, because Move decides flips
		// from facingRight.
		facingRight = !facingRight;

		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	public void ZeroSpeed()
	{
		// Besides zeroing the speeds, ZeroSpeed makes the body Static so physics cannot move it,
		// and sets isPunching, which stops FixedUpdate from calling Move.
		this.speedX = 0;
		this.speedY = 0;
		isPunching = true;
		playerRigidbody2D.bodyType = RigidbodyType2D.Static;
	}

	public void ResetSpeed()
	{
		isPunching = false;
		// If ZeroSpeed runs again within the 0.1 s delay, isPunching is true again and
		// ResetSpeedInvoke leaves the player frozen.
		Invoke("ResetSpeedInvoke", 0.1f);
	}

	public void ResetSpeedHited()
	{
	}

	public void ResetSpeedInvoke()
	{
		if(!isPunching)
		{
			this.speedX = this.maxSpeedX;
			this.speedY = this.maxSpeedY;
			playerRigidbody2D.bodyType = RigidbodyType2D.Dynamic;
		}
	}

	#region implemented abstract members of PlayerController

	public override void IncreasePlayerLevelPoint (int ammountLevelPoint)
	{
		// Any points past the threshold are lost and at most one level is gained per call; with 8
		// of 10 points, a gain of 5 reaches 13, raises Level and sets the points to 0.
		int oldLevel = Level;

		this.currentLevelPoint += ammountLevelPoint;

		if(this.currentLevelPoint >= this.nextLevelPoint)
		{
			Level++;

			// The rewards run only if reading Level back shows that the increment actually changed
			// it.
			if(oldLevel != Level)
			{
				this.currentLevelPoint = 0;

				// Each level-up raises max health by 1 and heals 1 through the networked Send
				// paths, then spawns MSLevelUp 1.5 units above the player, set to follow it.
				SendIncreaseMaxHealth(1);
				SendPickupFirstAid(1);
				AudioManager.Instance.PickupItem();

				GameObject playerLevelGO = (GameObject)Object.Instantiate(Resources.Load("MSLevelUp"), new Vector2(transform.position.x, transform.position.y + 1.5f), Quaternion.identity);
				playerLevelGO.GetComponent<FollowGO>().objectToFollow = this.gameObject;
				SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("Level "+Level, transform.position, true);
			}
		}
	}

	public override void PickupCar (Vector2 carPosition, GameObject carGO)
	{
	}
	
	#endregion

	#region public method SendRPC

	public override void SendIncreaseMaxHealth (int healthAmount)
	{
		// Offline, each Send method applies its handler directly; online, only the owning instance
		// broadcasts to all clients, itself included, and a call on a non-owner does nothing.
		if(PhotonNetwork.offlineMode)
		{
			this.OnIncreaseMaxHealth (healthAmount);
		}
		else
		{
			if (this.photonView.isMine)
			{
				this.photonView.RPC("OnIncreaseMaxHealth", PhotonTargets.All, healthAmount);
			}
		}
	}

	public override void SendPickupAmmo (int pickupAmmoMultiplayer)
	{
		if(PhotonNetwork.offlineMode)
		{
			this.OnPickupAmmo (pickupAmmoMultiplayer);

		}
		else
		{
			if (this.photonView.isMine)
			{
				this.photonView.RPC("OnPickupAmmo", PhotonTargets.All, pickupAmmoMultiplayer);
			}
		}
	}

	public override void SendPickupFirstAid (int healAmount)
	{
		if(PhotonNetwork.offlineMode)
		{
			this.OnPickupFirstAid (healAmount);
		}
		else
		{
			if (this.photonView.isMine)
			{
				this.photonView.RPC("OnPickupFirstAid", PhotonTargets.All, healAmount);
			}
		}
	}

	public override void SendPickupMoney (int moneyAmount)
	{
		if(PhotonNetwork.offlineMode)
		{
			this.OnPickupMoney (moneyAmount);
		}
		else
		{
			if (this.photonView.isMine)
			{
				this.photonView.RPC("OnPickupMoney", PhotonTargets.All, moneyAmount);
			}
		}
	}

	public override void SendPickupNextLevel ()
	{
		if(PhotonNetwork.offlineMode)
		{
			this.OnPickupNextLevel ();
		}
		else
		{
			if (this.photonView.isMine)
			{
				this.photonView.RPC("OnPickupNextLevel", PhotonTargets.All);
			}
		}
	}

	#endregion

	#region on RPC method

	/// <summary>
	/// The string names passed to photonView.RPC must match these handler names.
	/// </summary>
	[PunRPC]
	private void OnIncreaseMaxHealth(int healthAmount)
	{
		this.maxHealth += healthAmount;
	}

	[PunRPC]
	private void OnPickupAmmo (int pickupAmmoMultiplayer)
	{
		playerWeapon.OnPickupAmmoIncreaseCurrentAmmo (pickupAmmoMultiplayer);
		AudioManager.Instance.PickupAmmo();
	}

	[PunRPC]
	private void OnPickupFirstAid(int healAmount)
	{
		// Healing is capped at maxHealth, so Health 9 with maxHealth 10 and a heal of 3 becomes
		// 10; the text bubble appears 5 units below the player.
		if(this.Health + healAmount > this.maxHealth)
		{
			this.Health = this.maxHealth;
		}
		else
		{
			this.Health += healAmount;
		}

		AudioManager.Instance.PickupFirstAid();
		SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("+"+healAmount+" HP", new Vector3(transform.position.x, transform.position.y - 5, transform.position.z), true, 8);
	}

	[PunRPC]
	private void OnPickupMoney(int moneyAmount)
	{
		// Money is capped at maxMoney in the same way.
		if(this.Money + moneyAmount > this.maxMoney)
		{
			this.Money = this.maxMoney;
		}
		else
		{
			this.Money += moneyAmount;
		}

		AudioManager.Instance.PickupFirstAid();
	}

	[PunRPC]
	private void OnPickupNextLevel()
	{
		GameModeAdventure.Instance.LoadNextMapPublicMethod();
	}

	#endregion

	public override void SetTeam(Team team)
	{
		m_Team = team;
	}

	#region RPC collider methods

	private void OnTriggerEnter2D (Collider2D coll)
	{
		// Only a hitbox tagged EnemyPunch whose parent has a BROEnemyMain counts, and only within
		// 0.8 units vertically: enemy y 2.0 against player y 2.5 hits, y 3.0 misses.
		if (coll.gameObject.CompareTag ("EnemyPunch") && !isDead && !hited)
		{
			BROEnemyMain broEnemyMain = coll.gameObject.GetComponentInParent<BROEnemyMain> ();

			if (broEnemyMain != null) 
			{
				float enemyPosY = broEnemyMain.gameObject.transform.position.y;
				float playerPosY = gameObject.transform.position.y;
				float verticalDistance = Mathf.Abs(enemyPosY - playerPosY);

				if (verticalDistance < 0.8) 
				{
					this.DealDamage(broEnemyMain.damagePunch, broEnemyMain.killedBy, broEnemyMain.facingRight);
				}
			}
		}
	}
	#endregion

	#region override method DealDamage etc....

	/// <summary>
	/// hited is set before any damage is applied, so a hit in immortal mode still opens the
	/// invulnerability window; with lessDamage, damage lands only when Random.Range(0,100) returns
	/// 50 to 99, which is half of the 100 values.
	/// </summary>
	public void DealDamage(int damage, KilledByManager.KilledBy killedBy, bool enemyFacingRight)
	{
		if(!this.isDead && !this.hited)
		{
			this.hited = true;
			this.hitTime = 0.0f;

			if(ModManager.Instance.IsImmortal == 0)
			{
				if(!PickupItemManager.Instance.lessDamage || Random.Range(0,100) >= 50)
				{
					this.health -= damage;
				}
			}

			if(health <= 0)
			{
				AudioManager.Instance.JumpBreathOne();

				KilledByManager.Instance.killedBy = killedBy;
				Dead(enemyFacingRight);
			}
			else
			{
				this.animator.SetTrigger("Hited");
				AudioManager.Instance.PunchOne();
				FlashingObject.Instance.MakeObjectFlashSpriteBE(this.spriteRenderer);
				CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
				AudioManager.Instance.PlayerHitted();
				Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// Works like the overload above, except that it passes true to Dead.
	/// </summary>
	public override void DealDamage(int damage, KilledByManager.KilledBy killedBy)
	{
		if(!this.isDead && !this.hited)
		{
			this.hited = true;
			this.hitTime = 0.0f;
			
			if(ModManager.Instance.IsImmortal == 0)
			{
				if(!PickupItemManager.Instance.lessDamage || Random.Range(0,100) >= 50)
				{
					this.health -= damage;
				}
			}
			
			if(health <= 0)
			{
				AudioManager.Instance.JumpBreathOne();

				KilledByManager.Instance.killedBy = killedBy;
				Dead(true);
			}
			else
			{
				this.animator.SetTrigger("Hited");
				AudioManager.Instance.PunchOne();
				FlashingObject.Instance.MakeObjectFlashSpriteBE(this.spriteRenderer);
				CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
				AudioManager.Instance.PlayerHitted();
				Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);
			}
		}
	}

	public void DealDamageFake()
	{
		if(!this.isDead)
		{
			AudioManager.Instance.PlayerHitted();
		}
	}

	public void Dead(bool enemyFacingRight)
	{
		// Dead moves the player to layer 11 with the tag Dead and turns off pausing; RestartGame
		// sets back layer 8 and the tag Player.
		this.isDead = true;
		this.animator.SetBool("IsDead", this.isDead);
		PauseMenuManager.Instance.canPause = false;

		this.gameObject.layer = 11;
		this.gameObject.tag = "Dead";

		this.animator.SetTrigger("Dead");

		AudioManager.Instance.PlayerDead();

		// The knockback direction comes from the player's own facing and pushes opposite to it.
		JumpAndKnockBackForce(1);

		PlayerManager.Instance.totalPlayersDead ++;
	}

	public override void DealDamage (int damage, KilledByManager.KilledBy killedBy, float angleHitted)
	{
	}

	#endregion

	#region public methods

	public void SetDifficult()
	{
		// Difficulty 0 raises health by half and 2 halves it, so a maxHealth of 10 becomes 15 or
		// 5; any other value leaves it unchanged.
		switch(SettingsManager.Instance.DifficultyLevels)
		{
		case 0:
			maxHealth = maxHealth + (maxHealth / 2);
			Health = Health + (Health / 2); 
			break;
		case 1:
			//No Changes
			break;
		case 2:
			maxHealth = maxHealth / 2;
			Health = Health / 2; 
			break;
		}
	}

	void MusicGameOver()
	{
		AudioManager.Instance.GameOver();
	}

	private void RestartGame()
	{
		// Resets the shared managers before destroying this object, leaves any Photon room, lobby
		// and connection, and loads the scene named by the cartridge followed by SceneMainMenu.
		PlayerManager.Instance.Reset();
		EnemyManagerr.Instance.Reset();
		Timer.Instance.Reset();
		PickupItemManager.Instance.Reset();
	
		isDead = false;
		gameObject.layer = 8;
		gameObject.tag = "Player";
		cameraFollowAttached = false;
		
		this.health = this.maxHealth;
		
		if(PhotonNetwork.connected)
		{
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.LeaveLobby();
			PhotonNetwork.Disconnect();
		}
		
		// Needed because Awake marked this object to survive scene loads; without it the player
		// would carry into the menu scene.
		GameObject.Destroy(this.gameObject);
		
		GameManager.Instance.playMainMenuMusic = true;
		
		SceneManager.LoadScene(GameManager.Instance.gameModeCartridge.ToString()+"SceneMainMenu");
	}

	public void JumpAndKnockBackForce(int type)
	{
		// Facing right gives angle 180, a push to the left with force 400; the player is then
		// marked airborne and the animator component stops movement and lerps with the given type.
		if(facingRight)
		{
			KnockBack(180.0f, 400);
		}
		else
		{
			KnockBack(0.0f, 400);
		}

		this.IsGrounded(false);
		playerControllerBeatEmUpDDAnimator.stopPlayerMovement = true;
		playerControllerBeatEmUpDDAnimator.StartLerping(type);
	}

	public void Jump()
	{
		// The queued flag is cleared first so that FixedUpdate performs the jump only once; jumps
		// lerp with type 0, and death uses 1.
		isJumping = false;
		IsGrounded(false);
		animator.SetTrigger("Jump");
		AudioManager.Instance.JumpBreathOne();
		playerControllerBeatEmUpDDAnimator.StartLerping(0);
	}

	public override void KnockBack(float angle, int force)
	{
		IsGrounded(false);
		// Rotating Vector3.right about z gives (1,0) for 0 and (-1,0) for 180; velocity is zeroed
		// first so the force starts from rest.
		Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
		this.playerRigidbody2D.velocity = Vector3.zero;
		this.playerRigidbody2D.AddForce(knockDirection * force);
	}

	/// <summary>
	/// Fixed variants of KnockBack with force 400: this one pushes right, and the next pushes left.
	/// </summary>
	public void KnockBack100AngleZero()
	{
		IsGrounded(false);
		Vector3 knockDirection = Quaternion.AngleAxis(0.0f, Vector3.forward) * Vector3.right;
		this.playerRigidbody2D.velocity = Vector3.zero;
		this.playerRigidbody2D.AddForce(knockDirection * 400);
	}
	
	public void KnockBack100Angle180()
	{
		IsGrounded(false);
		Vector3 knockDirection = Quaternion.AngleAxis(180.0f, Vector3.forward) * Vector3.right;
		this.playerRigidbody2D.velocity = Vector3.zero;
		this.playerRigidbody2D.AddForce(knockDirection * 400);
	}

	public override void KnockBackReverse(float angle, int force)
	{
		// Rotates -Vector3.right, so angle 0 pushes left; it neither zeroes velocity nor changes
		// grounded state.
		Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
		this.playerRigidbody2D.AddForce(knockDirection * force);
	}
	#endregion
}

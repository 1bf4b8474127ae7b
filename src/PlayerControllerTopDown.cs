/*
 * Runs a networked top-down player. On the owning client it reads InControl input each frame,
 * moves the Rigidbody2D, aims a crosshair by mouse or stick, and fires, swaps weapons, zooms or
 * restarts. Pickups and level-ups go through Send methods. Each Send method runs its [PunRPC]
 * handler directly when offline, or has the owner broadcast it to every client, so each copy
 * applies the same change. Damage first passes a hit-timer gate (hited/hitTime) and then lowers
 * Health. When Health reaches zero, Dead tears down the weapon and crosshair and shows a game-over
 * canvas. OnPhotonSerializeView streams Health from the owner to the remote copies.
 */
using UnityEngine;
using InControl;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using PathologicalGames;

public class PlayerControllerTopDown : PlayerController
{
	[HideInInspector]
	public bool isDashing;

	[HideInInspector]
	public float inputX;

	[HideInInspector]
	public float inputY;

	public SpriteRenderer sprite;

	/// <summary>
	/// Recomputed every LateUpdate from the sprite's screen-space bottom, so a player lower on
	/// screen draws over one higher up.
	/// </summary>
	public int sortingOrderPlayer;

	/// <summary>
	/// Sprite height in hundredths of a world unit, rounded once in Start; a sprite 0.64 units tall
	/// stores 64.
	/// </summary>
	public int spriteBoundSizeY;

	/// <summary>
	/// Vehicle handed over by PickupCar; while isDrivingVehicle is true, Move pins it to the
	/// player's position each frame.
	/// </summary>
	private GameObject carGO;

	private GameObject carSpriteGO;

	private GameObject CrosshairPrefab;

	/// <summary>
	/// Created by CreateCrosshair on the owner only. Update skips its facing checks while this is
	/// null, and Dead, FinishRoundAndShowHUDScore and RestartGame destroy it.
	/// </summary>
	public GameObject playerCrosshairGO;

	public SpriteRenderer imageSpecialAttack;

	void Awake ()
	{
		// Keeps the player across scene loads; RestartGame destroys it explicitly before loading a
		// menu scene.
		DontDestroyOnLoad(gameObject);
	}

	void Start ()
	{
		// These components are cached before the ownership check so remote copies also have the
		// sprite that LateUpdate sorts and the rigidbody that knockback pushes.
		playerRigidbody2D = GetComponent<Rigidbody2D> ();
		animator = GetComponent<Animator> ();
		sprite = GetComponent<SpriteRenderer> ();
		spriteBoundSizeY = Mathf.RoundToInt(sprite.bounds.size.y * 100);

		if(photonView.isMine)
		{
			hashCode = GameManager.Instance.hashCode;
			
			// Adds the left stick as a default binding for each movement direction of the owner's
			// action set.
			playerActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
			playerActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
			playerActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
			playerActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
			CreateCrosshair();
			// As in the other controllers, the camera follows this player from its first frame: its
			// FixedUpdate runs before the Update below hands the player over.
			if(GameObject.Find("CameraFollow") != null && GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>() != null)
			{
				GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>().playerController = this;
			}
			// Scales maxHealth and Health for the chosen difficulty; it runs once here, and a
			// second call would scale them again.
			SetDifficult();
		}
	}
	
	void Update ()
	{
		if (!photonView.isMine)
			return;
		
		// Reassigned every frame so the camera keeps following this player even if another
		// controller took it over.
		if(GameObject.Find("CameraFollow") != null && GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>() != null)
		{
            GameObject.Find("CameraFollow").GetComponent<CameraFollowMain>().playerController = this;
		}	

		if(isDashing)
		{
			Move(inputX, inputY);
		}
		else
		{
			if(playerActions == null)
				Move(0, 0);
			else
			Move(playerActions.Move.X, playerActions.Move.Y);
		}

		if(animator != null)
		{
			animator.SetFloat("Velocity", velocity);
			animator.SetBool("FacingFront", facingFront);
		}

		// hitTime counts down from the hitTimeReset that DealDamage set; once it reaches zero the
		// hited flag clears and the next hit can land.
		hitTime -= Time.deltaTime;
		
		if(hited && hitTime <= 0)
		{
			hited = false;
		}
		
		if(!isDead)
		{
			if(playerActions.Device == null) // If no controller is connected, use mouse.
			{
				Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				
				playerCrosshair.MoveByMouse(worldPos.x, worldPos.y);

				// Mouse aim measures the angle from the player's body, while joystick aim below
				// measures it from the weapon head.
				angleToShoot = Angle.GetAngle(transform.position, playerCrosshair.transform.position);
				playerWeapon.angleToShoot = Angle.GetAngle(transform.position, playerCrosshair.transform.position);	
			}
			else
			{
				// The right stick places the crosshair relative to the weapon head's current
				// position.
				playerCrosshair.MoveByJoystickController(playerWeapon.weaponHead.transform.position.x, playerWeapon.weaponHead.transform.position.y, 
				                                         playerActions.TargetMove.X, playerActions.TargetMove.Y);
				
				angleToShoot = Angle.GetAngle(playerWeapon.weaponHead.transform.position, playerCrosshair.transform.position);
				playerWeapon.angleToShoot = Angle.GetAngle(playerWeapon.weaponHead.transform.position, playerCrosshair.transform.position);
			}

			if(playerCrosshairGO != null)
			{
				// Facing right mirrors the whole transform by 180 degrees about Y, which flips the
				// sprite and its children; a crosshair exactly level on x counts as facing left.
				if(playerCrosshair.transform.position.x > transform.position.x)
				{
					facingRight = true;
					transform.eulerAngles = new Vector2(0, 0);
				}
				else
				{
					facingRight = false;
					transform.eulerAngles = new Vector2(0, 180);
				}

				// A crosshair at or below the player means facing front; the animator receives
				// this as FacingFront on the next frame.
				if(playerCrosshair.transform.position.y > transform.position.y)
				{
					facingFront = false;
				}
				else
				{
					facingFront = true;
				}
			}
		}
		
		if (playerActions != null)
		{
			// Automatic weapons call Attack on every frame the button is held, other weapons once
			// per press; both use the angle found by the aiming code above.
			if (playerWeapon.isAutomatic)
			{
				if(playerActions.Shoot.IsPressed && !isDead)
				{
					playerWeapon.Attack(angleToShoot);
				}
			}
			else
			{
				if(playerActions.Shoot.WasPressed && !isDead)
				{
					playerWeapon.Attack(angleToShoot);
				}
			}

			if (playerActions.ChangeWeapon.WasPressed && !isDead)
			{
				playerWeapon.ChangeWeapon();
			}

			// Holding the restart action while dead returns to the current cartridge's main menu.
			if(isDead && playerActions.RestartGame)
			{
				RestartGame();
			}

			// ZoomIn and ZoomOut change the stored orthographic size by a whole unit, and Zoom4
			// and Zoom1 by half a unit in opposite directions.
			if(playerActions.ZoomIn.WasPressed)
			{
				SettingsManager.Instance.OrthographicSizeAdventurePC += 1;
			}

			if(playerActions.ZoomOut.WasPressed)
			{
				SettingsManager.Instance.OrthographicSizeAdventurePC -= 1;
			}

			if(playerActions.Zoom1.WasPressed)
			{
				SettingsManager.Instance.OrthographicSizeAdventurePC -= 0.5f;
			}

			if(playerActions.Zoom4.WasPressed)
			{
				SettingsManager.Instance.OrthographicSizeAdventurePC += 0.5f;
			}
		}
	}

	void LateUpdate()
	{
		// The screen y of the sprite's lowest point is truncated and then negated, so a bottom at
		// pixel row 300 gets order -300 and draws over one at row 500 (order -500). This runs on
		// every copy, not just the owner.
		sortingOrderPlayer = (int)Camera.main.WorldToScreenPoint(sprite.bounds.min).y * -1;
		sprite.sortingOrder = sortingOrderPlayer;
	}
	
	/// <summary>
	/// Returns the direction of v in degrees from +x, counterclockwise, from -180 to 180; (0, 1)
	/// gives 90 and (-1, 0) gives 180.
	/// </summary>
	float AngleFromVector(Vector2 v)
	{
		v.Normalize();
		float angle = Mathf.Atan2 (v.y, v.x) * Mathf.Rad2Deg;
		
		return angle;
	}
	
	/// <summary>
	/// velocity is the sum of the absolute axes, not the vector length, so a diagonal stick of
	/// (0.7, 0.7) sends 1.4 to the animator. The faster-movement pickup adds 1 to speedX: with
	/// speedX 3 and move (1, 0), the body moves at (4, 0).
	/// </summary>
	public void Move(float moveX, float moveY)
	{
		if (!isDead)
		{
			velocity = Mathf.Abs(moveX) + Mathf.Abs(moveY);
			
			if (velocity > 0)
			{
				if(isDashing)
				{
					if(PickupItemManager.Instance.moveFaster)
					{
						movement = new Vector2((speedX + 1) * 1.8f * inputX, (speedX + 1) * 1.8f * inputY);
					}
					else
					{
						movement = new Vector2(speedX * 1.8f * inputX, speedX * 1.8f * inputY);
					}
				}
				else
				{
					if(PickupItemManager.Instance.moveFaster)
					{
						movement = new Vector2((speedX +1) * moveX, (speedX +1) * moveY);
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
			}
		}
		else
		{
			playerRigidbody2D.velocity = Vector2.zero;
		}

		// Outside a dash, a velocity longer than maxSpeedX is rescaled to length speedX and keeps
		// its direction.
		if(playerRigidbody2D.velocity.magnitude > maxSpeedX && !isDashing)
		{
			playerRigidbody2D.velocity = playerRigidbody2D.velocity.normalized * speedX;
		}

		if(isDrivingVehicle)
		{
			carGO.transform.position = transform.position;

			Vector3 moveInput = new Vector3(playerActions.Move.X, playerActions.Move.Y);
			Debug.Log("Vector: " + moveInput);
			Vector3 vectorDirection = moveInput.normalized;
			Debug.Log("vectorDirection: " + vectorDirection);
			float angle = Vector3.Angle(vectorDirection, Vector3.right);
			Debug.Log("angle: " + angle);

			if(vectorDirection != Vector3.zero)
			{
				carSpriteGO.transform.rotation = Quaternion.Euler(moveInput);
			}

			// Vector3.Angle gives 0 to 180 degrees from +x. Stick input pointing more left than
			// right (over 90) flips the car sprite 180 degrees about X; otherwise its local
			// rotation is reset.
			if(angle > 90 && angle < 270)
			{
				carSpriteGO.transform.localRotation = Quaternion.Euler(new Vector3(180, 0, 0));
			}
			else
			{
				carSpriteGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			}
		}
	}

	/// <summary>
	/// Like every Send method here: offline, the handler runs directly because there is no room to
	/// send an RPC to. Online, only the owner broadcasts to PhotonTargets.All, which includes
	/// itself. Non-owner copies do nothing.
	/// </summary>
	public override void SendIncreaseMaxHealth(int healthAmount)
	{
		if (PhotonNetwork.offlineMode)
		{
			OnIncreaseMaxHealth(healthAmount);
		}
		else if(photonView.isMine)
		{
			photonView.RPC("OnIncreaseMaxHealth", PhotonTargets.All, healthAmount);
		}
	}
	
	[PunRPC]
	void OnIncreaseMaxHealth(int healthAmount)
	{
		// Only the cap grows here; current Health is unchanged.
		maxHealth += healthAmount;
	}

	public override void SendPickupFirstAid(int healAmount)
	{
		if (PhotonNetwork.offlineMode)
		{
			OnPickupFirstAid(healAmount);
		}
		else if(photonView.isMine)
		{
			photonView.RPC("OnPickupFirstAid", PhotonTargets.All, healAmount);
		}
	}

	[PunRPC]
	void OnPickupFirstAid(int healAmount)
	{
		// Healing stops at maxHealth: with Health 8, max 10 and a heal of 5, the result is 10, not
		// 13. The bubble still shows the full +5.
		if((Health + healAmount) > maxHealth)
		{
			Health = maxHealth;
		}
		else
		{
			Health += healAmount;
		}

		AudioManager.Instance.PickupFirstAid ();

		SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer ("+" + healAmount + " HP", transform.position, true);
	}

	public override void SendPickupAmmo(int pickupAmmoMultiplayer)
	{
		if (PhotonNetwork.offlineMode)
		{
			OnPickupAmmo(pickupAmmoMultiplayer);
		}
		else if(photonView.isMine)
		{
			photonView.RPC("OnPickupAmmo", PhotonTargets.All, pickupAmmoMultiplayer);
		}
	}
	
	[PunRPC]
	void OnPickupAmmo(int pickupAmmoMultiplayer)
	{
		playerWeapon.OnPickupAmmoIncreaseCurrentAmmo(pickupAmmoMultiplayer);
		
		AudioManager.Instance.PickupAmmo ();
	}

	public override void SendPickupMoney(int moneyAmount)
	{
		if (PhotonNetwork.offlineMode)
		{
			OnPickupMoney(moneyAmount);
		}
		else if(photonView.isMine)
		{
			photonView.RPC("OnPickupMoney", PhotonTargets.All, moneyAmount);
		}
	}

	[PunRPC]
	void OnPickupMoney(int moneyAmount)
	{
		// Money is capped at maxMoney in the same way as healing.
		if((Money + moneyAmount) > maxMoney)
		{
			Money = maxMoney;
		}
		else
		{
			Money += moneyAmount;
		}
		
		AudioManager.Instance.PickupFirstAid ();
	}

	public override void SendPickupNextLevel()
	{
		if (PhotonNetwork.offlineMode)
		{
			OnPickupNextLevel();
		}
		else if(photonView.isMine)
		{
			photonView.RPC("OnPickupNextLevel", PhotonTargets.All);
		}
	}

	[PunRPC]
	void OnPickupNextLevel()
	{
		// Each client that receives the RPC loads the next map itself.
		GameModeAdventure.Instance.LoadNextMapPublicMethod ();
	}

	/// <summary>
	/// The hited flag blocks further hits until Update runs hitTime down to zero. The flash, sound
	/// and hit canvas play even when immortality or a pickup roll skips the Health loss.
	/// </summary>
	public override void DealDamage(int damage, KilledByManager.KilledBy killedBy)
	{
		if(!isDead && !hited)
		{
			hited = true;
			hitTime = hitTimeReset;
			
			// A nonzero IsImmortal skips the Health loss entirely, but the hit still starts the
			// timer.
			if(ModManager.Instance.IsImmortal == 0)
			{
				// Each pickup held gives its own roll to skip the damage: 30% for lessDamage and
				// 50% for semiImmortal.
				if((!PickupItemManager.Instance.lessDamage || Random.Range(0, 100) >= 30) && (!PickupItemManager.Instance.semiImmortal || Random.Range(0, 100) >= 50))
				{
					// With both pickups held, damage lands only when both rolls pass, which is 0.7
					// × 0.5 = 35% of hits.
					Health -= damage;
				}
			}

			FlashingObject.Instance.MakeObjectFlashSprite(sprite);
			
			AudioManager.Instance.PlayerHitted();
			
			Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);

			if(Health <= 0)
			{
				KilledByManager.Instance.killedBy = killedBy;
				Dead();
			}
		}
	}

	/// <summary>
	/// Matches the two-argument overload, and also knocks the player back along angleHitted and
	/// shows a LOW HP bubble at 1 to 3 Health.
	/// </summary>
	public override void DealDamage(int damage, KilledByManager.KilledBy killedBy, float angleHitted)
	{
		if(!isDead && !hited)
		{
			hited = true;
			hitTime = hitTimeReset;
			
			if(ModManager.Instance.IsImmortal == 0)
			{
				if((!PickupItemManager.Instance.lessDamage || Random.Range(0, 100) >= 30) && (!PickupItemManager.Instance.semiImmortal || Random.Range(0, 100) >= 50))
				{
					Health -= damage;
				}
			}
			
			FlashingObject.Instance.MakeObjectFlashSprite(sprite);
			
			AudioManager.Instance.PlayerHitted();
			
			Instantiate(Resources.Load("MSCanvasHit"), Vector3.zero, Quaternion.identity);
			
			// Rotates +x by angleHitted, so 90 degrees pushes toward +y. The push applies even
			// when a pickup roll skipped the damage.
			KnockBackReverse(angleHitted, 800);

			if(Health <= 0)
			{
				KilledByManager.Instance.killedBy = killedBy;
				Dead();
			}
			
			// Shows only while the player is still alive.
			if(Health > 0 && Health <= 3)
			{
				SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("LOW HP", transform.position, false);
			}
		}
	}

	/// <summary>
	/// Gives hit feedback only: Health, hited and hitTime are left untouched.
	/// </summary>
	public void DealDamageFake()
	{
		if(!isDead)
		{
			FlashingObject.Instance.MakeObjectFlashSprite(sprite);
			AudioManager.Instance.PlayerHitted();
		}
	}
	
	/// <summary>
	/// Places the player within ±0.2 of the origin on each axis, back on layer 8 with full Health.
	/// </summary>
	void Respawn()
	{
		transform.position = new Vector2 (Random.Range (-0.2f, 0.2f), Random.Range (-0.2f, 0.2f));
		transform.rotation = Quaternion.identity;
		isDead = false;
		gameObject.layer = 8;
		cameraFollowAttached = false;
		Health = maxHealth;
	}

	/// <summary>
	/// Ends the round like Dead, but also blocks pausing. It records no death or personal best and
	/// shows the round-finished canvas instead of game over.
	/// </summary>
	public void FinishRoundAndShowHUDScore()
	{
		PauseMenuManager.Instance.canPause = false;
		isDead = true;
		gameObject.layer = 11;
		gameObject.tag = "Dead";
		animator.SetTrigger("Dead");
		AudioManager.Instance.PlayerDead();
		
		// Invoke looks the method up by its name, so this string must match MusicGameOver.
		Invoke("MusicGameOver", 1.0f);

		playerWeapon.ReleaseWeapon(gameObject.transform.position, angleToShoot);
		Destroy(playerWeapon);
		// The timer is paused before its stored time is added to the total time played.
		Timer.Instance.Pause();
		PlayerStatistics.Instance.IncreaseTotalTimePlayed(Timer.Instance.GetPlayedStoredTime());
		PickupItemManager.Instance.Reset();
		Destroy(playerCrosshairGO);
		ShowCanvasRoundFinished();
	}

	public void Dead()
	{
		isDead = true;
		gameObject.layer = 11;
		gameObject.tag = "Dead";
		animator.SetTrigger("Dead");
		AudioManager.Instance.PlayerDead();
		
		Invoke("MusicGameOver", 1.0f);

		playerWeapon.ReleaseWeapon(gameObject.transform.position, angleToShoot);
		Destroy(playerWeapon);
		Timer.Instance.Pause();
		// Statistics are updated before ShowCanvasGameOver, which reads the personal best into the
		// canvas.
		PlayerStatistics.Instance.IncreaseNumberDeaths();
		PlayerStatistics.Instance.UpdatePersonalBestScore();
		PlayerStatistics.Instance.IncreaseTotalTimePlayed(Timer.Instance.GetPlayedStoredTime());
		PickupItemManager.Instance.Reset();
		Destroy(playerCrosshairGO);
		
		ShowCanvasGameOver();

		switch(GameManager.Instance.gameModeType)
		{
		case GameManager.GameModeType.USBeatYourScore:
			// In that mode, a death total of 13 or more while the status flag is 1 sets the flag
			// to 0 and shows the unlock image, so this happens only once.
			if(PlayerStatistics.Instance.GetNumberDeaths() >= 13 && PlayerLockedManager.Instance.StatusCharacterLocked02 == 1)
			{
				PlayerLockedManager.Instance.StatusCharacterLocked02 = 0;
				StartCoroutine(PlayerLockedManager.Instance.ShowImageCharacterUnlockedGameOver(PlayerLockedManager.Instance.imageCharacterUnlockedInGame02, 0));
			}
			break;
		}
	}
	
	void MusicGameOver()
	{
		AudioManager.Instance.GameOver ();
	}

	/// <summary>
	/// MS and GB use the same prefab, and other cartridges get no canvas here. For US, texts on the
	/// new canvas are found by name and filled or blanked depending on the game mode.
	/// </summary>
	void ShowCanvasGameOver()
	{
		if(photonView.isMine)
		{
			switch(GameManager.Instance.gameModeCartridge)
			{
			case GameManager.GameModeCartridge.MS:
				Instantiate(Resources.Load("MSCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
				break;
			case GameManager.GameModeCartridge.GB:
				Instantiate(Resources.Load("MSCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
				break;
			case GameManager.GameModeCartridge.US:
				Instantiate(Resources.Load("USCanvasGameOverPC"), Vector2.zero, Quaternion.identity);
				if(GameManager.Instance.gameModeType == GameManager.GameModeType.USBeatYourScore)
				{
					GameObject.Find("PersonalBestText").GetComponent<Text>().text = PlayerStatistics.Instance.GetPersonalBestScore().ToString();
					GameObject.Find("LabelTime").GetComponent<Text>().text = string.Empty;
					GameObject.Find("LabelEnemies").GetComponent<Text>().text = string.Empty;
					GameObject.Find("HudTimeLeftSecondsText").GetComponent<Text>().text = string.Empty;
					GameObject.Find("HudTimeLeftMilisecondsText").GetComponent<Text>().text = string.Empty;
					GameObject.Find("HudEnemiesKilledText").GetComponent<Text>().text = string.Empty;
					GameObject.Find("HudEnemiesLiveText").GetComponent<Text>().text = string.Empty;
				}
				else
				{
					GameObject.Find("LabelPersonalBest").GetComponent<Text>().text = string.Empty;
					GameObject.Find("PersonalBestText").GetComponent<Text>().text = string.Empty;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Only the US cartridge gets a round-finished canvas. In USBeatYourScore, the first finished
	/// round clears the flag for character 03 and shows its unlock image.
	/// </summary>
	private void ShowCanvasRoundFinished()
	{
		if(photonView.isMine)
		{
			switch(GameManager.Instance.gameModeCartridge)
			{
			case GameManager.GameModeCartridge.US:
				Instantiate(Resources.Load("USCanvasRoundFinishedPC"), Vector2.zero, Quaternion.identity);
				if(GameManager.Instance.gameModeType == GameManager.GameModeType.USBeatYourScore)
				{
					GameObject.Find("PersonalBestText").GetComponent<Text>().text = PlayerStatistics.Instance.GetPersonalBestScore().ToString();
					GameObject.Find("LabelTime").GetComponent<Text>().text = string.Empty;
					GameObject.Find("LabelEnemies").GetComponent<Text>().text = string.Empty;
					GameObject.Find("HudTimeLeftSecondsText").GetComponent<Text>().text = string.Empty;
					GameObject.Find("HudTimeLeftMilisecondsText").GetComponent<Text>().text = string.Empty;
					GameObject.Find("HudEnemiesKilledText").GetComponent<Text>().text = string.Empty;
					GameObject.Find("HudEnemiesLiveText").GetComponent<Text>().text = string.Empty;
				}
				else
				{
					GameObject.Find("LabelPersonalBest").GetComponent<Text>().text = string.Empty;
					GameObject.Find("PersonalBestText").GetComponent<Text>().text = string.Empty;
				}
				break;
			}
			
			switch(GameManager.Instance.gameModeType)
			{
			case GameManager.GameModeType.USBeatYourScore:
				if(PlayerLockedManager.Instance.StatusCharacterLocked03 == 1)
				{
					PlayerLockedManager.Instance.StatusCharacterLocked03 = 0;
					StartCoroutine(PlayerLockedManager.Instance.ShowImageCharacterUnlockedRoundFinished(PlayerLockedManager.Instance.imageCharacterUnlockedInGame03, 0));
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Resets the shared managers and this player's state, then leaves Photon if connected. It
	/// destroys the crosshair and this object and loads the main menu scene of the current
	/// cartridge. Destroy takes effect at the end of the frame, so the scene switch below still
	/// runs.
	/// </summary>
	void RestartGame()
	{
		PlayerManager.Instance.Reset();
		EnemyManagerr.Instance.Reset();
		Timer.Instance.Reset();
		PickupItemManager.Instance.Reset();
		
		isDead = false;
		gameObject.layer = 8;
		gameObject.tag = "Player";
		cameraFollowAttached = false;
		Health = maxHealth;

		if(PhotonNetwork.connected)
		{
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.LeaveLobby();
			PhotonNetwork.Disconnect();
		}
		
		Destroy(playerCrosshairGO);
		Destroy(this.gameObject);
		
		switch(GameManager.Instance.gameModeCartridge)
		{
		case GameManager.GameModeCartridge.MS:
			GameManager.Instance.playMainMenuMusic = true;
			SceneManager.LoadScene("MSSceneMainMenu");
			break;
		case GameManager.GameModeCartridge.GB:
			GameManager.Instance.playMainMenuMusic = true;
			SceneManager.LoadScene("GBSceneMainMenu");
			break;
		case GameManager.GameModeCartridge.US:
			GameManager.Instance.playMainMenuMusic = true;
			SceneManager.LoadScene("USSceneMainMenu");
			break;
		case GameManager.GameModeCartridge.XT:
			GameManager.Instance.playMainMenuMusic = true;
			SceneManager.LoadScene("XTSceneMainMenu");
			break;
		case GameManager.GameModeCartridge.BE:
			GameManager.Instance.playMainMenuMusic = true;
			SceneManager.LoadScene("BESceneMainMenu");
			break;
		}
	}

	/// <summary>
	/// The crosshair survives scene loads like the player does, so it must be destroyed with it.
	/// OnCrosshairCreated receives this controller, and the crosshair is cached for Update's
	/// aiming.
	/// </summary>
	void CreateCrosshair()
	{
		playerCrosshairGO = (GameObject)Instantiate (Resources.Load("GeneralPlayerCrosshair"));
		DontDestroyOnLoad (playerCrosshairGO);
		playerCrosshairGO.name = "Crosshair";
		
		PlayerCrosshair playerCrosshair = playerCrosshairGO.GetComponentInChildren<PlayerCrosshair> ();
		playerCrosshair.OnCrosshairCreated (this);
		
		this.playerCrosshair = playerCrosshair;
	}

	/// <summary>
	/// Pushes opposite the given angle: -x rotated by angle, so 0 degrees pushes toward -x, while
	/// KnockBackReverse pushes toward +x.
	/// </summary>
	public override void KnockBack(float angle, int force)
	{
		Vector3 direction = Quaternion.AngleAxis( angle, Vector3.forward) * -Vector3.right;
		GetComponent<Rigidbody2D>().AddForce( direction * force );
	}

	public override void KnockBackReverse(float angle, int force)
	{
		Vector3 direction = Quaternion.AngleAxis( angle, Vector3.forward) * Vector3.right;
		GetComponent<Rigidbody2D>().AddForce( direction * force );
	}

	/// <summary>
	/// Enemy bullets always deal damage and are destroyed. Rocket-launcher shots also spawn pooled
	/// explosion effects (the light only when the setting is 1) and shake the camera. A non-enemy
	/// shot hurts only if it is a grenade explosion. A dead player ignores bullets, which then stay
	/// alive.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.CompareTag("Bullet") && !isDead)
		{
			Bullet bullet = coll.gameObject.GetComponent<Bullet>();
			
			if(bullet.isEnemyShot)
			{
				if(bullet.weaponType == PlayerWeaponMain.WeaponType.MSRocketLauncher)
				{
					AudioManager.Instance.Explosion();
					PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("MSExplosion")).transform, transform.position, Quaternion.identity);
					
					if(SettingsManager.Instance.ExplosionLight == 1)
					{
						PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionPointLight")).transform, transform.position, Quaternion.identity);
					}
					
					PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionParticleSystem")).transform, transform.position, Quaternion.identity);
					
					CameraFollowMain.Instance.ShakeCameraExplosion();
					DealDamage(bullet.damage, bullet.killedBy, bullet.transform.eulerAngles.z);
					
					bullet.Destroy();
				}
				else if(bullet.weaponType == PlayerWeaponMain.WeaponType.GBEnemyBoss01BulletWeapon)
				{
					DealDamage(bullet.damage, bullet.killedBy, bullet.transform.eulerAngles.z);
					bullet.Destroy();
				}
				else
				{
					DealDamage(bullet.damage, bullet.killedBy, bullet.transform.eulerAngles.z);
					bullet.Destroy();
				}
			}
			
			if(!bullet.isEnemyShot && bullet.weaponType == PlayerWeaponMain.WeaponType.MSGranadeLauncherExplosion)
			{
				CameraFollowMain.Instance.ShakeCameraExplosion();
				DealDamage(bullet.damage, bullet.killedBy, bullet.transform.eulerAngles.z);
				bullet.Destroy();
			}
		}
	}

	/// <summary>
	/// Uses integer math. Level 0 adds half, rounded down, so 7 becomes 10. Level 2 halves, so 7
	/// becomes 3. Any other level leaves both unchanged.
	/// </summary>
	public void SetDifficult()
	{
		switch(SettingsManager.Instance.DifficultyLevels)
		{
		case 0:
			maxHealth = maxHealth + (maxHealth / 2);
			Health = Health + (Health / 2);
			break;
		case 2:
			maxHealth = maxHealth / 2;
			Health = Health / 2;
			break;
		}
	}

	/// <summary>
	/// Points build up until they reach nextLevelPoint. Leveling up resets them to 0 and drops any
	/// overflow: at 8 of 10, gaining 5 levels up with 0, not 3. The bonus health and heal go
	/// through the Send methods so every copy gets them.
	/// </summary>
	public override void IncreasePlayerLevelPoint(int ammountLevelPoint)
	{
		int oldLevel = Level;

		currentLevelPoint = currentLevelPoint + ammountLevelPoint;

		if(currentLevelPoint >= nextLevelPoint)
		{
			Level++;

			if(oldLevel != Level)
			{
				currentLevelPoint = 0;
				
				SendIncreaseMaxHealth(1);
				SendPickupFirstAid(1);
				
				AudioManager.Instance.PickupItem();

				GameObject levelUpSpriteText = (GameObject) Instantiate(Resources.Load("MSLevelUp"), new Vector2(transform.position.x, transform.position.y + 1.5f), Quaternion.identity);
				FollowGO followGO = levelUpSpriteText.GetComponent<FollowGO>();
				followGO.objectToFollow = this.gameObject;
				
				SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("Level " + Level, transform.position, true);
			}
		}
	}

	/// <summary>
	/// Moves the player onto the car and hides the player and weapon sprites. From then on, Move
	/// keeps the car on the player's position.
	/// </summary>
	public override void PickupCar(Vector2 carPosition, GameObject carGO)
	{
		isDrivingVehicle = true;
		transform.position = carPosition;
		this.carGO = carGO;
		sprite.enabled = false;
		playerWeapon.weaponSprite.enabled = false;
		carSpriteGO = carGO.GetComponent<PickupCar>().carSpriteGO;
	}

	public override void SetTeam(Team team)
	{
		m_Team = team;
	}
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) 
	{
		// Call private void that contains all our synchronized player info
		SerializeState(stream, info);
	}
	
	/// <summary>
	/// Photon streams are read in the order written. The owner writes the health field, and each
	/// remote copy assigns it to Health, so any added value must be written and read in the same
	/// position.
	/// </summary>
	void SerializeState(PhotonStream stream, PhotonMessageInfo info) 
	{
		if (stream.isWriting) 
		{
			stream.SendNext(health);
		} 
		else 
		{
			Health = (int)stream.ReceiveNext();
		}
	}
}

/*
 * Holds the cooldown, input and HUD logic shared by special attacks, while subclasses supply
 * Attack. On the owning client only, Update raises shootCooldown until it passes shootingRate,
 * clears isDashing once the attack is charged, refreshes the HUD sliders every 0.8 s, and calls
 * Attack on a special-button press from either the action bindings or CFInput. Subclasses check
 * CanAttack and set shootCooldown to 0 to start a new charge.
 */
using StatsAll;
using UnityEngine;
using XboxCtrlrInput;
using UnityEngine.UI;

public abstract class PlayerSpecialAttackBeatEmUp : Photon.MonoBehaviour {
	public PlayerControllerBeatEmUp playerControllerBeatEmUp;
	public float shootingRate = 0.4f;
	[HideInInspector]
	public float shootCooldown;
	[HideInInspector]
	public bool isAtacking;
	private float elapsedTimeToShow;
	private bool playedSound;

	public bool CanAttack
	{
		get {
			return this.shootCooldown >= this.shootingRate;
		}
	}

	void Update () 
	{
		if(!photonView.isMine)
		{
			return;
		}

		// The cooldown keeps growing while it is at or below the rate, so it can overshoot by one
		// frame; from then on isDashing is forced false every frame.
		if(this.shootCooldown <= this.shootingRate)
		{
			this.shootCooldown += Time.deltaTime;
			playedSound = false;
		}
		else
		{
			this.playerControllerBeatEmUp.isDashing = false;
			if(!playedSound)
			{
				playedSound = true;
			}
		}

		this.elapsedTimeToShow += Time.deltaTime;
		if (this.elapsedTimeToShow >= 0.8f)
		{
			this.elapsedTimeToShow = 0;
			this.DrawScoreHUD();
		}
	
		// Both input paths can fire in one frame, but the subclasses reset the cooldown on a
		// successful attack, so the second call fails CanAttack.
		if(playerControllerBeatEmUp.playerActions != null && PauseManager.Instance != null && !PauseManager.Instance.isPaused)
		{
			if(playerControllerBeatEmUp.playerActions.SpecialAttack.WasPressed)
			{
				if(!playerControllerBeatEmUp.isDead)
				{
					Attack(playerControllerBeatEmUp.angleToShoot);
				}
			}
		}

		if(playerControllerBeatEmUp.joystickGO != null && PauseManager.Instance != null && !PauseManager.Instance.isPaused)
		{
			if(CFInput.GetButtonDown("Special"))
			{
				if(!playerControllerBeatEmUp.isDead)
				{
					Attack(playerControllerBeatEmUp.angleToShoot);
				}
			}
		}
	}

	public abstract void Attack(float angleToShoot);

	private void DrawScoreHUD()
	{
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player"); 
		// Slots are chosen by the count of Player-tagged objects, so this instance writes its own
		// rate and cooldown into every slider from 0 up to that count minus 1.
		for (int i = 0; i < players.Length; i++)
		{
			if(GameObject.Find("SpecialAttackSlider"+i) != null)
			{
				GameObject.Find("SpecialAttackSlider"+i).transform.localScale = new Vector3(1,1,1);
				GameObject.Find("SpecialAttackSlider"+i).GetComponent<Slider>().maxValue = shootingRate;
				GameObject.Find("SpecialAttackSlider"+i).GetComponent<Slider>().value = shootCooldown;
			}
		}

		// Slots from the player count up to 3 are hidden by a zero scale and have their labels
		// cleared, for four HUD slots in all.
		for (int i = players.Length; i < 4; i++)
		{
			if(GameObject.Find("SpecialAttackSlider"+i) != null)
			{
				GameObject.Find("SpecialAttackSlider"+i).transform.localScale = new Vector3(0,0,0);
			}

			if(GameObject.Find("HudSpecialLabel"+i) != null)
			{
				GameObject.Find("HudSpecialLabel"+i).GetComponent<Text>().text = string.Empty;
			}
		}
	}

	public Color32 ToColor(int HexVal)
	{
		// Takes each channel from an 8-bit field of the int, with alpha always 255: 0x33CC66 gives
		// R 51, G 204 and B 102.
		byte R = (byte)((HexVal >> 16) & 0xFF);
		byte G = (byte)((HexVal >> 8) & 0xFF);
		byte B = (byte)((HexVal) & 0xFF);

		return new Color32(R,G,B, 255);
	}
}

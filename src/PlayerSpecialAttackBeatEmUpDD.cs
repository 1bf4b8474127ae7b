/*
 * Base class for a networked special attack. Only the owning Photon client runs Update. Update
 * builds the cooldown, refreshes the HUD sliders every 0.8 s, and calls the subclass's Attack when
 * the special-attack input is pressed while the game is unpaused and the player is alive.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class PlayerSpecialAttackBeatEmUpDD : Photon.MonoBehaviour
{

	public PlayerControllerBeatEmUpDD playerControllerBeatEmUpDD;

	public float shootingRate = 0.4f;
	[HideInInspector]
	public float shootCooldown = 0;
	[HideInInspector]
	public bool isAtacking;

	public bool CanAttack
	{
		// Ready once the accumulated time reaches shootingRate. Subclasses reset shootCooldown to
		// 0 to start a new cooldown.
		get { return shootCooldown >= shootingRate; }
	}

	private float elapsedTimeToShow;

	private bool playedSound;

	private void Update()
	{
		if (photonView.isMine == false) { return; }

		// The cooldown stops growing once it passes shootingRate. From then on isDashing is
		// cleared every frame.
		if (shootCooldown <= shootingRate)
		{
			shootCooldown += Time.deltaTime;
			playedSound = false;
		}
		else
		{
			playerControllerBeatEmUpDD.isDashing = false;

			if (!playedSound)
			{
				playedSound = true;
			}
		}

		elapsedTimeToShow += Time.deltaTime;
		if (elapsedTimeToShow >= 0.8f)
		{
			elapsedTimeToShow = 0f;
			DrawScoreHUD();
		}

		if (playerControllerBeatEmUpDD.playerActions != null && PauseMenuManager.Instance != null && !PauseMenuManager.Instance.isPaused && playerControllerBeatEmUpDD.playerActions.SpecialAttack.WasPressed && !playerControllerBeatEmUpDD.isDead)
		{
			Attack(playerControllerBeatEmUpDD.angleToShoot);
		}
	}

	public abstract void Attack(float angleToShoot);

	/// <summary>
	/// If StatusPadCharacter is 0, hides all four slider slots and clears their level labels.
	/// Otherwise it shows sliders for indexes below the count of "Player"-tagged objects and fills
	/// each with this instance's cooldown. Slots from the player count up to 3 are then hidden.
	/// </summary>
	private void DrawScoreHUD()
	{
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

		if (SettingsManager.Instance.StatusPadCharacter == 0)
		{
			for (int v = 0; v < 4; v++)
			{
				GameObject.Find("SpecialAttackSlider" + v).transform.localScale = new Vector3(0f, 0f, 0f);
				GameObject.Find("HudLevelLabel" + v).GetComponent<Text>().text = string.Empty;
			}
		}
		else
		{
			for (int v = 0; v < players.Length; v++)
			{
				if (GameObject.Find("SpecialAttackSlider" + v))
				{
					GameObject.Find("SpecialAttackSlider" + v).transform.localScale = new Vector3(1f, 1f, 1f);
					GameObject.Find("SpecialAttackSlider" + v).GetComponent<Slider>().maxValue = shootingRate;
					GameObject.Find("SpecialAttackSlider" + v).GetComponent<Slider>().value = shootCooldown;
				}
			}
		}

		for (int v = players.Length; v < 4; v++)
		{
			if (GameObject.Find("SpecialAttackSlider" + v))
			{
				GameObject.Find("SpecialAttackSlider" + v).transform.localScale = new Vector3(0f, 0f, 0f);
			}

			if (GameObject.Find("HudSpecialLabel" + v))
			{
				GameObject.Find("HudSpecialLabel" + v).GetComponent<Text>().text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Splits a 0xRRGGBB integer into channels with full alpha. For example, 0x336699 gives r 51, g
	/// 102, b 153.
	/// </summary>
	public Color32 ToColor(int HexVal)
	{
		byte r = (byte)((HexVal >> 16) & 0xFF);
		byte g = (byte)((HexVal >> 8) & 0xFF);
		byte b = (byte)((HexVal) & 0xFF);
		return new Color32(r, g, b, 255);
	}

}

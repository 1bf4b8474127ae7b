using UnityEngine;

/// <summary>
/// The FP gun, a child of the player. Nothing in the project fires it; PlayerSpawner gives it its
/// starting weapon and ammo.
/// </summary>
public class PlayerWeaponFPS : PlayerWeaponMain {

	[HideInInspector]
	public int currentAmmo;

	/// <summary>
	/// The same weapon adds the ammo; another one replaces it with its ammo. playSound 1 plays the
	/// pickup sound and showSpeechBubble 1 shows the ammo gained; the starting weapon is given with
	/// 0, 0.
	/// </summary>
	public void PickupWeapon (WeaponType weaponTypePickup, int ammoAmount, int playSound, int showSpeechBubble)
	{
		if (weaponType == weaponTypePickup) {
			currentAmmo += ammoAmount;
		} else {
			weaponType = weaponTypePickup;
			currentAmmo = ammoAmount;
		}

		if (playSound == 1) {
			AudioManager.Instance.PickupMachineGun ();
		}

		if (showSpeechBubble == 1) {
			SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer ("+" + ammoAmount + " AMMO", transform.position, true);
		}
	}
}

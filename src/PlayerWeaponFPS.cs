using UnityEngine;
using PathologicalGames;

/// <summary>
/// The FP gun, a child of the player. PlayerControllerThirdPersonShooter calls Attack on each Shoot
/// press; PlayerSpawner gives it its starting weapon and ammo.
/// </summary>
public class PlayerWeaponFPS : PlayerWeaponMain {

	[HideInInspector]
	public int currentAmmo;

	/// <summary>
	/// One shot along the gun's heading, with the TP machine gun's pooled bullet. It uses one ammo
	/// (none with ModManager.IsInfiniteAmmo); an empty gun clicks.
	/// </summary>
	public void Attack ()
	{
		if (currentAmmo <= 0) {
			AudioManager.Instance.NoAmmo ();
			return;
		}

		Bullet bullet = PoolManager.Pools["PathLogical"].Spawn (((GameObject)Resources.Load ("TPBulletMachineGun")).transform, transform.position, transform.rotation).GetComponent<Bullet> ();
		bullet.weaponType = weaponType;
		bullet.playerController = GetComponentInParent<PlayerController> ();
		bullet.SetVelocityFPS ();

		AudioManager.Instance.BulletMachineGun ();

		if (ModManager.Instance.IsInfiniteAmmo == 0) {
			currentAmmo--;
		}
	}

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

using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// The TP gun, a child of the player. PlayerControllerThirdPersonShooter sets angleToShootY to the
/// player's heading and calls Attack every frame the button is held for an automatic weapon, once
/// a press otherwise. The gun fires pooled 3D bullets from weaponHead along that heading.
/// </summary>
public class PlayerWeaponThirdPersonShooter : PlayerWeaponMain {

	[HideInInspector]
	public float angleToShootY;
	[HideInInspector]
	public bool isAutomatic;
	public Transform weaponHead;
	public List<Weapon> listWeapons = new List<Weapon>();
	[HideInInspector]
	public int currentWeaponIndex;

	private PlayerController playerController;
	private string bulletName;
	private float timeBetweenShots;
	private float elapsedTimeShot;

	/// <summary>
	/// Pairs a weapon type with its ammo count.
	/// </summary>
	public struct Weapon
	{
		public WeaponType weaponType;
		public int ammoAmount;
		public Weapon(WeaponType wType , int aAmount)
		{
			weaponType = wType ;
			ammoAmount = aAmount;
		}
	}

	void Awake ()
	{
		playerController = GetComponentInParent<PlayerController> ();
	}

	void Update ()
	{
		elapsedTimeShot += Time.deltaTime;
	}

	/// <summary>
	/// One shot along angleToShootY once the time between shots has passed. The angle passed in is
	/// the controller's 2D angle, which a third-person shot does not use. A shot uses one ammo (none
	/// with ModManager.IsInfiniteAmmo); an empty weapon clicks.
	/// </summary>
	public void Attack (float angleToShoot)
	{
		if (bulletName == null || elapsedTimeShot < timeBetweenShots) {
			return;
		}

		elapsedTimeShot = 0;

		Weapon weapon = listWeapons[currentWeaponIndex];

		if (weapon.ammoAmount <= 0) {
			AudioManager.Instance.NoAmmo ();
			return;
		}

		Transform bulletTransform = PoolManager.Pools["PathLogical"].Spawn (((GameObject)Resources.Load (bulletName)).transform, weaponHead.position, Quaternion.Euler (0f, angleToShootY, 0f));

		Bullet bullet = bulletTransform.GetComponent<Bullet> ();
		bullet.isEnemyShot = false;
		bullet.weaponType = weaponType;
		bullet.playerController = playerController;
		bullet.SetVelocity3D (angleToShootY);

		AudioManager.Instance.BulletMachineGun ();
		CameraFollowMain.Instance.ShakeCameraBullet (CameraFollowMain.ShakeAmountType.ShakeAmountBulletMachineGun);

		if (ModManager.Instance.IsInfiniteAmmo == 0) {
			weapon.ammoAmount--;
			listWeapons[currentWeaponIndex] = weapon;
		}
	}

	/// <summary>
	/// Takes the next held weapon in hand, going round the list.
	/// </summary>
	public void ChangeWeapon ()
	{
		if (listWeapons.Count > 1) {
			currentWeaponIndex = (currentWeaponIndex + 1) % listWeapons.Count;
			SetCurrentWeapon ();
		}
	}

	/// <summary>
	/// A weapon already held gets the ammo; a new one is added. Either is taken in hand. playSound 1
	/// plays the pickup sound and showSpeechBubble 1 shows the ammo gained; the starting weapon is
	/// given with 0, 0.
	/// </summary>
	public void PickupWeapon (WeaponType weaponTypePickup, int ammoAmount, int playSound, int showSpeechBubble)
	{
		int index = -1;

		for (int i = 0; i < listWeapons.Count; i++) {
			if (listWeapons[i].weaponType == weaponTypePickup) {
				index = i;
			}
		}

		if (index >= 0) {
			listWeapons[index] = new Weapon (weaponTypePickup, listWeapons[index].ammoAmount + ammoAmount);
		} else {
			listWeapons.Add (new Weapon (weaponTypePickup, ammoAmount));
			index = listWeapons.Count - 1;
		}

		currentWeaponIndex = index;
		SetCurrentWeapon ();

		if (playSound == 1) {
			AudioManager.Instance.PickupMachineGun ();
		}

		if (showSpeechBubble == 1) {
			SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer ("+" + ammoAmount + " AMMO", transform.position, true);
		}
	}

	/// <summary>
	/// Only the TP machine gun has a bullet; any other type fires nothing.
	/// </summary>
	void SetCurrentWeapon ()
	{
		weaponType = listWeapons[currentWeaponIndex].weaponType;

		switch (weaponType) {
		case WeaponType.TPPickupWeaponMachineGun:
			bulletName = "TPBulletMachineGun";
			timeBetweenShots = 0.1f;
			isAutomatic = true;
			break;
		default:
			bulletName = null;
			isAutomatic = false;
			break;
		}
	}
}

using UnityEngine;
using PathologicalGames;

/// <summary>
/// The XT platformer gun, a child of the player. PlayerControllerPlatform calls Attack every frame
/// the button is held and sets angleToShoot to 0 or 180 by facing; the gun fires a pooled bullet
/// from weaponHead every timeBetweenShots seconds while it has ammo.
/// </summary>
public class PlayerWeaponPlatform : PlayerWeaponMain {

	[HideInInspector]
	public float angleToShoot;
	public Transform weaponHead;
	public float timeBetweenShots = 0.1f;

	private PlayerController playerController;
	private string bulletName;
	private float elapsedTimeShot;
	private int currentAmmo;

	void Awake ()
	{
		playerController = GetComponentInParent<PlayerController> ();
	}

	void Update ()
	{
		elapsedTimeShot += Time.deltaTime;
	}

	/// <summary>
	/// One shot, spread by -4 to 3 degrees like the XT enemies' machine gun. It uses one ammo (none
	/// with ModManager.IsInfiniteAmmo) and clicks when empty.
	/// </summary>
	public void Attack (float angleToShoot)
	{
		if (bulletName == null || elapsedTimeShot < timeBetweenShots) {
			return;
		}

		elapsedTimeShot = 0;

		if (currentAmmo <= 0) {
			AudioManager.Instance.NoAmmo ();
			return;
		}

		InstantiateBullet (angleToShoot + Random.Range (-4, 4));

		AudioManager.Instance.BulletMachineGun ();
		CameraFollowMain.Instance.ShakeCameraBullet (CameraFollowMain.ShakeAmountType.ShakeAmountBulletMachineGun);

		if (ModManager.Instance.IsInfiniteAmmo == 0) {
			currentAmmo--;
		}
	}

	/// <summary>
	/// The bullet is a player shot that carries this weapon's type in weaponTypePlatform, which is
	/// what the XT enemies, tiles and players read.
	/// </summary>
	void InstantiateBullet (float angle)
	{
		Transform bulletTransform = PoolManager.Pools["PathLogical"].Spawn (((GameObject)Resources.Load (bulletName)).transform, weaponHead.position, Quaternion.Euler (0f, 0f, angle));

		Bullet bullet = bulletTransform.GetComponent<Bullet> ();
		bullet.isEnemyShot = false;
		bullet.weaponTypePlatform = weaponType;
		bullet.playerController = playerController;
		bullet.facingRight = playerController.facingRight;
		bullet.SetVelocity (angle);
	}

	/// <summary>
	/// The same weapon adds the ammo; another one replaces it with its ammo. playSound is false for
	/// the starting weapon. Only the XT machine gun has a bullet; any other type fires nothing.
	/// </summary>
	public void PickupWeapon (WeaponType weaponTypePickup, int ammoAmount, bool playSound)
	{
		if (weaponType == weaponTypePickup) {
			currentAmmo += ammoAmount;
		} else {
			weaponType = weaponTypePickup;
			currentAmmo = ammoAmount;
		}

		switch (weaponType) {
		case WeaponType.XTPickupWeaponMachineGun:
			bulletName = "XTBulletMachineGun";
			break;
		default:
			bulletName = null;
			break;
		}

		if (playSound) {
			AudioManager.Instance.PickupMachineGun ();
		}
	}
}

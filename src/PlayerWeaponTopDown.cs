using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// The top-down gun of MS, GB, US and DT, a child of the player. It holds up to two weapons, turns
/// toward angleToShoot and fires pooled bullets of the weapon in hand from weaponHead. weaponType
/// is a plain int with PlayerWeaponMain.WeaponType's numbers (the HUDs switch on it as an int), so
/// this class is not a PlayerWeaponMain, whose weaponType is the enum.
/// </summary>
public class PlayerWeaponTopDown : Photon.MonoBehaviour {

	/// <summary>
	/// The HUDs have two weapon pads, so a third weapon picked up replaces the one in hand.
	/// </summary>
	private const int maxWeapons = 2;

	[HideInInspector]
	public float angleToShoot;
	public Transform weaponHead;
	public SpriteRenderer weaponSprite;
	[HideInInspector]
	public bool isAutomatic;
	[HideInInspector]
	public int weaponType = Weapon.Type.Disarmed;
	public List<Weapon> listWeapons = new List<Weapon>();
	[HideInInspector]
	public int currentWeaponIndex;

	private PlayerController playerController;

	// Set from the weapon in hand by SetCurrentWeapon. A null bulletName means nothing to fire.
	private string bulletName;
	private float timeBetweenShots;
	private float elapsedTimeShot;
	private int ammoPerPickup;
	private bool isColdWeapon;
	private CameraFollowMain.ShakeAmountType shakeAmountType;

	/// <summary>
	/// One held weapon: its type number and its ammo.
	/// </summary>
	public class Weapon
	{
		public int weaponType;
		public int ammoAmount;

		public Weapon(int wType, int aAmount)
		{
			weaponType = wType;
			ammoAmount = aAmount;
		}

		/// <summary>
		/// The weapon numbers under the names the GB HUD uses. They are PlayerWeaponMain.WeaponType's.
		/// </summary>
		public static class Type
		{
			public const int Disarmed = (int)PlayerWeaponMain.WeaponType.Disarmed;
			public const int Revolver = (int)PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver;
			public const int MachineGun = (int)PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGun;
			public const int Bazooka = (int)PlayerWeaponMain.WeaponType.GBPickupWeaponBazooka;
			public const int BouncingBall = (int)PlayerWeaponMain.WeaponType.MSPickupWeaponBouncingBall;
			public const int MachineGunTwo = (int)PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGunTwo;
			public const int ShotGun = (int)PlayerWeaponMain.WeaponType.MSPickupWeaponShotGun;
			public const int AssaultRiffle = (int)PlayerWeaponMain.WeaponType.MSPickupWeaponAssaultRiffle;
			public const int GranadeLauncher = (int)PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher;
			public const int RevolverTwo = (int)PlayerWeaponMain.WeaponType.GBPickupWeaponRevolverTwo;
			public const int BowArrow = (int)PlayerWeaponMain.WeaponType.GBPickupWeaponArrowBow;
			public const int Axe = (int)PlayerWeaponMain.WeaponType.GBPickupWeaponAxe;
			public const int DevilFork = (int)PlayerWeaponMain.WeaponType.GBPickupWeaponDevilFork;
			public const int MaceOne = (int)PlayerWeaponMain.WeaponType.MSPickupWeaponMaceOne;
			public const int HSRifle = (int)PlayerWeaponMain.WeaponType.HSPickupWeaponRifle;
			public const int HSRifleReflect = (int)PlayerWeaponMain.WeaponType.HSPickupWeaponRiffleReflect;
			public const int HSRevolverReflect = (int)PlayerWeaponMain.WeaponType.HSPickupWeaponRevolverReflect;
			public const int HSLaserOne = (int)PlayerWeaponMain.WeaponType.HSPickupWeaponLaserOne;
			public const int SwordOne = (int)PlayerWeaponMain.WeaponType.USPickupWeaponSwordOne;
			public const int GBLaserOne = (int)PlayerWeaponMain.WeaponType.GBPickupWeaponLaserOne;
			public const int USMagicWandOne = (int)PlayerWeaponMain.WeaponType.USPickupWeaponMagicWandOne;
			public const int USMagicWandRose = (int)PlayerWeaponMain.WeaponType.USPickupWeaponMagicWandRose;
		}
	}

	/// <summary>
	/// The same numbers under the names the MS HUD and the enemies use.
	/// </summary>
	public static class WeaponType
	{
		public const int Disarmed = Weapon.Type.Disarmed;
		public const int Revolver = Weapon.Type.Revolver;
		public const int MachineGun = Weapon.Type.MachineGun;
		public const int Bazooka = Weapon.Type.Bazooka;
		public const int BouncingBall = Weapon.Type.BouncingBall;
		public const int MachineGunTwo = Weapon.Type.MachineGunTwo;
		public const int GunShot = Weapon.Type.ShotGun;
		public const int AssaultRifle = Weapon.Type.AssaultRiffle;
		public const int GranadeLauncher = Weapon.Type.GranadeLauncher;
		public const int RevolverTwo = Weapon.Type.RevolverTwo;
		public const int ArrowBow = Weapon.Type.BowArrow;
		public const int Axe = Weapon.Type.Axe;
		public const int DevilForkTrident = Weapon.Type.DevilFork;
		public const int MaceOne = Weapon.Type.MaceOne;
		public const int HsRifle = Weapon.Type.HSRifle;
		// There is no pistol: the revolver is the nearest weapon.
		public const int Pistol = Weapon.Type.Revolver;
		// There is no sniper: the HS rifle is the nearest weapon.
		public const int Sniper = Weapon.Type.HSRifle;
	}

	/// <summary>
	/// Ammo of the weapon in hand; 0 while no weapon is held.
	/// </summary>
	public int CurrentAmmo {
		get {
			if (listWeapons.Count == 0) {
				return 0;
			}
			return listWeapons[currentWeaponIndex].ammoAmount;
		}
		set {
			if (listWeapons.Count > 0) {
				listWeapons[currentWeaponIndex].ammoAmount = value;
			}
		}
	}

	void Awake ()
	{
		// Found here, not in Start, because PlayerSpawner hands out the first weapon right after
		// the player is instantiated.
		playerController = GetComponentInParent<PlayerController> ();
	}

	/// <summary>
	/// Counts the time since the last shot and turns the gun toward angleToShoot. In the left half
	/// the sprite is flipped vertically so the gun is not drawn upside down.
	/// </summary>
	void Update ()
	{
		elapsedTimeShot += Time.deltaTime;

		transform.rotation = Quaternion.Euler (0f, 0f, angleToShoot);

		if (transform.eulerAngles.z > 90f && transform.eulerAngles.z < 270f) {
			weaponSprite.flipY = true;
		} else {
			weaponSprite.flipY = false;
		}
	}

	/// <summary>
	/// Fires the weapon in hand at angleToShoot once its time between shots has passed. Firearms
	/// use one ammo a shot (none with ModManager.IsInfiniteAmmo) and click when empty; the axe,
	/// the mace and the sword use none.
	/// </summary>
	public void Attack (float angleToShoot)
	{
		if (bulletName == null || elapsedTimeShot < timeBetweenShots) {
			return;
		}

		elapsedTimeShot = 0;

		if (!isColdWeapon && CurrentAmmo <= 0) {
			AudioManager.Instance.NoAmmo ();
			return;
		}

		InstantiateBullet (angleToShoot);

		PlaySoundShoot ();

		if (!isColdWeapon) {
			CameraFollowMain.Instance.ShakeCameraBullet (shakeAmountType);

			if (ModManager.Instance.IsInfiniteAmmo == 0) {
				CurrentAmmo--;
			}
		}
	}

	/// <summary>
	/// The bullet comes from the pool at the weapon head, turned to its angle, as a player shot of
	/// this weapon type carrying its shooter.
	/// </summary>
	void InstantiateBullet (float angle)
	{
		Transform bulletTransform = PoolManager.Pools["PathLogical"].Spawn (((GameObject)Resources.Load (bulletName)).transform, weaponHead.position, Quaternion.Euler (0f, 0f, angle));

		Bullet bullet = bulletTransform.GetComponent<Bullet> ();
		bullet.weaponHead = weaponHead;
		bullet.isEnemyShot = false;
		bullet.playerController = playerController;
		bullet.facingRight = playerController.facingRight;
		bullet.weaponType = (PlayerWeaponMain.WeaponType)weaponType;
		bullet.SetVelocity (angle);

		// A grenade hands its thrower on to the explosion it makes.
		BulletGranadeLauncher bulletGranadeLauncher = bulletTransform.GetComponent<BulletGranadeLauncher> ();
		if (bulletGranadeLauncher != null) {
			bulletGranadeLauncher.playerController = playerController;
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
	/// An ammo pickup gives the weapon in hand its own pickup amount times pickupAmmoMultiplayer.
	/// </summary>
	public void OnPickupAmmoIncreaseCurrentAmmo (int pickupAmmoMultiplayer)
	{
		CurrentAmmo += ammoPerPickup * pickupAmmoMultiplayer;
	}

	/// <summary>
	/// A weapon already held gets the ammo and is taken in hand; a new one takes a free slot, or
	/// replaces the weapon in hand when both slots are full. playSound 1 plays the weapon's pickup
	/// sound; the starting weapon is given silently.
	/// </summary>
	public void PickupWeapon (PlayerWeaponMain.WeaponType weaponTypePickup, int ammoAmount, int playSound, int showSpeechBubble)
	{
		int type = (int)weaponTypePickup;
		int index = -1;

		for (int i = 0; i < listWeapons.Count; i++) {
			if (listWeapons[i].weaponType == type) {
				index = i;
			}
		}

		if (index >= 0) {
			listWeapons[index].ammoAmount += ammoAmount;
		} else if (listWeapons.Count < maxWeapons) {
			listWeapons.Add (new Weapon (type, ammoAmount));
			index = listWeapons.Count - 1;
		} else {
			listWeapons[currentWeaponIndex] = new Weapon (type, ammoAmount);
			index = currentWeaponIndex;
		}

		currentWeaponIndex = index;
		SetCurrentWeapon ();

		if (playSound == 1) {
			PlaySoundPickup ();
		}
	}

	/// <summary>
	/// Drops the weapon in hand as its pickup (the prefab named after its PlayerWeaponMain.WeaponType,
	/// holding the ammo left), thrown along angle. Only the owner spawns it over the network.
	/// </summary>
	public void ReleaseWeapon (Vector3 position, float angle)
	{
		if (bulletName == null) {
			return;
		}

		if (PhotonNetwork.offlineMode || playerController.photonView.isMine) {
			GameObject pickupWeaponGO = PhotonNetwork.Instantiate (((PlayerWeaponMain.WeaponType)weaponType).ToString (), new Vector3 (position.x, position.y, 0), Quaternion.identity, 0);

			PickupWeapon pickupWeapon = pickupWeaponGO.GetComponent<PickupWeapon> ();
			if (pickupWeapon != null) {
				pickupWeapon.weaponType = (PlayerWeaponMain.WeaponType)weaponType;
				pickupWeapon.ammoAmount = CurrentAmmo;
				pickupWeapon.KnockBackReversi (pickupWeaponGO, angle, 200);
			}
		}
	}

	/// <summary>
	/// Takes the settings of listWeapons[currentWeaponIndex]: bullet prefab, sprite, time between
	/// shots, automatic fire, ammo per ammo pickup and camera shake. A type with no case here
	/// (enemy-only types) fires nothing.
	/// </summary>
	void SetCurrentWeapon ()
	{
		weaponType = listWeapons[currentWeaponIndex].weaponType;
		isColdWeapon = false;

		PlayerWeaponManager sprites = PlayerWeaponManager.Instance;

		switch (weaponType) {
		case Weapon.Type.Revolver:
			SetWeapon ("MSBulletRevolver", sprites.weaponSpriteRevolver, 0.3f, false, 12, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			break;
		case Weapon.Type.MachineGun:
			SetWeapon ("MSBulletMachineGun", sprites.weaponSpriteMachineGun, 0.1f, true, 30, CameraFollowMain.ShakeAmountType.ShakeAmountBulletMachineGun);
			break;
		case Weapon.Type.Bazooka:
			SetWeapon ("GBBulletBazooka", sprites.weaponSpriteBazooka, 0.8f, false, 4, CameraFollowMain.ShakeAmountType.ShakeAmountBulletBazooka);
			break;
		case Weapon.Type.BouncingBall:
			SetWeapon ("MSBulletBouncingBall", sprites.weaponSpriteBouncingBall, 0.35f, false, 10, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			break;
		case Weapon.Type.MachineGunTwo:
			SetWeapon ("MSBulletMachineGunTwo", sprites.weaponSpriteMachineGunTwo, 0.08f, true, 40, CameraFollowMain.ShakeAmountType.ShakeAmountBulletMachineGun);
			break;
		case Weapon.Type.ShotGun:
			SetWeapon ("MSBulletShotGun", sprites.weaponSpriteShotGun, 0.7f, false, 8, CameraFollowMain.ShakeAmountType.ShakeAmountBulletBazooka);
			break;
		case Weapon.Type.AssaultRiffle:
			SetWeapon ("MSBulletAssaultRiffle", sprites.weaponSpriteAssaultRiffle, 0.12f, true, 30, CameraFollowMain.ShakeAmountType.ShakeAmountBulletMachineGun);
			break;
		case Weapon.Type.GranadeLauncher:
			SetWeapon ("MSBulletGranadeLauncher", sprites.weaponSpriteGranadeLauncher, 0.7f, false, 5, CameraFollowMain.ShakeAmountType.ShakeAmountBulletBazooka);
			break;
		case Weapon.Type.RevolverTwo:
			SetWeapon ("GBBulletRevolverTwo", sprites.weaponSpriteRevolverTwo, 0.3f, false, 12, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			break;
		case Weapon.Type.BowArrow:
			SetWeapon ("GBBulletArrowBow", sprites.weaponSpriteArrowBow, 0.5f, false, 10, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			break;
		case Weapon.Type.Axe:
			SetWeapon ("GBBulletAxe", sprites.weaponSpriteAxe, 0.4f, false, 0, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			isColdWeapon = true;
			break;
		case Weapon.Type.DevilFork:
			SetWeapon ("GBBulletDevilFork", sprites.weaponSpriteDevilFork, 0.4f, false, 10, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			break;
		case Weapon.Type.MaceOne:
			SetWeapon ("MSBulletMaceOne", sprites.weaponSpriteMaceOne, 0.4f, false, 0, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			isColdWeapon = true;
			break;
		case Weapon.Type.HSRifle:
			SetWeapon ("HSBulletRifle", sprites.weaponSpriteHSRifle, 0.9f, false, 5, CameraFollowMain.ShakeAmountType.ShakeAmountBulletBazooka);
			break;
		case Weapon.Type.HSRifleReflect:
			SetWeapon ("HSBulletRiffleReflect", sprites.weaponSpriteHSRiffleReflect, 0.6f, false, 8, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			break;
		case Weapon.Type.HSRevolverReflect:
			SetWeapon ("HSBulletRevolverReflect", sprites.weaponSpriteHSRevolverReflect, 0.35f, false, 10, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			break;
		case Weapon.Type.HSLaserOne:
			SetWeapon ("HSBulletLaserOne", sprites.weaponSpriteHSLaserOne, 0.15f, true, 20, CameraFollowMain.ShakeAmountType.ShakeAmountBulletMachineGun);
			break;
		case Weapon.Type.SwordOne:
			SetWeapon ("USBulletSwordOne", sprites.weaponSpriteUSSwordOne, 0.35f, false, 0, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			isColdWeapon = true;
			break;
		case Weapon.Type.GBLaserOne:
			SetWeapon ("GBBulletLaserOne", sprites.weaponSpriteGBLaserOne, 0.15f, true, 20, CameraFollowMain.ShakeAmountType.ShakeAmountBulletMachineGun);
			break;
		case Weapon.Type.USMagicWandOne:
			SetWeapon ("USBulletMagicWandOne", sprites.weaponSpriteUSMagicWandOne, 0.35f, false, 10, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			break;
		case Weapon.Type.USMagicWandRose:
			SetWeapon ("USBulletMagicWandRose", sprites.weaponSpriteUSMagicWandRose, 0.35f, false, 10, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			break;
		default:
			SetWeapon (null, sprites.weaponSpriteDisarmed, 0, false, 0, CameraFollowMain.ShakeAmountType.ShakeAmountBulletRevolver);
			break;
		}
	}

	void SetWeapon (string bullet, Sprite sprite, float time, bool automatic, int ammoPickup, CameraFollowMain.ShakeAmountType shake)
	{
		bulletName = bullet;
		weaponSprite.sprite = sprite;
		timeBetweenShots = time;
		isAutomatic = automatic;
		ammoPerPickup = ammoPickup;
		shakeAmountType = shake;
	}

	void PlaySoundShoot ()
	{
		switch (weaponType) {
		case Weapon.Type.MachineGun:
			AudioManager.Instance.BulletMachineGun ();
			break;
		case Weapon.Type.MachineGunTwo:
		case Weapon.Type.AssaultRiffle:
			AudioManager.Instance.BulletMachineGunTwo ();
			break;
		case Weapon.Type.Bazooka:
			AudioManager.Instance.BulletBazooka ();
			break;
		case Weapon.Type.BouncingBall:
			AudioManager.Instance.BulletBouncingBall ();
			break;
		case Weapon.Type.GranadeLauncher:
			AudioManager.Instance.BulletGranadeLauncher ();
			break;
		case Weapon.Type.BowArrow:
		case Weapon.Type.DevilFork:
			AudioManager.Instance.BulletArrowBow ();
			break;
		case Weapon.Type.Axe:
		case Weapon.Type.MaceOne:
		case Weapon.Type.SwordOne:
			AudioManager.Instance.AxeSwosh ();
			break;
		case Weapon.Type.HSLaserOne:
		case Weapon.Type.GBLaserOne:
		case Weapon.Type.USMagicWandOne:
		case Weapon.Type.USMagicWandRose:
			AudioManager.Instance.BulletHSLaserOne ();
			break;
		default:
			AudioManager.Instance.BulletRevolver ();
			break;
		}
	}

	void PlaySoundPickup ()
	{
		switch (weaponType) {
		case Weapon.Type.MachineGun:
		case Weapon.Type.MachineGunTwo:
		case Weapon.Type.AssaultRiffle:
		case Weapon.Type.HSLaserOne:
		case Weapon.Type.GBLaserOne:
			AudioManager.Instance.PickupMachineGun ();
			break;
		case Weapon.Type.Bazooka:
		case Weapon.Type.GranadeLauncher:
			AudioManager.Instance.PickupBazooka ();
			break;
		case Weapon.Type.BouncingBall:
			AudioManager.Instance.PickupBouncingBall ();
			break;
		case Weapon.Type.Axe:
		case Weapon.Type.MaceOne:
		case Weapon.Type.SwordOne:
			AudioManager.Instance.PickupAxe ();
			break;
		default:
			AudioManager.Instance.PickupRevolver ();
			break;
		}
	}
}

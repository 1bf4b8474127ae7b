/*
 * Defines the WeaponType enum that names every weapon, from Disarmed to Count, and holds one
 * weaponType per component, defaulting to the MS revolver.
 */
using UnityEngine;

public class PlayerWeaponMain : Photon.MonoBehaviour {

	public WeaponType weaponType = WeaponType.MSPickupWeaponRevolver;

	/// <summary>
	/// Members take implicit values from 0 upward, and Unity stores a serialized enum field as its
	/// integer, so inserting a member renumbers every later one.
	/// </summary>
	public enum WeaponType
	{
		Disarmed,
		MSPickupWeaponRevolver,
		MSPickupWeaponMachineGun,
		GBPickupWeaponBazooka,
		MSPickupWeaponBouncingBall,
		MSPickupWeaponMachineGunTwo,
		MSRocketLauncher,
		MSPickupWeaponShotGun,
		MSPickupWeaponAssaultRiffle,
		MSCrossBow,
		MSPickupWeaponGranadeLauncher,
		MSGranadeLauncherExplosion,
		GBEnemyBoss01BulletWeapon,
		GBPickupWeaponRevolverTwo,
		GBPickupWeaponArrowBow,
		GBPickupWeaponAxe,
		GBPickupWeaponDevilFork,
		MSPickupWeaponMaceOne,
		HSPickupWeaponRifle,
		HSPickupWeaponRiffleReflect,
		HSPickupWeaponRevolverReflect,
		HSPickupWeaponLaserOne,
		USPickupWeaponSwordOne,
		GBPickupWeaponLaserOne,
		USPickupWeaponMagicWandOne,
		USPickupWeaponMagicWandRose,
		FPPickupWeaponMachineGun,
		XTPickupWeaponMachineGun,
		TPPickupWeaponMachineGun,
		/// <summary>
		/// Placed last, Count equals the number of members before it, 29 here.
		/// </summary>
		Count
	}
}

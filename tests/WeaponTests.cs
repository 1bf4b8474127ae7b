// The top-down gun and the pickups, in the survival arena (the survivor starts unarmed; a machine gun lies at x=2, a
// revolver at 4, ammo at 6, a first-aid kit at 8 and an item at 10, on the way east).
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	static PlayerController Survivor() { return Object.FindObjectOfType<PlayerControllerTopDown>(); }

	static Bullet[] Bullets() { return Object.FindObjectsOfType<Bullet>(); }

	static void Aim(PlayerController player, Vector3 offset)
	{
		Engine.SetMouse(Camera.main.WorldToScreenPoint(player.transform.position + offset), -1, false);
	}

	[Fact]
	public void GunShootsFromItsHeadAlongTheAimOneAmmoAShotUntilEmptyAndChangesWeapons()
	{
		Host host = TestSetup.Start("MS", "Survival", "5-50:D;100:Mouse0;110:Space;120-240:Mouse0;250:Space");
		host.Steps(95);
		PlayerWeaponTopDown gun = Survivor().playerWeapon;
		Assert.Equal(new[] { PlayerWeaponTopDown.WeaponType.MachineGun, PlayerWeaponTopDown.WeaponType.Revolver }, gun.listWeapons.Select(w => w.weaponType));
		Assert.Equal(1, gun.currentWeaponIndex);
		Assert.Equal(20, gun.CurrentAmmo);
		Assert.Empty(Bullets());

		// A revolver shot (one a press): the bullet starts at the weapon head and flies along the aim (once the camera has
		// eased onto the survivor after his walk, so the mouse's aim stands still).
		Aim(Survivor(), new Vector3(3, 4, 0));
		host.Steps(5);
		Bullet shot = Bullets().Single();
		Assert.InRange(Vector2.Distance(gun.weaponHead.position, shot.transform.position), 0f, 0.001f);
		Assert.InRange(gun.angleToShoot, 45f, 60f);
		Vector2 v = shot.rigidBody2D.velocity;
		Assert.Equal(gun.angleToShoot, Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg, 1);
		Assert.Equal(PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver, shot.weaponType);
		Assert.Same(Survivor(), shot.playerController);
		Assert.Equal(19, gun.CurrentAmmo);

		// Change to the machine gun and hold the trigger: it fires every 0.1 s (six frames), one ammo a shot, then only clicks.
		host.Steps(15);
		Assert.Equal(PlayerWeaponTopDown.WeaponType.MachineGun, gun.weaponType);
		Assert.True(gun.isAutomatic);
		host.Steps(60);
		Assert.InRange(gun.CurrentAmmo, 9, 11);
		host.Steps(70);
		Assert.Equal(0, gun.CurrentAmmo);
		// The shots of the last two seconds fly on: the pool has taken back the earlier ones and the revolver's.
		Assert.Equal(15, Bullets().Length);
		Assert.False(shot.gameObject.activeSelf);
		host.Steps(10);
		Assert.Equal(PlayerWeaponTopDown.WeaponType.Revolver, gun.weaponType);
		Assert.Equal(19, gun.CurrentAmmo);

		// A third weapon takes the place of the one in hand; one already held only adds its ammo.
		Object.Instantiate(Prefabs.Get("GBPickupWeaponBazooka"), Survivor().transform.position, Quaternion.identity);
		host.Steps(2);
		Assert.Equal(new[] { PlayerWeaponTopDown.WeaponType.MachineGun, PlayerWeaponTopDown.WeaponType.Bazooka }, gun.listWeapons.Select(w => w.weaponType));
		Object.Instantiate(Prefabs.Get("MSPickupWeaponMachineGun"), Survivor().transform.position, Quaternion.identity);
		host.Steps(2);
		Assert.Equal(2, gun.listWeapons.Count);
		Assert.Equal(0, gun.currentWeaponIndex);
		Assert.Equal(20, gun.CurrentAmmo);
	}

	[Fact]
	public void TheInfiniteAmmoModKeepsTheAmmoWhileTheGunFires()
	{
		Host host = TestSetup.Start("MS", "Survival", "5-50:D;60:Mouse0");
		ModManager.Instance.IsInfiniteAmmo = 1;
		host.Steps(65);
		Assert.Single(Bullets());
		Assert.Equal(20, Survivor().playerWeapon.CurrentAmmo);
	}

	[Fact]
	public void PickupsGiveAmmoHealthUpToTheMaximumAndTheItemFlagThenGoAway()
	{
		Host host = TestSetup.Start("MS", "Survival", "5-140:D");
		host.Steps(4);
		PlayerController player = Survivor();
		GameObject[] arena = { GameObject.Find("MSPickupAmmo"), GameObject.Find("MSPickupFirstAid"), GameObject.Find("GBPickupItem") };

		// An enemy's shot on the way takes 3 of the 10 health.
		Bullet enemyShot = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(Prefabs.Get("MSBulletRevolver").transform, new Vector3(5, player.transform.position.y, 0), Quaternion.identity).GetComponent<Bullet>();
		enemyShot.isEnemyShot = true;
		enemyShot.damage = 3;
		host.Steps(76);
		Assert.Equal(7, player.health);
		Assert.Equal(32, player.playerWeapon.CurrentAmmo);
		Assert.True(arena[0] == null);

		host.Steps(30);
		Assert.Equal(10, player.health);
		Assert.Equal(10, player.maxHealth);
		Assert.True(arena[1] == null);
		Assert.False(PickupItemManager.Instance.doubleDamage);

		host.Steps(30);
		Assert.True(PickupItemManager.Instance.doubleDamage);
		Assert.Equal(new[] { 0 }, PickupItemManager.Instance.listOfAllItemsPickupedUp);
		Assert.True(arena[2] == null);

		// Ammo dropped by an enemy (autoDestroy) goes away by itself after 10 s; the map's own stays.
		GameObject dropped = PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(-20, 0, 0), Quaternion.identity, 0);
		host.Steps(490);
		Assert.True(dropped != null);
		host.Steps(20);
		Assert.True(dropped == null);
	}
}

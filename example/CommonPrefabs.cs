// The prefabs that several cartridges load by name: the player bullets of the pool "PathLogical", pickups, the speech bubble canvas
// (the explosions and the level-up sign are TopDownEnemies').
// Effects whose components the code never reads (GeneralExplosionPointLight, GeneralExplosionParticleSystem,
// MSExplosionHole, USShootImpact, MSBloodGreen, ...) are left to Resources.Load's blank placeholder, which is all their art is here.
using UnityEngine;
using UnityEngine.UI;

public static class CommonPrefabs
{
	/// <summary>The player bullets that PlayerWeaponTopDown fires, by weapon type.</summary>
	static readonly string[,] Bullets =
	{
		{ "MSBulletRevolver", "MSPickupWeaponRevolver" }, { "MSBulletMachineGun", "MSPickupWeaponMachineGun" },
		{ "GBBulletBazooka", "GBPickupWeaponBazooka" }, { "MSBulletBouncingBall", "MSPickupWeaponBouncingBall" },
		{ "MSBulletMachineGunTwo", "MSPickupWeaponMachineGunTwo" }, { "MSBulletShotGun", "MSPickupWeaponShotGun" },
		{ "MSBulletAssaultRiffle", "MSPickupWeaponAssaultRiffle" }, { "MSBulletGranadeLauncher", "MSPickupWeaponGranadeLauncher" },
		{ "MSBulletGranadeLauncherExplosion", "MSGranadeLauncherExplosion" }, { "GBBulletRevolverTwo", "GBPickupWeaponRevolverTwo" },
		{ "GBBulletArrowBow", "GBPickupWeaponArrowBow" }, { "GBBulletAxe", "GBPickupWeaponAxe" },
		{ "GBBulletDevilFork", "GBPickupWeaponDevilFork" }, { "MSBulletMaceOne", "MSPickupWeaponMaceOne" },
		{ "HSBulletRifle", "HSPickupWeaponRifle" }, { "HSBulletRiffleReflect", "HSPickupWeaponRiffleReflect" },
		{ "HSBulletRevolverReflect", "HSPickupWeaponRevolverReflect" }, { "HSBulletLaserOne", "HSPickupWeaponLaserOne" },
		{ "USBulletSwordOne", "USPickupWeaponSwordOne" }, { "GBBulletLaserOne", "GBPickupWeaponLaserOne" },
		{ "USBulletMagicWandOne", "USPickupWeaponMagicWandOne" }, { "USBulletMagicWandRose", "USPickupWeaponMagicWandRose" },
	};

	static readonly PlayerWeaponMain.WeaponType[] Reflecting =
	{
		PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher, PlayerWeaponMain.WeaponType.MSPickupWeaponBouncingBall,
		PlayerWeaponMain.WeaponType.HSPickupWeaponRiffleReflect, PlayerWeaponMain.WeaponType.HSPickupWeaponRevolverReflect,
	};

	/// <summary>The melee weapons, whose shot is a short cut in front of the weapon.</summary>
	static readonly PlayerWeaponMain.WeaponType[] Melee =
	{
		PlayerWeaponMain.WeaponType.GBPickupWeaponAxe, PlayerWeaponMain.WeaponType.MSPickupWeaponMaceOne, PlayerWeaponMain.WeaponType.USPickupWeaponSwordOne,
	};

	public static void Register(Options options)
	{
		for (int i = 0; i < Bullets.GetLength(0); i++)
		{
			PlayerWeaponMain.WeaponType type = (PlayerWeaponMain.WeaponType)System.Enum.Parse(typeof(PlayerWeaponMain.WeaponType), Bullets[i, 1]);
			PlayerBullet(Bullets[i, 0], type);
			// A weapon on the ground is named after its type (ReleaseWeapon drops it by that name).
			if (Bullets[i, 1].Contains("Pickup")) PickupWeapon(Bullets[i, 1], type);
		}
		foreach (string c in new[] { "MS", "GB", "US" })
		{
			Pickup<PickupAmmo>(c + "PickupAmmo");
			Pickup<PickupFirstAid>(c + "PickupFirstAid");
			Pickup<PickupItemm>(c + "PickupItem");
		}
		Pickup<PickupNextLevel>("USPickupNextLevel");
		// The random maps' car: the driver gets in on touching it; carSpriteGO turns with the driving.
		Build.Prefab("PickupCar", go =>
		{
			go.AddComponent<BoxCollider2D>().isTrigger = true;
			GameObject sprite = Build.Child(go, "CarSprite");
			sprite.AddComponent<SpriteRenderer>();
			Build.Add<PickupCar>(go, p => p.carSpriteGO = sprite);
		});
		Build.Prefab("EffectSpawnTwo", go => Build.Add<DestroyGO>(go));
		Build.Prefab("GeneralPlayerCrosshair", go => { go.AddComponent<SpriteRenderer>(); Build.Add<PlayerCrosshair>(go); });
		// A world-space canvas at Unity's usual scale for one (0.01): the text's rise of 7 canvas units a frame is 0.07 world units.
		Build.Prefab("CanvasSpeechBubble", go =>
		{
			go.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
			go.transform.localScale = new Vector3(0.01f, 0.01f, 1);
			Build.Add<CanvasSpeechBubble>(go);
			GameObject text = Build.Child(go, "TextSpeechBubble");
			text.AddComponent<Text>();
			Build.Add<TextSpeechBubble>(text);
		});
	}

	/// <summary>A player's bullet: pooled, a trigger that moves by its body's velocity.</summary>
	static void PlayerBullet(string name, PlayerWeaponMain.WeaponType type)
	{
		Build.Prefab(name, go =>
		{
			go.AddComponent<SpriteRenderer>();
			Rigidbody2D body = go.AddComponent<Rigidbody2D>();
			body.gravityScale = 0;
			go.AddComponent<CircleCollider2D>().isTrigger = true;
			go.GetComponent<CircleCollider2D>().radius = type == PlayerWeaponMain.WeaponType.MSGranadeLauncherExplosion ? 2 : 0.1f;
			Bullet bullet = Build.Add<Bullet>(go, b => { b.weaponType = type; b.rigidBody2D = body; });
			// The shots that the walls leave alive (TileMapTopDown) bounce off them: a solid circle on layer 15, which meets only
			// the walls (layer 0, tag "Wall"), turns them (BulletReflection).
			if (System.Array.IndexOf(Reflecting, type) >= 0)
			{
				CircleCollider2D solid = Build.Child(go, "WallCollider", "Untagged", 15).AddComponent<CircleCollider2D>();
				solid.radius = 0.1f;
				Build.Add<BulletReflection>(go, r => { r.bullet = bullet; r.rigidbod = body; r.bullettransform = go.transform; r.circleCollider2D = solid; });
			}
			// The pool takes a shot back after its time; the grenade's shell bursts on its own, and its explosion lasts Inactivate's half second,
			// a melee cut 0.3 s (as the enemy's axe swing).
			if (type == PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher) Build.Add<BulletGranadeLauncher>(go);
			else Build.Add<Inactivate>(go, i => i.lifeTime = type == PlayerWeaponMain.WeaponType.MSGranadeLauncherExplosion ? 0.5f : System.Array.IndexOf(Melee, type) >= 0 ? 0.3f : 2f);
		}, "Bullet");
	}

	static void PickupWeapon(string name, PlayerWeaponMain.WeaponType type)
	{
		Build.Prefab(name, go =>
		{
			go.AddComponent<SpriteRenderer>();
			Rigidbody2D body = go.AddComponent<Rigidbody2D>();
			body.gravityScale = 0;
			body.drag = 5;
			go.AddComponent<BoxCollider2D>().isTrigger = true;
			Build.Add<PickupWeapon>(go, p => p.weaponType = type);
		});
	}

	static void Pickup<T>(string name) where T : Component
	{
		Build.Prefab(name, go =>
		{
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<BoxCollider2D>().isTrigger = true;
			Build.Add<T>(go);
		});
	}
}

// MS, GB and US: the enemy families, bosses, bullets and HUD details of the top-down level scenes, built as
// Unity would load them from the game's assets (art is a blank placeholder).
// Layers (GameManager's and LevelManager's ignore lists): an enemy's root is on 10 with a solid box that the walls
// stop (the level ignores 8-10, so the hero walks through it); its trigger child ("enemyCollider") is on 14, the
// layer that meets the hero (8, contact damage) and the bullets; enemy bullets are on 12, those that can be shot
// down or cut (EnemyBullet) on 13 so player bullets meet them; the zig-zag trigger children are on 15 (walls only).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using K = KilledByManager.KilledBy;
using W = PlayerWeaponMain.WeaponType;

public static class TopDownEnemies
{
	/// <summary>The enemies that each cartridge's maps spawn (MapGeneratorRandom.spawnEnemyList), with their weights.</summary>
	public static readonly Dictionary<string, KeyValuePair<string, float>[]> EnemyLists = new Dictionary<string, KeyValuePair<string, float>[]>
	{
		{ "MS", new[] { E("MSEnemyWorm", 35), E("MSEnemyOctopus", 20), E("MSEnemyGhostHuman", 10), E("MSEnemySkulls", 10), E("MSEnemyAlienGround", 10), E("MSEnemyRobot", 10), E("MSEnemyVertebralSkull", 5) } },
		{ "GB", new[] { E("GBEnemyMiniDragon", 25), E("GBEnemyTurtle", 15), E("GBEnemySpiderFly", 15), E("GBEnemyFish", 15), E("GBEnemyYellowCube", 10), E("GBEnemyRedCube", 10), E("GBEnemyGhostForest", 10) } },
		{ "US", new[] { E("USEnemyPig", 20), E("USEnemyChicken", 20), E("USEnemySlimeBlue", 15), E("USEnemyDungeoneer", 15), E("USEnemyGhostCrown", 10), E("USEnemyHoneyComb", 10), E("USEnemyBee", 10) } },
	};

	/// <summary>Each cartridge's boss (MapGeneratorRandom.enemyBoss) and special enemy (enemySpecial, brought by GeneralSpawnEnemy).</summary>
	public static readonly Dictionary<string, string[]> Bosses = new Dictionary<string, string[]>
	{
		{ "MS", new[] { "MSEnemyBossOne", "MSEnemyGhostHumanSpecial" } },
		{ "GB", new[] { "GBEnemyBossOne", "MSEnemyBossTwoAlien" } },
		{ "US", new[] { "MSEnemyBossTwoAlien", "GBEnemyBossOne" } },
	};

	static KeyValuePair<string, float> E(string name, float weight) { return new KeyValuePair<string, float>(name, weight); }

	public static void RegisterPrefabs(Options options)
	{
		Bullets();
		MainTDEnemies();
		EnemyFamily();
		BossesAndSpawner();
		Canvases();
		Effects();
		Obstacles();
	}

	/// <summary>The obstacles the maps scatter (MapGeneratorRandom.spawnObstacleList): a barrel that bullets and
	/// explosions break, and a rock that only stops them. Layer 9, which the hero walks through and the enemies do not.</summary>
	static void Obstacles()
	{
		foreach (string name in new[] { "MSObstacleBarrel", "MSObstacleRock" })
		{
			bool barrel = name == "MSObstacleBarrel";
			Build.Prefab(name, go =>
			{
				Sprite(go, name);
				go.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
				if (barrel) Build.Add<EnemyHealth>(go, h => h.maxHP = 3);
				// Standing still, it takes its depth from its feet once (the walkers' sorter does it every frame).
				Build.Add<SorterOrderIsometricStatic>(go);
				Build.Add<Obstacle>(go, o => { o.canBeDestroyed = barrel; o.obstacleType = barrel ? Obstacle.ObstacleType.MSObstacleMetalSound : Obstacle.ObstacleType.MSObstacleRicochetSound; });
			}, "Untagged", 9);
		}
	}

	// ---- bullets ----

	static GameObject EnemyBulletPrefab(string name, W weaponType, int damage, float speed, float lifeTime, Action<GameObject> more = null)
	{
		return Build.Prefab(name, go =>
		{
			Rigidbody2D body = go.AddComponent<Rigidbody2D>();
			body.gravityScale = 0;
			body.isKinematic = true;
			go.AddComponent<CircleCollider2D>().isTrigger = true;
			go.GetComponent<CircleCollider2D>().radius = 0.15f;
			// The sprite on the bullet itself, where EnemyBullet takes it to flash.
			Sprite(go, name);
			if (more != null) more(go);
			Bullet bullet = go.GetComponent<Bullet>() ?? Build.Add<Bullet>(go);
			bullet.rigidBody2D = body;
			bullet.weaponType = weaponType;
			bullet.damage = damage;
			bullet.speedBulletVelocity = speed;
			bullet.isEnemyShot = true;
			// Pooled bullets go back to the pool when their time is up (instantiated ones are destroyed by their weapon).
			if (lifeTime > 0) Build.Add<Inactivate>(go, i => i.lifeTime = lifeTime);
		}, "Bullet", BulletLayer(name));
	}

	static int BulletLayer(string name) { return name == "MSEnemyGhostHumanBullet" || name == "MSEnemyBoss01BulletRocket" ? 13 : 12; }

	static void Bullets()
	{
		EnemyBulletPrefab("MSEnemyRobotBulletMachineGun", W.MSPickupWeaponMachineGun, 1, 8, 0);
		EnemyBulletPrefab("MSEnemyBoss01BulletMachineGun", W.MSPickupWeaponMachineGun, 1, 8, 2);
		EnemyBulletPrefab("GBEnemyBoss01BulletWeapon", W.GBEnemyBoss01BulletWeapon, 1, 5, 3);
		EnemyBulletPrefab("GBEnemySpiderFlyBullet", W.GBEnemyBoss01BulletWeapon, 1, 4, 1.5f);
		EnemyBulletPrefab("GBEnemyAngelBullet", W.GBEnemyBoss01BulletWeapon, 1, 4, 1.5f);
		EnemyBulletPrefab("USEnemyGhostCrownBullet", W.GBEnemyBoss01BulletWeapon, 1, 4, 1.5f);
		EnemyBulletPrefab("MSEnemyVertebralSkullBullet", W.MSPickupWeaponMachineGun, 1, 7, 0);
		EnemyBulletPrefab("GBEnemyGhostForestBullet", W.GBEnemyBoss01BulletWeapon, 1, 5, 0);
		// The Dungeoneer's axe swing: a short-lived cut in front of the weapon.
		EnemyBulletPrefab("USBulletAxe", W.GBPickupWeaponAxe, 2, 6, 0.3f);
		// The ghost's energy ball is cut by the axe or the mace (EnemyBullet, canBeDestroyed off).
		EnemyBulletPrefab("MSEnemyGhostHumanBullet", W.GBEnemyBoss01BulletWeapon, 1, 3, 1.5f, go =>
		{
			Build.Add<EnemyHealth>(go, h => h.maxHP = 1);
			Build.Add<EnemyBullet>(go, b => b.withFlashSprite = true);
		});
		// The boss's homing rocket can be shot down and explodes (EnemyBullet + BulletRocket; BulletRocket explodes it after 5 s).
		EnemyBulletPrefab("MSEnemyBoss01BulletRocket", W.MSRocketLauncher, 2, 6, 0, go =>
		{
			Build.Add<EnemyHealth>(go, h => h.maxHP = 2);
			Build.Add<EnemyBullet>(go, b => { b.canBeDestroyed = true; b.withExplosion = true; b.withFlashSprite = true; });
			Build.Add<BulletRocket>(go, r => r.MissileSpeed = 6f);
			// Its smoke trail, drawn with the players.
			go.AddComponent<TrailRenderer>();
			Build.Add<RendererSortLayer>(go, r => r.sortingLayerName = "Player");
		});
	}

	// ---- enemy bodies ----

	static SpriteRenderer Sprite(GameObject go, string name)
	{
		SpriteRenderer r = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
		r.sprite = Art.Sprite(name);
		return r;
	}

	/// <summary>What every enemy prefab holds: a body (root, layer 10, Rigidbody2D, solid box, Animator, SpriteRenderer,
	/// sorting), EnemyHealth, the trigger child on layer 14 and the mini-map dot.</summary>
	static void Body(GameObject go, int hp, out GameObject collider, out GameObject miniMap)
	{
		Build.Add<EnemyHealth>(go, h => { h.maxHP = hp; h.currentHP = hp; });
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.freezeRotation = true;
		body.drag = 5;
		Sprite(go, go.name);
		go.AddComponent<Animator>();
		go.AddComponent<SorterOrderIsometricDynamic>();
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.7f, 0.7f);
		collider = Build.Child(go, "EnemyCollider", "Untagged", 14);
		BoxCollider2D box = collider.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.8f, 0.8f);
		box.isTrigger = true;
		miniMap = Build.Child(go, "MiniMap");
		Sprite(miniMap, "MiniMapEnemy");
	}

	static GameObject Shadow(GameObject go)
	{
		GameObject shadow = Build.Child(go, "Shadow");
		shadow.transform.localPosition = new Vector3(0, -0.4f, 0);
		Sprite(shadow, "EnemyShadow");
		// On the ground: its order follows its height.
		Build.Add<SorterOrderGroundBehind>(shadow);
		return shadow;
	}

	static GameObject SpriteShapeChild(GameObject go)
	{
		GameObject shape = Build.Child(go, "SpriteShape", "SpriteShape");
		Sprite(shape, "SpriteShape");
		Build.Add<GeneralSpriteShape>(shape);
		return shape;
	}

	static void View(GameObject go, params Component[] observed)
	{
		PhotonView view = go.GetComponent<PhotonView>() ?? go.AddComponent<PhotonView>();
		view.ObservedComponents.AddRange(observed);
		if (observed.Length > 0) view.observed = observed[0];
	}

	/// <summary>An EnemyMainTD enemy: the body, its script, then its movement and weapons.</summary>
	static GameObject MainTD<T>(string name, int hp, K killedBy, int levelPoint, Action<GameObject, T> more, string tag = "EnemyLive") where T : EnemyMainTD
	{
		return Build.Prefab(name, go =>
		{
			GameObject collider, miniMap;
			Body(go, hp, out collider, out miniMap);
			T enemy = Build.Add<T>(go, e =>
			{
				e.killedBy = killedBy;
				e.levelPoint = levelPoint;
				e.enemyCollider = collider;
				e.miniMap = miniMap;
				e.spriteShape = SpriteShapeChild(go);
			});
			if (more != null) more(go, enemy);
			View(go, go.GetComponent<EnemyHealth>());
		}, tag, 10);
	}

	static EnemyMovement Walk(GameObject go, float speed)
	{
		return Build.Add<EnemyMovement>(go, m => m.speed = speed);
	}

	/// <summary>Zig-zag walking turned by four trigger children (left, right, up, down) that meet the walls.</summary>
	static void ZigZag(GameObject go, bool walkAndStop)
	{
		Build.Add<EnemyMovementZigZag>(go, z => z.walkAndStop = walkAndStop);
		Vector2[] at = { new Vector2(-0.6f, 0), new Vector2(0.6f, 0), new Vector2(0, 0.6f), new Vector2(0, -0.6f) };
		// Touching a wall on the left sends the enemy right (position 1), and so on.
		int[] position = { 1, 0, 3, 2 };
		for (int i = 0; i < 4; i++)
		{
			GameObject t = Build.Child(go, "EnemyTrigger" + i, "Untagged", 15);
			t.transform.localPosition = at[i];
			// A body of its own keeps the trigger's contacts to itself (they are not the enemy's hits).
			t.AddComponent<Rigidbody2D>().isKinematic = true;
			BoxCollider2D box = t.AddComponent<BoxCollider2D>();
			box.isTrigger = true;
			box.size = new Vector2(0.2f, 0.2f);
			int p = position[i];
			Build.Add<EnemyTriggers>(t, e => e.position = p);
		}
	}

	static Transform Head(GameObject go, float x = 0.4f)
	{
		GameObject head = Build.Child(go, "WeaponHead");
		head.transform.localPosition = new Vector3(x, 0.2f, 0);
		return head.transform;
	}

	static void MainTDEnemies()
	{
		MainTD<EnemyWorm>("MSEnemyWorm", 1, K.MSWorm, 1, (go, e) => { Walk(go, 1.5f); ZigZag(go, true); });
		MainTD<EnemyGhostHuman>("MSEnemyGhostHuman", 6, K.MSGhostHuman, 2, (go, e) =>
		{
			e.shadow = Shadow(go);
			Walk(go, 1.2f);
			Build.Add<EnemyMovementFollowPlayerSpotted>(go);
			Build.Add<EnemyGhostHumanShoot>(go, g => { g.lookForSpottedPLayerResetMin = 2; g.lookForSpottedPLayerResetMax = 5; });
		});
		MainTD<EnemyGhostHuman>("MSEnemyGhostHumanSpecial", 12, K.MSGhostHumanSpecial, 4, (go, e) =>
		{
			e.shadow = Shadow(go);
			Walk(go, 1.5f);
			Build.Add<EnemyMovementFollowPlayerSpotted>(go);
			Build.Add<EnemyGhostHumanShoot>(go, g => { g.lookForSpottedPLayerResetMin = 2; g.lookForSpottedPLayerResetMax = 5; });
		});
		MainTD<EnemyMiniDragon>("GBEnemyMiniDragon", 4, K.GBMiniDragon, 1, (go, e) => { Walk(go, 2f); ZigZag(go, true); });
		MainTD<EnemySpiderFly>("GBEnemySpiderFly", 5, K.GBSpiderFly, 2, (go, e) =>
		{
			e.shadow = Shadow(go);
			Walk(go, 1.5f);
			ZigZag(go, true);
			Build.Add<EnemySpiderFlyShoot>(go, g => { g.lookForSpottedPLayerResetMin = 2; g.lookForSpottedPLayerResetMax = 5; });
		});
		MainTD<EnemyYellowOrRedCube>("GBEnemyYellowCube", 5, K.GBYellowCube, 2, (go, e) =>
		{
			e.shadow = Shadow(go);
			Walk(go, 1f);
			Build.Add<EnemyMovementFollowPlayerSpotted>(go);
			Build.Add<EnemyYellowOrRedCubeShoot>(go, g => { g.lookForSpottedPLayerResetMin = 2; g.lookForSpottedPLayerResetMax = 5; });
		});
		MainTD<EnemyYellowOrRedCube>("GBEnemyRedCube", 7, K.GBRedCube, 3, (go, e) =>
		{
			e.shadow = Shadow(go);
			Walk(go, 1f);
			Build.Add<EnemyMovementFollowPlayerSpotted>(go);
			Build.Add<EnemyYellowOrRedCubeShoot>(go, g => { g.lookForSpottedPLayerResetMin = 2; g.lookForSpottedPLayerResetMax = 5; });
		});
		MainTD<EnemyFish>("GBEnemyFish", 3, K.GBFish, 1, (go, e) => { Walk(go, 2.5f); ZigZag(go, false); });
		MainTD<EnemyPig>("USEnemyPig", 5, K.USPig, 1, (go, e) => { Walk(go, 1.5f); ZigZag(go, true); });
		MainTD<EnemyChicken>("USEnemyChicken", 3, K.USChicken, 1, (go, e) => { Walk(go, 2.5f); ZigZag(go, true); });
		MainTD<EnemySlimeBlue>("USEnemySlimeBlue", 4, K.USEnemySlimeBlue, 1, (go, e) => { Walk(go, 1f); Build.Add<EnemyMovementFollowPlayerSpotted>(go); });
		MainTD<EnemyBee>("USEnemyBee", 2, K.USEnemyBee, 1, (go, e) => { Walk(go, 3f); Build.Add<EnemyMovementFollowPlayerSpotted>(go, f => f.lookForSpottedPLayerReset = 1); });
		MainTD<EnemyHoneyComb>("USEnemyHoneyComb", 6, K.USEnemyHoneyComb, 2, (go, e) => { });
		MainTD<EnemyGhostCrown>("USEnemyGhostCrown", 6, K.USEnemyGhostCrown, 3, (go, e) =>
		{
			Walk(go, 1f);
			Build.Add<EnemyTeleport>(go);
			Build.Add<EnemyShoot>(go, s => { s.bulletName = "USEnemyGhostCrownBullet"; s.weaponHead = Head(go); s.lookForSpottedPLayerResetMin = 2; s.lookForSpottedPLayerResetMax = 5; });
		});
		MainTD<EnemyDungeoneer>("USEnemyDungeoneer", 6, K.USDungeoneer, 2, (go, e) =>
		{
			Walk(go, 1.5f);
			Build.Add<EnemyMovementFollowPlayerSpotted>(go);
			// The cold weapon: a child turned towards the player that swings the axe (its own PhotonView for the RPC).
			GameObject weapon = Build.Child(go, "EnemyColdWeapon");
			GameObject weaponSprite = Build.Child(weapon, "WeaponSprite");
			SpriteRenderer weaponRenderer = Sprite(weaponSprite, "USDungeoneerAxe");
			Transform head = Head(weapon, 0.5f);
			weapon.AddComponent<PhotonView>();
			Build.Add<EnemyColdWeapon>(weapon, c =>
			{
				c.enemyMain = e;
				c.weaponHead = head;
				c.weaponSprite = weaponRenderer;
				c.weaponSpriteGO = weaponSprite;
				c.enemySprite = go.GetComponent<SpriteRenderer>();
				c.shootingRate = 1.2f;
			});
			e.weapon = weapon;
		});
	}

	// ---- the Enemy family ----

	/// <summary>An Enemy subclass: the body, the script (enemyCollider and miniMap set through setup), then its parts.</summary>
	static GameObject FamilyEnemy<T>(string name, int hp, K killedBy, int damage, Action<GameObject, T, GameObject, GameObject> setup, string tag = "EnemyLive") where T : Enemy
	{
		return Build.Prefab(name, go =>
		{
			GameObject collider, miniMap;
			Body(go, hp, out collider, out miniMap);
			T enemy = Build.Add<T>(go, e => { e.killedBy = killedBy; e.damage = damage; });
			setup(go, enemy, collider, miniMap);
			View(go, go.GetComponent<EnemyHealth>(), enemy);
		}, tag, 10);
	}

	static GhostingEffect Ghosting(GameObject go)
	{
		return Build.Add<GhostingEffect>(go, g => g.spriteRenderer = go.GetComponent<SpriteRenderer>());
	}

	/// <summary>A gun child turned towards the player: a sprite child and a weapon head.</summary>
	static GameObject Gun(GameObject go, string name, Vector2 at, out GameObject sprite, out Transform head)
	{
		GameObject gun = Build.Child(go, name);
		gun.transform.localPosition = at;
		sprite = Build.Child(gun, "WeaponSprite");
		Sprite(sprite, name);
		head = Head(gun, 0.5f);
		return gun;
	}

	static void EnemyFamily()
	{
		FamilyEnemy<EnemyOctopus>("MSEnemyOctopus", 6, K.MSOctopus, 1, (go, e, c, m) => { e.enemyCollider = c; e.miniMap = m; });
		FamilyEnemy<EnemyOctopus>("GBEnemyTurtle", 6, K.GBEnemyTurtle, 1, (go, e, c, m) => { e.enemyCollider = c; e.miniMap = m; });
		FamilyEnemy<EnemyAlienGround>("MSEnemyAlienGround", 8, K.MSAlienGround, 2, (go, e, c, m) => { e.enemyCollider = c; e.miniMap = m; Ghosting(go); });
		FamilyEnemy<EnemySkulls>("MSEnemySkulls", 6, K.MSSkulls, 2, (go, e, c, m) => { e.enemyCollider = c; e.miniMap = m; Ghosting(go); });
		FamilyEnemy<EnemyRobot>("MSEnemyRobot", 10, K.MSRobot, 2, (go, e, c, m) =>
		{
			e.enemyCollider = c;
			e.miniMap = m;
			GameObject sprite; Transform head;
			GameObject gun = Gun(go, "EnemyRobotMachineGun", new Vector2(0.2f, 0), out sprite, out head);
			e.enemyRobotMachineGun01 = Build.Add<EnemyRobotMachineGun>(gun, g => { g.weaponHead = head; g.weaponSpriteGO = sprite; });
		});
		GameObject skullBullet = Prefabs.Get("MSEnemyVertebralSkullBullet");
		FamilyEnemy<EnemyVertebralSkull>("MSEnemyVertebralSkull", 8, K.MSVertebralSkull, 2, (go, e, c, m) =>
		{
			e.enemyCollider = c;
			e.miniMap = m;
			e.shadow = Shadow(go);
			GameObject sprite; Transform head;
			GameObject gun = Gun(go, "EnemyVertebralSkullWeapon", new Vector2(0.2f, 0), out sprite, out head);
			e.enemyVertebralSkullWeapon = Build.Add<EnemyVertebralSkullWeapon>(gun, g => { g.weaponHead = head; g.weaponSpriteGO = sprite; g.bullet = skullBullet; });
		});
		GameObject forestBullet = Prefabs.Get("GBEnemyGhostForestBullet");
		FamilyEnemy<EnemyGhostForest>("GBEnemyGhostForest", 8, K.GBGhostForest, 2, (go, e, c, m) =>
		{
			e.enemyCollider = c;
			e.miniMap = m;
			GameObject sprite; Transform head;
			GameObject gun = Gun(go, "EnemyGhostForestWeapon", new Vector2(0.2f, 0), out sprite, out head);
			e.enemyGhostForestWeapon = Build.Add<EnemyGhostForestWeapon>(gun, g => { g.weaponHead = head; g.weaponSpriteGO = sprite; g.bullet = forestBullet; });
		});
		// The light that follows the ghosts and the skull.
		Build.Prefab("MSEnemyGhostHumanPointLightFollow", go => { go.AddComponent<Light>(); Build.Add<PointLightFollow>(go); });
	}

	// ---- bosses ----

	static void BossesAndSpawner()
	{
		FamilyEnemy<EnemyBossOne>("MSEnemyBossOne", 40, K.MSBossOne, 3, (go, e, c, m) =>
		{
			e.enemyCollider = c;
			e.miniMap = m;
			Ghosting(go);
			GameObject sprite; Transform head;
			e.enemyBossOneMachineGun01 = Build.Add<EnemyBossOneMachineGun>(Gun(go, "EnemyBossOneMachineGun01", new Vector2(-0.6f, 0.2f), out sprite, out head));
			e.enemyBossOneMachineGun02 = Build.Add<EnemyBossOneMachineGun>(Gun(go, "EnemyBossOneMachineGun02", new Vector2(0.6f, 0.2f), out sprite, out head));
			e.enemyBossOneRocketLauncher01 = Build.Add<EnemyBossOneRocketLauncher>(Gun(go, "EnemyBossOneRocketLauncher01", new Vector2(-0.8f, 0.6f), out sprite, out head));
			e.enemyBossOneRocketLauncher02 = Build.Add<EnemyBossOneRocketLauncher>(Gun(go, "EnemyBossOneRocketLauncher02", new Vector2(0.8f, 0.6f), out sprite, out head));
		}, "EnemyLiveBoss");
		FamilyEnemy<EnemyBossAlien>("MSEnemyBossTwoAlien", 40, K.MSBossTwo, 3, (go, e, c, m) =>
		{
			e.enemyCollider = c;
			e.miniMap = m;
			Ghosting(go);
			GameObject sprite; Transform head;
			e.enemyBossAlienWeapon = Build.Add<EnemyBossAlienWeapon>(Gun(go, "EnemyBossAlienWeapon", new Vector2(0, 0.3f), out sprite, out head));
		}, "EnemyLiveBoss");
		MainTD<GBEnemyBossOne>("GBEnemyBossOne", 40, K.GBBossOne, 10, (go, e) =>
		{
			e.damage = 2;
			GameObject sprite; Transform head;
			GameObject weapon = Gun(go, "GBEnemyBossOneWeapon", new Vector2(0, 0.3f), out sprite, out head);
			Build.Add<GBEnemyBossOneWeapon>(weapon, w => { w.enemyMain = e; w.weaponHead = head; });
			e.weapon = weapon;
		}, "EnemyLiveBoss");
		// The trigger that brings a special enemy or boss when a player walks in.
		Build.Prefab("GeneralSpawnEnemy", go =>
		{
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.isTrigger = true;
			box.size = new Vector2(3, 3);
			go.AddComponent<PhotonView>();
			Build.Add<SpawnEnemy>(go);
		}, "Untagged", 13);
	}

	// ---- canvases loaded by name ----

	static Text Label(GameObject parent, string name, string text = "")
	{
		Text t = Build.UI<Text>(parent, name);
		t.text = text;
		return t;
	}

	static Image Picture(GameObject parent, string name)
	{
		Image i = Build.UI<Image>(parent, name);
		i.sprite = Art.Sprite(name);
		return i;
	}

	static Slider Bar(GameObject parent, string name)
	{
		return Build.UI<Slider>(parent, name);
	}

	static GameObject CanvasPrefab(string name, Action<GameObject> setup)
	{
		return Build.Prefab(name, go =>
		{
			go.AddComponent<RectTransform>();
			go.AddComponent<Canvas>();
			setup(go);
		});
	}

	static void Canvases()
	{
		// The MS and GB game-over screen, with the killer's icon (KilledByManager).
		CanvasPrefab("MSCanvasGameOverPC", go => Build.Add<MSCanvasGameOverPC>(go, c =>
			{
				Label(go, "LabelGameOver", "GAME OVER");
				c.textPlayerDeaths = Label(go, "TextPlayerDeaths");
				c.textCurrentLevelName = Label(go, "TextCurrentLevelName");
				c.textPlayedTime = Label(go, "TextPlayedTime");
				c.imageKilledBy = Picture(go, "ImageKilledBy");
			}));
		// The US result screens: the beat-your-score labels that the player's code empties by name.
		foreach (string name in new[] { "USCanvasGameOverPC", "USCanvasRoundFinishedPC" })
		{
			string title = name == "USCanvasGameOverPC" ? "GAME OVER" : "ROUND FINISHED";
			CanvasPrefab(name, go =>
			{
				Label(go, "LabelTitle", title);
				foreach (string n in new[] { "LabelPersonalBest", "PersonalBestText", "LabelTime", "LabelEnemies", "HudTimeLeftSecondsText", "HudTimeLeftMilisecondsText", "HudEnemiesKilledText", "HudEnemiesLiveText" })
					Label(go, n, n.StartsWith("Label") ? n.Substring(5) : "");
				Picture(go, "CharacterUnlockedInGameGameOverPC");
				Picture(go, "CharacterUnlockedInGameRoundFinished");
			});
		}
	}

	// ---- the level ----

	/// <summary>Adds this family's objects to a top-down level scene that TopDownScenes has built.</summary>
	public static void AddToLevel(string scene, Options options)
	{
		// Only the MS, GB and US levels (the survival, up-well and platform-leap modes have HUDs of their own).
		string cartridge = scene.Substring(0, 2);
		if (!EnemyLists.ContainsKey(cartridge)) return;
		MapGeneratorRandom map = Pending<MapGeneratorRandom>();
		if (map != null)
		{
			List<MapGeneratorRandom.SpawnableEnemy> list = new List<MapGeneratorRandom.SpawnableEnemy>();
			foreach (KeyValuePair<string, float> e in EnemyLists[cartridge])
				list.Add(new MapGeneratorRandom.SpawnableEnemy { enemy = Prefabs.Get(e.Key), enemyPercentage = e.Value });
			map.spawnEnemyList = list.ToArray();
			map.enemyBoss = Prefabs.Get(Bosses[cartridge][0]);
			map.enemySpecial = Prefabs.Get(Bosses[cartridge][1]);
			// An adventure map holds its boss one time in two; the special enemy comes (through GeneralSpawnEnemy)
			// only to players with half an hour played.
			if (!scene.Contains("BeatYourScore")) map.enemyBossProbabillity = 50;
			map.enemySpecialProbabillity = 50;
			map.spawnObstacleList = new[]
			{
				new MapGeneratorRandom.SpawnableObstacle { obstacle = Prefabs.Get("MSObstacleBarrel"), obstaclePercentage = 60 },
				new MapGeneratorRandom.SpawnableObstacle { obstacle = Prefabs.Get("MSObstacleRock"), obstaclePercentage = 40 },
			};
			map.obstacleProbabillity = 5;
		}
		// The HUD canvas found by name in every level; MS adventure and beat-your-score add the character slots.
		bool beatYourScore = scene.Contains("BeatYourScore");
		FindHud(beatYourScore);
		if (cartridge == "MS" || beatYourScore) MSHud(beatYourScore);
		Effects(scene);
	}

	/// <summary>A root of the scene being built that carries T (the roots wake only at the end of the build).</summary>
	public static T Pending<T>() where T : Component
	{
		foreach (GameObject go in Build.Pending)
		{
			if (go == null) continue;
			T c = go.GetComponentInChildren<T>(true);
			if (c != null) return c;
		}
		return null;
	}

	/// <summary>The HUD canvas whose parts GBGameModeAdventureGUI / GBGameModeBeatYourScoreGUI find by name.</summary>
	public static GameObject FindHud(bool beatYourScore)
	{
		GameObject canvas = Build.Root("CanvasHUD");
		canvas.AddComponent<RectTransform>();
		canvas.AddComponent<Canvas>();
		for (int i = 0; i < 4; i++)
		{
			Bar(canvas, "HealthSlider" + i);
			Picture(canvas, "HudHealthPadImage" + i);
			Label(canvas, "HudHealthText" + i);
			Bar(canvas, "LevelSlider" + i);
			Label(canvas, "HudLevelText" + i);
			Label(canvas, "HudSpecialLabel" + i);
			Label(canvas, "HudMoneyText" + i);
			Picture(canvas, "HudMoneyImage" + i);
			Bar(canvas, "SpecialAttackSlider" + i);
			Picture(canvas, "HealthSliderFill" + i);
			for (int w = 0; w < 2; w++)
			{
				Picture(canvas, i + "HudWeaponPadImage" + w);
				Label(canvas, i + "HudAmmoText" + w);
			}
		}
		for (int i = 0; i < 16; i++) Picture(canvas, "Item" + i);
		Bar(canvas, "HealthSliderBoss0");
		Picture(canvas, "HudHealthPadImageBoss0");
		Label(canvas, "HudHealthTextBoss0");
		Label(canvas, "HudEnemiesLiveText");
		Picture(canvas, "HudEnemiesLiveImage");
		if (beatYourScore)
		{
			Label(canvas, "LabelTime", "TIME");
			Label(canvas, "LabelEnemies", "KILLS");
			Label(canvas, "HudTimeLeftSecondsText");
			Label(canvas, "HudTimeLeftMilisecondsText");
			Label(canvas, "HudEnemiesKilledText");
			Build.Add<GBGameModeBeatYourScoreGUI>(canvas);
		}
		else
		{
			// The DT hero's parachute stages (DT plays the GB maps) and its level labels.
			Picture(canvas, "ImageCharacterParachute").gameObject.AddComponent<Animator>();
			for (int i = 0; i < 4; i++) Label(canvas, "HudLevelLabel" + i);
			Label(canvas, "HudCurrentLevelNameText");
			foreach (string n in new[] { "HudTextTimerHours", "HudTextTimerMinutes", "HudTextTimerSeconds", "HudTextTimerMiliSeconds" }) Label(canvas, n);
			Label(canvas, "HudTextLabelTimeHoursSeparator", ":");
			Label(canvas, "HudTextLabelTimerMinutesSeparator", ":");
			Label(canvas, "HudTextLabelTimerSecondsSeparator", ":");
			Build.Add<GBGameModeAdventureGUI>(canvas);
		}
		return canvas;
	}

	/// <summary>The MS HUD: four character slots (MSCanvasHUDCharacterSlot) and, in adventure, the crosshair images;
	/// the time left goes to the given text (BE's), else to one of its own.</summary>
	public static GameObject MSHud(bool beatYourScore, Text timeLeft = null)
	{
		GameObject canvas = Build.Root("CanvasHUDSlots");
		canvas.AddComponent<RectTransform>();
		canvas.AddComponent<Canvas>();
		GameObject[] slots = new GameObject[4];
		MSCanvasHUDCharacterSlot[] slotScripts = new MSCanvasHUDCharacterSlot[4];
		GameObject[] crosshairs = new GameObject[4];
		PlayerCrosshairCanvasImage[] crosshairScripts = new PlayerCrosshairCanvasImage[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject slot = slots[i] = Build.UI<RectTransform>(canvas, "CharacterSlot" + i).gameObject;
			string p = "Slot" + i;
			slotScripts[i] = Build.Add<MSCanvasHUDCharacterSlot>(slot, s =>
			{
				s.characterPadImage = Picture(slot, p + "PadImage");
				s.healthSlider = Bar(slot, p + "HealthSlider");
				s.healthSliderFill = Picture(slot, p + "HealthSliderFill");
				s.healthText = Label(slot, p + "HealthText");
				s.labelDetached = Label(slot, p + "LabelDetached");
				s.levelSlider = Bar(slot, p + "LevelSlider");
				s.levelText = Label(slot, p + "LevelText");
				s.enemiesKilledText = Label(slot, p + "EnemiesKilledText");
				s.weaponImage = new Image[2];
				s.ammoText = new Text[2];
				for (int w = 0; w < 2; w++)
				{
					s.weaponImage[w] = Picture(slot, p + "WeaponImage" + w);
					s.ammoText[w] = Label(slot, p + "AmmoText" + w);
				}
				s.originalHealthSliderColor = Color.green;
				s.redColor = Color.red;
			});
			crosshairs[i] = Build.UI<RectTransform>(canvas, "CrosshairImage" + i).gameObject;
			Picture(crosshairs[i], "CrosshairSprite" + i);
			crosshairScripts[i] = Build.Add<PlayerCrosshairCanvasImage>(crosshairs[i]);
		}
		if (timeLeft == null) timeLeft = Label(canvas, "SlotsTimeLeftSecondsText");
		if (beatYourScore)
			Build.Add<MSGameModeBeatYourScoreGUI>(canvas, g => { g.characterSlot = slots; g.beCanvasHUDCharacterSlot = slotScripts; g.timeLeftSecondsText = timeLeft; });
		else
			Build.Add<MSGameModeAdventureGUI>(canvas, g =>
			{
				g.characterSlot = slots;
				g.beCanvasHUDCharacterSlot = slotScripts;
				g.playerCrosshairCanvasImageGO = crosshairs;
				g.playerCrosshairCanvasImage = crosshairScripts;
				g.timeLeftSecondsText = timeLeft;
			});
		return canvas;
	}

	// ---- effects ----

	/// <summary>The pooled effects that the enemies, the players and the weapons spawn.</summary>
	static void Effects()
	{
		foreach (string name in new[] { "MSExplosion", "USExplosionKiller" })
		{
			// Its circle hurts the enemies it touches from 0.2 s to 0.34 s after it appears (the killer's also the player);
			// the pool takes it back after 1 s.
			bool killer = name == "USExplosionKiller";
			Build.Prefab(name, go =>
			{
				// A body of its own, so that it meets the obstacles, which have none.
				go.AddComponent<Rigidbody2D>().isKinematic = true;
				CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
				circle.isTrigger = true;
				circle.radius = 1.2f;
				circle.enabled = false;
				Sprite(go, name);
				Build.Add<Explosion>(go, e => { e.circleCollider2D = circle; e.hitPlayer = killer; });
				Build.Add<Inactivate>(go, i => i.lifeTime = 1f);
			}, "Explosion", 12);
		}
		Build.Prefab("MSLevelUp", go => { Sprite(go, "MSLevelUp"); Build.Add<FollowGO>(go, f => f.amountY = 1.5f); Build.Add<DestroyGO>(go, d => d.lifeTime = 2f); });
		// A cloud drifting east, destroyed after its time (SpawnerClouds, SpawnerCloudsBE).
		Build.Prefab("GeneralCloud", go =>
		{
			go.AddComponent<SpriteRenderer>();
			Build.Add<Cloud>(go);
			Build.Add<Destroy>(go, d => d.lifeTime = 40f);
		});
		Build.Prefab("GeneralGhostingSprite", go => { go.AddComponent<SpriteRenderer>(); Build.Add<Inactivate>(go, i => i.lifeTime = 0.3f); });
	}

	/// <summary>The clouds that drift over the outdoor (GB and US) levels.</summary>
	static void Effects(string scene)
	{
		if (scene.StartsWith("MS")) return;
		GameObject cloud = Prefabs.Get("GeneralCloud");
		GameObject spawner = Build.Root("SpawnerClouds");
		Transform[] positions = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			positions[i] = Build.Child(spawner, "CloudPosition" + i).transform;
			positions[i].position = new Vector3(-10, 10 + i * 20, 0);
		}
		Build.Add<SpawnerClouds>(spawner, s => { s.positions = positions; s.cloudsGO = cloud; });
	}
}

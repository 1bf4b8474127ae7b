// MS, GB and US (and the Survival, UpWell and PlatformLeap modes): level scenes and prefabs.
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class TopDownScenes
{
	/// <summary>A dungeon level (MapGeneratorDungeon); no queue of ServerOptions names it, so only the tests load it.</summary>
	public const string DungeonScene = "MSSceneLevelDungeon1_1";

	public static void RegisterPrefabs(Options options)
	{
		foreach (string c in new[] { "MS", "GB", "US" })
		{
			GameObject[] characters = new GameObject[4];
			for (int i = 0; i < characters.Length; i++) characters[i] = Character(c + "PlayerTopDown" + i);
			Prefabs.SetCharacters(c, characters);
		}
		global::Build.Prefab("TileGround", go => go.AddComponent<SpriteRenderer>(), "TileGround");
		global::Build.Prefab("TileBottom", go =>
		{
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
			global::Build.Add<TileMapTopDown>(go, t => t.canBeDestroyed = true);
		}, "Wall");
		global::Build.Prefab("PieceWell", go =>
		{
			go.AddComponent<BoxCollider2D>().isTrigger = true;
			go.GetComponent<BoxCollider2D>().size = new Vector2(12, 1);
			// Its floor, on the "Ground" layer that the XT ground check casts against, from the left end to x = 3: the way down is the gap on the right.
			GameObject floor = global::Build.Child(go, "Floor", "Untagged", LayerMask.NameToLayer("Ground"));
			global::Build.Add<BoxCollider2D>(floor, b => { b.offset = new Vector2(-1.5f, -0.25f); b.size = new Vector2(9, 0.5f); });
			GameObject left = global::Build.Child(go, "SpawnPoint0"), right = global::Build.Child(go, "SpawnPoint1");
			left.transform.localPosition = new Vector3(-3, -3, 0);
			right.transform.localPosition = new Vector3(3, -3, 0);
			global::Build.Add<Piece>(go, p => p.spawnPoints = new[] { left, right });
		});
		global::Build.Prefab("DungeonBaseRoom", go =>
		{
			DungeonExit[] exits = new DungeonExit[4];
			for (int i = 0; i < 4; i++) exits[i] = global::Build.Add<DungeonExit>(global::Build.Child(go, "Exit" + (Direction)i));
			global::Build.Add<DungeonRoom>(go, r => { r.ExitToNorth = exits[0]; r.ExitToSouth = exits[1]; r.ExitToEast = exits[2]; r.ExitToWest = exits[3]; });
		});
		TopDownEnemies.RegisterPrefabs(options);
	}

	/// <summary>A top-down character: the controller, its body and a gun child (PlayerWeaponTopDown) whose head the bullets leave from.</summary>
	static GameObject Character(string name)
	{
		return global::Build.Prefab(name, go =>
		{
			SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
			Animator animator = go.AddComponent<Animator>();
			go.AddComponent<Rigidbody2D>().gravityScale = 0;
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
			go.AddComponent<PhotonView>();
			GameObject weapon = global::Build.Child(go, "Weapon");
			SpriteRenderer weaponSprite = weapon.AddComponent<SpriteRenderer>();
			GameObject head = global::Build.Child(weapon, "WeaponHead");
			head.transform.localPosition = new Vector3(0.6f, 0, 0);
			PlayerWeaponTopDown gun = global::Build.Add<PlayerWeaponTopDown>(weapon, w => { w.weaponHead = head.transform; w.weaponSprite = weaponSprite; });
			global::Build.Add<PlayerControllerTopDown>(go, p => { p.playerWeapon = gun; p.spriteRenderer = sprite; p.animator = animator; });
		}, "Player", 8);
	}

	/// <summary>Builds the scene's objects when the scene is one of this family's; false otherwise.</summary>
	public static bool Build(string scene, Options options)
	{
		if (scene == ServerOptions.AvailableMapsGameModeSurvival[0]) Survival();
		else if (scene == ServerOptions.AvailableMapsGameModeUpWell[0] || scene == ServerOptions.AvailableMapsGameModePlatformLeap[0]) Endless(scene);
		else if (scene == DungeonScene) Dungeon(scene);
		else if ((scene.StartsWith("MSScene") || scene.StartsWith("GBScene") || scene.StartsWith("USScene")) && scene.Contains("Level"))
		{
			Adventure(scene);
			// The fog over the random map: its grid starts at the origin, as the map does (Build gives it its material). Not under
			// DT's hero, who plays these maps from the origin, outside the grid.
			if (options.cartridge != GameManager.GameModeCartridge.DT) global::Build.Add<FogOfWar>(global::Build.Root("FogOfWar"));
		}
		else return false;
		TopDownEnemies.AddToLevel(scene, options);
		return true;
	}

	/// <summary>
	/// An adventure or beat-your-score level: the map is generated (MapGeneratorRandom) with the cartridge's pickups and
	/// the enemies of its spawn list; the mode object spawns the players.
	/// </summary>
	static void Adventure(string scene)
	{
		string c = scene.Substring(0, 2);
		bool beatYourScore = scene.Contains("BeatYourScore");
		Level(scene);
		GameObject map = global::Build.Root("MapGenerator");
		map.AddComponent<PhotonView>();
		global::Build.Add<MapGeneratorRandom>(map, m =>
		{
			m.mapType = beatYourScore ? MapGenerator.MapType.MapGeneratorRandomBeatYourScore : MapGenerator.MapType.MapGeneratorRandom;
			m.tileGround = new[] { Prefabs.Get("TileGround") };
			m.tileBottom = new[] { Prefabs.Get("TileBottom") };
			m.enemyProbabillity = 10;
			m.spawnEnemyList = new[] { new MapGeneratorRandom.SpawnableEnemy { enemy = Prefabs.Get("MSEnemyWorm"), enemyPercentage = 100 } };
			m.spawnObstacleList = new MapGeneratorRandom.SpawnableObstacle[0];
			m.pickupWeapons = new[] { Prefabs.Get("MSPickupWeaponMachineGun"), Prefabs.Get("GBPickupWeaponBazooka"), Prefabs.Get("MSPickupWeaponGranadeLauncher") };
			m.pickupFirstAid = Prefabs.Get(c + "PickupFirstAid");
			m.pickupAmmo = Prefabs.Get(c + "PickupAmmo");
			m.traps = new GameObject[0];
			m.cars = new[] { Prefabs.Get("PickupCar") };
		});
		Scenes.ModeObject(typeof(GameModeAdventure), typeof(GameModeBeatYourScore));
	}

	/// <summary>
	/// Survival: LevelManagerSurvival spawns the 40-enemy wave and, once the room is joined here (this scene's
	/// MultiplayerConnector creates it), the survivor. The survivor gets no weapon, so the arena holds weapons, ammo,
	/// a first-aid kit and an item on the way east of the spawn point.
	/// </summary>
	static void Survival()
	{
		Common(false);
		GameObject level = global::Build.Root("LevelManagerSurvival");
		level.AddComponent<PhotonView>();
		global::Build.Add<LevelManagerSurvival>(level, l => l.enemies = new[] { Prefabs.Get("MSEnemyWorm") });
		global::Build.Add<MultiplayerConnector>(global::Build.Root("MultiplayerConnector"), m => m.gameMode = GameMode.Survival);
		string[] arena = { "MSPickupWeaponMachineGun", "MSPickupWeaponRevolver", "MSPickupAmmo", "MSPickupFirstAid", "GBPickupItem" };
		for (int i = 0; i < arena.Length; i++)
		{
			GameObject pickup = Object.Instantiate(Prefabs.Get(arena[i]), new Vector3(2 + 2 * i, 0, 0), Quaternion.identity);
			pickup.name = arena[i];
			if (pickup.GetComponent<PickupAmmo>() != null) pickup.GetComponent<PickupAmmo>().autoDestroy = false;
			if (pickup.GetComponent<PickupFirstAid>() != null) pickup.GetComponent<PickupFirstAid>().autoDestroy = false;
		}
	}

	/// <summary>UpWell and PlatformLeap: the first piece below the spawn point; MapGeneratorPlatofm adds each next one 7 lower.</summary>
	static void Endless(string scene)
	{
		bool upWell = scene == ServerOptions.AvailableMapsGameModeUpWell[0];
		Level(scene);
		GameObject hud = global::Build.Root("CanvasHUDEndless");
		hud.AddComponent<Canvas>();
		for (int i = 0; i < 4; i++)
		{
			global::Build.Child(hud, "HealthSlider" + i).AddComponent<Slider>();
			global::Build.Child(hud, "HudHealthPadImage" + i).AddComponent<Image>();
			global::Build.Child(hud, "HudHealthText" + i).AddComponent<Text>();
			global::Build.Child(hud, "HudWeaponPadImage" + i).AddComponent<Image>();
			global::Build.Child(hud, "HudAmmoText" + i).AddComponent<Text>();
		}
		// DT's parachute stages (DT plays these modes too).
		global::Build.Child(hud, "ImageCharacterParachute").AddComponent<Image>().gameObject.AddComponent<Animator>();
		if (upWell) global::Build.Add<GameModeUpWellGUI>(hud); else global::Build.Add<GameModePlatformLeapGUI>(hud);
		GameObject generator = global::Build.Root("MapGeneratorPlatofm");
		global::Build.Add<MapGeneratorPlatofm>(generator, m =>
		{
			m.pieces = new[] { Prefabs.Get("PieceWell") };
			m.pickupWeapons = new[] { Prefabs.Get("MSPickupWeaponMachineGun") };
			m.pickupAmmo = Prefabs.Get("MSPickupAmmo");
		});
		Object.Instantiate(Prefabs.Get("PieceWell"), new Vector3(0, -3, 0), Quaternion.identity).transform.parent = generator.transform;
		Scenes.ModeObject(upWell ? typeof(GameModeUpWell) : typeof(GameModePlatformLeap));
	}

	/// <summary>
	/// A dungeon level: MapGeneratorDungeon builds the rooms of its wings (from a fixed seed) when it starts and puts the
	/// players in the middle of the entrance room, which holds an enemy east of them.
	/// </summary>
	static void Dungeon(string scene)
	{
		Level(scene);
		Object.Instantiate(Prefabs.Get("MSEnemyWorm"), new Vector3(4, 0, 0), Quaternion.identity).name = "MSEnemyWorm";
		DungeonWing first = Wing("WingOne", 0, 4, 3, 6, MapWaveDirection.North), second = Wing("WingTwo", 1, 6, 5, 6, MapWaveDirection.Any);
		global::Build.Add<MapGeneratorDungeon>(global::Build.Root("Dungeon"), d =>
		{
			d.BaseRoom = Prefabs.Get("DungeonBaseRoom").GetComponent<DungeonRoom>();
			d.Wings = new[] { first, second };
			d.Seed = 7;
			d.GenerateOnStart = true;
			d.tileGround = new[] { Prefabs.Get("TileGround") };
			d.tileBottom = new[] { Prefabs.Get("TileBottom") };
		});
		Scenes.ModeObject(typeof(GameModeAdventure), typeof(GameModeBeatYourScore));
	}

	static DungeonWing Wing(string name, int number, int width, int height, int length, MapWaveDirection direction)
	{
		return global::Build.Add<DungeonWing>(global::Build.Root(name), w =>
		{
			w.Active = true;
			w.Wing = number;
			w.Name = name;
			w.SetWidth = width;
			w.SetHeight = height;
			w.PathLength = length;
			w.Direction = direction;
		});
	}

	/// <summary>What every level holds: the level manager and the common scene objects.</summary>
	static void Level(string scene)
	{
		GameObject level = global::Build.Root("LevelManager");
		level.AddComponent<PhotonView>();
		global::Build.Add<LevelManager>(level, l => l.currentLevelName = scene);
		Common(true);
	}

	/// <summary>Limits, the camera "CameraFollow" (the main camera) and the HUD's level banners.</summary>
	static void Common(bool hud)
	{
		global::Build.Add<Limits>(global::Build.Root("Limits"));
		GameObject cameraGO = global::Build.Root("CameraFollow", "MainCamera");
		cameraGO.transform.position = new Vector3(0, 0, -10);
		Camera camera = cameraGO.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 8;
		global::Build.Add<CameraFollowTopDown>(cameraGO, f => f.gameCamera = camera);
		// The lights' camera: it renders the light layers (the top-down layers 9-13, moved up five) into "_mmLightTex", at an
		// eighth of the screen, onto its light plane.
		GameObject lights = global::Build.Child(cameraGO, "LightCamera");
		Camera lightCamera = lights.AddComponent<Camera>();
		GameObject plane = global::Build.Child(lights, "LightPlane");
		global::Build.Add<LightCapture>(lights, l => { l.LightCamera = lightCamera; l.MainCamera = camera; l.LightPlane = plane; l.AmbientLightColor = Color.white; l.AmbientLightStrength = 0.2f; });
		if (!hud) return;
		GameObject canvas = global::Build.Root("CanvasHUD");
		canvas.AddComponent<Canvas>();
		Hud(canvas);
	}

	/// <summary>
	/// The level's own texts on the HUD canvas: LevelManager's banner and the unlock banner (the parts that the
	/// heads-up displays find by name come with TopDownEnemies.FindHud).
	/// </summary>
	static void Hud(GameObject canvas)
	{
		global::Build.Child(canvas, "TextMessage").AddComponent<Text>();
		global::Build.Child(canvas, "CharacterUnlockedInGame").AddComponent<Image>();
	}

	// ---- what the host prints of these scenes ----

	static Object reportedMap;

	/// <summary>
	/// The scene read as it stands: once per generated map its seed, floor tiles, border ring, the players' places and
	/// what was spawned (or the dungeon's rooms and links); then every line the live player bullets and the item flags.
	/// </summary>
	public static string Status()
	{
		StringBuilder s = new StringBuilder();
		MapGeneratorRandom map = MapGeneratorRandom.Instance;
		if (map != null && map.mapCreated && map != reportedMap) { reportedMap = map; s.Append(' ').Append(DescribeMap(map)); }
		MapGeneratorDungeon dungeon = MapGeneratorDungeon.Instance;
		if (dungeon != null && dungeon.transform.childCount > 0 && dungeon != reportedMap) { reportedMap = dungeon; s.Append(' ').Append(DescribeDungeon(dungeon)); }
		if (MapGeneratorPlatofm.Instance != null)
		{
			List<string> pieces = new List<string>();
			foreach (Piece p in Object.FindObjectsOfType<Piece>()) pieces.Add(p.transform.position.y.ToString("0"));
			int hidden = 0;
			for (int i = 0; i < 4; i++) if (GameObject.Find("HealthSlider" + i) != null && GameObject.Find("HealthSlider" + i).transform.localScale == Vector3.zero) hidden++;
			s.Append(" pieces@y[").Append(string.Join(" ", pieces)).Append("] padsHidden=").Append(hidden);
		}
		List<string> bullets = new List<string>();
		foreach (Bullet b in Object.FindObjectsOfType<Bullet>())
		{
			if (b.isEnemyShot || b.rigidBody2D == null) continue;
			Vector2 v = b.rigidBody2D.velocity;
			bullets.Add(string.Format("{0}({1:0.0},{2:0.0})@{3:0}", b.name, b.transform.position.x, b.transform.position.y, Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg));
		}
		if (bullets.Count > 0) s.Append(" bullets[").Append(string.Join(" ", bullets)).Append(']');
		foreach (PlayerController p in Object.FindObjectsOfType<PlayerController>()) if (p.isDrivingVehicle) s.Append(" driving");
		PickupItemManager items = PickupItemManager.Instance;
		if (items != null && items.listOfAllItemsPickupedUp.Count > 0)
		{
			List<string> flags = new List<string>();
			foreach (FieldInfo f in typeof(PickupItemManager).GetFields())
				if (f.FieldType == typeof(bool) && (bool)f.GetValue(items)) flags.Add(f.Name);
			s.Append(" items[").Append(string.Join(",", flags)).Append(']');
		}
		return s.ToString();
	}

	public static string DescribeMap(MapGeneratorRandom map)
	{
		int floor = 0, walls = 0, border = 0, offRing = 0;
		float maxX = (map.width - 1) * map.OffsetHorizontal, maxY = (map.height - 1) * map.OffsetVertical;
		foreach (Transform t in map.transform)
		{
			TileMapTopDown tile = t.GetComponent<TileMapTopDown>();
			if (tile == null) { floor++; continue; }
			if (tile.canBeDestroyed) { walls++; continue; }
			border++;
			Vector3 p = t.position;
			if (p.x != 0 && p.y != 0 && p.x != maxX && p.y != maxY) offRing++;
		}
		StringBuilder s = new StringBuilder();
		s.AppendFormat("map[seed={0} {1}x{2} floor={3} walls={4} border={5} off-ring={6}", typeof(MapGeneratorRandom).GetField("seed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map),
			map.width, map.height, floor, walls, border, offRing);
		foreach (GameObject p in GameObject.FindGameObjectsWithTag("Player"))
			s.AppendFormat(" player@({0:0},{1:0})", p.transform.position.x, p.transform.position.y);
		foreach (string group in new[] { "SpawnedEnemies", "SpawnedObstacles", "SpawnedItemsPickupWeapon", "SpawnedItemsPickupAmmo" })
		{
			GameObject g = GameObject.Find(group);
			List<string> names = new List<string>();
			if (g != null) foreach (Transform t in g.transform) names.Add(string.Format("{0}@({1:0},{2:0})", t.name.Replace("(Clone)", ""), t.position.x, t.position.y));
			s.Append(' ').Append(group.Replace("Spawned", "")).Append('=').Append(names.Count).Append(names.Count > 0 ? "[" + string.Join(" ", names) + "]" : "");
		}
		foreach (PickupItemm item in Object.FindObjectsOfType<PickupItemm>()) s.AppendFormat(" item{0}@({1:0},{2:0})", item.itemType, item.transform.position.x, item.transform.position.y);
		foreach (PickupFirstAid aid in Object.FindObjectsOfType<PickupFirstAid>()) s.AppendFormat(" firstAid@({0:0},{1:0})", aid.transform.position.x, aid.transform.position.y);
		foreach (PickupCar car in Object.FindObjectsOfType<PickupCar>()) s.AppendFormat(" car@({0:0},{1:0})", car.transform.position.x, car.transform.position.y);
		return s.Append(']').ToString();
	}

	public static string DescribeDungeon(MapGeneratorDungeon dungeon)
	{
		StringBuilder s = new StringBuilder("dungeon[").Append(dungeon.Extents);
		foreach (Transform t in dungeon.transform)
		{
			DungeonRoom r = t.GetComponent<DungeonRoom>();
			s.Append(' ').Append(r.name).Append(r.type == RoomType.Start ? "*" : "").Append("->");
			List<string> links = new List<string>();
			foreach (DungeonExit e in new[] { r.ExitToNorth, r.ExitToSouth, r.ExitToEast, r.ExitToWest })
				if (e.ConnectedToRoom != null) links.Add(e.ExitDirection.ToString()[0] + ":" + e.ConnectedToRoom.name);
			s.Append(string.Join(",", links));
		}
		return s.Append(']').ToString();
	}
}

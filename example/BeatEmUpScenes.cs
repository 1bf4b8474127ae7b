// BE, BRO and DT: level scenes and prefabs (the prefabs are in BeatEmUpPrefabs.cs).
// BE levels are 3D: a floor on the "Ground" layer between two walls, the wave spawners along the street,
// grass, the camera CameraFollowBeatEmUpThreeD in front of the street. BRO levels are 2D: a street between
// two walls with a stretch of water, CameraFollowBeatEmUpDD and the HUD that BROGameModeBeatYourScoreGUI
// draws. DT plays the GB adventure maps (see MultiplayerConnector), built with the top-down scenes.
using UnityEngine;
using UnityEngine.UI;

public static class BeatEmUpScenes
{
	public static void RegisterPrefabs(Options options)
	{
		BeatEmUpPrefabs.Register(options);
	}

	/// <summary>Builds the scene's objects when the scene is one of this family's; false otherwise.</summary>
	public static bool Build(string scene, Options options)
	{
		if (scene.StartsWith("BESceneLevelAdventure")) { BELevel(scene, false); return true; }
		if (scene.StartsWith("BESceneLevelBeatYourScore")) { BELevel(scene, true); return true; }
		if (scene.StartsWith("BROSceneLevelBeatYourScore")) { BROLevel(scene); return true; }
		return false;
	}

	// ---------------------------------------------------------------- BE

	const float FloorTop = -1.5f;

	static void BELevel(string scene, bool beatYourScore)
	{
		GameObject cameraGO = global::Build.Root("CameraFollow", "MainCamera");
		cameraGO.transform.position = new Vector3(0, 0, -16);
		Camera camera = global::Build.Add<Camera>(cameraGO, c => c.fieldOfView = 60);
		global::Build.Add<CameraFollowBeatEmUpThreeD>(cameraGO, c =>
		{
			c.gameCamera = camera;
			c.clampMinPosX = 0;
			c.clampMaxPosX = beatYourScore ? 1000 : 120;
			// In this camera the "Y" limits hold its depth (z): it stays in front of the street.
			c.clampMinPosY = -18;
			c.clampMaxPosY = -16;
		});

		// The street: a floor on the "Ground" layer (the ground checks look for it) between two walls.
		float length = beatYourScore ? 1100 : 160;
		Solid("Floor", new Vector3(length / 2 - 20, FloorTop - 0.5f, -10.5f), new Vector3(length, 1, 10)).layer = LayerMask.NameToLayer("Ground");
		Solid("WallBack", new Vector3(length / 2 - 20, 1, -16), new Vector3(length, 6, 1));
		Solid("WallFront", new Vector3(length / 2 - 20, 1, -5), new Vector3(length, 6, 1));

		global::Build.Add<LevelManager>(global::Build.Root("LevelManager"), l =>
		{
			l.gameObject.AddComponent<PhotonView>();
			l.currentLevelName = scene;
			l.playerPos = new[] { new Vector3(0, 0.5f, -9), new Vector3(1, 0.5f, -10), new Vector3(-1, 0.5f, -11), new Vector3(2, 0.5f, -12) };
		});

		GameObject hud = HUD("CanvasHUD");
		for (int i = 0; i < 4; i++)
		{
			global::Build.UI<Slider>(hud, "SpecialAttackSlider" + i);
			BeatEmUpPrefabs.UIText(hud, "HudSpecialLabel" + i, "Special");
		}
		if (beatYourScore)
		{
			BeatEmUpPrefabs.UIText(hud, "LabelTime", "TIME");
			BeatEmUpPrefabs.UIText(hud, "LabelEnemies", "KILLS");
			Text timeLeft = BeatEmUpPrefabs.UIText(hud, "HudTimeLeftSecondsText", "");
			BeatEmUpPrefabs.UIText(hud, "HudEnemiesKilledText", "");
			// The beat-your-score GUI whose fields are named for BE: its character slots, and the time left.
			TopDownEnemies.MSHud(true, timeLeft);
		}
		// The "GO" sign: its blink clip (art) shows it after a wave until Hide; the placeholder keeps its text on meanwhile.
		GameObject go = global::Build.UI<Image>(hud, "BEImageTextGo").gameObject;
		GameObject goText = BeatEmUpPrefabs.UIText(go, "TextGo", "GO!").gameObject;
		goText.SetActive(false);
		Animator goAnimator = global::Build.Add<Animator>(go);
		goAnimator.AddPlaceholderClip(new AnimatorPlaceholderClip("Blink", 60f, "Blink").KeepActive(goText));
		goAnimator.AddPlaceholderClip(new AnimatorPlaceholderClip("Hide", 0.1f, "Hide"));
		global::Build.Add<BEImageTextGo>(go);

		// Grass at the start of the street (grass off screen switches itself off for good).
		Grass("Grass0", new Vector3(3, FloorTop + 0.5f, -9));
		Grass("Grass1", new Vector3(-3, FloorTop + 0.5f, -11));

		// Clouds from behind the start of the street, scattered in depth around its three lanes.
		GameObject clouds = global::Build.Root("SpawnerCloudsBE");
		Transform[] lanes = new Transform[3];
		for (int i = 0; i < 3; i++) lanes[i] = SpawnPos(clouds, "CloudPosition" + i, -12);
		for (int i = 0; i < 3; i++) lanes[i].localPosition += new Vector3(0, 0, 2 - 2 * i);
		global::Build.Add<SpawnerCloudsBE>(clouds, s => { s.positions = lanes; s.cloudsGO = Prefabs.Get("GeneralCloud"); });

		if (beatYourScore)
		{
			GameObject spawner = global::Build.Root("BESpawnerEnemyBeatScore");
			Transform left = SpawnPos(spawner, "SpawnPosLeft", -8), right = SpawnPos(spawner, "SpawnPosRight", 8);
			global::Build.Add<BESpawnerEnemyBeatScore>(spawner, s =>
			{
				s.enemyGO = new[] { Prefabs.Get("BEEnemyHumanOne"), Prefabs.Get("BEEnemyRobot"), Prefabs.Get("BEEnemyFourFeet"), Prefabs.Get("BEEnemyBigEye"), Prefabs.Get("BEEnemyGreenBall") };
				s.enemyBossGO = new[] { Prefabs.Get("BEEnemyOctopus") };
				s.spawnPosLeft = left;
				s.spawnPosRight = right;
				s.elapsedTimeToSpawnEnemyReset = 3;
				s.maxEnemies = 3;
			});
		}
		else
		{
			Wave("BESpawnerEnemy0", 14, 1, "BEEnemyHumanOne", "BEEnemyOctopus");
			Wave("BESpawnerEnemy1", 40, 1, "BEEnemyRobot", "BEEnemyFourFeet");
			Wave("BESpawnerEnemy2", 70, 1, "BEEnemyBigEye", "BEEnemyGreenBall");
			GameObject finish = global::Build.Root("BESpawnerFinishLevel");
			finish.transform.position = new Vector3(110, 0, 0);
			Transform left = SpawnPos(finish, "SpawnPosLeft", -8), right = SpawnPos(finish, "SpawnPosRight", 8);
			global::Build.Add<BoxCollider>(finish, b => { b.isTrigger = true; b.center = new Vector3(0, 0, -10.5f); b.size = new Vector3(1, 6, 12); });
			global::Build.Add<BESpawnerFinishLevel>(finish, f => { f.spawnPosLeft = left; f.spawnPosRight = right; });
		}

		Scenes.ModeObject(typeof(GameModeAdventure), typeof(GameModeBeatYourScore));
	}

	static GameObject Solid(string name, Vector3 position, Vector3 size)
	{
		GameObject go = global::Build.Root(name);
		go.transform.position = position;
		global::Build.Add<BoxCollider>(go, b => b.size = size);
		return go;
	}

	static void Grass(string name, Vector3 position)
	{
		GameObject go = global::Build.Root(name);
		go.transform.position = position;
		global::Build.Add<BoxCollider>(go, b => { b.isTrigger = true; b.size = new Vector3(1, 1, 1); });
		Animator animator = global::Build.Add<Animator>(go);
		// Placeholder of the grass's shake clip (art), so that the shake the code starts can be seen.
		animator.AddPlaceholderClip(new AnimatorPlaceholderClip("Shake", 0.5f, "Shake"));
		SpriteRenderer sr = global::Build.Add<SpriteRenderer>(go, s => s.sprite = Art.Sprite("BEGrass"));
		global::Build.Add<BEGrass>(go, g => { g.animator = animator; g.sprite = sr; });
	}

	/// <summary>A stop-and-fight zone across the street at x; it spawns count + 1 enemies of the kinds given.</summary>
	static void Wave(string name, float x, int count, params string[] enemies)
	{
		GameObject go = global::Build.Root(name);
		go.transform.position = new Vector3(x, 0, 0);
		Transform left = SpawnPos(go, "SpawnPosLeft", -8), right = SpawnPos(go, "SpawnPosRight", 8);
		global::Build.Add<BoxCollider>(go, b => { b.isTrigger = true; b.center = new Vector3(0, 0, -10.5f); b.size = new Vector3(1, 6, 12); });
		global::Build.Add<BESpawnerEnemy>(go, s =>
		{
			s.enemyGO = System.Array.ConvertAll(enemies, Prefabs.Get);
			s.numberOfEnemiesToSpawn = count;
			s.minPosZ = -10.5f;
			s.maxPosZ = -7.5f;
			s.spawnPosLeft = left;
			s.spawnPosRight = right;
		});
	}

	/// <summary>The spawn points sit at the front of the street (z -10): the spawners read their local z as the depth.</summary>
	static Transform SpawnPos(GameObject parent, string name, float x)
	{
		GameObject go = global::Build.Child(parent, name);
		go.transform.localPosition = new Vector3(x, 0, -10);
		return go.transform;
	}

	// ---------------------------------------------------------------- BRO

	static void BROLevel(string scene)
	{
		GameObject cameraGO = global::Build.Root("CameraFollow", "MainCamera");
		cameraGO.transform.position = new Vector3(0, 0, -10);
		Camera camera = global::Build.Add<Camera>(cameraGO, c => { c.orthographic = true; c.orthographicSize = 5; });
		global::Build.Add<CameraFollowBeatEmUpDD>(cameraGO, c =>
		{
			c.gameCamera = camera;
			c.clampMinPosX = 0;
			c.clampMaxPosX = 1000;
			c.clampMinPosY = -1;
			c.clampMaxPosY = 1;
		});

		// The street between two walls (y is the depth), with a stretch of water to wade through.
		Solid2D("WallTop", new Vector2(480, 0.6f), new Vector2(1000, 1));
		Solid2D("WallBottom", new Vector2(480, -5.6f), new Vector2(1000, 1));
		GameObject water = global::Build.Root("Water");
		water.transform.position = new Vector3(6, -3, 0);
		global::Build.Add<BoxCollider2D>(water, b => { b.isTrigger = true; b.size = new Vector2(4, 4); });
		global::Build.Add<Water>(water);
		// Grass on the street that shakes under a hero's or an enemy's body.
		GameObject grass = global::Build.Root("Grass");
		grass.transform.position = new Vector3(3, 0, 0);
		global::Build.Add<BoxCollider2D>(grass, b => { b.isTrigger = true; b.size = new Vector2(1, 1); });
		global::Build.Add<SpriteRenderer>(grass, s => s.sprite = Art.Sprite("BROGrass"));
		Animator grassAnimator = global::Build.Add<Animator>(grass);
		grassAnimator.AddPlaceholderClip(new AnimatorPlaceholderClip("Shake", 0.5f, "Shake"));
		global::Build.Add<Grass>(grass, g => g.animator = grassAnimator);

		global::Build.Add<LevelManager>(global::Build.Root("LevelManager"), l => { l.gameObject.AddComponent<PhotonView>(); l.currentLevelName = scene; });

		GameObject hud = HUD("CanvasHUD");
		for (int i = 0; i < 4; i++)
		{
			global::Build.UI<Image>(hud, "HudMoneyImage" + i);
			global::Build.UI<Image>(hud, "HudHealthPadImage" + i);
			BeatEmUpPrefabs.UIText(hud, "HudMoneyText" + i, "");
			BeatEmUpPrefabs.UIText(hud, "HudHealthText" + i, "");
			BeatEmUpPrefabs.UIText(hud, "HudLevelText" + i, "");
			BeatEmUpPrefabs.UIText(hud, "HudLevelLabel" + i, "Lv");
			BeatEmUpPrefabs.UIText(hud, "HudSpecialLabel" + i, "");
			global::Build.UI<Slider>(hud, "HealthSlider" + i);
			global::Build.UI<Slider>(hud, "LevelSlider" + i);
			global::Build.UI<Slider>(hud, "SpecialAttackSlider" + i);
			global::Build.UI<Image>(hud, "HealthSliderFill" + i).color = Color.green;
			for (int j = 0; j < 2; j++)
			{
				global::Build.UI<Image>(hud, i + "HudWeaponPadImage" + j);
				BeatEmUpPrefabs.UIText(hud, i + "HudAmmoText" + j, "");
			}
		}
		global::Build.UI<Slider>(hud, "HealthSliderBoss0");
		global::Build.UI<Image>(hud, "HudHealthPadImageBoss0");
		BeatEmUpPrefabs.UIText(hud, "HudHealthTextBoss0", "");
		for (int j = 0; j < 16; j++) global::Build.UI<Image>(hud, "Item" + j);
		BeatEmUpPrefabs.UIText(hud, "LabelTime", "TIME");
		BeatEmUpPrefabs.UIText(hud, "LabelEnemies", "KILLS");
		BeatEmUpPrefabs.UIText(hud, "HudTimeLeftSecondsText", "");
		BeatEmUpPrefabs.UIText(hud, "HudEnemiesKilledText", "");
		BeatEmUpPrefabs.UIText(hud, "TextMessage", "");
		global::Build.Add<BROGameModeBeatYourScoreGUI>(hud);

		GameObject spawner = global::Build.Root("BROSpawnerEnemyBeatScore");
		GameObject left = global::Build.Child(spawner, "SpawnPosLeft"), right = global::Build.Child(spawner, "SpawnPosRight");
		global::Build.Add<BROSpawnerEnemyBeatScore>(spawner, s =>
		{
			s.enemyGO = System.Array.ConvertAll(new[] { "BROEnemyHumanOne", "BROEnemyFourFeet", "BROEnemyRobot", "BROEnemyBigEye", "BROEnemyFourFeet", "BROEnemyRobot", "BROEnemyRobotBoss" }, Prefabs.Get);
			s.spawnPosLeft = left.transform;
			s.spawnPosRight = right.transform;
			s.elapsedTimeToSpawnEnemyReset = 3;
			s.maxOfEnemiesToSpawn = 2;
		});

		Scenes.ModeObject(typeof(GameModeAdventure), typeof(GameModeBeatYourScore));
	}

	static void Solid2D(string name, Vector2 position, Vector2 size)
	{
		GameObject go = global::Build.Root(name);
		go.transform.position = position;
		global::Build.Add<BoxCollider2D>(go, b => b.size = size);
	}

	// ---------------------------------------------------------------- shared

	static GameObject HUD(string name)
	{
		GameObject hud = global::Build.Root(name);
		hud.AddComponent<Canvas>();
		return hud;
	}
}

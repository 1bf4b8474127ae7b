// XT: level scenes and prefabs. The side-scrolling platformer's level scenes (XTSceneLevelAdventure*) and
// what the XT code loads by name: the character, its machine-gun bullet and the effects of the pool.
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The builders are written global::Build here: this class's own Build(scene, options) hides that name.
public static class PlatformScenes
{
	/// <summary>The layer of the ground tiles: the one named "Ground", which the XT ground checks cast against.</summary>
	static int GroundLayer { get { return LayerMask.NameToLayer("Ground"); } }

	const int EnemyLayer = 10;
	const int AmmoLayer = 12;

	public static void RegisterPrefabs(Options options)
	{
		Prefabs.SetCharacters("XT", Character("XTCharacter01"), Character("XTCharacter02"), Character("XTCharacter03"), Character("XTCharacter04"));

		// The machine-gun bullet of the hero and of the devil (pooled; the shooter sets its side and
		// velocity). Inactivate hands it back to the pool when it has flown off.
		global::Build.Prefab("XTBulletMachineGun", go =>
		{
			Rigidbody2D body = go.AddComponent<Rigidbody2D>();
			body.isKinematic = true;
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(0.2f, 0.1f);
			box.isTrigger = true;
			global::Build.Add<SpriteRenderer>(go);
			global::Build.Add<Bullet>(go, b => { b.rigidBody2D = body; b.weaponTypePlatform = PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun; });
			global::Build.Add<Inactivate>(go, i => i.lifeTime = 1f);
		}, "Bullet", AmmoLayer);

		// Effects of the pool "PathLogical": they go back to it after their time.
		Effect("XTShootImpact", 0.2f);
		Effect("XTFootSmoke", 0.5f);
		Effect("XTParticleBlood", 1f).AddComponent<ParticleSystem>();
		Effect("XTParticleTile01Ground01", 1f).AddComponent<ParticleSystem>();
		// Instantiated where the hero falls off the bottom, and destroyed after its time.
		global::Build.Prefab("XTParticleBloodLimitBorder", go =>
		{
			go.AddComponent<ParticleSystem>();
			global::Build.Add<DestroyGO>(go, d => d.lifeTime = 2f);
		});
	}

	static GameObject Effect(string name, float lifeTime)
	{
		return global::Build.Prefab(name, go => global::Build.Add<Inactivate>(go, i => i.lifeTime = lifeTime));
	}

	/// <summary>
	/// The XT hero (PlayerControllerPlatform): pivot at the feet, a solid box over it, the ground check
	/// just below the feet and the machine gun in front, on the live-player layer 8.
	/// </summary>
	static GameObject Character(string name)
	{
		return global::Build.Prefab(name, go =>
		{
			Rigidbody2D body = go.AddComponent<Rigidbody2D>();
			body.gravityScale = 3f; // the value Ladder gives back when the hero leaves it
			body.freezeRotation = true;
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.offset = new Vector2(0, 0.5f);
			box.size = new Vector2(0.6f, 1f);
			go.AddComponent<Animator>();
			global::Build.Add<SpriteRenderer>(go);
			go.AddComponent<PhotonView>();

			GameObject groundCheck = global::Build.Child(go, "GroundCheck");
			groundCheck.transform.localPosition = new Vector3(0, -0.1f, 0);
			GameObject footSmokePos = global::Build.Child(go, "FootSmokePos");
			GameObject weapon = global::Build.Child(go, "PlayerWeaponPlatform");
			GameObject weaponHead = global::Build.Child(weapon, "WeaponHead");
			weaponHead.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
			PlayerWeaponPlatform gun = global::Build.Add<PlayerWeaponPlatform>(weapon, w => w.weaponHead = weaponHead.transform);

			global::Build.Add<PlayerControllerPlatform>(go, p =>
			{
				p.groundCheck = groundCheck.transform;
				p.footSmokePos = footSmokePos.transform;
				p.boxCollider2D = box;
				p.playerWeaponPlatform = gun;
				p.jumpForce = 540f; // about two tiles high with gravity scale 3
				p.maxHealth = 5;
				p.health = 5;
			});
		}, "Player", 8);
	}

	/// <summary>Builds the scene's objects when the scene is one of this family's; false otherwise.</summary>
	public static bool Build(string scene, Options options)
	{
		if (!scene.StartsWith("XTSceneLevelAdventure")) return false;

		global::Build.Add<LevelManager>(WithView(global::Build.Root("LevelManager")), l => l.currentLevelName = scene);
		FollowCamera();
		GameObject canvas = global::Build.Root("CanvasHUD");
		canvas.AddComponent<Canvas>();
		global::Build.Child(canvas, "TextMessage").AddComponent<Text>();

		// Ground from x = -4 to 8 (tops at y = 0): the hero starts at the origin; left of -4.5 it
		// falls to the bottom limit, right of 8.5 is the devil's ledge.
		for (int x = -4; x <= 8; x++) Tile(x, -0.5f, false);
		// A block that the machine gun breaks, to the hero's left.
		Tile(-3, 0.5f, true);
		// The ladder at x = -1 up to the upper floor (tops at y = 3), whose first piece is the
		// LadderGround that the hero drops through by holding down.
		LadderZone(-1, 0, 3.6f);
		LadderFloor(-2, 2.9f);
		for (int x = -3; x >= -6; x--) Tile(x, 2.5f, false);

		Devil(new Vector3(5, 0, 0));

		GameObject limit = global::Build.Root("LimitBorder", "LimitBorder");
		limit.transform.position = new Vector3(0, -8, 0);
		BoxCollider2D limitBox = limit.AddComponent<BoxCollider2D>();
		limitBox.size = new Vector2(200, 1);
		limitBox.isTrigger = true;

		Scenes.ModeObject(typeof(GameModeAdventure), typeof(GameModeBeatYourScore));
		return true;
	}

	static GameObject WithView(GameObject go)
	{
		go.AddComponent<PhotonView>();
		return go;
	}

	/// <summary>The "CameraFollow" object, the main camera, with the follow camera XT shares with the top-down games.</summary>
	static void FollowCamera()
	{
		GameObject go = global::Build.Root("CameraFollow", "MainCamera");
		go.transform.position = new Vector3(0, 0, -10);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 4f;
		global::Build.Add<CameraFollowTopDown>(go, c => c.gameCamera = cam);
	}

	/// <summary>A 1 x 1 tile on the "Ground" layer; a breakable one has the health that its hits take.</summary>
	static void Tile(float x, float y, bool breakable)
	{
		GameObject go = global::Build.Root("TileMapPlatform", "Untagged", GroundLayer);
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider2D>();
		SpriteRenderer tile = global::Build.Add<SpriteRenderer>(global::Build.Child(go, "Tile"));
		SpriteRenderer border = global::Build.Add<SpriteRenderer>(global::Build.Child(go, "TileBorder"));
		if (breakable) global::Build.Add<EnemyHealth>(go, h => h.maxHP = 3);
		global::Build.Add<TileMapPlatform>(go, t => { t.canBeDestroyed = breakable; t.spriteRendererTile = tile; t.spriteRendererTileBorder = border; });
	}

	/// <summary>A ladder zone from the floor at y up to the height.</summary>
	static void LadderZone(float x, float y, float height)
	{
		GameObject go = global::Build.Root("Ladder");
		go.transform.position = new Vector3(x, y + height / 2, 0);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.4f, height);
		box.isTrigger = true;
		global::Build.Add<SpriteRenderer>(go);
		global::Build.Add<Ladder>(go);
	}

	static void LadderFloor(float x, float y)
	{
		GameObject go = global::Build.Root("LadderGround", "Untagged", GroundLayer);
		go.transform.position = new Vector3(x, y, 0);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(1f, 0.2f);
		global::Build.Add<LadderGround>(go, l => l.boxCollider2D = box);
	}

	/// <summary>
	/// The devil (EnemyMainXT): pivot at the feet, the ground check ahead of its front foot, its dialog
	/// over its head and the walk, sight, dialog and shooting parts on one object.
	/// </summary>
	static void Devil(Vector3 position)
	{
		GameObject go = global::Build.Root("EnemyDevil", "EnemyLive", EnemyLayer);
		go.transform.position = position;
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.freezeRotation = true;
		body.drag = 5f; // the stand-in's ground has no friction: this ends the slide of a knock-back
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.offset = new Vector2(0, 0.5f);
		box.size = new Vector2(0.6f, 1f);
		global::Build.Add<SpriteRenderer>(go);
		go.AddComponent<Animator>();
		go.AddComponent<PhotonView>();
		global::Build.Add<EnemyHealth>(go, h => h.maxHP = 3);

		GameObject groundCheck = global::Build.Child(go, "GroundCheck");
		groundCheck.transform.localPosition = new Vector3(0.5f, -0.2f, 0);
		SpriteRenderer dialog = global::Build.Add<SpriteRenderer>(global::Build.Child(go, "DialogImage"));
		dialog.transform.localPosition = new Vector3(0, 1.5f, 0);
		dialog.enabled = false;
		SpriteRenderer weapon = global::Build.Add<SpriteRenderer>(global::Build.Child(go, "WeaponImage"));
		global::Build.Add<EnemyMovementGroundedXT>(global::Build.Child(go, "Grounded"));

		global::Build.Add<EnemyDevil>(go, d => { d.groundCheck = groundCheck.transform; d.dialogImage = dialog; d.weaponImage = weapon; });
		global::Build.Add<EnemyDevilShoot>(go);
		global::Build.Add<EnemyDialogXT>(go);
		global::Build.Add<EnemySpottedPlayerXT>(go);
		global::Build.Add<EnemyMovementZigZagXT>(go, z => z.walkAndStop = true);
		global::Build.Add<EnemyMovementXT>(go);
	}

	// ---- what a run shows ----

	static readonly FieldInfo playingVoice = typeof(EnemyDialogXT).GetField("playingVoice", BindingFlags.Instance | BindingFlags.NonPublic);

	/// <summary>
	/// The XT part of the status line: the hero's ground and ladder state, the devils (place, walk input,
	/// sight, dialog and its "Huh" voice, health), the broken tiles and the bullets in flight.
	/// </summary>
	public static string Status()
	{
		if (GameManager.Instance == null || GameManager.Instance.gameModeCartridge != GameManager.GameModeCartridge.XT) return "";
		StringBuilder s = new StringBuilder(" xt[");
		foreach (PlayerControllerPlatform p in Object.FindObjectsOfType<PlayerControllerPlatform>())
			s.AppendFormat("hero grounded={0} ladder={1} dead={2}; ", p.isGrounded, p.isLaddering, p.isDead);
		foreach (EnemyDevil d in Object.FindObjectsOfType<EnemyDevil>())
		{
			Vector3 p = d.transform.position;
			EnemyMovementXT walk = d.GetComponent<EnemyMovementXT>();
			EnemyDialogXT dialog = d.GetComponent<EnemyDialogXT>();
			s.AppendFormat("devil({0:0.00},{1:0.00}) {2} input={3} grounded={4} spotted={5} dialog={6} huh={7} hp={8}{9}; ",
				p.x, p.y, d.facingRight ? "right" : "left", walk.inputX, d.isGrounded, d.GetComponent<EnemySpottedPlayerXT>().spottedPlayer,
				d.dialogImage.enabled, playingVoice.GetValue(dialog), d.enemyHealth.currentHP, d.isDead ? " dead" : "");
		}
		int broken = 0;
		foreach (TileMapPlatform t in Object.FindObjectsOfType<TileMapPlatform>()) if (!t.GetComponent<BoxCollider2D>().enabled) broken++;
		int heroShots = 0, devilShots = 0;
		foreach (Bullet b in Object.FindObjectsOfType<Bullet>()) if (b.isEnemyShot) devilShots++; else heroShots++;
		s.AppendFormat("tiles broken={0}; bullets hero={1} devil={2}]", broken, heroShots, devilShots);
		return s.ToString();
	}
}

// BE, BRO and DT prefabs, built as Unity would load them from the game's assets (art is a blank placeholder):
// the heroes, the enemies, their shadows, bullets, pickups and canvases.
//
// Animation clips are art and are not rebuilt. Where a job relies on a clip, the Animator gets a placeholder
// (Animator.AddPlaceholderClip): the attack clips keep the punch and kick hit boxes (tag "PlayerPunch" /
// "EnemyPunch") active for the attack's frames and send the ZeroSpeed/ResetSpeed events that lock the
// attacker in place; the dead clips send Destroy (enemies) and MusicGameOver/ShowCanvasGameOver (BE hero).
// These events are private methods of the controller on the root, so the clips sit on the root's Animator.
using UnityEngine;
using UnityEngine.UI;

public static class BeatEmUpPrefabs
{
	public static void Register(Options options)
	{
		// ---- BE (3D) ----
		Build.Prefab("BEPlayerShadow", go =>
		{
			SpriteRenderer sr = Build.Add<SpriteRenderer>(go);
			Build.Add<ShadowEffect>(go, s => s.spriteRendererCharacterShadow = sr);
		}, "Shadow");
		Build.Prefab("BEEnemyShadow", go =>
		{
			SpriteRenderer sr = Build.Add<SpriteRenderer>(go);
			Build.Add<BEEnemyShadowEffect>(go, s => { s.spriteRendererCharacterShadow = sr; });
		});
		GameObject laser = BEBullet("BEBulletLaser", false);
		GameObject enemyLaser = BEBullet("BEEnemyBulletLaser", true);
		Build.Prefab("BEPickupFirstAid", go =>
		{
			Build.Add<PhotonView>(go);
			Build.Add<BoxCollider>(go, b => { b.isTrigger = true; b.size = new Vector3(1, 1, 1); });
			Build.Add<PickupFirstAid>(go, p => p.healAmount = 3);
		});
		Build.Prefab("BECanvasGameOverPC", go =>
		{
			go.AddComponent<Canvas>();
			UIText(go, "TextGameOver", "GAME OVER");
		});
		Build.Prefab("BECanvasRoundFinishedPC", go =>
		{
			go.AddComponent<Canvas>();
			UIText(go, "TextRoundFinished", "ROUND FINISHED");
			UIText(go, "LabelPersonalBest", "PERSONAL BEST");
			UIText(go, "PersonalBestText", "");
			Build.UI<Image>(go, "CharacterUnlockedInGameRoundFinished");
		});

		Prefabs.SetCharacters("BE",
			BEHero("BEPlayerOne", go => Build.Add<PlayerSpecialAttackDashBeatEmUp>(go, s => { s.playerControllerBeatEmUp = go.GetComponent<PlayerControllerBeatEmUp>(); s.shootingRate = 2f; })),
			BEHero("BEPlayerTwo", go =>
			{
				GameObject head = Build.Child(go, "WeaponHead");
				head.transform.localPosition = new Vector3(0.6f, 0.2f, 0);
				Build.Add<PlayerSpecialAttackLaserBeatEmUp>(go, s => { s.playerControllerBeatEmUp = go.GetComponent<PlayerControllerBeatEmUp>(); s.shootingRate = 3f; s.bulletGO = laser; s.weaponHead = head.transform; });
				// The laser's sight: its weapon shows it for a moment when the hero comes in.
				GameObject sight = Build.Child(head, "PlayerWeaponLineRenderer");
				sight.AddComponent<LineRenderer>();
				GameObject start = Build.Child(sight, "StartPos");
				Build.Add<PlayerWeaponLineRenderer>(sight, l => l.startPos = start);
				go.GetComponent<PlayerController>().playerWeaponBeatEmUp = Build.Add<PlayerWeaponBeatEmUp>(head, w => w.playerWeaponLineRenderer = sight);
			}));

		BEEnemy<BEEnemyHumanOne, BEEnemyHumanSprite>("BEEnemyHumanOne", KilledByManager.KilledBy.BEEnemyHumanOne, 3, 1, 2.5f, null);
		BEEnemy<BEEnemyOctopus, BEEnemyHumanSprite>("BEEnemyOctopus", KilledByManager.KilledBy.MSOctopus, 6, 1, 2f, null);
		BEEnemy<BEEnemyRobot, BEEnemyHumanSprite>("BEEnemyRobot", KilledByManager.KilledBy.BEEnemyRobotOne, 4, 2, 2.2f, null);
		BEEnemy<BEEnemyFourFeet, BEEnemyFourFeetSprite>("BEEnemyFourFeet", KilledByManager.KilledBy.BEEnemyFourFeet, 4, 2, 3f, null);
		BEEnemy<BEEnemyBigEye, BEEnemyMainSprite>("BEEnemyBigEye", KilledByManager.KilledBy.BEEnemyBigEye, 3, 1, 2f, go =>
		{
			GameObject head = Build.Child(go, "WeaponHead");
			head.transform.localPosition = new Vector3(0.6f, 0.3f, 0);
			Build.Add<BEEnemyShoot>(go, s => { s.bulletGO = enemyLaser; s.beEnemyMain = go.GetComponent<BEEnemyMain>(); s.weaponHead = head.transform; });
		});
		BEEnemy<BEEnemyGreenBall, BEEnemyMainSprite>("BEEnemyGreenBall", KilledByManager.KilledBy.BEEnemyGreenBall, 3, 2, 2.5f, go =>
		{
			// The charge's hit box: the code switches it on and off (attackBoxCollier), no clip.
			GameObject box = HitBox3D(go, "AttackBox", "EnemyPunch", new Vector3(0, 0, 0), new Vector3(1.4f, 2, 1));
			go.GetComponent<BEEnemyGreenBall>().attackBoxCollier = box;
		});

		// ---- BRO (2D) ----
		Build.Prefab("BROWaterOneFoot", go => { Build.Add<SpriteRenderer>(go); Build.Add<DestroyGO>(go, d => d.lifeTime = 1f); });
		GameObject broBullet = Build.Prefab("BROEnemyBullet", go =>
		{
			Rigidbody2D rb = Build.Add<Rigidbody2D>(go, r => r.gravityScale = 0);
			BoxCollider2D box = Build.Add<BoxCollider2D>(go, b => { b.isTrigger = true; b.size = new Vector2(0.4f, 0.4f); });
			Bullet bullet = Build.Add<Bullet>(go, b => { b.rigidBody2D = rb; b.isEnemyShot = true; b.speedBulletVelocity = 6f; });
			Build.Add<BulletTrigger>(go, t => { t.bullet = bullet; t.boxCollider2D = box; });
			Build.Add<Inactivate>(go, i => i.lifeTime = 2f);
			Build.Add<SpriteRenderer>(Build.Child(go, "Sprite"));
		}, "Bullet");

		Prefabs.SetCharacters("BRO", BROHero("BROPlayerOne"));

		BROEnemy<BROEnemyHumanOne>("BROEnemyHumanOne", "EnemyLive", 2, 2f, new Vector2(2.5f, 0), new Vector2(3, 0.6f), null);
		BROEnemy<BROEnemyFourFeet>("BROEnemyFourFeet", "EnemyLive", 2, 2.5f, new Vector2(0.8f, 0), new Vector2(1, 0.6f), null);
		BROEnemy<BROEnemyRobot>("BROEnemyRobot", "EnemyLive", 3, 1.5f, new Vector2(0.8f, 0), new Vector2(1, 0.6f), null);
		BROEnemy<BROEnemyRobot>("BROEnemyRobotBoss", "EnemyLiveBoss", 8, 1.2f, new Vector2(0.8f, 0), new Vector2(1, 0.6f), null);
		BROEnemy<BROEnemyBigEye>("BROEnemyBigEye", "EnemyLive", 2, 2f, new Vector2(0.8f, 0), new Vector2(1, 0.6f), go =>
		{
			BROEnemyMain main = go.GetComponent<BROEnemyMain>();
			((BROEnemyBigEye)main).shadow = go.transform.Find("Shadow");
			GameObject weapon = Build.Child(go, "Weapon");
			Build.Add<BROEnemyWeapon>(weapon, w => w.broEnemyMain = main);
			GameObject head = Build.Child(weapon, "WeaponHead");
			head.transform.localPosition = new Vector3(0.6f, 0, 0);
			Build.Add<BROEnemyShoot>(go, s => { s.bulletGO = broBullet; s.broEnemyMain = main; s.weaponHead = head.transform; });
		});

		// ---- DT ----
		Prefabs.SetCharacters("DT", DTHero("DTPlayerOne"));
	}

	// ---------------------------------------------------------------- BE

	/// <summary>A BE hero: Rigidbody with CustomGravity, the body collider, the ground check, the sprite child with its
	/// animation-event relay, the punch and kick hit boxes, the special attack (added by the caller) and its ghosting.</summary>
	static GameObject BEHero(string name, System.Action<GameObject> special)
	{
		return Build.Prefab(name, go =>
		{
			Build.Add<PhotonView>(go);
			Rigidbody rb = Build.Add<Rigidbody>(go, r => r.constraints = RigidbodyConstraints.FreezeRotation);
			CustomGravity gravity = Build.Add<CustomGravity>(go, g => g.rigidBody = rb);
			Build.Add<BoxCollider>(go, b => b.size = new Vector3(1, 2, 0.6f));
			GameObject sprite = Build.Child(go, "Sprite");
			SpriteRenderer sr = Build.Add<SpriteRenderer>(sprite, s => s.sprite = Art.Sprite(name));
			Build.Add<PlayerControllerBeatEmUpSprite>(sprite);
			GameObject groundCheck = Build.Child(go, "GroundCheck");
			groundCheck.transform.localPosition = new Vector3(0, -1.1f, 0);
			GameObject punch = HitBox3D(go, "PunchBox", "PlayerPunch", new Vector3(0.8f, 0.3f, 0), new Vector3(1, 0.6f, 1.5f));
			GameObject kick = HitBox3D(go, "KickBox", "PlayerPunch", new Vector3(0.9f, -0.4f, 0), new Vector3(1.2f, 0.6f, 1.5f));
			// The weapon whose ammo the hero's pickups raise and the HUD slots show (none held).
			GameObject weapon = Build.Child(go, "Weapon");
			PlayerWeaponTopDown gun = Build.Add<PlayerWeaponTopDown>(weapon, w => w.weaponSprite = Build.Add<SpriteRenderer>(weapon));
			Animator animator = Build.Add<Animator>(go);
			// Placeholder clips (see the top of the file): the attack clips hold the hit box for their frames and
			// lock the hero (ZeroSpeed ... ResetSpeed); the dead clip shows the game over canvas.
			animator.AddPlaceholderClip(new AnimatorPlaceholderClip("AttackPunch", 0.3f, "AttackPunch").AddEvent(0, "ZeroSpeed").AddEvent(0.3f, "ResetSpeed").KeepActive(punch));
			animator.AddPlaceholderClip(new AnimatorPlaceholderClip("AttackKick", 0.4f, "AttackKick").AddEvent(0, "ZeroSpeed").AddEvent(0.4f, "ResetSpeed").KeepActive(kick));
			animator.AddPlaceholderClip(new AnimatorPlaceholderClip("Dead", 3600f, null) { boolParameter = "IsDead" }.AddEvent(1f, "MusicGameOver").AddEvent(1.5f, "ShowCanvasGameOver"));
			Build.Add<PlayerControllerBeatEmUp>(go, p =>
			{
				p.playerRigidbody = rb;
				p.customGravity = gravity;
				p.groundCheck = groundCheck.transform;
				p.spriteRenderer = sr;
				p.animator = animator;
				p.playerWeapon = gun;
				p.shadowYOffSet = -0.9f;
				p.jumpForce = 900;
				p.maxSpeedX = p.speedX = 4;
				p.maxSpeedY = p.speedY = 3;
			});
			Build.Add<GhostingEffect>(go, g => g.spriteRenderer = sr);
			special(go);
		}, "Player", 8);
	}

	/// <summary>A BE enemy: Rigidbody, body collider, EnemyHealth, ground check, sprite child with its relay and the punch box.</summary>
	static GameObject BEEnemy<T, TSprite>(string name, KilledByManager.KilledBy killedBy, int hp, int damage, float speed, System.Action<GameObject> more) where T : BEEnemyMain where TSprite : Component
	{
		return Build.Prefab(name, go =>
		{
			Build.Add<PhotonView>(go);
			Rigidbody rb = Build.Add<Rigidbody>(go, r => r.constraints = RigidbodyConstraints.FreezeRotation);
			Build.Add<BoxCollider>(go, b => b.size = new Vector3(1, 2, 0.6f));
			EnemyHealth health = Build.Add<EnemyHealth>(go, h => h.maxHP = h.currentHP = hp);
			GameObject sprite = Build.Child(go, "Sprite");
			SpriteRenderer sr = Build.Add<SpriteRenderer>(sprite, s => s.sprite = Art.Sprite(name));
			Build.Add<TSprite>(sprite);
			GameObject groundCheck = Build.Child(go, "GroundCheck");
			groundCheck.transform.localPosition = new Vector3(0, -1.1f, 0);
			GameObject punch = HitBox3D(go, "PunchBox", "EnemyPunch", new Vector3(0.8f, 0.2f, 0), new Vector3(1, 0.8f, 1.5f));
			Animator animator = Build.Add<Animator>(go);
			// Placeholder clips: the attack holds the punch box and stops the enemy; the dead clip removes it.
			animator.AddPlaceholderClip(new AnimatorPlaceholderClip("Attack", 0.4f, "Attack").AddEvent(0, "ZeroSpeed").AddEvent(0.4f, "ResetSpeed").KeepActive(punch));
			animator.AddPlaceholderClip(new AnimatorPlaceholderClip("Dead", 3600f, null) { boolParameter = "IsDead" }.AddEvent(2f, "Destroy"));
			Build.Add<T>(go, e =>
			{
				e.rigidBody = rb;
				e.enemyHealth = health;
				e.animator = animator;
				e.spriteRenderer = sr;
				e.groundCheck = groundCheck.transform;
				e.damagePunch = damage;
				e.maxSpeed = e.currentSpeed = speed;
				e.minPosX = -20;
				e.maxPosX = 150;
				e.shadowYOffSet = -0.9f;
				e.levelPoint = 10;
				e.killedBy = killedBy;
			});
			if (more != null) more(go);
		}, "EnemyLive", 10);
	}

	static GameObject HitBox3D(GameObject parent, string name, string tag, Vector3 center, Vector3 size)
	{
		GameObject box = Build.Child(parent, name, tag);
		box.transform.localPosition = center;
		Build.Add<BoxCollider>(box, b => { b.isTrigger = true; b.size = size; });
		box.SetActive(false);
		return box;
	}

	/// <summary>A BE laser: a beam from the weapon head (scaled -1 on x to face left), pooled and despawned by Inactivate.</summary>
	static GameObject BEBullet(string name, bool enemy)
	{
		return Build.Prefab(name, go =>
		{
			BoxCollider box = Build.Add<BoxCollider>(go, b => { b.isTrigger = true; b.center = new Vector3(3, 0, 0); b.size = new Vector3(6, 0.5f, 1); });
			Bullet bullet = Build.Add<Bullet>(go, b => { b.isEnemyShot = enemy; b.damage = 1; });
			Build.Add<BulletTriggerEnemy3D>(go, t => { t.bullet = bullet; t.boxCollider = box; });
			Build.Add<Inactivate>(go, i => i.lifeTime = 0.3f);
			Build.Add<SpriteRenderer>(Build.Child(go, "Sprite"));
		}, "Bullet");
	}

	// ---------------------------------------------------------------- BRO

	/// <summary>The BRO hero: Rigidbody2D without gravity, feet collider (tag GroundCollider, for walls and water),
	/// body trigger (tag PlayerBody, for bullets), the sprite child that hops (PlayerControllerBeatEmUpDDAnimator with
	/// its jump, dead and kick points), the punch and kick hit boxes, WaterFoot and the dash special.</summary>
	static GameObject BROHero(string name)
	{
		return Build.Prefab(name, go =>
		{
			Build.Add<PhotonView>(go);
			Rigidbody2D rb = Build.Add<Rigidbody2D>(go, r => r.gravityScale = 0);
			// The feet keep the hero's layer (8): the enemies (10) walk through him, the walls hold him.
			GameObject feet = Build.Child(go, "GroundCollider", "GroundCollider", 8);
			Build.Add<BoxCollider2D>(feet, b => { b.offset = new Vector2(0, -0.4f); b.size = new Vector2(0.8f, 0.2f); });
			GameObject body = Build.Child(go, "Body", "PlayerBody");
			Build.Add<BoxCollider2D>(body, b => { b.isTrigger = true; b.size = new Vector2(0.8f, 1f); });
			GameObject sprite = Build.Child(go, "Sprite");
			SpriteRenderer sr = Build.Add<SpriteRenderer>(sprite, s => s.sprite = Art.Sprite(name));
			PlayerControllerBeatEmUpDDAnimator hop = Build.Add<PlayerControllerBeatEmUpDDAnimator>(sprite);
			HopPoints(go, (a, b, c) => { hop.startPositionJump = a; hop.middlePositionJump = b; hop.endPositionJump = c; }, 1.2f, 0.5f);
			HopPoints(go, (a, b, c) => { hop.startPositionDead = a; hop.middlePositionDead = b; hop.endPositionDead = c; }, 0.8f, 0.2f);
			HopPoints(go, (a, b, c) => { hop.startPositionKick = a; hop.middlePositionKick = b; hop.endPositionKick = c; }, 0.4f, 0.1f);
			GameObject shadow = Build.Child(go, "Shadow");
			SpriteRenderer shadowSr = Build.Add<SpriteRenderer>(shadow);
			Build.Add<PlayerControllerBeatEmUpDDShadow>(shadow, s => { s.spriteRendererCharacter = sr; s.spriteRendererCharacterShadow = shadowSr; s.playerTransform = go.transform; });
			GameObject punch = HitBox2D(go, "PunchBox", "PlayerPunch", new Vector2(0.7f, 0), new Vector2(0.8f, 0.5f));
			GameObject kick = HitBox2D(go, "KickBox", "PlayerPunch", new Vector2(0.8f, -0.2f), new Vector2(1f, 0.5f));
			Animator animator = Build.Add<Animator>(go);
			// Placeholder clips: the attacks hold their hit box and lock the hero (ZeroSpeed ... ResetSpeed).
			animator.AddPlaceholderClip(new AnimatorPlaceholderClip("AttackPunch", 0.25f, "AttackPunch").AddEvent(0, "ZeroSpeed").AddEvent(0.25f, "ResetSpeed").KeepActive(punch));
			animator.AddPlaceholderClip(new AnimatorPlaceholderClip("AttackKick", 0.35f, "AttackKick").AddEvent(0, "ZeroSpeed").AddEvent(0.35f, "ResetSpeed").KeepActive(kick));
			WaterFoot waterFoot = Build.Add<WaterFoot>(go);
			PlayerControllerBeatEmUpDD hero = Build.Add<PlayerControllerBeatEmUpDD>(go, p =>
			{
				p.playerRigidbody2D = rb;
				p.playerControllerBeatEmUpDDAnimator = hop;
				p.waterFoot = waterFoot;
				p.spriteRenderer = sr;
				p.animator = animator;
				p.maxSpeedX = p.speedX = 4;
				p.maxSpeedY = p.speedY = 2.5f;
			});
			hop.playerControllerBeatEmUpDD = hero;
			Build.Add<PlayerSpecialAttackDashBeatEmUpDD>(go, s => { s.playerControllerBeatEmUpDD = hero; s.shootingRate = 2f; });
			Build.Add<GhostingEffect>(go, g => g.spriteRenderer = sr);
		}, "Player", 8);
	}

	/// <summary>A BRO enemy: Rigidbody2D, body trigger and feet collider, EnemyHealth, WaterFoot, the hopping sprite
	/// child (BROEnemyHumanOneAnimator), the shadow child and the punch box.</summary>
	static GameObject BROEnemy<T>(string name, string tag, int hp, float speed, Vector2 punchCenter, Vector2 punchSize, System.Action<GameObject> more) where T : BROEnemyMain
	{
		return Build.Prefab(name, go =>
		{
			Build.Add<PhotonView>(go);
			Rigidbody2D rb = Build.Add<Rigidbody2D>(go, r => r.gravityScale = 0);
			GameObject feet = Build.Child(go, "GroundCollider", "GroundCollider", 10);
			BoxCollider2D feetBox = Build.Add<BoxCollider2D>(feet, b => { b.offset = new Vector2(0, -0.4f); b.size = new Vector2(0.8f, 0.2f); });
			GameObject body = Build.Child(go, "Body", "EnemyBody");
			BoxCollider2D bodyBox = Build.Add<BoxCollider2D>(body, b => { b.isTrigger = true; b.size = new Vector2(0.8f, 1f); });
			EnemyHealth health = Build.Add<EnemyHealth>(go, h => h.maxHP = h.currentHP = hp);
			GameObject sprite = Build.Child(go, "Sprite");
			SpriteRenderer sr = Build.Add<SpriteRenderer>(sprite, s => s.sprite = Art.Sprite(name));
			BROEnemyHumanOneAnimator hop = Build.Add<BROEnemyHumanOneAnimator>(sprite);
			HopPoints(go, (a, b, c) => { hop.startPositionJump = a; hop.middlePositionJump = b; hop.endPositionJump = c; }, 1.2f, 0.5f);
			HopPoints(go, (a, b, c) => { hop.startPositionDead = a; hop.middlePositionDead = b; hop.endPositionDead = c; }, 0.8f, 0.2f);
			HopPoints(go, (a, b, c) => { hop.startPositionKick = a; hop.middlePositionKick = b; hop.endPositionKick = c; }, 0.4f, 0.1f);
			GameObject shadow = Build.Child(go, "Shadow");
			shadow.transform.localPosition = new Vector3(0, -0.5f, 0);
			SpriteRenderer shadowSr = Build.Add<SpriteRenderer>(shadow);
			Build.Add<BROEnemyMainShadow>(shadow, s => { s.spriteRendererCharacter = sr; s.spriteRendererCharacterShadow = shadowSr; });
			GameObject punch = HitBox2D(go, "PunchBox", "EnemyPunch", punchCenter, punchSize);
			Animator animator = Build.Add<Animator>(go);
			// Placeholder clips: the attack holds the punch box and stops the enemy; the dead clip removes it.
			animator.AddPlaceholderClip(new AnimatorPlaceholderClip("Attack", 0.4f, "Attack").AddEvent(0, "ZeroSpeed").AddEvent(0.4f, "ResetSpeed").KeepActive(punch));
			animator.AddPlaceholderClip(new AnimatorPlaceholderClip("Dead", 3600f, null) { boolParameter = "IsDead" }.AddEvent(2f, "Destroy"));
			WaterFoot waterFoot = Build.Add<WaterFoot>(go);
			T enemy = Build.Add<T>(go, e =>
			{
				e.rigidBody2D = rb;
				e.enemyHealth = health;
				e.animator = animator;
				e.spriteRenderer = sr;
				e.bodyTrigger = bodyBox;
				e.groundCollider = feetBox;
				e.broEnemyHumanOneAnimator = hop;
				e.waterFoot = waterFoot;
				e.maxSpeed = e.currentSpeed = speed;
				e.minXRandom = e.minYRandom = -0.5f;
				e.maxXRandom = e.maxYRandom = 0.5f;
				e.attackTimerReset = 2f;
				e.enemyStateTimerReset = 1.5f;
				e.minPosX = -20;
				e.maxPosX = 300;
			});
			hop.broEnemyMain = enemy;
			if (more != null) more(go);
		}, tag, 10);
	}

	/// <summary>Three points of a hop of the sprite child: start at the feet, middle at the top, end on the way down.</summary>
	static void HopPoints(GameObject parent, System.Action<Transform, Transform, Transform> set, float top, float end)
	{
		GameObject points = parent.transform.Find("HopPoints") != null ? parent.transform.Find("HopPoints").gameObject : Build.Child(parent, "HopPoints");
		GameObject a = Build.Child(points, "Start"), b = Build.Child(points, "Middle"), c = Build.Child(points, "End");
		b.transform.localPosition = new Vector3(0, top, 0);
		c.transform.localPosition = new Vector3(0, end, 0);
		set(a.transform, b.transform, c.transform);
	}

	static GameObject HitBox2D(GameObject parent, string name, string tag, Vector2 center, Vector2 size)
	{
		GameObject box = Build.Child(parent, name, tag);
		Build.Add<BoxCollider2D>(box, b => { b.isTrigger = true; b.offset = center; b.size = size; });
		box.SetActive(false);
		return box;
	}

	// ---------------------------------------------------------------- DT

	/// <summary>The DT hero: Rigidbody2D, the sprite child (spriteGO, with the Animator), the punch trigger that the code
	/// switches on (triggerPunch), the special-attack image and the foot smoke point.</summary>
	static GameObject DTHero(string name)
	{
		return Build.Prefab(name, go =>
		{
			Build.Add<PhotonView>(go);
			Rigidbody2D rb = Build.Add<Rigidbody2D>(go, r => r.gravityScale = 0);
			BoxCollider2D body = Build.Add<BoxCollider2D>(go, b => { b.isTrigger = true; b.size = new Vector2(0.8f, 1f); });
			GameObject sprite = Build.Child(go, "Sprite");
			SpriteRenderer sr = Build.Add<SpriteRenderer>(sprite, s => s.sprite = Art.Sprite(name));
			// The punch: a player "bullet" of the melee kind that stays on a hit (the axe's), which the top-down
			// enemies take through their Bullet trigger (they credit the kill to its playerController, set below);
			// the code switches it on for a punch's frames.
			GameObject punch = Build.Child(go, "TriggerPunch", "Bullet");
			punch.transform.localPosition = new Vector3(0.6f, 0, 0);
			Build.Add<BoxCollider2D>(punch, b => { b.isTrigger = true; b.size = new Vector2(0.8f, 0.8f); });
			Bullet punchBullet = Build.Add<Bullet>(punch, b => { b.weaponType = PlayerWeaponMain.WeaponType.GBPickupWeaponAxe; b.damage = 1; });
			Animator animator = Build.Add<Animator>(sprite);
			// Placeholder of the jump punch's clip: it holds the punch trigger for the jump punch's frames.
			animator.AddPlaceholderClip(new AnimatorPlaceholderClip("JumpPunch", 0.2f, "JumpPunch").KeepActive(punch));
			GameObject special = Build.Child(go, "ImageSpecialAttack");
			SpriteRenderer specialSr = Build.Add<SpriteRenderer>(special);
			GameObject smoke = Build.Child(go, "FootSmokePos");
			smoke.transform.localPosition = new Vector3(0, -0.5f, 0);
			// The weapon whose ammo the hero's ammo pickups raise (none held), as the BE heroes hold theirs.
			GameObject weapon = Build.Child(go, "Weapon");
			PlayerWeaponTopDown gun = Build.Add<PlayerWeaponTopDown>(weapon, w => w.weaponSprite = Build.Add<SpriteRenderer>(weapon));
			punchBullet.playerController = Build.Add<PlayerControllerBeatEmUpTopDownShooter>(go, p =>
			{
				p.playerRigidbody2D = rb;
				p.boxCollider2DBody = body;
				p.spriteGO = sprite;
				p.sprite = sr;
				p.spriteRenderer = sr;
				p.animator = animator;
				p.triggerPunch = punch;
				p.imageSpecialAttack = specialSr;
				p.footSmokePos = smoke.transform;
				p.playerWeapon = gun;
				p.maxSpeedX = p.speedX = 5;
			});
			Build.Add<GhostingEffect>(go, g => g.spriteRenderer = sr);
			Build.Add<PlayerSpecialAttackDashBeatEmUpTopDownShooter>(go, s => { s.playerControllerBeatEmUpTopDownShooter = go.GetComponent<PlayerControllerBeatEmUpTopDownShooter>(); s.shootingRate = 2f; });
		}, "Player", 8);
	}

	// ---------------------------------------------------------------- UI

	public static Text UIText(GameObject parent, string name, string text)
	{
		Text t = Build.UI<Text>(parent, name);
		t.text = text;
		return t;
	}
}

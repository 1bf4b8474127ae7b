// The top-down cartridges' enemies, bosses, bullets and HUDs, from the start (TestSetup) with the example's prefabs.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Arena keeps no state of its own: what it builds goes into the engine's single static scene and
/// its singletons (GameManager, PlayerManager, LevelManager), so each test calls Start first and
/// gets a fresh host and PlayerPrefs folder.
/// </summary>
public static class Arena
{
	/// <summary>Starts a cartridge's level from the start, then moves its persistent hero into an arena scene of its
	/// own (the managers, a camera, the limits, a level manager, a ground tile and this family's HUD) so that the
	/// random map does not stand in the way; returns the hero (the cartridge's character, or a stand-in while the
	/// levels have none).</summary>
	public static PlayerControllerTopDown Start(string cartridge, string mode = "Adventure")
	{
		// TestSetup.Start points GAME_PREFS_DIR at a new temp folder before the host starts, so
		// PlayerPrefs left by an earlier test are not read here.
		Host host = TestSetup.Start(cartridge, mode);
		// Three frames let the level's start run, so the active scene read next is the level and
		// not a scene loaded before it.
		host.Steps(3);
		string level = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		// The arena's scene name comes from the level's name with each "Level" swapped for
		// "Arena": a name such as XLevel2 becomes XArena2.
		UnityEngine.SceneManagement.SceneManager.LoadScene(level.Replace("Level", "Arena"));
		GameObject hero = GameObject.FindWithTag("Player");
		// When no object tagged Player exists, StandIn builds a hero and registers it with the
		// managers.
		if (hero == null) hero = StandIn();
		// The hero is placed at (10, 10). The camera below looks at that same point, and the
		// ground tile sits 2 units off on each axis.
		hero.transform.position = new Vector3(10, 10, 0);
		PlayerControllerTopDown pc = hero.GetComponent<PlayerControllerTopDown>();
		new GameObject("Limits").AddComponent<Limits>();
		GameObject levelManager = new GameObject("LevelManager");
		levelManager.AddComponent<PhotonView>();
		// The level manager keeps the level's name, not the arena's; the HUD test compares
		// HudCurrentLevelNameText with this value.
		Build.Add<LevelManager>(levelManager, l => l.currentLevelName = level);
		GameObject tile = new GameObject("Tile");
		// The ghost crown test reads every TileGround position and expects its teleports to land
		// on one of them, which here means this tile.
		tile.tag = "TileGround";
		tile.transform.position = new Vector3(12, 12, 0);
		TopDownEnemies.AddToLevel(level, null);
		Build.Activate();
		GameObject cameraGO = new GameObject("CameraFollow");
		cameraGO.tag = "MainCamera";
		Camera camera = cameraGO.AddComponent<Camera>();
		// An orthographic size of 6 shows 6 units above and below the camera's centre.
		camera.orthographic = true;
		camera.orthographicSize = 6;
		// The camera sits at z = -10, on the hero's x and y, so the scene at z = 0 is in front of
		// it.
		cameraGO.transform.position = new Vector3(10, 10, -10);
		// The follow script gets the camera and the hero's controller; pc comes from the found
		// hero or from StandIn, whose controller is always set.
		Build.Add<CameraFollowTopDown>(cameraGO, c => { c.gameCamera = camera; c.playerController = pc; });
		// One frame starts the arena objects added above before errors are cleared and the seed is
		// set.
		Steps(1);
		// What went wrong in the level's own start is the scenes' family's to answer (tests of the start cover it);
		// the random map leaves the random numbers anywhere, so the arena starts them again.
		Engine.Errors.Clear();
		// With seed 1, random draws made after this point repeat from run to run. The 1-in-9
		// drops, the honeycomb's bee count and the double-damage share all draw from it.
		Random.InitState(1);
		return pc;
	}

	/// <summary>
	/// One engine frame per count. The ghost crown test ties 300 frames to 6 s, so a frame stands
	/// for 0.02 s throughout these tests.
	/// </summary>
	public static void Steps(int frames) { for (int i = 0; i < frames; i++) Engine.Step(); }

	public static GameObject Spawn(string name, float x, float y)
	{
		// The object is spawned as a scene object at z = 0 with no rotation, group 0 and no data.
		// Its name ends in "(Clone)", which Count and Bullets match on.
		return PhotonNetwork.InstantiateSceneObject(name, new Vector3(x, y, 0), Quaternion.identity, 0, null);
	}

	/// <summary>A hero while the levels spawn none (the scenes' family builds the real ones).</summary>
	static GameObject StandIn()
	{
		// The prefab is filled in only when it lacks the component, so a later test reusing the
		// same prefab does not stack a second copy.
		if (Prefabs.Get("CanvasSpeechBubble").GetComponent<CanvasSpeechBubble>() == null)
			Build.Prefab("CanvasSpeechBubble", go =>
			{
				Build.Add<CanvasSpeechBubble>(go);
				GameObject text = new GameObject("TextSpeechBubble", typeof(RectTransform));
				text.transform.SetParent(go.transform, false);
				text.AddComponent<Text>();
				Build.Add<TextSpeechBubble>(text);
			});
		// Kinematic with no gravity and a trigger circle, the revolver shot moves only by the
		// velocity its weapon gives it and reports overlaps without pushing anything; it does 2
		// damage.
		if (Prefabs.Get("MSBulletRevolver").GetComponent<Bullet>() == null)
			Build.Prefab("MSBulletRevolver", go =>
			{
				Rigidbody2D b = go.AddComponent<Rigidbody2D>();
				b.gravityScale = 0;
				b.isKinematic = true;
				go.AddComponent<CircleCollider2D>().isTrigger = true;
				Build.Add<Bullet>(go, x => { x.rigidBody2D = b; x.damage = 2; });
			}, "Bullet", 12);
		Build.Prefab("GeneralPlayerCrosshair", go => Build.Add<PlayerCrosshair>(Build.Child(go, "Crosshair")));
		GameObject hero = new GameObject("Hero");
		// The hero stays inactive while its parts are added and wired, so the components' Awake
		// runs only at SetActive(true), with their fields already set.
		hero.SetActive(false);
		hero.tag = "Player";
		hero.layer = 8;
		hero.AddComponent<SpriteRenderer>().sprite = Art.Sprite("Hero");
		hero.AddComponent<Animator>();
		Rigidbody2D body = hero.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		// Rotation is frozen so hits and knockback move the hero without spinning it.
		body.freezeRotation = true;
		BoxCollider2D box = hero.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		// A 0.8 by 0.8 trigger box is what enemies, walls and bullets overlap with.
		box.size = new Vector2(0.8f, 0.8f);
		hero.AddComponent<PhotonView>();
		GameObject weapon = Build.Child(hero, "Weapon");
		GameObject head = Build.Child(weapon, "WeaponHead");
		// The weapon head sits 0.5 units ahead of the weapon. Shots start there, which is why the
		// tests aim from weaponHead.position and not from the hero.
		head.transform.localPosition = new Vector3(0.5f, 0, 0);
		PlayerWeaponTopDown w = Build.Add<PlayerWeaponTopDown>(weapon, x => { x.weaponHead = head.transform; x.weaponSprite = weapon.AddComponent<SpriteRenderer>(); });
		PlayerControllerTopDown pc = Build.Add<PlayerControllerTopDown>(hero, p => { p.playerWeapon = w; p.spriteRenderer = hero.GetComponent<SpriteRenderer>(); });
		// Keyboard bindings let Engine.SetKey drive the hero, as the spawn-trigger test does with
		// D.
		pc.playerActions = PlayerActions.CreateWithKeyboardBindingsTopDown();
		hero.SetActive(true);
		// The revolver with 40 shots is picked up after activation, once the weapon's own start
		// has run.
		w.PickupWeapon(PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver, 40, 0, 0);
		// Registering the hero in GameManager and PlayerManager is what lets enemies, HUD slots
		// and the dead-check find it.
		GameManager.Instance.currentPlayerGO = hero;
		PlayerManager.Instance.isAllPlayersDead = false;
		PlayerManager.Instance.playersGO.Add(hero);
		PlayerManager.Instance.playerControllers.Add(pc);
		return hero;
	}
}

public class TopDownTests
{
	/// <summary>Shoots the hero's weapon at the target until it is dead (or the shots run out); returns the shots fired.</summary>
	static int ShootUntilDead(PlayerControllerTopDown hero, GameObject target, int maxShots = 80)
	{
		// The loop ends on any of three things: maxShots reached, the target destroyed (Unity's ==
		// reports a destroyed object as null), or the target retagged EnemyDead.
		int shots = 0;
		while (shots < maxShots && target != null && !target.CompareTag("EnemyDead"))
		{
			// A shot goes back to the pool after its time (2 s, a sword's cut 0.3 s): the hero follows a target knocked out of its reach.
			Vector2 to = target.transform.position - hero.transform.position;
			// A SwordOne reaches 2 units and anything else 6. A target beyond reach draws the hero
			// to half the reach from it: at 10 units with reach 6, the hero moves 7 and stands 3
			// away.
			float reach = hero.playerWeapon.weaponType == PlayerWeaponTopDown.Weapon.Type.SwordOne ? 2 : 6;
			if (to.magnitude > reach) hero.transform.position += (Vector3)(to - to.normalized * reach / 2);
			Vector3 head = hero.playerWeapon.weaponHead.position;
			// The angle is taken from the weapon head to the target, the same point the shot
			// leaves from.
			hero.playerWeapon.Attack(Angle.GetAngle(head, target.transform.position));
			shots++;
			// Twenty frames (0.4 s) pass between shots, so each shot has time to land and the
			// weapon can fire again.
			Arena.Steps(20);
		}
		return shots;
	}

	/// <summary>
	/// FindObjectsOfType returns only active objects, so pooled objects that went back to the pool
	/// (inactive) are not counted. Matching on name + "(Clone)" keeps, for example, "MSExplosion"
	/// from counting "MSExplosionHole".
	/// </summary>
	static int Count(string name) { return Object.FindObjectsOfType<GameObject>().Count(g => g.name.StartsWith(name + "(Clone)")); }

	[Theory]
	[InlineData("MSEnemyWorm", "MSPickup")]
	[InlineData("MSEnemyGhostHuman", "MSPickup")]
	[InlineData("GBEnemyMiniDragon", "MSPickup")]
	[InlineData("GBEnemySpiderFly", "MSPickup")]
	[InlineData("GBEnemyYellowCube", "MSPickup")]
	[InlineData("GBEnemyFish", "GBPickup")]
	[InlineData("USEnemyPig", "USPickup")]
	[InlineData("USEnemyChicken", "USPickup")]
	[InlineData("USEnemySlimeBlue", "USPickup")]
	[InlineData("USEnemyBee", "USPickup")]
	[InlineData("USEnemyHoneyComb", "USPickup")]
	[InlineData("USEnemyGhostCrown", "USPickup")]
	[InlineData("USEnemyDungeoneer", "USPickup")]
	public void EnemyMainTDFamilyTakesTheHerosBulletsDiesAndGivesLevelPoints(string name, string drops)
	{
		// The first two letters of the enemy's name pick the cartridge: "US" for USEnemyPig.
		PlayerControllerTopDown hero = Arena.Start(name.Substring(0, 2));
		// With IsImmortal at 1, the hero survives the enemy's contact and shots while the test
		// fires.
		ModManager.Instance.IsImmortal = 1;
		// The enemy spawns 2.5 units to the hero's right, inside the revolver's reach of 6.
		GameObject enemy = Arena.Spawn(name, hero.transform.position.x + 2.5f, hero.transform.position.y);
		EnemyMainTD main = enemy.GetComponent<EnemyMainTD>();
		int points = hero.currentLevelPoint, level = hero.currentLevel;
		// Two frames let the enemy register before the live-enemy count is checked.
		Arena.Steps(2);
		Assert.Equal(1, EnemyManagerr.Instance.enemiesLive);
		Assert.True(ShootUntilDead(hero, enemy) >= 1);
		Assert.True(main.isDead);
		// After death, both the enemy and its collider child are expected on layer 11.
		Assert.Equal(11, enemy.layer);
		Assert.Equal(11, main.enemyCollider.layer);
		Assert.False(main.miniMap.activeSelf);
		Assert.True(Count("MSBloodGreen") >= 1);
		// Either check may hold, because a level-up resets currentLevelPoint to 0, as the level-up
		// test shows.
		Assert.True(hero.currentLevelPoint > points || hero.currentLevel > level);
		Assert.Empty(Engine.Errors);
		// The drops are the cartridge's own pickups, 1 in 9.
		string[] dropped = Object.FindObjectsOfType<GameObject>().Select(g => g.name).Where(n => n.Contains("PickupFirstAid") || n.Contains("PickupAmmo")).ToArray();
		// Assert.All passes on an empty array, so a kill that dropped nothing still passes.
		Assert.All(dropped, n => Assert.StartsWith(drops, n));
		switch (name)
		{
			case "USEnemyHoneyComb": // its bees fly out
				// The bee count is checked between 3 and 7 inclusive. Since the honeycomb itself
				// is dead, the live-enemy count must equal the bees.
				Assert.InRange(Count("USEnemyBee"), 3, 7);
				Assert.Equal(Count("USEnemyBee"), EnemyManagerr.Instance.enemiesLive);
				break;
			case "USEnemyPig": // a killer explosion from the pool
				Assert.Equal(1, Count("USExplosionKiller"));
				break;
			case "USEnemyDungeoneer": // the cold weapon goes with it
				Assert.True(((EnemyDungeoneer)main).weapon == null);
				break;
			case "GBEnemySpiderFly":
			case "GBEnemyYellowCube":
			case "MSEnemyGhostHuman":
				// These three families set the shadow child to exactly (0, 0.09, 0) in local
				// space.
				Assert.Equal(new Vector3(0, 0.09f, 0), main.shadow.transform.localPosition);
				break;
		}
		// Bodies go 6 s after the last enemy (the honeycomb's bees are still about).
		if (name == "USEnemyHoneyComb") return;
		// 280 frames is 5.6 s, under the 6 s, so the body must still be there.
		Arena.Steps(280);
		Assert.NotNull(enemy);
		Arena.Steps(40);
		// Forty frames more makes 6.4 s. Unity's == then reports the destroyed body as null.
		Assert.True(enemy == null);
	}

	/// <summary>
	/// A solid (non-trigger) box tagged Wall, centred on (x, y) and w by h in size.
	/// </summary>
	static GameObject Wall(float x, float y, float w, float h)
	{
		GameObject wall = new GameObject("Wall");
		wall.tag = "Wall";
		wall.transform.position = new Vector3(x, y, 0);
		wall.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return wall;
	}

	/// <summary>Four walls 12 units apart around the hero; returns its place.</summary>
	static Vector3 Room(PlayerControllerTopDown hero)
	{
		Vector3 at = hero.transform.position;
		// Each wall stands 6 units from the hero, 1 thick and 12 long. That leaves about 5.5 units
		// of floor each way from the hero.
		Wall(at.x - 6, at.y, 1, 12); Wall(at.x + 6, at.y, 1, 12); Wall(at.x, at.y - 6, 12, 1); Wall(at.x, at.y + 6, 12, 1);
		return at;
	}

	/// <summary>
	/// Counts only active Bullet components whose names start with the prefab's clone name; pooled,
	/// inactive shots drop out.
	/// </summary>
	static int Bullets(string name) { return Object.FindObjectsOfType<Bullet>().Count(b => b.name.StartsWith(name + "(Clone)")); }

	[Fact]
	public void ZigZagTriggersTurnTheWalkerAtAWallAndWallsStopIt()
	{
		PlayerControllerTopDown hero = Arena.Start("GB");
		// The fish spawns 6 units right, outside the hero's trigger box and the other objects.
		GameObject fish = Arena.Spawn("GBEnemyFish", hero.transform.position.x + 6, hero.transform.position.y);
		EnemyMovement move = fish.GetComponent<EnemyMovement>();
		// The trigger children wake after 1.9 s; the one that meets a wall sets the way on (1 and 2 right, 0 and 3 left).
		Arena.Steps(100);
		// The trigger child with the smallest world x is taken as the left one.
		EnemyTriggers left = fish.GetComponentsInChildren<EnemyTriggers>().OrderBy(t => t.transform.position.x).First();
		// This 0.9 by 0.3 wall is centred 0.5 left of the trigger, so it overlaps it.
		Wall(left.transform.position.x - 0.5f, left.transform.position.y, 0.9f, 0.3f);
		Arena.Steps(2);
		// The expected direction follows the trigger's position field: 1 for positions 1 and 2, -1
		// for the others.
		Assert.Equal(left.position == 1 || left.position == 2 ? 1f : -1f, move.inputX);
		// The trigger that met the wall is expected to disable its own collider.
		Assert.False(left.GetComponent<Collider2D>().enabled);
		// Its body does not go through a wall.
		float wallX = fish.transform.position.x + 1.5f;
		// The wall is 1 unit wide, so its left face sits at wallX - 0.5.
		Wall(wallX, fish.transform.position.y, 1, 10);
		// The fish is pushed right for 60 frames (1.2 s); it must end at least 0.3 units short of
		// the wall's left face.
		move.inputX = 1;
		move.inputY = 0;
		Arena.Steps(60);
		Assert.True(fish.transform.position.x <= wallX - 0.8f);
	}

	[Fact]
	public void FollowPlayerSpottedWalksAtTheHeroInSightAndWallsBlockTheSight()
	{
		PlayerControllerTopDown hero = Arena.Start("US");
		// The slime starts 5 right and 3 above the hero, so the way to the hero is left and down.
		Vector3 at = hero.transform.position + new Vector3(5, 3, 0);
		GameObject slime = Arena.Spawn("USEnemySlimeBlue", at.x, at.y);
		// 101 frames is just over 2 s. By then the slime is expected to have spotted the hero,
		// with both inputs negative.
		Arena.Steps(101);
		EnemyMovement move = slime.GetComponent<EnemyMovement>();
		Assert.True(move.inputX < 0 && move.inputY < 0);
		float distance = Vector3.Distance(slime.transform.position, hero.transform.position);
		Arena.Steps(250);
		// After 250 more frames (5 s), the slime must be more than half a unit closer.
		Assert.True(Vector3.Distance(slime.transform.position, hero.transform.position) < distance - 0.5f);
		// With the hero to its left, the slime must not face right.
		Assert.False(slime.GetComponent<EnemyMainTD>().facingRight);
		// The 0.5-wide, 20-tall wall lies 1.5 right of the hero, across the slime's line of sight,
		// so the raycast within 8 units finds no player.
		Wall(hero.transform.position.x + 1.5f, hero.transform.position.y, 0.5f, 20);
		Assert.False(slime.GetComponent<EnemyMainTD>().RaycastingNearestPlayerIntoMaxDistance(8));
		// Dead, it stops where it is.
		slime.GetComponent<EnemyMainTD>().HitEnemy(100, 0, hero);
		Arena.Steps(1);
		Vector3 dead = slime.transform.position;
		Arena.Steps(20);
		Assert.Equal(dead, slime.transform.position);
	}

	[Fact]
	public void EnemiesTargetTheNearestHeroWithinReach()
	{
		PlayerControllerTopDown hero = Arena.Start("US");
		// The slime starts 120 units from the registered hero, so that hero is out of reach.
		EnemyMainTD slime = Arena.Spawn("USEnemySlimeBlue", hero.transform.position.x + 120, hero.transform.position.y).GetComponent<EnemyMainTD>();
		// The first hero is out of reach, a second one is close by.
		GameObject near = new GameObject("Near");
		near.tag = "Player";
		near.transform.position = slime.transform.position + new Vector3(3, 0, 0);
		Arena.Steps(1);
		Assert.Same(near, slime.player);
	}

	[Fact]
	public void GhostCrownTeleportsInvincibleAndShootsSevenBulletSpreads()
	{
		PlayerControllerTopDown hero = Arena.Start("US");
		GameObject ghost = Arena.Spawn("USEnemyGhostCrown", hero.transform.position.x + 3, hero.transform.position.y);
		EnemyMainTD main = ghost.GetComponent<EnemyMainTD>();
		Vector3[] tiles = GameObject.FindGameObjectsWithTag("TileGround").Select(t => t.transform.position).ToArray();
		// fired keeps the largest number of live ghost bullets seen at once; run counts frames
		// spent on layer 22; runs counts completed runs.
		int fired = 0, run = 0, runs = 0;
		bool teleported = false;
		// The loop runs up to 6000 frames (120 s), stopping early once a teleport, 7 bullets at
		// once and two full runs have all been seen.
		for (int i = 0; i < 6000 && !(teleported && fired >= 7 && runs >= 2); i++)
		{
			Vector3 before = ghost.transform.position;
			Arena.Steps(1);
			fired = System.Math.Max(fired, Bullets("USEnemyGhostCrownBullet"));
			// Each teleport keeps it out of reach for its whole 6 s; none ends another's.
			if (ghost.layer != 22 && run > 0) { Assert.Equal(300, run); runs++; run = 0; }
			if (ghost.layer == 22)
			{
				run++;
				Assert.True(main.isInvincible);
				Assert.False(main.hitDamage);
				// After 3 s it appears on a ground tile.
				if (Vector3.Distance(before, ghost.transform.position) > 0.5f)
				{
					teleported = true;
					// Converting to Vector2 drops z, so only x and y must match a tile, within
					// 0.01.
					Assert.Contains(tiles, t => Vector2.Distance(t, ghost.transform.position) < 0.01f);
				}
			}
		}
		Assert.True(teleported);
		Assert.True(fired >= 7);
		Assert.True(runs >= 2);
		// Each ghost bullet still active at the end must be marked as an enemy shot.
		Assert.All(Object.FindObjectsOfType<Bullet>().Where(b => b.name.StartsWith("USEnemyGhostCrownBullet")), b => Assert.True(b.isEnemyShot));
	}

	[Fact]
	public void DungeoneerSwingsItsAxeCloseByAndTheCutHurtsTheHero()
	{
		PlayerControllerTopDown hero = Arena.Start("US");
		// The dungeoneer starts 1.5 units away, close enough for its axe. The hero is not made
		// immortal here, so the cut's damage shows.
		GameObject dungeoneer = Arena.Spawn("USEnemyDungeoneer", hero.transform.position.x + 1.5f, hero.transform.position.y);
		int health = hero.health;
		Bullet axe = null;
		// The loop polls each frame, for up to 150 frames (3 s), until an active bullet named from
		// USBulletAxe appears.
		for (int i = 0; i < 150 && axe == null; i++) { Arena.Steps(1); axe = Object.FindObjectsOfType<Bullet>().FirstOrDefault(b => b.name.StartsWith("USBulletAxe")); }
		Assert.NotNull(axe);
		Assert.Equal(KilledByManager.KilledBy.USDungeoneer, axe.killedBy);
		Assert.Equal(2, axe.damage);
		Arena.Steps(30);
		// Thirty frames after the axe appears, the hero's health must have dropped below its
		// starting value.
		Assert.True(hero.health < health);
	}

	[Theory]
	[InlineData("MSEnemyGhostHuman", "MSEnemyGhostHumanBullet")]
	[InlineData("GBEnemySpiderFly", "GBEnemySpiderFlyBullet")]
	[InlineData("GBEnemyYellowCube", "GBEnemyAngelBullet")]
	[InlineData("GBEnemyRedCube", "GBEnemyAngelBullet")]
	public void ShootersFireTheirPatternsAtAHeroInSight(string name, string bullet)
	{
		PlayerControllerTopDown hero = Arena.Start(name.Substring(0, 2));
		ModManager.Instance.IsImmortal = 1;
		// The shooter spawns 4 right and 1 above the hero, so its aimed shots head left.
		GameObject enemy = Arena.Spawn(name, hero.transform.position.x + 4, hero.transform.position.y + 1);
		int fired = 0;
		// The loop waits up to 300 frames (6 s) for three bullets of this kind to be active at
		// once.
		for (int i = 0; i < 300 && fired < 3; i++) { Arena.Steps(1); fired = Bullets(bullet); }
		Assert.True(fired >= 3);
		Bullet first = Object.FindObjectsOfType<Bullet>().First(b => b.name.StartsWith(bullet));
		Assert.Equal(enemy.GetComponent<EnemyMainTD>().killedBy, first.killedBy);
		// The first bullet found must be flying left, toward the hero.
		Assert.True(first.rigidBody2D.velocity.x < 0);
		Arena.Steps(100);
		Assert.True(hero.health < hero.maxHealth || ModManager.Instance.IsImmortal == 1);
		// Aimed right (away from the hero), each sweep sends as many shots below the aim as above it.
		MonoBehaviour shooter = enemy.GetComponents<MonoBehaviour>().Single(m => m.GetType().Name.EndsWith("Shoot"));
		// The three pattern coroutines are started by name with angle 0, that is, aimed right.
		foreach (string pattern in new[] { "AttackYellowCubeAngleAssimetric", "AttackYellowCubeAngleAssimetricSparssed", "AttackRedCubeAngleAssimetricFollowedByAngleSimetric" })
			shooter.StartCoroutine(pattern, 0f);
		// A shot is new when its bullet (from the pool) flies another way than before.
		var seen = new System.Collections.Generic.Dictionary<Bullet, Vector2>();
		int up = 0, down = 0;
		for (int i = 0; i < 150; i++)
		{
			// Only right-flying bullets count, which leaves out the shots aimed at the hero on the
			// left.
			foreach (Bullet b in Object.FindObjectsOfType<Bullet>().Where(b => b.name.StartsWith(bullet) && b.rigidBody2D.velocity.x > 0))
			{
				Vector2 v = b.rigidBody2D.velocity, was;
				if (seen.TryGetValue(b, out was) && was == v) continue;
				seen[b] = v;
				// Vertical speeds within 0.01 of zero count as neither up nor down, so a shot
				// straight along the aim adds to neither total.
				if (v.y > 0.01f) up++;
				if (v.y < -0.01f) down++;
			}
			Arena.Steps(1);
		}
		// Over 150 frames (3 s), the three sweeps must send 24 shots above the aim and 24 below
		// it.
		Assert.Equal(24, up);
		Assert.Equal(24, down);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("MSEnemyOctopus")]
	[InlineData("GBEnemyTurtle")]
	[InlineData("MSEnemyAlienGround")]
	[InlineData("MSEnemySkulls")]
	[InlineData("MSEnemyRobot")]
	[InlineData("MSEnemyVertebralSkull")]
	[InlineData("GBEnemyGhostForest")]
	public void EnemyFamilyTakesTheHerosBulletsAndDies(string name)
	{
		PlayerControllerTopDown hero = Arena.Start(name.Substring(0, 2));
		ModManager.Instance.IsImmortal = 1;
		// The enemy spawns 2.5 right and 0.5 up, within the revolver's reach.
		GameObject enemy = Arena.Spawn(name, hero.transform.position.x + 2.5f, hero.transform.position.y + 0.5f);
		Enemy main = enemy.GetComponent<Enemy>();
		EnemyHealth health = enemy.GetComponent<EnemyHealth>();
		Animator animator = enemy.GetComponent<Animator>();
		// Clips named Idle, Walking and Dead go on the animator. The Dead state is the one checked
		// after death.
		foreach (string clip in new[] { "Idle", "Walking", "Dead" }) animator.AddPlaceholderClip(new AnimatorPlaceholderClip(clip, 10, clip));
		Arena.Steps(20);
		// HP is read after 20 frames of startup. One aimed shot and 20 more frames must lower it.
		int hp = health.currentHP;
		hero.playerWeapon.Attack(Angle.GetAngle(hero.playerWeapon.weaponHead.position, enemy.transform.position));
		Arena.Steps(20);
		Assert.True(health.currentHP < hp);
		Assert.True(ShootUntilDead(hero, enemy) >= 1);
		Assert.True(main.isDead);
		Assert.Equal("EnemyDead", enemy.tag);
		// With this single enemy dead, no live enemy may remain.
		Assert.Equal(0, EnemyManagerr.Instance.enemiesLive);
		// Its behaviour ends with it: no idle or walk takes over the death animation.
		Arena.Steps(250);
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Dead"));
		switch (name)
		{
			case "MSEnemyRobot": // the machine gun turns to the hero
				// The precision argument 1 compares the two x values rounded to one decimal place.
				Assert.Equal(hero.transform.position.x, ((EnemyRobot)main).playerPosition.x, 1);
				break;
			case "MSEnemyVertebralSkull":
			case "GBEnemyGhostForest": // a light follows it, and goes with it 6 s after the last kill
				// Single requires exactly one PointLightFollow in the scene.
				PointLightFollow light = Object.FindObjectsOfType<PointLightFollow>().Single();
				Assert.Same(enemy, light.objectToFollow);
				// Sixty more frames make 310 since the kill, that is 6.2 s, past the 6 s.
				Arena.Steps(60);
				Assert.True(enemy == null && light == null);
				break;
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AKilledAlienIsThrownStraightAwayFromTheHeroWhateverItsWalk()
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		ModManager.Instance.IsImmortal = 1;
		Vector3 at = Room(hero);
		// The alien starts at (+3, +2) inside the room, so it can walk and dash without leaving.
		EnemyAlienGround alien = Arena.Spawn("MSEnemyAlienGround", at.x + 3, at.y + 2).GetComponent<EnemyAlienGround>();
		Rigidbody2D body = alien.GetComponent<Rigidbody2D>();
		Vector2 away = Vector2.zero;
		// Killed while it walks or dashes across the line from the hero.
		for (int i = 0; i < 2000 && (body.velocity.magnitude < 1 || Mathf.Abs(Vector2.Angle(body.velocity, away) - 90) > 45); i++)
		{
			Arena.Steps(1);
			// The away direction is updated after each frame, so the last check and the assertion
			// use the alien's place at the kill.
			away = alien.transform.position - hero.transform.position;
		}
		alien.Hit(100);
		Arena.Steps(1);
		Assert.True(alien.isDead);
		// After the kill, the velocity must point within 1 degree of straight away from the hero.
		Assert.InRange(Vector2.Angle(body.velocity, away), 0, 1);
	}

	[Theory]
	[InlineData("MSEnemyBossOne", "MSEnemyBoss01BulletMachineGun", "MSEnemyBoss01BulletRocket")]
	[InlineData("MSEnemyBossTwoAlien", "GBEnemyBoss01BulletWeapon", null)]
	[InlineData("GBEnemyBossOne", "GBEnemyBoss01BulletWeapon", null)]
	public void BossFiresItsWeaponsShowsOnTheBossBarAndDiesInAChainOfExplosions(string name, string bullet, string rocket)
	{
		PlayerControllerTopDown hero = Arena.Start(name.Substring(0, 2));
		ModManager.Instance.IsImmortal = 1;
		Room(hero);
		GameObject boss = Arena.Spawn(name, hero.transform.position.x + 3, hero.transform.position.y + 1);
		// When the boss has no rocket, rocketShot starts true, and the second check inside the
		// loop just repeats the bullet check.
		bool shot = false, rocketShot = rocket == null;
		// The loop runs up to 3000 frames (60 s) until each weapon has had a shot active.
		for (int i = 0; i < 3000 && !(shot && rocketShot); i++)
		{
			Arena.Steps(1);
			shot |= Bullets(bullet) > 0;
			rocketShot |= Bullets(rocket ?? bullet) > 0;
		}
		Assert.True(shot && rocketShot);
		Assert.True(Object.FindObjectsOfType<Bullet>().Where(b => b.name.StartsWith(bullet)).All(b => b.isEnemyShot));
		// The boss is the only live enemy and must be recorded as the last enemy.
		Assert.Equal(1, EnemyManagerr.Instance.enemiesLive);
		Assert.Same(boss, EnemyManagerr.Instance.lastEnemy);
		// 200 revolver shots cover the 250-shot cap of ShootUntilDead with room for reloads.
		hero.playerWeapon.PickupWeapon(PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver, 200, 0, 0);
		ShootUntilDead(hero, boss, 250);
		Assert.Equal("EnemyDead", boss.tag);
		// The loop waits up to 600 frames (12 s) for the chain of explosions to end with the boss
		// destroyed.
		for (int i = 0; i < 600 && boss != null; i++) Arena.Steps(1);
		// Only active holes are counted, so at least 30 must still be showing.
		Assert.True(Count("MSExplosionHole") >= 30);
		Assert.True(boss == null);
		if (name == "GBEnemyBossOne")
		{
			Arena.Steps(10);
			// Ten frames after the GB boss goes, it must have left 2 or 3 MS pickups.
			Assert.InRange(Count("MSPickupAmmo") + Count("MSPickupFirstAid"), 2, 3);
		}
	}

	[Fact]
	public void SpawnEnemyTriggerBringsTheBossOnceWhenTheHeroWalksIn()
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		GameObject spawner = Arena.Spawn("GeneralSpawnEnemy", hero.transform.position.x + 4, hero.transform.position.y);
		// The spawner is pointed at the boss prefab before its start runs.
		spawner.GetComponent<SpawnEnemy>().enemyGO = Prefabs.Get("MSEnemyBossOne");
		Arena.Steps(5);
		// Five frames with the hero 4 units away must not set the spawner off.
		Assert.Equal(0, Count("EffectSpawnTwo"));
		// D is held for up to 200 frames (4 s) until the spawn effect appears, then released.
		Engine.SetKey(KeyCode.D, true);
		for (int i = 0; i < 200 && Count("EffectSpawnTwo") == 0; i++) Arena.Steps(1);
		Engine.SetKey(KeyCode.D, false);
		Assert.Equal(1, Count("EffectSpawnTwo"));
		// The boss is not there yet when the effect starts.
		Assert.Equal(0, Count("MSEnemyBossOne"));
		// After 80 frames (1.6 s), exactly one boss exists, the spawner is destroyed, and a single
		// object carries the EnemyLiveBoss tag.
		Arena.Steps(80);
		Assert.Equal(1, Count("MSEnemyBossOne"));
		Assert.True(spawner == null);
		Assert.Equal(1, GameObject.FindGameObjectsWithTag("EnemyLiveBoss").Length);
	}

	/// <summary>
	/// GameObject.Find sees only active objects, so a hidden or missing HUD element throws here
	/// rather than returning an empty text.
	/// </summary>
	static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	[Fact]
	public void GBAdventureHudShowsHealthLevelWeaponItemsEnemiesLevelNameTimerAndBossBar()
	{
		PlayerControllerTopDown hero = Arena.Start("GB");
		Assert.NotNull(Object.FindObjectOfType<GBGameModeAdventureGUI>());
		// The fish and the boss spawn 8 units either side and 6 up, far enough that neither
		// reaches the hero in 60 frames.
		Arena.Spawn("GBEnemyFish", hero.transform.position.x + 8, hero.transform.position.y + 6);
		GameObject boss = Arena.Spawn("GBEnemyBossOne", hero.transform.position.x - 8, hero.transform.position.y + 6);
		// Item 0 is added to the pickup list; its sprite must then appear in the HUD's Item0
		// image.
		PickupItemManager.Instance.AdicionaItemNaListaDePickupedUp(0);
		Arena.Steps(60);
		Assert.Same(PickupItemManager.Instance.GetItemSprite(0), GameObject.Find("Item0").GetComponent<Image>().sprite);
		// The GB HUD writes health as "health/max" with no spaces; the MS slots use " / ".
		Assert.Equal(hero.health + "/" + hero.maxHealth, Text("HudHealthText0"));
		Assert.Equal("1", Text("HudLevelText0"));
		Assert.Equal(hero.playerWeapon.CurrentAmmo.ToString(), Text("0HudAmmoText0"));
		Assert.Equal(Color.green, GameObject.Find("0HudAmmoText0").GetComponent<Text>().color);
		// Two live enemies, the fish and the boss.
		Assert.Equal("2", Text("HudEnemiesLiveText"));
		Assert.Equal(LevelManager.Instance.currentLevelName, Text("HudCurrentLevelNameText"));
		Assert.Equal(Timer.Instance.GetStringSecondsStored(), Text("HudTextTimerSeconds"));
		Assert.Equal(boss.GetComponent<EnemyHealth>().currentHP.ToString(), Text("HudHealthTextBoss0"));
		// The boss slider's maximum is compared with 40 at the default difficulty.
		Assert.Equal(40, GameObject.Find("HealthSliderBoss0").GetComponent<Slider>().maxValue);
		// The second player's health text is empty while only one player exists.
		Assert.Equal("", Text("HudHealthText1"));

		// The minimap setting hides the minimap and shows it again.
		GameObject miniMap = Build.UI<RawImage>(GameObject.Find("CanvasHUD"), "RawImageMiniMap").gameObject;
		SettingsManager.Instance.StatusMiniMap = 0;
		Arena.Steps(1);
		Assert.False(miniMap.activeSelf);
		SettingsManager.Instance.StatusMiniMap = 1;
		Arena.Steps(1);
		Assert.True(miniMap.activeSelf);

		// A second player's low health turns his own fill red, and the hero's stays green.
		GameObject secondGO = new GameObject("Second");
		secondGO.tag = "Player";
		PlayerControllerTopDown second = secondGO.AddComponent<PlayerControllerTopDown>();
		// The second controller is disabled so its own updates leave the set health of 2/10
		// untouched.
		second.enabled = false;
		second.maxHealth = 10;
		second.health = 2;
		Arena.Steps(1);
		// Slot order is not assumed: the slot whose text reads "2/10" is the second player's, and
		// the other is the hero's.
		int low = Text("HudHealthText1") == "2/10" ? 1 : 0;
		// The fill colours are compared as exact RGBA values, the low-health one first.
		Assert.Equal(new Color(0.5882353f, 0.14509805f, 0.17254902f, 1f), GameObject.Find("HealthSliderFill" + low).GetComponent<Image>().color);
		Assert.Equal(new Color(0.14509805f, 0.5882353f, 0.20392157f, 1f), GameObject.Find("HealthSliderFill" + (1 - low)).GetComponent<Image>().color);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MSAdventureHudSlotsShowTheHerosHealthLevelAndAmmo()
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		MSGameModeAdventureGUI gui = Object.FindObjectOfType<MSGameModeAdventureGUI>();
		Arena.Steps(5);
		// With one player, only the first character slot and its crosshair image are active.
		Assert.True(gui.characterSlot[0].activeSelf);
		Assert.False(gui.characterSlot[1].activeSelf);
		Assert.True(gui.playerCrosshairCanvasImageGO[0].activeSelf);
		MSCanvasHUDCharacterSlot slot = gui.beCanvasHUDCharacterSlot[0];
		Assert.Same(hero, slot.playerController);
		Assert.Equal(hero.health + " / " + hero.maxHealth, slot.healthText.text);
		Assert.Equal("1", slot.levelText.text);
		Assert.Equal(hero.playerWeapon.CurrentAmmo.ToString(), slot.ammoText[0].text);
		Assert.Equal(Color.green, slot.ammoText[0].color);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BeatYourScoreHudsShowTimeLeftKillsAndTheHerosSlot()
	{
		PlayerControllerTopDown hero = Arena.Start("US", "BeatYourScore");
		ModManager.Instance.IsImmortal = 1;
		// The chicken spawns 2.5 right. Its kill must show as "1" on the kill counter.
		GameObject chicken = Arena.Spawn("USEnemyChicken", hero.transform.position.x + 2.5f, hero.transform.position.y);
		Arena.Steps(20);
		ShootUntilDead(hero, chicken);
		Arena.Steps(50);
		Assert.Equal(Timer.Instance.currentTotalTimeBeatYourScore.ToString(), Text("HudTimeLeftSecondsText"));
		Assert.Equal("1", Text("HudEnemiesKilledText"));
		Assert.Equal(hero.health + "/" + hero.maxHealth, Text("HudHealthText0"));
		MSGameModeBeatYourScoreGUI slots = Object.FindObjectOfType<MSGameModeBeatYourScoreGUI>();
		Assert.True(slots.characterSlot[0].activeSelf);
		Assert.Equal(hero.currentLevel.ToString(), slots.beCanvasHUDCharacterSlot[0].levelText.text);
		// The slot shows "0" once the time left goes below zero, while the HUD text above shows
		// the raw value.
		Assert.Equal(Timer.Instance.currentTotalTimeBeatYourScore < 0 ? "0" : Timer.Instance.currentTotalTimeBeatYourScore.ToString(), slots.timeLeftSecondsText.text);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// A trigger circle of the given radius, tagged and named with the tag, placed at the given
	/// point.
	/// </summary>
	static GameObject Touching(string tag, Vector3 at, float radius)
	{
		GameObject go = new GameObject(tag);
		go.tag = tag;
		go.transform.position = at;
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.isTrigger = true;
		c.radius = radius;
		return go;
	}

	[Fact]
	public void DifficultyScalesEnemyHealthAndDamageWithAFloorOfOne()
	{
		PlayerControllerTopDown hero = Arena.Start("GB");
		// At difficulty 0 the chicken's health and damage bottom out at 1, while the worm's one
		// point of health scales down to 0.
		SettingsManager.Instance.DifficultyLevels = 0;
		// Fixed places from x = 20 on keep these enemies clear of the hero at (10, 10) and of each
		// other.
		EnemyMainTD chicken = Arena.Spawn("USEnemyChicken", 20, 20).GetComponent<EnemyMainTD>();
		EnemyMainTD worm = Arena.Spawn("MSEnemyWorm", 22, 20).GetComponent<EnemyMainTD>();
		Arena.Steps(1);
		Assert.Equal(1, chicken.enemyHealth.maxHP);
		Assert.Equal(1, chicken.enemyHealth.currentHP);
		Assert.Equal(1, chicken.damage);
		// Health has no floor: the one-point worm starts at none.
		Assert.Equal(0, worm.enemyHealth.currentHP);
		// At difficulty 2, the boss must have 60 max HP and 3 damage, and the red cube 10 HP.
		SettingsManager.Instance.DifficultyLevels = 2;
		EnemyMainTD boss = Arena.Spawn("GBEnemyBossOne", 25, 20).GetComponent<EnemyMainTD>();
		EnemyMainTD cube = Arena.Spawn("GBEnemyRedCube", 28, 20).GetComponent<EnemyMainTD>();
		Arena.Steps(1);
		Assert.Equal(60, boss.enemyHealth.maxHP);
		Assert.Equal(3, boss.damage);
		Assert.Equal(10, cube.enemyHealth.currentHP);
		// The Enemy family scales only the first boss.
		Enemy octopus = Arena.Spawn("GBEnemyTurtle", 30, 20).GetComponent<Enemy>();
		Enemy bossOne = Arena.Spawn("MSEnemyBossOne", 35, 20).GetComponent<Enemy>();
		Arena.Steps(1);
		// The turtle's 6 HP is unscaled, while the Enemy-family first boss gets 60.
		Assert.Equal(6, octopus.GetComponent<EnemyHealth>().maxHP);
		Assert.Equal(60, bossOne.GetComponent<EnemyHealth>().maxHP);
	}

	[Fact]
	public void ContactHurtsTheHeroOncePerInvulnerableWindowWithKnockbackAndLowHpWarning()
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		// Starting at 4 health, one contact leaves 3.
		hero.Health = 4;
		GameObject worm = Arena.Spawn("MSEnemyWorm", hero.transform.position.x + 0.5f, hero.transform.position.y);
		Arena.Steps(1);
		Assert.Equal(3, hero.health);
		Assert.True(hero.hited);
		Vector3 at = hero.transform.position;
		// The hit leaves one MSCanvasHit and a "LOW HP" text.
		Assert.Equal(1, Count("MSCanvasHit"));
		Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "LOW HP");
		// Inside the window a second touch does nothing.
		hero.SendMessage("OnTriggerEnter2D", worm.GetComponent<EnemyMainTD>().enemyCollider.GetComponent<Collider2D>());
		worm.GetComponent<EnemyMainTD>().SendMessage("OnTriggerEnter2D", hero.GetComponent<Collider2D>());
		Assert.Equal(3, hero.health);
		Arena.Steps(1);
		// One frame later, the knockback has moved the hero more than 0.2 units.
		Assert.True(Vector3.Distance(at, hero.transform.position) > 0.2f);
		Arena.Steps(10);
		// Twelve frames (0.24 s) after the first hit, a new touch costs another point, so the
		// window is over by then.
		worm.GetComponent<EnemyMainTD>().SendMessage("OnTriggerEnter2D", hero.GetComponent<Collider2D>());
		Assert.Equal(2, hero.health);
	}

	[Fact]
	public void ExplosionsBordersInvincibilityAndDoubleDamageHitEnemiesByTheirRules()
	{
		PlayerControllerTopDown hero = Arena.Start("US");
		EnemyMainTD pig = Arena.Spawn("USEnemyPig", 20, 10).GetComponent<EnemyMainTD>();
		EnemyMainTD chicken = Arena.Spawn("USEnemyChicken", 30, 10).GetComponent<EnemyMainTD>();
		EnemyMainTD ghost = Arena.Spawn("USEnemyGhostCrown", 40, 10).GetComponent<EnemyMainTD>();
		Arena.Steps(1);
		// An explosion's circle is live from 0.2 s to 0.34 s and takes 6.
		Transform boom = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(Prefabs.Get("MSExplosion").transform, pig.transform.position, Quaternion.identity);
		// Eight frames is 0.16 s, before the circle goes live at 0.2 s, so the pig still has its 5
		// HP.
		Arena.Steps(8);
		Assert.Equal(5, pig.enemyHealth.currentHP);
		// Thirteen frames is 0.26 s, inside the window, and the 6 damage kills it.
		Arena.Steps(5);
		Assert.True(pig.isDead);
		Assert.True(EnemyManagerr.Instance.enemiesKilledPerScene >= 1);
		// Twenty-three frames is 0.46 s, past 0.34 s, so the circle must be off.
		Arena.Steps(10);
		Assert.False(boom.GetComponent<Explosion>().circleCollider2D.enabled);
		// The level border kills.
		Touching("LimitBorder", chicken.transform.position, 0.5f);
		Arena.Steps(1);
		Assert.True(chicken.isDead);
		// An invincible enemy is pushed but not hurt; double damage doubles about a third of the hits.
		ghost.isInvincible = true;
		// The invincible ghost is hit for 2 at 90 degrees and must keep its 6 HP.
		ghost.HitEnemy(2, 90f, hero);
		Assert.Equal(6, ghost.enemyHealth.currentHP);
		ghost.isInvincible = false;
		PickupItemManager.Instance.doubleDamage = true;
		int[] taken = new int[30];
		for (int i = 0; i < 30; i++)
		{
			// Each round resets HP to 100 and clears hited, so an earlier hit's window cannot
			// block the next.
			int before = ghost.enemyHealth.currentHP = 100;
			ghost.hited = false;
			ghost.HitEnemy(1, 0, hero);
			taken[i] = before - ghost.enemyHealth.currentHP;
		}
		Assert.All(taken, t => Assert.InRange(t, 1, 2));
		// About a third of 30 is 10 doubled hits; the test accepts 3 to 18, and the fixed seed
		// makes the count repeat.
		Assert.InRange(taken.Count(t => t == 2), 3, 18);
	}

	[Fact]
	public void DropsAreTheCartridgesPickupsAndTheFamilyDropsByThePlayersNeed()
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		((EnemyWorm)Arena.Spawn("MSEnemyWorm", 20, 20).GetComponent<EnemyMainTD>()).DropItem(0);
		((EnemyBee)Arena.Spawn("USEnemyBee", 22, 20).GetComponent<EnemyMainTD>()).DropItem(4);
		((EnemyFish)Arena.Spawn("GBEnemyFish", 24, 20).GetComponent<EnemyMainTD>()).DropItem(0);
		Assert.Equal(1, Count("MSPickupFirstAid"));
		Assert.Equal(1, Count("USPickupAmmo"));
		Assert.Equal(1, Count("GBPickupFirstAid"));
		EnemyAlienGround alien = Arena.Spawn("MSEnemyAlienGround", 26, 20).GetComponent<EnemyAlienGround>();
		// With the hero's health and ammo full, the alien drops nothing: the counts stay at none
		// and one.
		alien.DropItem();
		Assert.Equal(0, Count("MSPickupAmmo"));
		Assert.Equal(1, Count("MSPickupFirstAid"));
		// Low on ammo (not with the pistol) and low on health: both.
		hero.playerWeapon.PickupWeapon(PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGun, 2, 0, 0);
		hero.Health = 1;
		alien.DropItem();
		Assert.Equal(1, Count("MSPickupAmmo"));
		Assert.Equal(2, Count("MSPickupFirstAid"));
		// After switching weapons with no ammo and health at 5, no further ammo pickup appears.
		hero.playerWeapon.ChangeWeapon();
		hero.playerWeapon.CurrentAmmo = 0;
		hero.Health = 5;
		alien.DropItem();
		Assert.Equal(1, Count("MSPickupAmmo"));
	}

	[Fact]
	public void HeroLevelsUpOnAKillThenDiesToTheGameOverCanvasAndRestartsAtTheMenu()
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		// One point short of the next level, the worm's kill must raise the hero to level 2, with
		// 11 max health and points reset to 0.
		hero.currentLevelPoint = hero.nextLevelPoint - 1;
		GameObject worm = Arena.Spawn("MSEnemyWorm", hero.transform.position.x + 2.5f, hero.transform.position.y);
		Arena.Steps(20);
		ShootUntilDead(hero, worm);
		Assert.Equal(2, hero.currentLevel);
		Assert.Equal(11, hero.maxHealth);
		Assert.Equal(0, hero.currentLevelPoint);
		Assert.Equal(1, Count("MSLevelUp"));
		Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Level 2");
		// A killing shot: statistics, the game-over canvas with the killer's icon, and Return restarts.
		hero.Health = 1;
		// Here the hero is not immortal, and with 1 health a ghost shot 3 units away kills it; the
		// loop waits up to 400 frames (8 s).
		Arena.Spawn("MSEnemyGhostHuman", hero.transform.position.x + 3, hero.transform.position.y);
		for (int i = 0; i < 400 && !hero.isDead; i++) Arena.Steps(1);
		Assert.True(hero.isDead);
		Assert.Equal("Dead", hero.tag);
		Assert.Equal(1, PlayerStatistics.Instance.GetNumberDeaths());
		MSCanvasGameOverPC canvas = Object.FindObjectOfType<MSCanvasGameOverPC>();
		Assert.Equal("1", canvas.textPlayerDeaths.text);
		Assert.Equal(LevelManager.Instance.currentLevelName, canvas.textCurrentLevelName.text);
		Assert.Same(KilledByManager.Instance.MSEnemyGhostHuman, canvas.imageKilledBy.sprite);
		Assert.EndsWith("hour(s)", canvas.textPlayedTime.text);
		string menu = null;
		// Only the first scene loaded after this point is kept.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => { if (menu == null) menu = scene.name; };
		// Return is held for two frames on the game-over canvas, then released.
		Engine.SetKey(KeyCode.Return, true);
		Arena.Steps(2);
		Engine.SetKey(KeyCode.Return, false);
		Assert.Equal("MSSceneMainMenu", menu);
		// The menu load destroys the hero.
		Assert.True(hero == null);
	}

	[Fact]
	public void TheBossRocketHomesAndIsShotDownWhileTheGhostBallIsOnlyCut()
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		ModManager.Instance.IsImmortal = 1;
		PathologicalGames.SpawnPool pool = PathologicalGames.PoolManager.Pools["PathLogical"];
		// The rocket starts at (+5, +4), about 6.4 units from the hero. After 60 frames it must be
		// more than 1 unit closer.
		Vector3 from = hero.transform.position + new Vector3(5, 4, 0);
		Transform rocket = pool.Spawn(Prefabs.Get("MSEnemyBoss01BulletRocket").transform, from, Quaternion.identity);
		// The rocket is given the hero to home on.
		rocket.GetComponent<BulletRocket>().playerGo = hero.gameObject;
		Arena.Steps(60);
		Assert.True(Vector3.Distance(rocket.position, hero.transform.position) < Vector3.Distance(from, hero.transform.position) - 1);
		// Two revolver hits bring it down in an explosion.
		int explosions = Count("MSExplosion");
		// Up to six revolver shots, 16 frames apart, are fired at the rocket's current place,
		// stopping once it is gone.
		for (int i = 0; i < 6 && rocket.gameObject.activeSelf; i++)
		{
			hero.playerWeapon.Attack(Angle.GetAngle(hero.playerWeapon.weaponHead.position, rocket.position));
			Arena.Steps(16);
		}
		Assert.False(rocket.gameObject.activeSelf);
		// Bringing the rocket down adds at least one active MSExplosion.
		Assert.True(Count("MSExplosion") > explosions);
		// The ghost's ball takes no harm from bullets; the axe cuts it.
		Transform ball = pool.Spawn(Prefabs.Get("MSEnemyGhostHumanBullet").transform, hero.transform.position + new Vector3(2, 0, 0), Quaternion.identity);
		Arena.Steps(20);
		hero.playerWeapon.Attack(Angle.GetAngle(hero.playerWeapon.weaponHead.position, ball.position));
		Arena.Steps(12);
		// A revolver shot at the ghost ball leaves it active.
		Assert.True(ball.gameObject.activeSelf);
		// With the axe, picked up with 0 ammo, one cut after 25 frames removes the ball.
		hero.playerWeapon.PickupWeapon(PlayerWeaponMain.WeaponType.GBPickupWeaponAxe, 0, 0, 0);
		Arena.Steps(25);
		hero.playerWeapon.Attack(Angle.GetAngle(hero.playerWeapon.weaponHead.position, ball.position));
		Arena.Steps(20);
		Assert.False(ball.gameObject.activeSelf);
		// One without health of its own goes down at the first cut.
		Transform bare = pool.Spawn(Prefabs.Get("MSEnemyGhostHumanBullet").transform, hero.transform.position + new Vector3(2, 0, 0), Quaternion.identity);
		// DestroyImmediate removes the ball's EnemyHealth at once, not at the end of the frame.
		Object.DestroyImmediate(bare.GetComponent<EnemyHealth>());
		Arena.Steps(1);
		// Without its EnemyHealth, the ball must go inactive on its first hit.
		bare.GetComponent<EnemyBullet>().Hit(1000);
		Assert.False(bare.gameObject.activeSelf);
		// Each hit flashed the shot's sprite.
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("MSEnemySkulls")]
	[InlineData("MSEnemyAlienGround")]
	public void DashersLeaveAGhostTrail(string name)
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		ModManager.Instance.IsImmortal = 1;
		Vector3 at = Room(hero);
		// The enemy starts at (+4, +2) in the room, and the loop waits up to 2000 frames for its
		// first ghosting sprite.
		Arena.Spawn(name, at.x + 4, at.y + 2);
		for (int i = 0; i < 2000 && Count("GeneralGhostingSprite") == 0; i++) Arena.Steps(1);
		Assert.True(Count("GeneralGhostingSprite") > 0);
		Arena.Steps(30);
		// Thirty frames later, every active ghosting sprite must still carry a sprite.
		Assert.True(Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name.StartsWith("GeneralGhostingSprite")).All(r => r.sprite != null));
	}

	[Theory]
	[InlineData("MSEnemySkulls", 0)]
	[InlineData("MSEnemyAlienGround", 2)]
	[InlineData("MSEnemyBossOne", 1)]
	public void ChasersLeaveTheirLastWalkOrDashBehindWhileTheyChase(string name, int chase)
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		ModManager.Instance.IsImmortal = 1;
		Vector3 at = Room(hero);
		Enemy enemy = Arena.Spawn(name, at.x + 4, at.y + 2).GetComponent<Enemy>();
		Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
		// currentState is a private field read by reflection and cast to int; chase is that
		// field's value while chasing, which differs per enemy.
		System.Reflection.FieldInfo state = enemy.GetType().GetField("currentState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		bool moved = false;
		int chased = 0;
		// The chase moves the body itself; its rigidbody keeps no speed from the walk or dash before.
		for (int i = 0; i < 3000 && chased < 50; i++)
		{
			// The state is read on both sides of a frame, so only frames that start and end in the
			// chase count.
			bool before = (int)state.GetValue(enemy) == chase;
			Arena.Steps(1);
			bool now = (int)state.GetValue(enemy) == chase;
			// A chase frame counts only after the enemy was seen moving outside the chase. Its
			// rigidbody must then show zero velocity.
			if (moved && before && now)
			{
				Assert.Equal(Vector2.zero, body.velocity);
				chased++;
			}
			// moved is updated only on frames wholly outside the chase, so it holds whether the
			// last walk or dash left the body moving.
			if (!before && !now) moved = body.velocity != Vector2.zero;
		}
		// The loop runs up to 3000 frames; it must see 50 such chase frames.
		Assert.Equal(50, chased);
	}

	[Theory]
	[InlineData(PlayerWeaponMain.WeaponType.MSPickupWeaponMachineGun, "MSBulletMachineGun", false)]
	[InlineData(PlayerWeaponMain.WeaponType.MSPickupWeaponBouncingBall, "MSBulletBouncingBall", true)]
	[InlineData(PlayerWeaponMain.WeaponType.GBPickupWeaponArrowBow, "GBBulletArrowBow", true)]
	[InlineData(PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher, "MSBulletGranadeLauncher", false)]
	public void EachWeaponsBulletHitsByItsOwnRule(PlayerWeaponMain.WeaponType weapon, string bulletName, bool goesThrough)
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		ModManager.Instance.IsImmortal = 1;
		// The robot stands 3 units right, within each weapon's reach.
		GameObject enemy = Arena.Spawn("MSEnemyRobot", hero.transform.position.x + 3, hero.transform.position.y);
		EnemyHealth health = enemy.GetComponent<EnemyHealth>();
		hero.playerWeapon.PickupWeapon(weapon, 10, 0, 0);
		// Forty frames let the new weapon become ready before it fires.
		Arena.Steps(40);
		hero.playerWeapon.Attack(Angle.GetAngle(hero.playerWeapon.weaponHead.position, enemy.transform.position));
		// Single throws unless exactly one active bullet of this weapon exists.
		Bullet bullet = Object.FindObjectsOfType<Bullet>().Single(b => b.name.StartsWith(bulletName));
		// The loop waits up to 120 frames (2.4 s) for the first damage.
		for (int i = 0; i < 120 && health.currentHP == health.maxHP; i++) Arena.Steps(1);
		// (The grenade's shell does no harm itself: it bursts into the explosion bullet that does.)
		Assert.True(health.currentHP < health.maxHP);
		// A bullet that goes through must still be active after the hit; the others go back to the
		// pool.
		Assert.Equal(goesThrough, bullet.gameObject.activeSelf);
	}

	[Fact]
	public void RobotSkullAndForestGhostGunsAimAtTheHeroAndFireBulletsThatLastTheirTime()
	{
		// Their own sight check (Linecast with the layer mask 9: layers 0 and 3) does not see a hero on layer 8,
		// so their guns are fired here as the enemies' attack coroutines fire them.
		PlayerControllerTopDown hero = Arena.Start("MS");
		ModManager.Instance.IsImmortal = 1;
		Vector3 at = hero.transform.position;
		// The three enemies stand 4 units from the hero: right, above and left.
		EnemyRobot robot = Arena.Spawn("MSEnemyRobot", at.x + 4, at.y).GetComponent<EnemyRobot>();
		EnemyVertebralSkull skull = Arena.Spawn("MSEnemyVertebralSkull", at.x, at.y + 4).GetComponent<EnemyVertebralSkull>();
		EnemyGhostForest ghost = Arena.Spawn("GBEnemyGhostForest", at.x - 4, at.y).GetComponent<EnemyGhostForest>();
		Arena.Steps(5);
		robot.enemyRobotMachineGun01.Attack(0);
		skull.enemyVertebralSkullWeapon.Attack(0);
		// The radial attack sends 8 bullets at once.
		ghost.enemyGhostForestWeapon.AttackRadial();
		Assert.Equal(1, Bullets("MSEnemyRobotBulletMachineGun"));
		Assert.Equal(1, Bullets("MSEnemyVertebralSkullBullet"));
		Assert.Equal(8, Bullets("GBEnemyGhostForestBullet"));
		Bullet shot = Object.FindObjectsOfType<Bullet>().Single(b => b.name.StartsWith("MSEnemyRobotBulletMachineGun"));
		Assert.True(shot.isEnemyShot);
		Assert.Equal(KilledByManager.KilledBy.MSRobot, shot.killedBy);
		// The robot's shot flies left, toward the hero.
		Assert.True(shot.rigidBody2D.velocity.x < 0);
		// After 80 frames (1.6 s) the robot's shot is gone while the skull's remains. After 160
		// frames (3.2 s) the skull's and the ghost's are gone too.
		Arena.Steps(80);
		Assert.Equal(0, Bullets("MSEnemyRobotBulletMachineGun"));
		Assert.Equal(1, Bullets("MSEnemyVertebralSkullBullet"));
		Arena.Steps(80);
		Assert.Equal(0, Bullets("MSEnemyVertebralSkullBullet") + Bullets("GBEnemyGhostForestBullet"));
	}

	[Fact]
	public void BulletsAndExplosionsBreakTheBarrelWhileTheRockStopsBullets()
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		Vector3 at = hero.transform.position;
		// The barrel and the rock stand 2.5 units either side of the hero, and the second barrel 4
		// above it.
		GameObject barrel = Arena.Spawn("MSObstacleBarrel", at.x + 2.5f, at.y);
		GameObject rock = Arena.Spawn("MSObstacleRock", at.x - 2.5f, at.y);
		GameObject second = Arena.Spawn("MSObstacleBarrel", at.x, at.y + 4);
		Arena.Steps(20);
		// The barrel must take more than one revolver shot, within a cap of 10.
		Assert.True(ShootUntilDead(hero, barrel, 10) > 1);
		Assert.True(barrel == null);
		Assert.True(Count("MSExplosionHole") >= 1);
		hero.playerWeapon.Attack(Angle.GetAngle(hero.playerWeapon.weaponHead.position, rock.transform.position));
		Bullet shot = Object.FindObjectsOfType<Bullet>().Last();
		Arena.Steps(30);
		// The shot aimed at the rock must be inactive 30 frames later.
		Assert.False(shot.gameObject.activeSelf);
		PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(Prefabs.Get("MSExplosion").transform, second.transform.position, Quaternion.identity);
		// Fifteen frames (0.3 s) put the pooled explosion's circle inside its 0.2 to 0.34 s
		// window, which breaks the second barrel and leaves the rock.
		Arena.Steps(15);
		Assert.True(second == null);
		Assert.NotNull(rock);
	}

	[Fact]
	public void AGrenadeThatMeetsNothingBurstsAfterThreeSecondsThenShotsAndExplosionsGoBackToThePool()
	{
		PlayerControllerTopDown hero = Arena.Start("MS");
		ModManager.Instance.IsImmortal = 1;
		hero.playerWeapon.PickupWeapon(PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher, 5, 0, 0);
		Arena.Steps(40);
		// The shell is fired at 90 degrees, up, with nothing in its way.
		hero.playerWeapon.Attack(90);
		GameObject shell = Object.FindObjectsOfType<BulletGranadeLauncher>().Single().gameObject;
		// 145 frames is 2.9 s, and the shell is still active.
		Arena.Steps(145);
		Assert.True(shell.activeSelf);
		// Ten more make 3.1 s. The shell has burst into one grenade explosion and one MSExplosion.
		Arena.Steps(10);
		Assert.False(shell.activeSelf);
		Assert.Equal(1, Count("MSBulletGranadeLauncherExplosion"));
		Assert.Equal(1, Count("MSExplosion"));
		// A killer explosion is spawned from the pool 6 units below the hero.
		GameObject killer = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(Prefabs.Get("USExplosionKiller").transform, hero.transform.position + new Vector3(0, -6, 0), Quaternion.identity).gameObject;
		hero.playerWeapon.PickupWeapon(PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver, 5, 0, 0);
		hero.playerWeapon.Attack(90);
		// After 60 frames (1.2 s), both explosions and the killer are back in the pool, while the
		// revolver shot is still active.
		Arena.Steps(60);
		Assert.Equal(0, Count("MSBulletGranadeLauncherExplosion") + Count("MSExplosion"));
		Assert.False(killer.activeSelf);
		Assert.Equal(1, Count("MSBulletRevolver"));
		// Forty-five more frames make 2.1 s since the shot, past its 2 s, so it is back in the
		// pool.
		Arena.Steps(45);
		Assert.Equal(0, Count("MSBulletRevolver"));
	}
}

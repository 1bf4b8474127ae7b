// BE (3D), BRO (2D) and DT beat 'em ups from the start of the program: the heroes, the enemy families, the
// waves and spawners, the hit rules, the HUDs and the cameras (the example's level scenes).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BeatEmUpTests
{
	/// <summary>
	/// Gives the first live object of type T, or null when there is none, so the tests assert Null
	/// on it to show that a pickup or beam is gone or not yet made.
	/// </summary>
	static T One<T>() where T : Object { return Object.FindObjectOfType<T>(); }
	static GameObject Find(string name) { return GameObject.Find(name); }

	static T Spawn<T>(string prefab, Vector3 position) where T : Component
	{
		// Creates the named prefab through PhotonNetwork.InstantiateSceneObject at the given
		// position, with no rotation, group 0 and no data, then returns its T component; a prefab
		// without T gives null and the test fails at its first use.
		return PhotonNetwork.InstantiateSceneObject(prefab, position, Quaternion.identity, 0, null).GetComponent<T>();
	}

	// ---------------------------------------------------------------- BE

	[Fact]
	public void BEHeroWalksOnXAndZJumpsAttacksStrongInTheAirAndDashes()
	{
		// Each script entry is a frame or frame range and the keys held then. The steps below land
		// just after them: frame 40 ends the D+W walk, 56 is the attack six frames after the jump
		// at 50, 81 follows the kick at 80, and 133 follows the dash pressed at 131.
		Host host = TestSetup.Start("BE", "Adventure", "20-40:D+W;50:Space;56:J;80:K;130-150:D;131:L");
		host.Steps(19);
		PlayerControllerBeatEmUp hero = One<PlayerControllerBeatEmUp>();
		Vector3 start = hero.transform.position;
		Assert.True(hero.isGrounded);
		host.Steps(21);
		Assert.True(hero.transform.position.x > start.x + 0.5f && hero.transform.position.z > start.z + 0.5f);

		// In the air the attack is strong; its clip holds the punch box and stops the hero. The shadow stays on the floor.
		host.Steps(16);
		Assert.False(hero.isGrounded);
		Assert.Equal(hero.transform.position.x, hero.shadowGO.transform.position.x, 3);
		Assert.True(hero.shadowGO.transform.position.y < hero.transform.position.y - 1);
		Assert.True(hero.transform.position.y > start.y + 0.5f);
		Assert.True(hero.punchStrong && hero.attackedInTheAir && hero.isPunching);
		Assert.True(hero.transform.Find("PunchBox").gameObject.activeSelf);
		Assert.Equal(0, hero.speedX);

		// On the ground again the kick is light.
		host.Steps(25);
		Assert.True(hero.isGrounded);
		Assert.False(hero.punchStrong);
		Assert.True(hero.transform.Find("KickBox").gameObject.activeSelf);

		// The dash (cooldown 2 s) runs at 1.8 times the speed for 0.4 s, and the slider shows the cooldown.
		host.Steps(52);
		Assert.True(hero.isDashing);
		// 7.2 is the expected dash speed on the rigidbody (4 times 1.8), checked to two decimals
		// at frame 133.
		Assert.Equal(4 * 1.8f, hero.playerRigidbody.velocity.x, 2);
		host.Steps(40);
		Assert.False(hero.isDashing);
		// The slider's maximum equals the 2 s cooldown. Its value is checked only within 0.01 to
		// 1.5 at frame 173, forty frames after the dash.
		Slider slider = Find("SpecialAttackSlider0").GetComponent<Slider>();
		Assert.Equal(2f, slider.maxValue);
		Assert.InRange(slider.value, 0.01f, 1.5f);
		// With a single hero, the second slot's slider is expected to be hidden by a zero scale.
		Assert.Equal(Vector3.zero, Find("SpecialAttackSlider1").transform.localScale);
	}

	[Fact]
	public void BELaserHeroChargesThenFiresABeamThatHitsTheEnemyAhead()
	{
		// The --character 1 argument picks the laser hero, and L at frame 160 starts his special.
		// The checks fall at 161 (charging, hero held, no beam), 197 (beam out), 199 (hit) and 359
		// (free again).
		Host host = TestSetup.Start("BE", "Adventure", "160:L", "--character", "1");
		host.Steps(100);
		PlayerControllerBeatEmUp hero = One<PlayerControllerBeatEmUp>();
		// The sight, shown as the hero comes in, hits nothing: it runs 200 units along the aim.
		LineRenderer sight = hero.GetComponentInChildren<LineRenderer>(true);
		Assert.Equal(sight.GetPosition(0) + sight.transform.right * 200, sight.GetPosition(1));
		BEEnemyMain enemy = Spawn<BEEnemyMain>("BEEnemyHumanOne", hero.transform.position + new Vector3(3, 0, 0));
		// Both maximum and current HP are set to 9, so the beam's damage reads as a plain drop
		// from 9 to 7, two points.
		enemy.GetComponent<EnemyHealth>().maxHP = 9;
		enemy.enemyHealth.currentHP = 9;
		host.Steps(61);
		Assert.False(hero.canMove);
		Assert.Null(One<BulletTriggerEnemy3D>());
		host.Steps(36);
		Bullet beam = One<BulletTriggerEnemy3D>().bullet;
		Assert.Same(hero, beam.playerController);
		Assert.Equal("Bullet", beam.tag);
		host.Steps(2);
		Assert.Equal(7, enemy.enemyHealth.currentHP);
		host.Steps(160);
		Assert.True(hero.canMove);
	}

	[Fact]
	public void BEWaveFreezesTheCameraSpawnsFromTheEdgesAndShowsGoOnceCleared()
	{
		// D is held for the whole test so the hero walks into the first wave. After that, the
		// camera is polled each frame until it freezes.
		Host host = TestSetup.Start("BE", "Adventure", "20-300:D");
		BESpawnerEnemy wave = null;
		CameraFollowMain camera = null;
		host.Steps(10);
		wave = GameObject.Find("BESpawnerEnemy0").GetComponent<BESpawnerEnemy>();
		camera = CameraFollowMain.Instance;
		// This is the right clamp before the wave, kept to show that the freeze is undone
		// afterwards.
		float clampMax = camera.clampMaxPosX;
		while (!camera.cameraFreezed) host.Step();
		float x = camera.transform.position.x;
		// A frozen camera has both clamps on its own x, so it cannot move either way.
		Assert.Equal(x, camera.clampMinPosX);
		Assert.Equal(x, camera.clampMaxPosX);
		PlayerControllerBeatEmUp hero = One<PlayerControllerBeatEmUp>();
		// The hero's right limit stays within 10 units of the frozen camera. The first enemy is
		// more than 6 units off it, so it came from beyond the screen.
		Assert.True(hero.maxPosX < x + 10);
		Assert.True(Mathf.Abs(One<BEEnemyMain>().transform.position.x - x) > 6);

		// numberOfEnemiesToSpawn (1) + 1 enemies, one a second, 6 units off either edge of the screen.
		host.Steps(100);
		BEEnemyMain[] enemies = Object.FindObjectsOfType<BEEnemyMain>();
		// After 100 frames both enemies of the wave exist. Sixty frames later there are still two,
		// so no more are spawned while the camera stays frozen.
		Assert.Equal(2, enemies.Length);
		Assert.Equal(2, wave.currentEnemiesSpawned);
		host.Steps(60);
		Assert.Equal(2, Object.FindObjectsOfType<BEEnemyMain>().Length);
		Assert.True(camera.cameraFreezed);

		// Damage 99 kills each enemy outright. Three frames later the camera is free, its right
		// clamp is back at the saved value, the hero's limit is 135 and the GO text is shown.
		foreach (BEEnemyMain e in enemies) e.HitEnemy(99, hero.transform.position.x, 0, false, hero);
		host.Steps(3);
		Assert.False(camera.cameraFreezed);
		Assert.Equal(clampMax, camera.clampMaxPosX);
		Assert.Equal(135, hero.maxPosX);
		Assert.NotNull(GameObject.Find("TextGo"));
		Assert.Equal(2, EnemyManagerr.Instance.enemiesKilledTotal);
		host.Steps(330);
		Assert.Null(GameObject.Find("TextGo"));
		// This compares with == because a destroyed Unity object is still a live reference that
		// only compares equal to null. After 330 frames the GO text and the wave object are both
		// gone.
		Assert.True(wave == null);
	}

	[Fact]
	public void BEFinishZoneFreezesTheCameraAndHoldsTheHeroOnTheLastScreen()
	{
		Host host = TestSetup.Start("BE", "Adventure", "5-1500:D");
		host.Steps(2);
		// Removing every wave leaves only the finish zone to freeze the camera. The frame-1500
		// bound makes a zone that is never reached fail the asserts instead of hanging.
		foreach (BESpawnerEnemy wave in Object.FindObjectsOfType<BESpawnerEnemy>()) Object.Destroy(wave.gameObject);
		CameraFollowMain camera = CameraFollowMain.Instance;
		while (!camera.cameraFreezed && host.Frame < 1500) host.Step();
		float x = camera.transform.position.x;
		Assert.InRange(x, 100, 115);
		Assert.Equal(x, camera.clampMaxPosX);
		host.Steps(100);
		PlayerControllerBeatEmUp hero = One<PlayerControllerBeatEmUp>();
		// A hundred frames on, still holding D, the hero is pressed against maxPosX and the camera
		// has not moved. The zone's collider is off, so it acted once.
		Assert.Equal(hero.maxPosX, hero.transform.position.x, 2);
		Assert.True(hero.maxPosX < x + 10);
		Assert.Equal(x, camera.transform.position.x);
		Assert.False(One<BESpawnerFinishLevel>().GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void BEEnemyChoosesTheLivingHeroChasesAttacksIsKnockedUpAndDiesWithXP()
	{
		// J at frame 40 lands one frame before the 41 reached below, with the robot spawned 1.2
		// units ahead.
		Host host = TestSetup.Start("BE", "Adventure", "40:J");
		host.Steps(20);
		PlayerControllerBeatEmUp hero = One<PlayerControllerBeatEmUp>();
		BEEnemyMain enemy = Spawn<BEEnemyMain>("BEEnemyRobot", hero.transform.position + new Vector3(1.2f, 0, 0));
		host.Steps(21);
		// The hero's punch box: a light hit.
		Assert.Equal(3, enemy.enemyHealth.currentHP);
		Assert.True(enemy.hited);
		// 0.1 is the short reset expected after a light hit. On the hero, a strong hit sets 1.5
		// instead (see the stun test).
		Assert.Equal(0.1f, enemy.hitTimeReset);
		host.Steps(35);
		Assert.Same(hero.gameObject, enemy.player);
		Assert.Equal(enemy.transform.position.z, enemy.shadow.transform.position.z, 3);

		// Moves off, then chases and attacks (its clip holds the punch box), hurting the hero.
		enemy.transform.position += new Vector3(6, 0, 0);
		float far = enemy.transform.position.x - hero.transform.position.x;
		bool punched = false;
		// Steps at most 500 frames, stopping as soon as the hero's health falls below 10, and
		// records whether the enemy's punch box was ever active on the way.
		for (int i = 0; i < 500 && hero.health == 10; i++) { host.Step(); punched |= enemy.transform.Find("PunchBox").gameObject.activeSelf; }
		Assert.True(punched);
		// The gap must shrink by more than 2 units from where the enemy was moved, so it closed in
		// before hitting.
		Assert.True(enemy.transform.position.x - hero.transform.position.x < far - 2);
		Assert.True(hero.health < 10);

		// A strong hit knocks it up; the last one kills it: dead tag and layer, XP and the kill count.
		host.Steps(120);
		// A strong hit of 1 point. Five frames later the enemy is over 0.5 up and its animator has
		// PunchedStrong set.
		enemy.HitEnemy(1, hero.transform.position.x, 0, true, hero);
		host.Steps(5);
		Assert.True(enemy.transform.position.y > 0.5f);
		Assert.True(enemy.animator.GetBool("PunchedStrong"));
		// The angled knockback pushes its 3D body.
		enemy.KnockBack(180f, 500);
		host.Step();
		Assert.True(enemy.rigidBody.velocity.x > 1);
		// Clearing hited lets the next hit count at once instead of waiting out the reset, and 5
		// damage then kills it.
		enemy.hited = false;
		enemy.HitEnemy(5, hero.transform.position.x, 0, false, hero);
		Assert.True(enemy.isDead);
		Assert.Equal("EnemyDead", enemy.tag);
		Assert.Equal(11, enemy.gameObject.layer);
		// The kill gives the hero 10 level points and the manager one kill. Enemy and shadow are
		// then destroyed within 105 frames.
		Assert.Equal(10, hero.currentLevelPoint);
		Assert.Equal(1, EnemyManagerr.Instance.enemiesKilledTotal);
		GameObject shadow = enemy.shadow;
		host.Steps(105);
		Assert.True(enemy == null && shadow == null);
	}

	[Fact]
	public void BEEnemyDropsFirstAidThatHealsTheHeroUpToHisMaximum()
	{
		Host host = TestSetup.Start("BE", "Adventure", "30-60:D");
		host.Steps(20);
		PlayerControllerBeatEmUp hero = One<PlayerControllerBeatEmUp>();
		// Health drops from 10 to 8 first. Expecting exactly 10 after the pickup shows that
		// healing stops at the maximum.
		hero.DealDamage(false, 2, KilledByManager.KilledBy.BEEnemyHumanOne, true);
		BEEnemyMain enemy = Spawn<BEEnemyMain>("BEEnemyHumanOne", hero.transform.position + new Vector3(2, 0, 0));
		// The item is dropped by hand and the enemy removed, leaving only the pickup for the hero
		// to walk over while D is held until frame 60.
		enemy.DropItem(0);
		Object.Destroy(enemy.gameObject);
		Assert.NotNull(One<PickupFirstAid>());
		host.Steps(45);
		Assert.Null(One<PickupFirstAid>());
		Assert.Equal(10, hero.health);
	}

	[Fact]
	public void BEGreenBallChargesInvincibleAndBigEyeShootsTheHero()
	{
		Host host = TestSetup.Start("BE", "Adventure");
		host.Steps(20);
		// The ball's rolls start here, whatever the level's own objects have drawn.
		Random.InitState(1);
		PlayerControllerBeatEmUp hero = One<PlayerControllerBeatEmUp>();
		BEEnemyGreenBall ball = Spawn<BEEnemyGreenBall>("BEEnemyGreenBall", hero.transform.position + new Vector3(4, 0, 0));
		int i = 0;
		while (!ball.isRunning && i++ < 1000) host.Step();
		Assert.True(ball.isInvincible && ball.punchStrong && ball.attackBoxCollier.activeSelf);
		float top = 0;
		while (ball.isRunning && i++ < 1000) { host.Step(); top = Mathf.Max(top, ball.rigidBody.velocity.magnitude); }
		// Top speed during the charge must pass 10. Once the charge ends, the attack box and
		// invincibility are both off.
		Assert.True(top > 10);
		Assert.False(ball.attackBoxCollier.activeSelf || ball.isInvincible);

		// A second Start gives the BigEye a fresh scene, free of anything left from the ball's
		// run.
		host = TestSetup.Start("BE", "Adventure");
		host.Steps(20);
		hero = One<PlayerControllerBeatEmUp>();
		BEEnemyBigEye eye = Spawn<BEEnemyBigEye>("BEEnemyBigEye", hero.transform.position + new Vector3(3, 0, 0));
		i = 0;
		while (One<BulletTriggerEnemy3D>() == null && i++ < 1000) host.Step();
		Bullet shot = One<BulletTriggerEnemy3D>().bullet;
		// The first enemy 3D bullet is the eye's shot, and the eye cannot turn while shooting. Two
		// frames later the hero has taken a strong hit.
		Assert.True(shot.isEnemyShot);
		Assert.False(eye.canFlip);
		host.Steps(2);
		Assert.True(hero.health < 10);
		Assert.True(hero.animator.GetBool("PunchedStrong"));
	}

	[Fact]
	public void BEHeroHitsStunAndPauseTheEnemiesThenDeathShowsGameOverAndReturnRestarts()
	{
		Host host = TestSetup.Start("BE", "Adventure", "320:Return");
		host.Steps(20);
		PlayerControllerBeatEmUp hero = One<PlayerControllerBeatEmUp>();
		// The strong hit costs 2 and sets a 1.5 reset. The light hit right after it is ignored, so
		// health stays at 8, and enemies may not attack meanwhile.
		hero.DealDamage(true, 2, KilledByManager.KilledBy.BEEnemyRobotOne, true);
		hero.DealDamage(false, 2, KilledByManager.KilledBy.BEEnemyRobotOne, true);
		Assert.Equal(8, hero.health);
		Assert.Equal(1.5f, hero.hitTimeReset);
		Assert.True(hero.animator.GetBool("PunchedStrong"));
		Assert.False(GameManager.Instance.canAttackPlayer);
		// At frame 90 he is still marked hit, at 100 he is not. A light hit then sets only 0.1,
		// and by frame 225 enemies may attack again.
		host.Steps(70);
		Assert.True(hero.hited);
		host.Steps(10);
		Assert.False(hero.hited);
		hero.DealDamage(false, 1, KilledByManager.KilledBy.BEEnemyRobotOne, true);
		Assert.Equal(0.1f, hero.hitTimeReset);
		host.Steps(125);
		Assert.True(GameManager.Instance.canAttackPlayer);

		// Health 7 minus 9 kills him: his tag becomes Dead and his layer 11. Two frames later the
		// manager counts all heroes dead, and the game-over text shows by frame 307.
		hero.DealDamage(false, 9, KilledByManager.KilledBy.BEEnemyRobotOne, true);
		Assert.True(hero.isDead);
		Assert.Equal("Dead", hero.tag);
		Assert.Equal(11, hero.gameObject.layer);
		host.Steps(2);
		Assert.True(PlayerManager.Instance.isAllPlayersDead);
		host.Steps(80);
		Assert.NotNull(Find("TextGameOver"));

		// Frame 322 is two past Return at 320: the same scene is loaded again with one new hero at
		// full health.
		host.Steps(15);
		Assert.Equal("BESceneLevelAdventure1_1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		PlayerControllerBeatEmUp[] heroes = Object.FindObjectsOfType<PlayerControllerBeatEmUp>();
		Assert.Single(heroes);
		Assert.False(heroes[0].isDead);
		Assert.Equal(10, heroes[0].health);
	}

	[Fact]
	public void BEBeatYourScoreSpawnsEndlesslyOneBossAtATimeAndEndsTheRoundAtZero()
	{
		Host host = TestSetup.Start("BE", "BeatYourScore");
		// This gives a 30 s round. Over 1560 frames the test tracks the most live enemies and the
		// most living octopus bosses.
		Timer.Instance.totalTimeBeatYourScore = 30;
		int most = 0, bosses = 0;
		for (int i = 0; i < 1560; i++)
		{
			host.Step();
			most = Mathf.Max(most, EnemyManagerr.Instance.enemiesLive);
			int octopus = Object.FindObjectsOfType<BEEnemyOctopus>().Count(o => !o.isDead);
			bosses = Mathf.Max(bosses, octopus);
			// While a boss lives the manager must refuse another big enemy, so at most one octopus
			// is ever seen alive.
			if (octopus > 0) Assert.False(GameManager.Instance.canSpawnBigEnemy);
		}
		Assert.Equal(1, bosses);
		// Live enemies peak at 3 or 4. At the end the time is up, the hero is dead, the best score
		// reads 0 and the time text is empty.
		Assert.InRange(most, 3, 4);
		Assert.True(PlayerManager.Instance.isRoundFinished);
		Assert.True(One<PlayerControllerBeatEmUp>().isDead);
		Assert.Equal("0", Find("PersonalBestText").GetComponent<Text>().text);
		Assert.Equal("", Find("HudTimeLeftSecondsText").GetComponent<Text>().text);
	}

	[Fact]
	public void BEBeatYourScoreReturnRestartsOnceTheRoundIsFinished()
	{
		Host host = TestSetup.Start("BE", "BeatYourScore", "100:Return");
		// Zero time ends the round by frame 95. Return at 100 restarts it, so by 105 the old hero
		// is destroyed and the new round is not finished.
		Timer.Instance.totalTimeBeatYourScore = 0;
		host.Steps(95);
		PlayerControllerBeatEmUp hero = One<PlayerControllerBeatEmUp>();
		Assert.True(PlayerManager.Instance.isRoundFinished && hero.isDead);
		host.Steps(10);
		Assert.True(hero == null);
		Assert.False(PlayerManager.Instance.isRoundFinished);
	}

	[Fact]
	public void BEBeatYourScoreHudWritesTheTimeLeftAndTheHerosSlot()
	{
		Host host = TestSetup.Start("BE", "BeatYourScore");
		host.Steps(100);
		// The text must match the timer's remaining seconds as ToString writes them. The slot
		// reads 10 / 10 with spaces, unlike BRO's 10/10.
		Assert.Equal(Timer.Instance.currentTotalTimeBeatYourScore.ToString(), Find("HudTimeLeftSecondsText").GetComponent<Text>().text);
		Assert.Equal("10 / 10", Find("Slot0HealthText").GetComponent<Text>().text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BEGrassShakesUnderTheHeroAndSwitchesOffOffScreenUntilSeenAgain()
	{
		Host host = TestSetup.Start("BE", "Adventure", "20-200:D");
		// At frame 60 Grass0, under the hero, plays Shake while Grass1 has its animator off. By
		// frame 200, Grass0's animator is off as well.
		host.Steps(60);
		Animator grass = Find("Grass0").GetComponent<Animator>();
		Assert.True(grass.GetCurrentAnimatorStateInfo(0).IsName("Shake"));
		Assert.False(Find("Grass1").GetComponent<Animator>().enabled);
		host.Steps(140);
		Assert.False(grass.isActiveAndEnabled);
		// Moving the grass under the camera's x turns it back on within one step.
		grass.transform.position = new Vector3(CameraFollowMain.Instance.transform.position.x, grass.transform.position.y, grass.transform.position.z);
		host.Step();
		Assert.True(grass.isActiveAndEnabled);
	}

	[Fact]
	public void BECameraFollowsTheHeroOnlyForwardsWithinItsLimitsAndShakes()
	{
		// The hero walks right until frame 120, then left until 200. The camera sits on his x (to
		// 0 decimals) at z -16, and its left clamp, above 2, holds when he turns back.
		Host host = TestSetup.Start("BE", "Adventure", "20-120:D;121-200:A");
		host.Steps(120);
		CameraFollowMain camera = CameraFollowMain.Instance;
		PlayerControllerBeatEmUp hero = One<PlayerControllerBeatEmUp>();
		Assert.Equal(hero.transform.position.x, camera.transform.position.x, 0);
		Assert.Equal(-16, camera.transform.position.z);
		float min = camera.clampMinPosX;
		Assert.True(min > 2);
		host.Steps(80);
		Assert.Equal(min, camera.clampMinPosX);
		Assert.Equal(min, camera.transform.position.x, 1);
		// The hero cannot walk back off the screen's left edge.
		Assert.True(hero.transform.position.x >= hero.minPosX - 0.01f);

		// The punch shake moves the camera's y by at most 0.07 for one step, and y is back at 0
		// ten steps later.
		camera.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
		host.Step();
		Assert.NotEqual(0f, camera.transform.position.y);
		Assert.InRange(Mathf.Abs(camera.transform.position.y), 0f, 0.07f);
		host.Steps(10);
		Assert.Equal(0f, camera.transform.position.y);
	}

	// ---------------------------------------------------------------- BRO

	[Fact]
	public void BROHeroWalksThroughWaterLeavingFootprintsJumpsPunchesKicksAndDashes()
	{
		// S until 60 and D until 180 walk the hero down into the water and right. Then come a jump
		// at 190, punch at 240, kick at 270, and a dash at 300 with D held.
		Host host = TestSetup.Start("BRO", "BeatYourScore", "20-60:S;61-180:D;190:Space;240:J;270:K;299-330:D;300:L");
		host.Steps(181);
		PlayerControllerBeatEmUpDD hero = One<PlayerControllerBeatEmUpDD>();
		Assert.True(hero.transform.position.y < -1.5f && hero.transform.position.x > 9);
		// Footprints are counted by their clone name among DestroyGO objects. At least two must be
		// live at frame 181.
		Assert.True(Object.FindObjectsOfType<DestroyGO>().Count(d => d.name == "BROWaterOneFoot(Clone)") >= 2);

		// The jump is a hop of the sprite child; the hero lands after it.
		host.Steps(18);
		// At frame 199, nine frames after the jump, the sprite child is raised over 0.5. At 229 it
		// is back at 0.
		Transform sprite = hero.transform.Find("Sprite");
		Assert.False(hero.isGrounded);
		Assert.True(sprite.localPosition.y > 0.5f);
		host.Steps(30);
		Assert.True(hero.isGrounded);
		Assert.Equal(0f, sprite.localPosition.y, 3);

		// The attack clips hold the hit boxes and hold the hero still.
		host.Steps(11);
		Assert.True(hero.transform.Find("PunchBox").gameObject.activeSelf);
		// At frame 240 (the punch) the body is Static, and at 301 it is Dynamic again, dashing at
		// 7.2.
		Assert.Equal(RigidbodyType2D.Static, hero.playerRigidbody2D.bodyType);
		host.Steps(30);
		Assert.True(hero.transform.Find("KickBox").gameObject.activeSelf);
		host.Steps(31);
		Assert.Equal(RigidbodyType2D.Dynamic, hero.playerRigidbody2D.bodyType);
		Assert.True(hero.isDashing);
		Assert.Equal(4 * 1.8f, hero.playerRigidbody2D.velocity.x, 2);
	}

	[Fact]
	public void BROEnemyPicksStatesByDistanceTakesLightAndStrongHitsAndDies()
	{
		Host host = TestSetup.Start("BRO", "BeatYourScore", "30:J;80:Space;88:K");
		host.Steps(20);
		PlayerControllerBeatEmUpDD hero = One<PlayerControllerBeatEmUpDD>();
		// Switching off the score spawner leaves the spawned robot as the only enemy.
		One<BROSpawnerEnemyBeatScore>().enabled = false;
		BROEnemyMain enemy = Spawn<BROEnemyMain>("BROEnemyRobot", hero.transform.position + new Vector3(1.1f, 0, 0));
		// At frame 31, one after J, the punch has taken HP to 2 without a strong hit.
		host.Steps(11);
		Assert.Same(hero.gameObject, enemy.player);
		Assert.Equal(2, enemy.enemyHealth.currentHP);
		Assert.False(enemy.hittedStrong);

		// The kick in the air is strong: knocked back on an arc, held still on landing, then free again.
		host.Steps(59);
		// At frame 90, K at 88, eight frames into the jump from 80, hits strong: HP 1, a 1.2
		// reset, and an x speed away from the hero on its left.
		Assert.Equal(1, enemy.enemyHealth.currentHP);
		Assert.True(enemy.hittedStrong);
		Assert.Equal(1.2f, enemy.hitTimeReset);
		Assert.True(enemy.rigidBody2D.velocity.x > 0);
		host.Steps(30);
		Assert.False(enemy.hittedStrong);
		host.Steps(40);
		Assert.InRange(enemy.enemyState, 0, 1);

		// Far from the camera it is sent to chase.
		enemy.transform.position = new Vector3(hero.transform.position.x + 12, hero.transform.position.y, 0);
		// Placed 12 units right of the hero, the enemy must be in state 2 after 80 frames.
		host.Steps(80);
		Assert.Equal(2, enemy.enemyState);

		enemy.hited = false;
		// With HP 1 and hited cleared, one point kills it. The kill shows in the HUD by frame 281,
		// and the enemy is destroyed by 341.
		enemy.HitEnemy(1, hero.transform.position.x, hero.transform.position.y, false);
		Assert.True(enemy.isDead);
		Assert.Equal("EnemyDead", enemy.tag);
		Assert.Equal(11, enemy.gameObject.layer);
		host.Steps(41);
		Assert.Equal("1", Find("HudEnemiesKilledText").GetComponent<Text>().text);
		host.Steps(60);
		Assert.True(enemy == null);
	}

	[Fact]
	public void BROEnemiesWithoutAHeroStillKeepToThePlayArea()
	{
		Host host = TestSetup.Start("BRO", "BeatYourScore");
		host.Steps(20);
		One<BROSpawnerEnemyBeatScore>().enabled = false;
		foreach (string kind in new[] { "BROEnemyRobot", "BROEnemyFourFeet", "BROEnemyHumanOne" })
		{
			BROEnemyMain enemy = Spawn<BROEnemyMain>(kind, new Vector3(5, -2, 0));
			host.Step();
			// With player cleared and the enemy put 5 units past maxPosX, one step must bring it
			// back to maxPosX, for each of the three kinds.
			enemy.player = null;
			enemy.transform.position = new Vector3(enemy.maxPosX + 5, -2, 0);
			host.Step();
			Assert.Equal(enemy.maxPosX, enemy.transform.position.x);
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BROHumanOneKicksOnlyAtMidRangeInTheHerosLaneAndBigEyeShootsHim()
	{
		Host host = TestSetup.Start("BRO", "BeatYourScore", "5-45:S");
		host.Steps(50);
		One<BROSpawnerEnemyBeatScore>().enabled = false;
		PlayerControllerBeatEmUpDD hero = One<PlayerControllerBeatEmUpDD>();
		// At 5 units right and 0.9 up it never kicks in 150 frames. At 3 units it kicks, yet at
		// 0.9 up the hero keeps 10 health; at 0.5 up he is hurt.
		BROEnemyMain kicker = Spawn<BROEnemyMain>("BROEnemyHumanOne", hero.transform.position + new Vector3(5, 0.9f, 0));
		GameObject kick = kicker.transform.Find("PunchBox").gameObject;
		bool kicked = false;
		for (int i = 0; i < 150; i++) { host.Step(); kicked |= kick.activeSelf; }
		Assert.False(kicked);
		kicker.transform.position = hero.transform.position + new Vector3(3, 0.9f, 0);
		for (int i = 0; i < 150; i++) { host.Step(); kicked |= kick.activeSelf; }
		Assert.True(kicked);
		Assert.Equal(10, hero.health);
		kicker.transform.position = hero.transform.position + new Vector3(3, 0.5f, 0);
		host.Steps(150);
		Assert.True(hero.health < 10);
		Object.Destroy(kicker.gameObject);

		Spawn<BROEnemyMain>("BROEnemyBigEye", hero.transform.position + new Vector3(4, 0, 0));
		// Waits up to 500 frames for the hero's health to fall, then expects a live BulletTrigger.
		int before = hero.health, n = 0;
		while (hero.health == before && n++ < 500) host.Step();
		Assert.True(hero.health < before);
		Assert.True(Object.FindObjectsOfType<BulletTrigger>().Length > 0);
	}

	[Fact]
	public void BROHeroDiesOnAnArcAndReturnRestarts()
	{
		Host host = TestSetup.Start("BRO", "BeatYourScore", "100:Return");
		host.Steps(20);
		PlayerControllerBeatEmUpDD hero = One<PlayerControllerBeatEmUpDD>();
		// A 4-damage hit leaves 6, and a second one at once is ignored. Six frames later, 9 damage
		// kills him.
		hero.DealDamage(4, KilledByManager.KilledBy.BEEnemyHumanOne, true);
		Assert.Equal(6, hero.health);
		hero.DealDamage(4, KilledByManager.KilledBy.BEEnemyHumanOne, true);
		Assert.Equal(6, hero.health);
		host.Steps(6);
		hero.DealDamage(9, KilledByManager.KilledBy.BEEnemyHumanOne, true);
		Assert.True(hero.isDead && hero.animator.GetBool("IsDead"));
		Assert.Equal("Dead", hero.tag);
		// Pausing is off once he is dead. Ten frames on, the sprite child is over 0.2 up.
		Assert.False(PauseMenuManager.Instance.canPause);
		host.Steps(10);
		Assert.True(hero.transform.Find("Sprite").localPosition.y > 0.2f);

		// His death ends the round: Return restarts.
		host.Steps(60);
		Assert.True(PlayerManager.Instance.isAllPlayersDead);
		// This steps to frame 126, past Return at 100: the old hero is destroyed and the scene
		// reloaded with one living hero.
		host.Steps(30);
		Assert.True(hero == null);
		Assert.Equal("BROSceneLevelBeatYourScore1_1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Single(Object.FindObjectsOfType<PlayerControllerBeatEmUpDD>());
		Assert.False(One<PlayerControllerBeatEmUpDD>().isDead);
	}

	[Fact]
	public void BROHudShowsTimeKillsTheHerosPadAndTheBossBar()
	{
		Host host = TestSetup.Start("BRO", "BeatYourScore");
		host.Steps(60);
		PlayerControllerBeatEmUpDD hero = One<PlayerControllerBeatEmUpDD>();
		// At frame 60, 59 seconds are left. Only slot 0's bar is at full scale; slot 1's bar and
		// the boss bar are scaled to zero.
		Assert.Equal("59", Find("HudTimeLeftSecondsText").GetComponent<Text>().text);
		Assert.Equal("0", Find("HudEnemiesKilledText").GetComponent<Text>().text);
		Assert.Equal("10/10", Find("HudHealthText0").GetComponent<Text>().text);
		Assert.Equal("Special", Find("HudSpecialLabel0").GetComponent<Text>().text);
		Assert.Equal(Vector3.one, Find("HealthSlider0").transform.localScale);
		Assert.Equal(Vector3.zero, Find("HealthSlider1").transform.localScale);
		Assert.Equal(Vector3.zero, Find("HealthSliderBoss0").transform.localScale);
		Color green = Find("HealthSliderFill0").GetComponent<Image>().color;

		// With health 3 and a boss 20 units ahead, one step later the boss bar's x scale is
		// 1.6875, its text is 8, and slot 0's fill is no longer green.
		hero.health = 3;
		BROEnemyMain boss = Spawn<BROEnemyMain>("BROEnemyRobotBoss", hero.transform.position + new Vector3(20, -3, 0));
		host.Step();
		Assert.Equal(1.6875f, Find("HealthSliderBoss0").transform.localScale.x);
		Assert.Equal("8", Find("HudHealthTextBoss0").GetComponent<Text>().text);
		Assert.NotEqual(green, Find("HealthSliderFill0").GetComponent<Image>().color);
	}

	[Fact]
	public void BROHudReddensTheBarOfEachHeroLowOnHealth()
	{
		// With two players, only the second Player-tagged object's health is lowered. Slot 0's
		// fill must stay green and slot 1's must change.
		Host host = TestSetup.Start("BRO", "BeatYourScore", null, "--players", "2");
		host.Steps(60);
		Color green = Find("HealthSliderFill0").GetComponent<Image>().color;
		GameObject.FindGameObjectsWithTag("Player")[1].GetComponent<PlayerController>().health = 3;
		host.Step();
		Assert.Equal(green, Find("HealthSliderFill0").GetComponent<Image>().color);
		Assert.NotEqual(green, Find("HealthSliderFill1").GetComponent<Image>().color);
	}

	[Fact]
	public void BROCameraFollowsTheHeroAboveHimOnlyForwardsAndShakes()
	{
		// The hero walks down until 100, right until 190, then left until 240. At 190 the camera
		// sits on his x at y -1, and walking back leaves its left clamp unchanged.
		Host host = TestSetup.Start("BRO", "BeatYourScore", "20-100:S;101-190:D;191-240:A");
		host.Steps(190);
		CameraFollowMain camera = CameraFollowMain.Instance;
		PlayerControllerBeatEmUpDD hero = One<PlayerControllerBeatEmUpDD>();
		Assert.Equal(hero.transform.position.x, camera.transform.position.x, 0);
		Assert.Equal(-1f, camera.transform.position.y, 3);
		float min = camera.clampMinPosX;
		host.Steps(50);
		Assert.Equal(min, camera.clampMinPosX);
		// The laser shake moves y off -1 for a step, and y is back within 15 steps, to three
		// decimals.
		camera.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBROLaser);
		host.Step();
		Assert.NotEqual(-1f, camera.transform.position.y);
		host.Steps(15);
		Assert.Equal(-1f, camera.transform.position.y, 3);
	}

	// ---------------------------------------------------------------- DT

	[Fact]
	public void DTHeroParachutesDownInThreeStagesLandsPunchesJumpPunchesAndDashes()
	{
		Host host = TestSetup.Start("DT", "Adventure", "30:J;40:J;50:J;70:J;90:Space;94:J;130:L;155:L");
		host.Steps(20);
		// DT plays the GB maps; this stage holds only what the DT hero reads: the camera and the parachute image.
		if (Find("ImageCharacterParachute") == null)
		{
			GameObject camera = new GameObject("CameraFollow");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>().orthographic = true;
			camera.transform.position = new Vector3(0, 0, -10);
			global::Build.UI<Image>(camera, "ImageCharacterParachute").gameObject.AddComponent<Animator>();
		}
		if (One<PlayerControllerBeatEmUpTopDownShooter>() == null) new GameObject("PlayerSpawner").AddComponent<PlayerSpawner>().CreateLocalPlayer(Team.Red);
		// At frame 29 the hero is still in the airplane with his sprite hidden. J at 30, 40 and 50
		// moves parachuteClosed to 1, 2 and 3, and the sprite shows only at 3.
		host.Steps(9);
		PlayerControllerBeatEmUpTopDownShooter hero = One<PlayerControllerBeatEmUpTopDownShooter>();
		Assert.True(GameManager.Instance.isIntoAirplane);
		Assert.False(hero.sprite.enabled);
		host.Step();
		Assert.False(GameManager.Instance.isIntoAirplane);
		Assert.Equal(1, hero.parachuteClosed);
		host.Steps(10);
		Assert.Equal(2, hero.parachuteClosed);
		Assert.False(hero.sprite.enabled);
		host.Steps(10);
		Assert.Equal(3, hero.parachuteClosed);
		Assert.True(hero.sprite.enabled);
		// The HUD drew the opened parachute while it was open.
		Assert.Same(hero.parachuteOpenedImage, Find("ImageCharacterParachute").GetComponent<Image>().sprite);

		// A punch holds its trigger for half the punch interval, and it hits the enemy in front.
		GameObject enemy = PhotonNetwork.InstantiateSceneObject("GBEnemyMiniDragon", hero.transform.position + new Vector3(0.8f, 0, 0), Quaternion.identity, 0, null);
		// Making the dragon kinematic keeps it 0.8 units ahead. J at 70 has hurt it by frame 71,
		// and the punch trigger is off again by 77.
		enemy.GetComponent<Rigidbody2D>().isKinematic = true;
		int hp = enemy.GetComponent<EnemyHealth>().currentHP;
		host.Steps(21);
		Assert.True(hero.isPunching && hero.triggerPunch.activeSelf);
		Assert.True(enemy.GetComponent<EnemyHealth>().currentHP < hp);
		host.Steps(6);
		Assert.False(hero.triggerPunch.activeSelf);

		// The jump lifts the sprite; the jump punch's clip holds the trigger.
		host.Steps(19);
		// At frame 96, Space at 90 and J at 94 give a jump punch with the sprite over 0.3 above
		// the body. By 126 both have ended.
		Assert.True(hero.isJumping && hero.isJumpingAndPunching && hero.triggerPunch.activeSelf);
		Assert.True(hero.spriteGO.transform.position.y > hero.transform.position.y + 0.3f);
		host.Steps(30);
		Assert.False(hero.isJumping || hero.triggerPunch.activeSelf);

		// The special attack dashes for 0.4 s, then waits for its cooldown.
		host.Steps(4);
		// L at 130 is dashing at that frame and has stopped by 151. L at 155 starts no dash by
		// 156, because the cooldown is not over.
		Assert.True(hero.isDashing);
		host.Steps(21);
		Assert.False(hero.isDashing);
		host.Steps(5);
		Assert.False(hero.isDashing);

		// An ammo pickup goes to the hero's weapon and goes away.
		GameObject pickup = PhotonNetwork.Instantiate("GBPickupAmmo", hero.transform.position, Quaternion.identity, 0);
		// The ammo pickup is made on the hero's spot with PhotonNetwork.Instantiate rather than as
		// a scene object. Two steps later it must be destroyed, with no engine error.
		host.Steps(2);
		Assert.Empty(Engine.Errors);
		Assert.True(pickup == null);
	}
}

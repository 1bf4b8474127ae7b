// XT platformer: the hero's jump, ground check and ladder, the devil's sight and walk, the fight, the
// breakable block and the fall off the bottom, from the start of the program (the example's level scene).
using UnityEngine;
using Xunit;

public class PlatformTests
{
	static PlayerControllerPlatform Hero() { return Object.FindObjectOfType<PlayerControllerPlatform>(); }
	static EnemyDevil Devil() { return Object.FindObjectOfType<EnemyDevil>(); }

	[Fact]
	public void UpWellHeroStandsOnThePieceThenDropsThroughItsGap()
	{
		Host host = TestSetup.Start("XT", "UpWell", "100-160:D");
		host.Steps(90);
		Assert.True(Hero().isGrounded);
		Assert.Equal(-3f, Hero().transform.position.y, 1);
		host.Steps(100);
		Assert.True(Hero().transform.position.y < -10, "hero at " + Hero().transform.position);
	}

	[Fact]
	public void HeroJumpsOnlyFromTheGroundLayerAndOnlyOnce()
	{
		// A second press in the air (frame 35) does not push again.
		Host host = TestSetup.Start("XT", "Adventure", "20:Space;35:Space");
		host.Steps(19);
		PlayerControllerPlatform hero = Hero();
		Assert.True(hero.isGrounded);
		float top = 0;
		bool left = false;
		for (int i = 0; i < 60; i++)
		{
			host.Step();
			top = Mathf.Max(top, hero.transform.position.y);
			left |= !hero.isGrounded;
		}
		Assert.True(left);
		Assert.InRange(top, 1.5f, 2.2f);
		Assert.True(hero.isGrounded);
		Assert.Equal(0f, hero.transform.position.y, 2);

		// The same floor on another layer still holds the hero, but is no ground to jump from.
		host = TestSetup.Start("XT", "Adventure", "20:Space");
		host.Steps(10);
		foreach (TileMapPlatform t in Object.FindObjectsOfType<TileMapPlatform>()) t.gameObject.layer = 0;
		host.Steps(30);
		Assert.False(Hero().isGrounded);
		Assert.Equal(0f, Hero().transform.position.y, 2);
	}

	[Fact]
	public void HeroClimbsTheLadderCannotJumpOnItAndDropsThroughItsFloor()
	{
		Host host = TestSetup.Start("XT", "Adventure", "20-33:A;36:Space;45-80:W;81-95:A;110-115:S");
		host.Steps(44);
		PlayerControllerPlatform hero = Hero();
		Assert.True(hero.isLaddering);
		Assert.Equal(0f, hero.playerRigidbody2D.gravityScale);
		Assert.Equal(0f, hero.transform.position.y, 2);

		host.Steps(36);
		Assert.True(hero.transform.position.y > 3);
		Assert.Equal(-1f, hero.transform.position.x, 2);

		// Stepped off the top onto the LadderGround, gravity back.
		host.Steps(25);
		Assert.False(hero.isLaddering);
		Assert.Equal(3f, hero.playerRigidbody2D.gravityScale);
		Assert.True(hero.isGrounded);
		Assert.Equal(3f, hero.transform.position.y, 2);

		// Holding down drops through it to the floor, and it is solid again.
		host.Steps(40);
		Assert.Equal(0f, hero.transform.position.y, 2);
		Assert.False(Object.FindObjectOfType<LadderGround>().boxCollider2D.isTrigger);
	}

	[Fact]
	public void DevilSeesOnlyAPlayerAheadInClearSight()
	{
		Host host = TestSetup.Start("XT", "Adventure");
		host.Steps(2);
		EnemyDevil devil = Devil();
		EnemyMovementZigZagXT zigZag = devil.GetComponent<EnemyMovementZigZagXT>();
		EnemySpottedPlayerXT sight = devil.GetComponent<EnemySpottedPlayerXT>();
		zigZag.walkAndStop = false;
		host.Steps(55);
		// Facing right, away from the hero 5 units behind it.
		Assert.True(devil.facingRight);
		Assert.False(sight.spottedPlayer);
		Assert.False(devil.dialogImage.enabled);

		zigZag.SetDirectionInput(0);
		host.Steps(1);
		zigZag.SetDirectionInput(-1);
		host.Steps(2);
		Assert.False(devil.facingRight);
		Assert.True(sight.spottedPlayer);
		Assert.True(devil.dialogImage.enabled);

		// A wall on the Default layer hides the hero; one on a layer that the sight mask leaves out (9) does not.
		GameObject wall = new GameObject("Wall");
		wall.transform.position = new Vector3(2.5f, 0.5f, 0);
		wall.AddComponent<BoxCollider2D>();
		host.Steps(2);
		Assert.False(sight.spottedPlayer);
		Assert.False(devil.dialogImage.enabled);
		wall.layer = 9;
		host.Steps(2);
		Assert.True(sight.spottedPlayer);

		// Farther than its sight.
		devil.transform.position = new Vector3(8.4f, 0, 0);
		host.Steps(2);
		Assert.False(sight.spottedPlayer);

		devil.transform.position = new Vector3(5, 0, 0);
		host.Steps(2);
		Assert.True(sight.spottedPlayer);
		devil.Dead(true);
		host.Steps(1);
		Assert.False(sight.spottedPlayer);
	}

	[Fact]
	public void DevilWalksByItsInputAfterASecondAndStopsOrTurnsAtTheLedge()
	{
		Host host = TestSetup.Start("XT", "Adventure");
		host.Steps(2);
		EnemyDevil devil = Devil();
		EnemyMovementXT walk = devil.GetComponent<EnemyMovementXT>();
		EnemyMovementZigZagXT zigZag = devil.GetComponent<EnemyMovementZigZagXT>();
		devil.GetComponent<EnemyDevilShoot>().enabled = false; // its bursts stop the walk
		host.Steps(45);
		Assert.Equal(5f, devil.transform.position.x, 3);

		zigZag.walkAndStop = false;
		zigZag.SetDirectionInput(0);
		Assert.Equal(-1f, walk.inputX);
		host.Steps(20);
		Assert.False(devil.facingRight);
		Assert.Equal(180f, devil.transform.eulerAngles.y, 1);
		float x = devil.transform.position.x;
		Assert.True(x < 5);

		zigZag.SetDirectionInput(-1);
		host.Steps(10);
		Assert.Equal(x, devil.transform.position.x, 1);
		Assert.False(devil.facingRight);
		Assert.Equal(0f, devil.animator.GetFloat("Velocity"));

		zigZag.SetDirectionInput(1);
		host.Steps(10);
		Assert.True(devil.facingRight);
		Assert.True(devil.transform.position.x > x);

		// Walking right it reaches the ledge (x 8.5): it stops or turns there and never walks off.
		bool ledge = false;
		float most = 0;
		for (int i = 0; i < 400; i++)
		{
			host.Step();
			ledge |= !devil.isGrounded;
			most = Mathf.Max(most, devil.transform.position.x);
		}
		Assert.True(ledge);
		Assert.InRange(most, 8f, 8.3f);
		Assert.Equal(0f, devil.transform.position.y, 2);
	}

	[Fact]
	public void WalkAndStopRerollsTheWalkEveryPeriod()
	{
		Host host = TestSetup.Start("XT", "Adventure");
		host.Steps(2);
		EnemyMovementZigZagXT zigZag = Devil().GetComponent<EnemyMovementZigZagXT>();
		zigZag.walkAndStop = false;
		host.Steps(200);
		Assert.Equal(0f, zigZag.elapsedTimeStopped);

		zigZag.walkAndStop = true;
		zigZag.elapsedTimeStoppedReset = 0.5f;
		host.Steps(20);
		Assert.Equal(0.4f, zigZag.elapsedTimeStopped, 3);
		host.Steps(10);
		Assert.InRange(zigZag.elapsedTimeStopped, 0.05f, 0.15f);
	}

	[Fact]
	public void DevilSpotsTheHeroShootsHimAndDiesToTheMachineGun()
	{
		Host host = TestSetup.Start("XT", "Adventure");
		host.Steps(2);
		PlayerControllerPlatform hero = Hero();
		EnemyDevil devil = Devil();
		bool dialog = false;
		// The hero shoots back (J) once its bullets have hurt him.
		for (int i = 0; i < 800 && !devil.isDead; i++)
		{
			host.Step();
			dialog |= devil.dialogImage.enabled && devil.GetComponent<EnemySpottedPlayerXT>().spottedPlayer;
			if (hero.health < 5) Engine.SetKey(KeyCode.J, true);
		}
		Assert.True(dialog);
		Assert.InRange(hero.health, 1, 4);
		Assert.True(devil.isDead);
		Assert.Equal("EnemyDead", devil.tag);
		Assert.Equal(11, devil.gameObject.layer);
		host.Steps(1);
		Assert.Equal(0, EnemyManagerr.Instance.enemiesLive);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LessDamageAloneAndSemiImmortalAloneEachSpareTheHeroSomeHits()
	{
		Host host = TestSetup.Start("XT", "Adventure");
		host.Steps(2);
		PlayerControllerPlatform hero = Hero();
		hero.health = 100;
		PickupItemManager.Instance.lessDamage = true;
		for (int i = 0; i < 20; i++) { hero.hited = false; hero.DealDamage(1, KilledByManager.KilledBy.Undefined); }
		Assert.InRange(hero.health, 81, 99);

		// A bullet's hit, with only the semi-immortal pickup.
		hero.health = 100;
		PickupItemManager.Instance.lessDamage = false;
		PickupItemManager.Instance.semiImmortal = true;
		for (int i = 0; i < 20; i++) { hero.hited = false; hero.DealDamage(1, KilledByManager.KilledBy.Undefined, 0); }
		Assert.InRange(hero.health, 81, 99);
	}

	[Fact]
	public void MachineGunBreaksTheBlockThenTheHeroFallsOffTheBottomDiesAndRestarts()
	{
		Host host = TestSetup.Start("XT", "Adventure", "20:A;30-50:J;60-140:A;220:Return");
		host.Steps(56);
		int broken = 0;
		foreach (TileMapPlatform t in Object.FindObjectsOfType<TileMapPlatform>())
			if (!t.GetComponent<BoxCollider2D>().enabled)
			{
				broken++;
				Assert.True(t.canBeDestroyed);
				Assert.False(t.spriteRendererTile.enabled);
			}
		Assert.Equal(1, broken);

		host.Steps(144);
		PlayerControllerPlatform hero = Hero();
		Assert.True(hero.isDead);
		Assert.Equal("Dead", hero.tag);
		Assert.Equal(11, hero.gameObject.layer);
		Assert.True(hero.transform.position.y < -7);

		// The restart key goes back to the menu, whose start begins a new round with a new hero.
		host.Steps(30);
		PlayerControllerPlatform next = Hero();
		Assert.NotSame(hero, next);
		Assert.False(next.isDead);
		Assert.Single(PlayerManager.Instance.playersGO);
		Assert.Empty(Engine.Errors);
	}
}

// Issue 8: each plain slip's mend gives the right result through the project's classes.
using System.Linq;
using UnityEngine;
using Xunit;

public class SlipTests
{
	[Fact]
	public void FogCoversTheWholeMapBlackOutsideTheSeenDisc()
	{
		// The FogOfWar is built alone with two Player-tagged roots, one at (100, 100) and one at
		// the bottom-left corner, and the fog must clear around each.
		Engine.Reset();
		FogOfWar fog = Build.Add<FogOfWar>(Build.Root("FogOfWar"));
		Build.Root("Player", "Player").transform.position = new Vector3(100, 100, 0);
		Build.Root("Player", "Player").transform.position = new Vector3(2.5f, 2.5f, 0);
		Build.Activate();
		Engine.Step();
		// A hero at the bottom-left corner lights only the grid's cells: no error, no wrap into the row below's far right.
		Assert.Empty(Engine.Errors);
		// Pixel (1049, 1) is where a corner disc that wrapped past x 0 would land, and it stays
		// black. Around (100, 100), the pixel at x 108 is clear and x 110 is black, which gives a
		// disc radius of about 8 cells.
		Assert.Equal(0f, fog.FogTexture.GetPixel(2, 2).a);
		Assert.Equal(new Color(0, 0, 0, 1), fog.FogTexture.GetPixel(1049, 1));
		Assert.Equal(0f, fog.FogTexture.GetPixel(100, 100).a);
		Assert.Equal(0f, fog.FogTexture.GetPixel(108, 100).a);
		Assert.Equal(new Color(0, 0, 0, 1), fog.FogTexture.GetPixel(110, 100));
		Assert.Equal(new Color(0, 0, 0, 1), fog.FogTexture.GetPixel(1049, 449));
		Assert.Equal(new Color(0, 0, 0, 1), fog.FogTexture.GetPixel(500, 10));
		// The material shows this same texture object.
		Assert.Same(fog.FogTexture, fog.Material.mainTexture);
	}

	[Fact]
	public void GhostKeepsTheSourcesRotation()
	{
		// The hero is turned 30° about z before the ghost is made. The ghost is found among the
		// Inactivate objects by its name prefix, and its rotation must be within 0.01° of the
		// hero's.
		Host host = TestSetup.Start("BE", "Adventure");
		host.Steps(3);
		PlayerControllerBeatEmUp hero = (PlayerControllerBeatEmUp)PlayerManager.Instance.playerControllers[0];
		GhostingEffect ghosting = hero.GetComponent<GhostingEffect>();
		hero.transform.rotation = Quaternion.Euler(0, 0, 30);
		ghosting.GhostEffectBE(hero, 1, 0.05f);
		Transform ghost = Object.FindObjectsOfType<Inactivate>().Single(g => g.name.StartsWith("GeneralGhostingSprite")).transform;
		Assert.True(Quaternion.Angle(hero.transform.rotation, ghost.rotation) < 0.01f, "ghost at " + ghost.eulerAngles);
	}

	[Fact]
	public void ThirdPersonCameraSettlesOnThePlayersDepth()
	{
		// The player target sits at (3, 2, 10). After 150 steps the follow object matches its x
		// and its z (depth), each to two decimals.
		Engine.Reset();
		GameObject target = Build.Root("TPPlayer");
		PlayerControllerThirdPersonShooter player = target.AddComponent<PlayerControllerThirdPersonShooter>();
		target.transform.position = new Vector3(3, 2, 10);
		Build.Hidden(target);
		GameObject follow = Build.Root("CameraFollow", "MainCamera");
		Camera camera = follow.AddComponent<Camera>();
		CameraFollowThirdPersonShooter cam = Build.Add<CameraFollowThirdPersonShooter>(follow, c => { c.gameCamera = camera; c.playerController = player; });
		Build.Activate();
		Engine.Step(150);
		Assert.Equal(3f, follow.transform.position.x, 2);
		Assert.Equal(10f, follow.transform.position.z, 2);
	}

	[Fact]
	public void RedCubesFasterVolleyFliesFasterThanItsPlainOne()
	{
		Host host = TestSetup.Start("GB", "UpWell");
		host.Steps(3);
		GameObject cube = Object.Instantiate(Prefabs.Get("GBEnemyRedCube"), new Vector3(30, 20, 0), Quaternion.identity);
		host.Steps(1);
		EnemyYellowOrRedCubeShoot shoot = cube.GetComponent<EnemyYellowOrRedCubeShoot>();
		// Angle 0 with an extra 2 fires along +x, at the base speed plus 2. Angle 90 with no extra
		// fires along +y at the base speed. The fast bullet is picked out by its x velocity and
		// the plain one by its y velocity.
		shoot.InstantiateBullet(0, cube.transform.position, 2f);
		shoot.InstantiateBullet(90, cube.transform.position, 0f);
		Bullet[] bullets = Object.FindObjectsOfType<Bullet>().Where(b => b.isEnemyShot).ToArray();
		Bullet fast = bullets.Single(b => b.rigidBody2D.velocity.x > 1), plain = bullets.Single(b => b.rigidBody2D.velocity.y > 1);
		Assert.Equal(plain.speedBulletVelocity + 2, fast.rigidBody2D.velocity.magnitude, 3);
		Assert.Equal(plain.speedBulletVelocity, plain.rigidBody2D.velocity.magnitude, 3);
		Assert.Equal(KilledByManager.KilledBy.GBRedCube, fast.killedBy);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DeadBROHerosAnimatorIsDead()
	{
		Host host = TestSetup.Start("BRO", "BeatYourScore");
		host.Steps(20);
		PlayerControllerBeatEmUpDD hero = (PlayerControllerBeatEmUpDD)PlayerManager.Instance.playerControllers[0];
		// Damage equal to the full health kills the hero and sets the animator's IsDead bool.
		hero.DealDamage(hero.health, KilledByManager.KilledBy.BEEnemyHumanOne);
		Assert.True(hero.isDead);
		Assert.True(hero.animator.GetBool("IsDead"));
	}

	[Fact]
	public void EnemyContactPushesThePlayerAwayFromTheEnemysSide()
	{
		Host host = TestSetup.Start("MS", "UpWell");
		host.Steps(5);
		Transform player = PlayerManager.Instance.playersGO[0].transform;
		// Inside the enemies' limits (Limits: x 0 to 64, y 0 to 32).
		player.position = new Vector3(10, 10, 0);
		// The octopus is spawned 3 units to the right, out of reach, so two steps can pass before
		// contact.
		GameObject octopus = Object.Instantiate(Prefabs.Get("MSEnemyOctopus"), player.position + new Vector3(3, 0.1f, 0), Quaternion.identity);
		host.Steps(2);

		// It comes into touch from the right.
		octopus.transform.position = player.position + new Vector3(0.6f, 0.1f, 0);
		float x = player.position.x;
		// Three steps after the enemy is moved into touch, the player has lost health down to 9
		// and has moved more than 0.05 units left, away from the enemy on the right.
		host.Steps(3);
		Assert.Equal(9, player.GetComponent<PlayerController>().health);
		Assert.True(player.position.x < x - 0.05f, "from " + x + " to " + player.position.x);
	}
}

// The start and the game modes: the room and its map queue, the players joined and spawned, the adventure and
// beat-your-score rounds, survival's wave, the endless pieces of UpWell and PlatformLeap.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ModeTests
{
	static object Room(string key) { return PhotonNetwork.room.customProperties[key]; }

	static void Aim(GameObject player, Vector3 offset)
	{
		Engine.SetMouse(Camera.main.WorldToScreenPoint(player.transform.position + offset), -1, false);
	}

	[Fact]
	public void AdventureRoundEndsWhenTheEnemiesAreGoneAndTheNextLevelPickupLoadsTheNextMapOfTheQueue()
	{
		Host host = TestSetup.Start("MS", "Adventure", "75:Mouse0;150-250:D");
		host.Step();
		Assert.Equal(string.Join("~", ServerOptions.AvailableMapsGameModeAdventureMS.Select(m => m + "#0")), Room("MQ"));
		Assert.Equal(0, Room("MI"));
		Assert.Equal("MSSceneLevelAdventure1_1", Room("C0"));
		Assert.Equal(0, Room("C1"));
		Assert.Equal("MSSceneLevelAdventure1_1", SceneManager.GetActiveScene().name);

		// The dungeon's entrance holds one enemy 4 east of the players: one revolver shot kills it.
		PhotonNetwork.LoadLevel(TopDownScenes.DungeonScene);
		host.Steps(60);
		GameObject player = GameManager.Instance.currentPlayerGO;
		Assert.Equal(1, EnemyManagerr.Instance.enemiesLive);
		Aim(player, new Vector3(4, 0, 0));
		host.Steps(30);
		Assert.Equal(0, EnemyManagerr.Instance.enemiesLive);
		Assert.Equal(1, EnemyManagerr.Instance.enemiesKilledPerScene);
		Assert.Null(GameObject.Find("USPickupNextLevel(Clone)"));
		host.Steps(50);
		GameObject pickup = GameObject.Find("USPickupNextLevel(Clone)");
		Assert.Equal(EnemyManagerr.Instance.lastEnemy.transform.position, pickup.transform.position);

		// Walking east onto it moves the room to the next entry of the queue and loads it, with the same players.
		for (int i = 0; i < 100 && SceneManager.GetActiveScene().name == TopDownScenes.DungeonScene; i++) host.Step();
		Assert.Equal("MSSceneLevelAdventure1_2", SceneManager.GetActiveScene().name);
		Assert.Equal(1, Room("MI"));
		Assert.Equal("MSSceneLevelAdventure1_2", Room("C0"));
		Assert.Equal(0, Room("C1"));
		host.Steps(2);
		Assert.Same(player, GameManager.Instance.currentPlayerGO);
		Assert.Single(PlayerManager.Instance.playersGO);
	}

	[Fact]
	public void BeatYourScoreCountsDownSpawnsEnemiesAndAtZeroFinishesTheRoundWithTheScoreAsPersonalBest()
	{
		Host host = TestSetup.Start("US", "BeatYourScore", "60:Mouse0");
		host.Steps(3);
		// The hero stands a minute among the real enemies: the game's immortal mod keeps it alive to the round's end.
		ModManager.Instance.IsImmortal = 1;
		Assert.Equal(1, Room("C1"));
		GameObject player = GameManager.Instance.currentPlayerGO;
		Assert.IsType<GameModeBeatYourScore>(GameModeManager.CurrentGameMode);
		int spawned = GameObject.Find("SpawnedEnemies").transform.childCount;

		// The player picks up a bazooka and shoots an enemy standing next to it.
		Object.Instantiate(Prefabs.Get("GBPickupWeaponBazooka"), player.transform.position, Quaternion.identity);
		Object.Instantiate(Prefabs.Get("MSEnemyWorm"), player.transform.position + new Vector3(0.8f, 0, 0), Quaternion.identity);
		host.Steps(52);
		Aim(player, new Vector3(3, 0, 0));
		host.Steps(25);
		Assert.Equal(1, EnemyManagerr.Instance.enemiesKilledPerScene);

		host.Steps(1420);
		Assert.InRange(Timer.Instance.currentTotalTimeBeatYourScore, 29, 31);
		Assert.False(PlayerManager.Instance.isRoundFinished);
		Assert.True(GameObject.Find("SpawnedEnemies").transform.childCount > spawned + 5);

		host.Steps(1560);
		Assert.True(Timer.Instance.currentTotalTimeBeatYourScore < 0);
		Assert.True(PlayerManager.Instance.isRoundFinished);
		Assert.Equal("Dead", player.tag);
		Assert.Equal(1, PlayerPrefs.GetInt("USPersonalBestScore"));
		Assert.Equal("1", GameObject.Find("PersonalBestText").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void SurvivalJoinsTheRoomInItsOwnSceneWhereItsWaveOfFortyAndTheSurvivorAppear()
	{
		Host host = TestSetup.Start("MS", "Survival", "10-30:D");
		host.Steps(2);
		Assert.Empty(Engine.Errors);
		Assert.Equal("LevelSurvival1_1", SceneManager.GetActiveScene().name);
		Assert.Equal("LevelSurvival1_1", Room("C0"));
		Assert.Equal((int)GameMode.Survival, Room("C1"));
		Assert.Equal(40, GameObject.FindGameObjectsWithTag("EnemyLive").Length);
		GameObject survivor = GameObject.FindGameObjectWithTag("Player");
		float x = survivor.transform.position.x;
		host.Steps(30);
		Assert.InRange(survivor.transform.position.x - x, 1.5f, 1.7f);
	}

	[Fact]
	public void UpWellAndPlatformLeapHideThePadsAndAddEachPieceSevenBelowTheOneThePlayerFallsThrough()
	{
		foreach (string mode in new[] { "UpWell", "PlatformLeap" })
		{
			// DT's three punches (its parachute stages), then down, and right to the gap in the pieces' floor.
			Host host = TestSetup.Start("DT", mode, "5:U;15:U;25:U;35-110:D;35-280:S");
			host.Steps(3);
			Assert.Equal((int)System.Enum.Parse(typeof(GameMode), mode), Room("C1"));
			Assert.Equal("LevelMode" + mode + "1_1", SceneManager.GetActiveScene().name);
			for (int i = 0; i < 4; i++)
			{
				Assert.Equal(Vector3.zero, GameObject.Find("HealthSlider" + i).transform.localScale);
				Assert.Equal("", GameObject.Find("HudAmmoText" + i).GetComponent<UnityEngine.UI.Text>().text);
			}
			host.Steps(297);
			float[] pieces = Object.FindObjectsOfType<Piece>().Select(p => p.transform.position.y).OrderByDescending(y => y).ToArray();
			Assert.Equal(new[] { -3f, -10f, -17f, -24f }, pieces);
			Assert.InRange(GameManager.Instance.currentPlayerGO.transform.position.y, -24f, -17f);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void EachLobbyPlayerGetsACharacterItsPadMovesAndARemovedPadDropsItsPlayer()
	{
		// Nobody joined: no character; the join key in the first frame joins the keyboard player.
		TestSetup.Start("US", "Adventure", null, "--players", "0").Steps(3);
		Assert.Empty(PlayerManager.Instance.playersGO);
		TestSetup.Start("US", "Adventure", "1:Return", "--players", "0").Steps(3);
		Assert.Single(PlayerManager.Instance.playersGO);
		Assert.Same(PlayerManager.Instance.keyboardListener, PlayerManager.Instance.playerControllers[0].playerActions);
		// Each player's own character picks his US weapon.
		Host us = TestSetup.Start("US", "Adventure", null, "--players", "2");
		PlayerManager.Instance.players[1].characterType = 1;
		us.Steps(3);
		Assert.Equal(PlayerWeaponTopDown.Weapon.Type.USMagicWandOne, PlayerManager.Instance.playerControllers[1].playerWeapon.weaponType);

		Host host = TestSetup.Start("GB", "Adventure", "10:Pad1.Unplug", "--players", "2");
		host.Steps(3);
		Assert.Equal(2, PlayerManager.Instance.playerControllers.Count);
		InControl.InputDevice pad = InControl.InputManager.Devices.Single();
		Assert.Same(pad, PlayerManager.Instance.playerControllers[1].playerActions.Device);
		Assert.All(PlayerManager.Instance.playerControllers, p => Assert.Equal(PlayerWeaponTopDown.WeaponType.RevolverTwo, p.playerWeapon.weaponType));
		Player padPlayer = PlayerManager.Instance.players[1];
		host.Steps(7);
		Assert.Single(PlayerManager.Instance.players);
		Assert.True(padPlayer == null);

		// The key script's pad controls move the pad's player only.
		Host xt = TestSetup.Start("XT", "Adventure", "5-30:Pad1.DPadRight", "--players", "2");
		xt.Steps(30);
		Assert.Equal(0f, PlayerManager.Instance.playersGO[0].transform.position.x);
		Assert.True(PlayerManager.Instance.playersGO[1].transform.position.x > 1.5f, "pad player " + PlayerManager.Instance.playersGO[1].transform.position);
		// The camera frames both players: it settles on their centre.
		xt.Steps(30);
		Assert.Equal(PlayerManager.Instance.playersGO[1].transform.position.x / 2, CameraFollowMain.Instance.transform.position.x, 1);
	}
}

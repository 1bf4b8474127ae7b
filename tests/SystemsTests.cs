// Settings, statistics, unlocks, audio, pause, game over, chat and the TP/FP shooters, through the
// project's own managers as the example's start joins them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SystemsTests
{
	/// <summary>A run with the PlayerPrefs folder given, so a second run reads what the first one saved.</summary>
	static Host Run(string prefs, string cartridge, string mode, string keys = null, params string[] more)
	{
		Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefs);
		var args = new System.Collections.Generic.List<string> { cartridge, mode };
		if (keys != null) { args.Add("--keys"); args.Add(keys); }
		args.AddRange(more);
		return Host.Start(Options.Parse(args.ToArray()));
	}

	/// <summary>
	/// A unique folder name for each call, so tests don't read one another's saved prefs.
	/// </summary>
	static string NewPrefs() { return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")); }

	/// <summary>
	/// Casts the first player controller to the third-person controller. The TP and FP tests here
	/// both use it.
	/// </summary>
	static PlayerControllerThirdPersonShooter Hero() { return (PlayerControllerThirdPersonShooter)PlayerManager.Instance.playerControllers[0]; }

	[Fact]
	public void TPHeroMovesJumpsShootsChangesWeaponsAndTheCameraFollows()
	{
		// W is held from frame 5 to 30 to walk forward, Space at 40 jumps, K from 60 to 70 fires,
		// and Space at 90 changes the weapon.
		Host host = TestSetup.Start("TP", "Adventure", "5-30:W;40:Space;60-70:K;90:Space");
		host.Steps(30);
		PlayerControllerThirdPersonShooter hero = Hero();
		Assert.Empty(Engine.Errors);
		Assert.True(hero.transform.position.z > 2.5f, "moved " + hero.transform.position);
		Assert.True(hero.GetComponent<CharacterController>().isGrounded);
		// Frame 45 is five frames after the jump at 40, so the hero must be above 0.2 in y. The
		// camera has followed him past z 2.
		host.Steps(15);
		Assert.True(hero.transform.position.y > 0.2f, "jumped " + hero.transform.position);
		Assert.True(CameraFollowMain.Instance.transform.position.z > 2f, "camera " + CameraFollowMain.Instance.transform.position);

		host.Steps(30);
		PlayerWeaponThirdPersonShooter gun = hero.playerWeaponThirdPersonShooter;
		// Eleven frames of K must fire at least one shot and no more than six, leaving the ammo
		// between 34 and 39.
		Assert.True(gun.listWeapons[0].ammoAmount < 40 && gun.listWeapons[0].ammoAmount >= 34, "ammo " + gun.listWeapons[0].ammoAmount);
		Bullet bullet = UnityEngine.Object.FindObjectsOfType<Bullet>().First();
		Assert.True(bullet.transform.position.z > hero.transform.position.z + 1, "bullet " + bullet.transform.position);
		Assert.True(AudioManager.Instance.soundSource.isPlaying);

		// A second weapon picked up is taken in hand; Space (ChangeWeapon, and Jump) goes back round the list.
		gun.PickupWeapon(PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver, 10, 1, 0);
		Assert.Equal(1, gun.currentWeaponIndex);
		Assert.False(gun.isAutomatic);
		// These steps run from frame 75 to 95, which covers the Space press at frame 90.
		host.Steps(20);
		Assert.Equal(0, gun.currentWeaponIndex);
		Assert.Equal(PlayerWeaponMain.WeaponType.TPPickupWeaponMachineGun, gun.weaponType);
		Assert.True(gun.isAutomatic);
		// The pool takes the shots back after their time.
		host.Steps(100);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<Bullet>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EachLevelsEffectsRunInIt()
	{
		// BE: the laser hero's sight shows for a moment; clouds drift in at the start of the street.
		Host host = TestSetup.Start("BE", "Adventure", null, "--character", "1");
		host.Steps(2);
		// Character 1 on BE is a hero with a line-renderer weapon. It has two points at frame 2
		// and no longer exists by frame 12.
		Assert.Equal(2, UnityEngine.Object.FindObjectOfType<PlayerWeaponLineRenderer>().GetComponent<LineRenderer>().positionCount);
		host.Steps(10);
		Assert.Null(UnityEngine.Object.FindObjectOfType<PlayerWeaponLineRenderer>());
		// By frame 362 a Cloud has come to rest at y -4.
		host.Steps(350);
		Assert.Equal(-4f, UnityEngine.Object.FindObjectOfType<Cloud>().transform.position.y);
		// BRO: the grass shakes under the hero.
		TestSetup.Start("BRO", "BeatYourScore", "20-60:D").Steps(60);
		Assert.True(GameObject.Find("Grass").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Shake"));
		// Top-down: the light camera renders the light layers; the obstacles take their depth, the shadows their order; the rocket's trail its layer.
		TestSetup.Start("MS", "Adventure").Steps(3);
		// The fog clears a disc of radius 8 around the hero on the map's grid; what he saw stays half dark.
		FogOfWar fog = UnityEngine.Object.FindObjectOfType<FogOfWar>();
		Transform seer = GameObject.FindWithTag("Player").transform;
		// A seer at (20.5, 20.5) stands on cell (20, 20), so the pixel 8 cells to the right is
		// clear while the far pixel (1000, 400) keeps full alpha.
		seer.position = new Vector3(20.5f, 20.5f, 0);
		Engine.Step();
		int x = (int)seer.position.x, y = (int)seer.position.y;
		Assert.Equal(0f, fog.FogTexture.GetPixel(x + 8, y).a);
		Assert.Equal(1f, fog.FogTexture.GetPixel(1000, 400).a);
		// After the seer moves about 36 units away, its old cell (20, 20) falls to alpha 0.5: seen
		// before, but not in sight now.
		seer.position = new Vector3(50.5f, 40.5f, 0);
		Engine.Step();
		Assert.Equal(0.5f, fog.FogTexture.GetPixel(x, y).a, 2);
		LightCapture lights = UnityEngine.Object.FindObjectOfType<LightCapture>();
		Assert.NotNull(lights.LightCamera.targetTexture);
		Assert.Equal(18, lights.LightPlane.layer);
		// The rock goes 3 units right of the hero, the ghost 3 units left and slightly up, and the
		// rocket 4 units above.
		PlayerControllerTopDown hero = Arena.Start("MS");
		Vector3 at = hero.transform.position;
		GameObject rock = Arena.Spawn("MSObstacleRock", at.x + 3, at.y);
		GameObject ghost = Arena.Spawn("MSEnemyGhostHuman", at.x - 3, at.y + 0.4f);
		GameObject rocket = Arena.Spawn("MSEnemyBoss01BulletRocket", at.x, at.y + 4);
		Arena.Steps(2);
		// The rock stands at y = at.y and its z comes out at at.y - 0.5, so its depth follows its
		// height.
		Assert.Equal(at.y - 0.5f, rock.transform.position.z, 3);
		Transform shadow = ghost.transform.Find("Shadow");
		// The shadow's sorting order is its y rounded up, so a shadow at y 2.3 gets order 3.
		Assert.Equal(Mathf.CeilToInt(shadow.position.y), shadow.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal("Player", rocket.GetComponent<TrailRenderer>().sortingLayerName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FPPlayerIsSpawnedWithTheFPGunAndPicksUpWeapons()
	{
		TestSetup.Start("FP", "Adventure").Steps(3);
		// The FP gun starts as the FP machine gun with 40 rounds.
		PlayerWeaponFPS gun = PlayerManager.Instance.playerControllers[0].playerWeaponFPS;
		Assert.Equal(PlayerWeaponMain.WeaponType.FPPickupWeaponMachineGun, gun.weaponType);
		Assert.Equal(40, gun.currentAmmo);
		// A pickup of the same type adds its ammo (40 + 20 = 60). A different type replaces both
		// the type and the ammo (5).
		gun.PickupWeapon(PlayerWeaponMain.WeaponType.FPPickupWeaponMachineGun, 20, 1, 0);
		Assert.Equal(60, gun.currentAmmo);
		gun.PickupWeapon(PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun, 5, 0, 0);
		Assert.Equal(PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun, gun.weaponType);
		Assert.Equal(5, gun.currentAmmo);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FPHeroFiresTheFPGunOneShotAPressAlongHisHeading()
	{
		// K at frame 10 and Mouse0 at 20 each fire once, so after 30 steps the ammo is 40 - 2 = 38
		// and two bullets are flying. Each bullet is more than 1 unit ahead of the hero in z.
		Host host = TestSetup.Start("FP", "Adventure", "10:K;20:Mouse0");
		host.Steps(30);
		PlayerWeaponFPS gun = Hero().playerWeaponFPS;
		Assert.Equal(38, gun.currentAmmo);
		Bullet[] bullets = UnityEngine.Object.FindObjectsOfType<Bullet>();
		Assert.Equal(2, bullets.Length);
		Assert.All(bullets, b => Assert.True(b.transform.position.z > Hero().transform.position.z + 1, "bullet " + b.transform.position));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SettingsAreKeptPerCartridgeAcrossRunsAndModsOpenAfterThreeHours()
	{
		string prefs = NewPrefs();
		// First run. Its setters are saved to the fresh prefs folder so that the second run at 773
		// can read them back.
		Host first = Run(prefs, "TP", "Adventure", "5:Alpha2");
		first.Steps(10);
		SettingsManager settings = SettingsManager.Instance;
		Assert.Equal(0, settings.StatusPadCharacter);
		// The options menu's setters (its scripts and buttons are not in the project): volumes are pushed to the sources.
		settings.MusicSourceVolume = 50;
		settings.AmbientSourceVolume = 150;
		settings.SoundSourceVolume = 30;
		Assert.Equal(0.5f, AudioManager.Instance.musicSource.volume, 3);
		Assert.Equal(1f, AudioManager.Instance.ambientSource.volume, 3);
		Assert.Equal(0.3f, AudioManager.Instance.soundSource.volume, 3);
		// The second run reads this -5 as 0 and the later 3 for difficulty as the easy setting
		// (max health 15).
		settings.CameraShake = -5;
		settings.DifficultyLevels = 0;
		settings.DifficultyLevels = 3;
		settings.StatusMiniMap = 0;
		settings.StatusTimer = 0;
		// Three hours of played time leave ModEnabled at 0 in this run, and the next run reads it
		// as 1.
		PlayerStatistics.Instance.IncreaseTotalTimePlayed(3 * 3600);
		Assert.Equal(0, ModManager.Instance.ModEnabled);

		// Second run on the same folder, with K held from frame 20 to 30 to shoot while the
		// camera's x is checked.
		Host second = Run(prefs, "TP", "Adventure", "20-30:K");
		second.Steps(40);
		settings = SettingsManager.Instance;
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { settings.StatusPadCharacter, settings.StatusMiniMap, settings.StatusTimer, settings.CameraShake });
		Assert.Equal(1, ModManager.Instance.ModEnabled);
		// The level's loops at the saved volumes, the easy difficulty on the hero, and no shake while shooting.
		Assert.Equal(0.5f, AudioManager.Instance.musicSource.volume, 3);
		Assert.True(AudioManager.Instance.musicSource.loop && AudioManager.Instance.ambientSource.isPlaying);
		Assert.Equal(1f, AudioManager.Instance.ambientSource.volume, 3);
		Assert.Equal(15, Hero().maxHealth);
		Assert.True(Hero().playerWeaponThirdPersonShooter.listWeapons[0].ammoAmount < 40);
		Assert.Equal(0f, CameraFollowMain.Instance.transform.position.x);
		// Reset brings the saved shake and difficulty back to their defaults.
		settings.Reset();
		Assert.Equal(new[] { 100, 1 }, new[] { settings.CameraShake, settings.DifficultyLevels });

		// An MS run on the same folder reads music 20, pad 1 and difficulty 1, none of the TP
		// values, so the settings are kept per cartridge.
		Run(prefs, "MS", "Adventure").Steps(3);
		Assert.Equal(20, SettingsManager.Instance.MusicSourceVolume);
		Assert.Equal(1, SettingsManager.Instance.StatusPadCharacter);
		Assert.Equal(1, SettingsManager.Instance.DifficultyLevels);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseKeyAndMenuButtonMuteAndFreezeTheLevel()
	{
		// P at frame 10 pauses, W from 11 to 20 is pressed while frozen, and P at 21 resumes.
		Host host = TestSetup.Start("TP", "Adventure", "10:P;11-20:W;21:P");
		host.Steps(10);
		PauseManager pause = PauseManager.Instance;
		AudioSource music = AudioManager.Instance.musicSource;
		Assert.True(pause.isPaused && pause.canvasHUDPauseMenuManager.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, music.volume);
		host.Steps(10);
		// With the time scale at 0, the ten frames of W left the hero at z 0.
		Assert.Equal(0f, Hero().transform.position.z);
		host.Steps(1);
		Assert.False(pause.isPaused || pause.canvasHUDPauseMenuManager.activeSelf);
		// On resume the music goes back to 0.2 and the time scale to 1.
		Assert.Equal(0.2f, music.volume, 3);
		Assert.Equal(1f, Time.timeScale);

		// An attached InControl device pressing its Command control pauses too, and the ambient
		// source is muted as well.
		InControl.InputDevice pad = new InControl.InputDevice("Pad");
		InControl.InputManager.AttachDevice(pad);
		pad.SetControl(InControl.InputControlType.Command, 1);
		host.Steps(1);
		Assert.True(pause.isPaused);
		Assert.Equal(0f, AudioManager.Instance.ambientSource.volume);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseMenuOpensFromTheHudButtonContinuesQuitsAndGoesToTheMainMenu()
	{
		// The start's clicks: Quit while the menu is hidden does nothing; the HUD's menu button opens the menu.
		Host host = TestSetup.Start("MS", "Adventure", null, "--click", "100:BtnQuit;101:BtnMenu;103:BtnContinue;104:BtnMenu;105:BtnQuit;106:BtnMainMenu");
		// At frame 100, Quit is clicked while the menu is hidden, and no quit is requested.
		host.Steps(100);
		Assert.False(Application.quitRequested);
		// Frame 101's BtnMenu opens the menu. The time scale is 0, and Continue has the focus and
		// the yellow text.
		host.Steps(2);
		PauseMenuManager menu = PauseMenuManager.Instance;
		Assert.True(menu.isPaused && menu.canvasMenu.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Text continueText = GameObject.Find("BtnContinue").GetComponentInChildren<Text>();
		Assert.Equal(Color.yellow, continueText.color);
		Assert.True(GameObject.Find("BtnContinue").GetComponent<MenuManagerButton>().hasFocus);
		Assert.False(GameObject.Find("BtnQuit").GetComponent<MenuManagerButton>().hasFocus);
		// Frame 103's Continue closes the menu and brings the time scale back to 1.
		host.Step();
		Assert.False(menu.isPaused || menu.canvasMenu.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// Frame 104 reopens the menu and frame 105's Quit now sets the quit request.
		host.Steps(2);
		Assert.True(Application.quitRequested);
		float played = Timer.Instance.GetPlayedStoredTime();
		Assert.True(played > 1.5f);
		// Main menu adds the played time and loads the menu scene after the frame, whose start code opens the first map again.
		var loaded = new System.Collections.Generic.List<string>();
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
		// Frame 106's main-menu click adds the played time to the statistics. The main menu scene
		// loads, followed by the first map.
		host.Steps(2);
		Assert.Equal(played, PlayerStatistics.Instance.GetTotalTimePlayed(), 3);
		Assert.Equal(new[] { "MSSceneMainMenu", "MSSceneLevelAdventure1_1" }, loaded);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelNameBannerAndChatLine()
	{
		Host host = TestSetup.Start("TP", "Adventure");
		// The banner is still empty at frame 95, shows "LEVEL 1-1" by frame 105, and is cleared
		// again by frame 205.
		host.Steps(95);
		Text message = GameObject.Find("TextMessage").GetComponent<Text>();
		Assert.Equal("", message.text);
		host.Steps(10);
		Assert.Equal("LEVEL 1-1", message.text);
		host.Steps(100);
		Assert.Equal("", message.text);

		InRoomChatGUI chat = UnityEngine.Object.FindObjectOfType<InRoomChatGUI>();
		// An RPC sent to all targets appends the line to the chat's own messages.
		chat.photonView.RPC(InRoomChatGUI.ChatRPC, PhotonTargets.All, "hello room");
		Assert.Equal(new[] { "hello room" }, chat.messages);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChatWindowSendsATypedLineOnReturnAndRefusesAnEmptyOne()
	{
		// The text is typed at frame 10 and sent by Return at frame 20. Return at frame 30 finds
		// an empty box and adds nothing.
		Host host = TestSetup.Start("TP", "Adventure", "20:Return;30:Return", "--type", "10:hello room");
		host.Steps(19);
		InRoomChatGUI chat = UnityEngine.Object.FindObjectOfType<InRoomChatGUI>();
		Assert.Empty(chat.messages);
		host.Steps(1);
		Assert.Equal(new[] { "hello room" }, chat.messages);
		host.Steps(10);
		Assert.Equal(new[] { "hello room" }, chat.messages);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DeathCountsStatisticsShowsTheGameOverScreenAndDeleteDataResets()
	{
		string prefs = NewPrefs();
		Host host = Run(prefs, "XT", "Adventure");
		host.Steps(100);
		PlayerController hero = PlayerManager.Instance.playerControllers[0];
		float played = Timer.Instance.GetPlayedStoredTime();
		// 99 damage kills the hero at once. The death count becomes 1 and the total played time
		// becomes the clock's stored time.
		hero.DealDamage(99, KilledByManager.KilledBy.XTEnemyDevil);
		Assert.True(played > 1.5f);
		Assert.Equal(1, PlayerStatistics.Instance.GetNumberDeaths());
		Assert.Equal(played, PlayerStatistics.Instance.GetTotalTimePlayed(), 3);
		host.Steps(1);
		MSCanvasGameOverPC over = UnityEngine.Object.FindObjectOfType<MSCanvasGameOverPC>();
		Assert.Equal("1", over.textPlayerDeaths.text);
		Assert.Equal(LevelManager.Instance.currentLevelName, over.textCurrentLevelName.text);
		// 100 steps give about 2 s of play, so the screen reads "00 : 00 : 02 hour(s)". The "0"
		// prefix fits only while played is under 10 s.
		Assert.Equal("00 : 00 : 0" + (int)played + " hour(s)", over.textPlayedTime.text);
		Assert.Same(KilledByManager.Instance.XTEnemyDevil, over.imageKilledBy.sprite);

		// The next run reads them back in its main menu, whose delete-data button, clicked in the first frame, resets them.
		Host next = Run(prefs, "XT", "Adventure", null, "--click", "1:BtnDeleteData");
		Assert.Equal(1, PlayerStatistics.Instance.GetNumberDeaths());
		PlayerLockedManager.Instance.StatusCharacterLocked05 = 0;
		// Frame 1's delete-data click zeroes deaths and played time, locks character 05 again and
		// leaves character 01 open.
		next.Step();
		Assert.Equal(0, PlayerStatistics.Instance.GetNumberDeaths());
		Assert.Equal(0f, PlayerStatistics.Instance.GetTotalTimePlayed());
		Assert.Equal(1, PlayerLockedManager.Instance.StatusCharacterLocked05);
		Assert.Equal(0, PlayerLockedManager.Instance.StatusCharacterLocked01);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>The next-level pickup where the round-end puts it (GameModeAdventure), under the player, who takes it.</summary>
	static void TakeNextLevel(Host host)
	{
		// Spawns the next-level pickup at the player and steps up to 20 frames until the active
		// scene's name changes. Two more steps let the new level start. If the scene never
		// changes, it returns after 22 steps and the caller's scene assertion catches that.
		string scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		PhotonNetwork.InstantiateSceneObject("USPickupNextLevel", GameManager.Instance.currentPlayerGO.transform.position, Quaternion.identity, 0, null);
		for (int i = 0; i < 20 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == scene; i++) host.Step();
		host.Steps(2);
	}

	[Fact]
	public void USLevelsUnlockTheirCharactersOnceWithABubbleAndDeleteDataLocksThemAgain()
	{
		// Character 02 is locked (1) at the start. The first level change unlocks it with an
		// "UNLOCKED JESTER" bubble. The second unlocks 03 and leaves 04 locked.
		Host host = TestSetup.Start("US", "Adventure");
		host.Steps(5);
		Assert.Equal(1, PlayerLockedManager.Instance.StatusCharacterLocked02);
		TakeNextLevel(host);
		Assert.Equal("USSceneLevelAdventure1_2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal(0, PlayerLockedManager.Instance.StatusCharacterLocked02);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<TextSpeechBubble>(), b => b.GetComponent<Text>().text == "UNLOCKED JESTER");
		TakeNextLevel(host);
		Assert.Equal(0, PlayerLockedManager.Instance.StatusCharacterLocked03);
		Assert.Equal(1, PlayerLockedManager.Instance.StatusCharacterLocked04);

		// DeleteData keeps 01 open (0) and locks 02 and 03 again (1).
		GameManager.Instance.DeleteData();
		Assert.Equal(new[] { 0, 1, 1 }, new[] { PlayerLockedManager.Instance.StatusCharacterLocked01, PlayerLockedManager.Instance.StatusCharacterLocked02, PlayerLockedManager.Instance.StatusCharacterLocked03 });
	}

	[Fact]
	public void ClearedLevelShowsTheLevelCompletedMessageAndAddsThePlayedTime()
	{
		Host host = TestSetup.Start("MS", "Adventure", "75:Mouse0");
		host.Step();
		// The dungeon scene replaces the first level. The mouse aims 4 units to the right of the
		// player, and the Mouse0 click at frame 75 falls inside the 30 steps that follow.
		PhotonNetwork.LoadLevel(TopDownScenes.DungeonScene);
		host.Steps(60);
		GameObject player = GameManager.Instance.currentPlayerGO;
		Engine.SetMouse(Camera.main.WorldToScreenPoint(player.transform.position + new Vector3(4, 0, 0)), -1, false);
		host.Steps(30);
		Assert.Equal(0, EnemyManagerr.Instance.enemiesLive);
		Assert.Null(GameObject.Find("MSCanvasLevelCompleted(Clone)"));
		float played = Timer.Instance.GetPlayedStoredTime();
		// The completed-level canvas appears within 50 more steps, and the total played time grows
		// by at most 1 s over the time read before them.
		host.Steps(50);
		Assert.Equal("LEVEL COMPLETED", GameObject.Find("MSCanvasLevelCompleted(Clone)").GetComponentInChildren<Text>().text);
		Assert.InRange(PlayerStatistics.Instance.GetTotalTimePlayed(), played, played + 1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void USBeatYourScoreUnlocksOnTheFinishedRoundAndTheThirteenthDeathWithTheirBanners()
	{
		Host host = TestSetup.Start("US", "BeatYourScore");
		PlayerLockedManager locks = PlayerLockedManager.Instance;
		Timer.Instance.totalTimeBeatYourScore = 2; // a short round (the Timer's inspector value)
		// With a 2 s round, up to 200 steps run until the round is finished. Character 03 is
		// unlocked then, and its image fills the round-end banner one step later.
		for (int i = 0; i < 200 && !PlayerManager.Instance.isRoundFinished; i++) host.Step();
		Assert.Equal(0, locks.StatusCharacterLocked03);
		host.Steps(1);
		Image banner = GameObject.Find("CharacterUnlockedInGameRoundFinished").GetComponent<Image>();
		Assert.Same(locks.imageCharacterUnlockedInGame03, banner.sprite);

		// Twelve game overs before this one.
		host = TestSetup.Start("US", "BeatYourScore");
		host.Steps(5);
		// Twelve deaths are added before the kill, so this game over is the 13th. It unlocks
		// character 02 and shows its image on the game-over banner.
		for (int i = 0; i < 12; i++) PlayerStatistics.Instance.IncreaseNumberDeaths();
		GameManager.Instance.currentPlayerGO.GetComponent<PlayerController>().DealDamage(99, KilledByManager.KilledBy.USPig);
		host.Steps(1);
		Assert.Equal(13, PlayerStatistics.Instance.GetNumberDeaths());
		Assert.Equal(0, PlayerLockedManager.Instance.StatusCharacterLocked02);
		Assert.Same(PlayerLockedManager.Instance.imageCharacterUnlockedInGame02, GameObject.Find("CharacterUnlockedInGameGameOverPC").GetComponent<Image>().sprite);
		Assert.Equal("GAME OVER", GameObject.Find("LabelTitle").GetComponent<Text>().text);
		Assert.Equal("PersonalBest", GameObject.Find("LabelPersonalBest").GetComponent<Text>().text);
		Assert.Empty(Engine.Errors);
	}
}

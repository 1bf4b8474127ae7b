// TP and FP: level scenes and prefabs.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class ShooterScenes
{
	public static void RegisterPrefabs(Options options)
	{
		// The four characters of each cartridge (GameManager's charactersTPShooter / charactersFPShooter).
		Prefabs.SetCharacters("TP", Hero("TPPlayer01", false), Hero("TPPlayer02", false), Hero("TPPlayer03", false), Hero("TPPlayer04", false));
		Prefabs.SetCharacters("FP", Hero("FPPlayer01", true), Hero("FPPlayer02", true), Hero("FPPlayer03", true), Hero("FPPlayer04", true));

		// The TP machine gun's bullet (PlayerWeaponThirdPersonShooter: pool "PathLogical", SetVelocity3D), which the FP gun also fires (SetVelocityFPS); the pool takes it back after 2 s.
		global::Build.Prefab("TPBulletMachineGun", go =>
		{
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			go.AddComponent<SphereCollider>().isTrigger = true;
			global::Build.Add<Bullet>(go, b => { b.rigidBody = body; b.speedBulletVelocity = 1000f; });
			global::Build.Add<Inactivate>(go, i => i.lifeTime = 2f);
		}, "Bullet", 12);
		Systems.RegisterPrefabs();
	}

	/// <summary>
	/// A shooter character: PlayerControllerThirdPersonShooter (CharacterController, AudioSource, footstep
	/// clips), the Rigidbody that PlayerSpawner turns gravity off on, and the TP gun child. The FP character
	/// also holds the FP gun (PlayerController.playerWeaponFPS, given its weapon by PlayerSpawner); it keeps
	/// the TP gun child too, since the controller's Update aims it every frame.
	/// </summary>
	static GameObject Hero(string name, bool firstPerson)
	{
		return global::Build.Prefab(name, go =>
		{
			go.AddComponent<PhotonView>();
			go.AddComponent<CharacterController>();
			go.AddComponent<AudioSource>();
			go.AddComponent<Rigidbody>();
			PlayerControllerThirdPersonShooter pc = global::Build.Add<PlayerControllerThirdPersonShooter>(go);
			GameObject gun = global::Build.Child(go, "WeaponThirdPersonShooter");
			Transform head = global::Build.Child(gun, "WeaponHead").transform;
			head.localPosition = new Vector3(0, 0.5f, 0.6f);
			pc.playerWeaponThirdPersonShooter = global::Build.Add<PlayerWeaponThirdPersonShooter>(gun, w => w.weaponHead = head);
			if (firstPerson) pc.playerWeaponFPS = global::Build.Add<PlayerWeaponFPS>(global::Build.Child(go, "WeaponFPS"));
		}, "Player", 8);
	}

	/// <summary>Builds the scene's objects when the scene is one of this family's; false otherwise.</summary>
	public static bool Build(string scene, Options options)
	{
		if (!scene.StartsWith("TPSceneLevel") && !scene.StartsWith("FPSceneLevel")) return false;

		GameObject ground = global::Build.Root("Ground");
		ground.transform.position = new Vector3(0, -1.5f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

		GameObject cameraGO = global::Build.Root("CameraFollow", "MainCamera");
		cameraGO.transform.position = new Vector3(0, 0, -10);
		Camera camera = cameraGO.AddComponent<Camera>();
		global::Build.Add<CameraFollowThirdPersonShooter>(cameraGO, c => c.gameCamera = camera);

		GameObject hud = global::Build.Root("CanvasHUD");
		hud.AddComponent<Canvas>();
		global::Build.Child(hud, "TextMessage").AddComponent<Text>();

		GameObject level = global::Build.Root("LevelManager");
		level.AddComponent<PhotonView>();
		global::Build.Add<LevelManager>(level, l =>
		{
			l.currentLevelName = "LEVEL " + scene.Substring(scene.IndexOf("Adventure") + 9).Replace('_', '-');
		});
		global::Build.Add<InRoomChatGUI>(level);

		Scenes.ModeObject(typeof(GameModeAdventure), typeof(GameModeBeatYourScore));
		return true;
	}
}

/// <summary>
/// What every cartridge shares of settings, statistics, pause and audio: the level-completed canvas, and
/// what the host prints of them: at each scene's start-up, what the cartridge's PlayerPrefs hold (settings,
/// mods, statistics, character locks); in each status line, the pause, the audio sources and the TP/FP guns.
/// </summary>
public static class Systems
{
	/// <summary>
	/// The level-completed message of MS, GB and US (Resources "MSCanvasLevelCompleted", made by
	/// LevelManager.PunShowMessageLevelCompleted when a round ends).
	/// </summary>
	public static void RegisterPrefabs()
	{
		Build.Prefab("MSCanvasLevelCompleted", go =>
		{
			go.AddComponent<Canvas>();
			Build.Child(go, "TextLevelCompleted").AddComponent<Text>().text = "LEVEL COMPLETED";
		});
	}

	public static string StartUp()
	{
		SettingsManager s = SettingsManager.Instance;
		PlayerLockedManager l = PlayerLockedManager.Instance;
		if (s == null || GameManager.Instance == null || ModManager.Instance == null || PlayerStatistics.Instance == null || l == null) return "";
		return "; settings music=" + s.MusicSourceVolume + " sound=" + s.SoundSourceVolume + " ambient=" + s.AmbientSourceVolume
			+ " shake=" + s.CameraShake + " difficulty=" + s.DifficultyLevels + " pad=" + s.StatusPadCharacter + " padBoss=" + s.StatusPadBoss
			+ " minimap=" + s.StatusMiniMap + " timer=" + s.StatusTimer + " zoom=" + s.OrthographicSizeAdventurePC
			+ "; mods=" + ModManager.Instance.ModEnabled
			+ "; deaths=" + PlayerStatistics.Instance.GetNumberDeaths() + " played=" + PlayerStatistics.Instance.GetTotalTimePlayed().ToString("0.00") + "s best=" + PlayerStatistics.Instance.GetPersonalBestScore()
			+ "; locked=" + l.StatusCharacterLocked01 + l.StatusCharacterLocked02 + l.StatusCharacterLocked03 + l.StatusCharacterLocked04 + l.StatusCharacterLocked05 + l.StatusCharacterLocked06
			+ l.StatusCharacterLocked07 + l.StatusCharacterLocked08 + l.StatusCharacterLocked09 + l.StatusCharacterLocked10 + l.StatusCharacterLocked11 + l.StatusCharacterLocked12;
	}

	public static string Status()
	{
		StringBuilder s = new StringBuilder();
		if ((PauseManager.Instance != null && PauseManager.Instance.isPaused) || (PauseMenuManager.Instance != null && PauseMenuManager.Instance.isPaused))
			s.Append(" PAUSED timeScale=").Append(Time.timeScale);
		AudioManager a = AudioManager.Instance;
		if (a != null)
			s.AppendFormat(" music={0:0.00} ambient={1:0.00} sfx={2}", a.musicSource.isPlaying ? a.musicSource.volume : 0f, a.ambientSource.isPlaying ? a.ambientSource.volume : 0f, a.soundSource.isPlaying ? "on" : "off");
		if (GameManager.Instance == null || (GameManager.Instance.gameModeCartridge != GameManager.GameModeCartridge.TP && GameManager.Instance.gameModeCartridge != GameManager.GameModeCartridge.FP)) return s.ToString();
		foreach (PlayerController pc in PlayerManager.Instance.playerControllers)
		{
			if (pc == null) continue;
			PlayerWeaponThirdPersonShooter w = pc.playerWeaponThirdPersonShooter;
			if (pc.playerWeaponFPS != null) s.Append(" gun=").Append(pc.playerWeaponFPS.weaponType).Append(" ammo=").Append(pc.playerWeaponFPS.currentAmmo);
			else if (w != null && w.listWeapons.Count > 0) s.Append(" gun=").Append(w.currentWeaponIndex).Append(':').Append(w.weaponType).Append(" ammo=").Append(w.listWeapons[w.currentWeaponIndex].ammoAmount);
		}
		return s.ToString();
	}
}

// The example's scenes, built when SceneManager raises sceneLoaded, as Unity would load them from the game's
// assets: the first (menu) scene with the persistent managers, and the level scenes of each mode.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
	static Options options;

	public static void Install(Options o)
	{
		options = o;
		SceneManager.sceneLoaded += (scene, mode) => BuildScene(scene.name);
	}

	/// <summary>The cartridge's main menu, where the persistent managers sit.</summary>
	public static string FirstScene(Options o) { return o.cartridge + "SceneMainMenu"; }

	/// <summary>The GameManager's mode type for the cartridge and the mode of the command line.</summary>
	public static GameManager.GameModeType ModeType(Options o)
	{
		GameManager.GameModeType type;
		if (Enum.TryParse(o.cartridge + o.mode, out type)) return type;
		return (GameManager.GameModeType)Enum.Parse(typeof(GameManager.GameModeType), o.cartridge + "Adventure");
	}

	static void BuildScene(string name)
	{
		Console.WriteLine("Scene loaded: " + name);
		Managers();
		if (name.EndsWith("SceneMainMenu"))
		{
			Build.Add<MultiplayerConnector>(Build.Root("MultiplayerConnector"), m => m.gameMode = (GameMode)Enum.Parse(typeof(GameMode), options.mode));
			// The menu's camera (a crosshair kept over the load reads Camera.main).
			Build.Root("Main Camera", "MainCamera").AddComponent<Camera>();
			// The buttons that the inspector wires to the code's handlers: delete data here, in a level the HUD's menu button that opens the pause menu.
			Button("CanvasMainMenu", "BtnDeleteData", game.DeleteData).text = "DELETE DATA";
		}
		else
		{
			BuildLevel(name);
			Button("CanvasHUDMenu", "BtnMenu", pauseMenu.ShowHideMenu);
		}
		Build.Activate();
	}

	static GameManager game;
	static PauseMenuManager pauseMenu;

	/// <summary>A canvas root with one button (a Text on it is its label), its OnClick wired to the handler.</summary>
	static UnityEngine.UI.Text Button(string canvasName, string name, UnityEngine.Events.UnityAction handler)
	{
		GameObject canvas = Build.Root(canvasName);
		canvas.AddComponent<Canvas>();
		UnityEngine.UI.Text label = Build.UI<UnityEngine.UI.Text>(canvas, name);
		label.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(handler);
		return label;
	}

	/// <summary>The managers that the code finds by Instance, as each scene holds them (the later copies destroy themselves).</summary>
	static void Managers()
	{
		game = Build.Add<GameManager>(Build.Root("GameManager"), g =>
		{
			g.gameModeCartridge = options.cartridge;
			g.gameModeType = ModeType(options);
			g.characterType = options.character;
			g.offlineMode = true;
			g.charactersMSTopDown = Prefabs.Characters("MS");
			g.charactersGBTopDown = Prefabs.Characters("GB");
			g.charactersUSTopDown = Prefabs.Characters("US");
			g.charactersXTPlatform = Prefabs.Characters("XT");
			g.charactersBEBeatEmUP = Prefabs.Characters("BE");
			g.charactersDTTopDown = Prefabs.Characters("DT");
			g.charactersFPShooter = Prefabs.Characters("FP");
			g.charactersTPShooter = Prefabs.Characters("TP");
			g.charactersBROBeatEmUP = Prefabs.Characters("BRO");
		});
		Build.Add<SettingsManager>(Build.Root("SettingsManager"));
		GameObject audio = Build.Root("AudioManager");
		AudioSource sound = audio.AddComponent<AudioSource>(), music = audio.AddComponent<AudioSource>(), ambient = audio.AddComponent<AudioSource>();
		Build.Add<AudioManager>(audio, a => { a.soundSource = sound; a.musicSource = music; a.ambientSource = ambient; });
		Build.Add<PlayerStatistics>(Build.Root("PlayerStatistics"));
		Build.Add<PlayerLockedManager>(Build.Root("PlayerLockedManager"));
		Build.Add<PlayerWeaponManager>(Build.Root("PlayerWeaponManager"));
		Build.Add<PickupItemManager>(Build.Root("PickupItemManager"));
		Build.Add<KilledByManager>(Build.Root("KilledByManager"));
		Build.Add<ModManager>(Build.Root("ModManager"));
		Build.Add<EnemyManagerr>(Build.Root("EnemyManagerr"));
		Build.Add<PlayerManager>(Build.Root("PlayerManager"), p => p.playerPrefab = Prefabs.Get("Player"));
		PauseManagerWithCanvas();
		PauseMenu();
		Build.Add<CursorManager>(Build.Root("CursorManager"));
		Build.Add<PooledObjectsManager>(Build.Root("PooledObjectsManager"));
		Build.Add<Timer>(Build.Root("Timer"));
		Build.Add<FlashingObject>(Build.Root("FlashingObject"));
		Build.Add<SpeechBubbleManager>(Build.Root("SpeechBubbleManager"));
	}

	/// <summary>The object of the level's game modes: the modes and the player spawner first, GameModeManager last (its Awake sets up the room's mode).</summary>
	public static void ModeObject(params Type[] modes)
	{
		GameObject go = Build.Root("GameMode");
		foreach (Type mode in modes) go.AddComponent(mode);
		go.AddComponent<PlayerSpawner>();
		go.AddComponent<GameModeManager>();
	}

	static void PauseManagerWithCanvas()
	{
		GameObject pause = Build.Root("PauseManager");
		GameObject canvas = Build.Child(pause, "CanvasHUDPauseMenuManager");
		canvas.AddComponent<Canvas>();
		Build.Add<PauseManager>(pause, p => p.canvasHUDPauseMenuManager = canvas);
	}

	/// <summary>
	/// The pause menu: PauseMenuManager with its canvas of three buttons (Continue, Main Menu, Quit; each a
	/// Button wired to its method, a MenuManagerButton with its index, a UIButton and a Text), the focus
	/// image, and the EventSystem that selects the first button.
	/// </summary>
	static void PauseMenu()
	{
		GameObject root = Build.Root("PauseMenuManager");
		GameObject canvas = Build.Child(root, "CanvasPauseMenu");
		canvas.AddComponent<Canvas>();
		GameObject focus = Build.Child(canvas, "FocusedButtonImage");
		focus.AddComponent<UnityEngine.UI.Image>();
		PauseMenuManager menu = pauseMenu = Build.Add<PauseMenuManager>(root, m => { m.canvasMenu = canvas; m.focusedButtonImage = focus.transform; });
		string[] names = { "BtnContinue", "BtnMainMenu", "BtnQuit" }, labels = { "CONTINUE", "MAIN MENU", "QUIT" };
		UnityEngine.Events.UnityAction[] actions = { menu.BtnContinue, menu.BtnMainMenu, menu.BtnQuit };
		MenuManagerButton[] buttons = new MenuManagerButton[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject b = Build.Child(canvas, names[i]);
			Build.Child(b, "Text").AddComponent<UnityEngine.UI.Text>().text = labels[i];
			b.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(actions[i]);
			int index = i;
			buttons[i] = Build.Add<MenuManagerButton>(b, m => m.btnIndex = index);
			Build.Add<UIButton>(b, u => { u.isFirstButton = index == 0; u.onSelectColor = Color.yellow; u.onDeselectColor = Color.white; });
		}
		for (int i = 0; i < 3; i++) { buttons[i].up = buttons[(i + 2) % 3]; buttons[i].down = buttons[(i + 1) % 3]; }
		menu.focusedButton = buttons[0];
		Build.Add<UnityEngine.EventSystems.EventSystem>(Build.Root("EventSystem"), e => e.firstSelectedGameObject = buttons[0].gameObject);
	}

	/// <summary>A level scene: each family of cartridges builds the scenes it knows.</summary>
	static void BuildLevel(string name)
	{
		if (TopDownScenes.Build(name, options)) return;
		if (BeatEmUpScenes.Build(name, options)) return;
		if (PlatformScenes.Build(name, options)) return;
		if (ShooterScenes.Build(name, options)) return;
		Console.WriteLine("No objects for scene " + name);
	}
}

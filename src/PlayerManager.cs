/*
 * Keeps the roster of local players across scenes: up to four, joined through one shared keyboard
 * listener or one device-bound action set per joystick. OnEnable builds the keyboard and joystick
 * listeners with bindings chosen by the game cartridge. On non-mobile builds, Update checks those
 * listeners each frame for any join press, creates a player for a device that has none, and then
 * refreshes the round-over flag. A player whose joystick detaches is removed. The round-over check
 * counts objects tagged Player when Photon is online, and otherwise compares totalPlayersDead with
 * playersGO, which this class only clears.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Sprites;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    public GameObject playerPrefab;
    public static PlayerManager Instance = null;
    const int maxPlayers = 4;
    public bool isAllPlayersDead; //Controla quando o round acabou pela morte de todos os players.
    /// <summary>
    /// Compared with playersGO.Count in offline mode; this class only sets it back to 0.
    /// </summary>
    public int totalPlayersDead;
    public bool isRoundFinished;
    /// <summary>
    /// Holds players made by CreatePlayer; Reset leaves it alone, and entries leave only through
    /// RemovePlayer.
    /// </summary>
    public List<Player> players = new List<Player>(4);
    public PlayerActions keyboardListener;
    public PlayerActions joystickListener;
    /// <summary>
    /// Reset clears this list, and CreatePlayer does not add to it; while it is empty the offline
    /// dead check is true as soon as totalPlayersDead is 0.
    /// </summary>
    public List<GameObject> playersGO = new List<GameObject>(4);
    public List<PlayerController> playerControllers = new List<PlayerController>(4);

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        // Runs for a duplicate too, since Destroy is deferred.
        DontDestroyOnLoad(gameObject);
    }

    public void Reset()
    {
        // Only the round fields and object lists are reset; the players roster and the listeners
        // stay as they are.
        totalPlayersDead = 0;
        isRoundFinished = false;
        isAllPlayersDead = false;
        playersGO.Clear();
        playerControllers.Clear();
    }

    void OnDisable()
    {
        // Unsubscribes so a disabled manager stops receiving detach events; OnEnable adds the
        // handler again.
        InputManager.OnDeviceDetached -= OnDeviceDetached;

        if (joystickListener != null)
        {
            joystickListener.Destroy();
        }
        if (keyboardListener != null)
        {
            keyboardListener.Destroy();
        }
    }

    void OnEnable()
    {
        InputManager.OnDeviceDetached += OnDeviceDetached;
        // Without a GameManager no listeners are built, yet Update dereferences both, so
        // GameManager must exist before this object is enabled.
        if (GameManager.Instance != null)
        {
            // MS, GB, US and TP use top-down bindings, XT platform, BE, DT and BRO beat 'em up,
            // and FP its own; any other value leaves both fields unchanged.
            switch (GameManager.Instance.gameModeCartridge)
            {
                case GameManager.GameModeCartridge.MS:
                    keyboardListener = PlayerActions.CreateWithKeyboardBindingsTopDown();
                    joystickListener = PlayerActions.CreateWithJoystickBindingsTopDown();
                    break;
                case GameManager.GameModeCartridge.GB:
                    keyboardListener = PlayerActions.CreateWithKeyboardBindingsTopDown();
                    joystickListener = PlayerActions.CreateWithJoystickBindingsTopDown();
                    break;
                case GameManager.GameModeCartridge.US:
                    keyboardListener = PlayerActions.CreateWithKeyboardBindingsTopDown();
                    joystickListener = PlayerActions.CreateWithJoystickBindingsTopDown();
                    break;
                case GameManager.GameModeCartridge.XT:
                    keyboardListener = PlayerActions.CreateWithKeyboardBindingsPlatform();
                    joystickListener = PlayerActions.CreateWithJoystickBindingsPlatform();
                    break;
                case GameManager.GameModeCartridge.BE:
                    keyboardListener = PlayerActions.CreateWithKeyboardBindingsBeatEmUp();
                    joystickListener = PlayerActions.CreateWithJoystickBindingsBeatEmUp();
                    break;
                case GameManager.GameModeCartridge.DT:
                    keyboardListener = PlayerActions.CreateWithKeyboardBindingsBeatEmUp();
                    joystickListener = PlayerActions.CreateWithJoystickBindingsBeatEmUp();
                    break;
                case GameManager.GameModeCartridge.FP:
                    keyboardListener = PlayerActions.CreateWithKeyboardBindingsFP();
                    joystickListener = PlayerActions.CreateWithJoystickBindingsFP();
                    break;
                case GameManager.GameModeCartridge.TP:
                    keyboardListener = PlayerActions.CreateWithKeyboardBindingsTopDown();
                    joystickListener = PlayerActions.CreateWithJoystickBindingsTopDown();
                    break;
                case GameManager.GameModeCartridge.BRO:
                    keyboardListener = PlayerActions.CreateWithKeyboardBindingsBeatEmUp();
                    joystickListener = PlayerActions.CreateWithJoystickBindingsBeatEmUp();
                    break;
            }
        }
    }

    void Update()
    {
        // On mobile neither joining nor the round-over check happens in this method.
        if (!GameManager.Instance.isMobileVersion)
        {
            // Para começar, crie um player para cada um dos controladores que tenham feito alguma entrada, cada vez que um jogador se juntar.
            if (JoinButtonWasPressedOnListener(joystickListener))
            {
                // The joining joystick is taken to be InputManager.ActiveDevice, the device
                // InControl reports as most recently used.
                var inputDevice = InputManager.ActiveDevice;

                // One player per device: a further press on an already joined pad creates nothing.
                if (ThereIsNoPlayerUsingJoystick(inputDevice))
                {
                    CreatePlayer(inputDevice);
                }
            }

            // Cria um jogador usando o teclado
            if (JoinButtonWasPressedOnListener(keyboardListener) && ThereIsNoPlayerUsingKeyboard())
            {
                // A null device is what tells CreatePlayer to give this player the keyboard
                // listener.
                CreatePlayer(null);
            }

            // Determina se acabou o Round verificando se todos os players do mapa estão mortos.
            IsAllPlayersDead();
        }
    }

    bool JoinButtonWasPressedOnListener(PlayerActions actions)
    {
        // WasPressed is true only on the frame a control goes down, so holding a button triggers
        // one join attempt, not one per frame.
        return actions.Up.WasPressed || actions.Down.WasPressed || actions.Right.WasPressed || actions.Left.WasPressed || actions.Enter.WasPressed || actions.PickupItem.WasPressed || actions.ChangeWeapon.WasPressed || actions.SpecialAttack.WasPressed || actions.PickupItem.WasPressed || actions.PickupWeapon.WasPressed || actions.Shoot.WasPressed || actions.Start.WasPressed || actions.AttackPunch.WasPressed || actions.AttackKick.WasPressed || actions.Start.WasPressed || actions.Jump.WasPressed;
    }

    void OnDeviceDetached(InputDevice inputDevice)
    {
        // Only a player whose actions are bound to the detached device is removed.
        var player = FindPlayerUsingJoystick(inputDevice);
        if (player != null)
        {
            RemovePlayer(player);
        }
    }

    void RemovePlayer(Player player)
    {
        // Removing from the list before nulling playerActions matters, because both Find methods
        // dereference playerActions on every listed player.
        players.Remove(player);
        player.playerActions = null;
        Destroy(player.gameObject);
    }

    Player FindPlayerUsingKeyboard()
    {
        var playerCount = players.Count;
        for (int i = 0; i < playerCount; i++)
        {
            var player = players[i];
            // A reference comparison with the shared keyboardListener, so only one keyboard player
            // can match, and ThereIsNoPlayerUsingKeyboard stops a second from joining.
            if (player.playerActions == keyboardListener)
            {
                return player;
            }
        }

        return null;
    }

    bool ThereIsNoPlayerUsingKeyboard()
    {
        return FindPlayerUsingKeyboard() == null;
    }

    Player FindPlayerUsingJoystick(InputDevice inputDevice)
    {
        var playerCount = players.Count;
        for (int i = 0; i < playerCount; i++)
        {
            var player = players[i];
            // Compares the device bound to each player's actions and returns the first match, or
            // null if none.
            if (player.playerActions.Device == inputDevice)
            {
                return player;
            }
        }

        return null;
    }

    bool ThereIsNoPlayerUsingJoystick(InputDevice inputDevice)
    {
        return FindPlayerUsingJoystick(inputDevice) == null;
    }


    public Player CreatePlayer(InputDevice inputDevice)
    {
        // With four players already listed, this returns null without instantiating anything.
        if (players.Count < maxPlayers)
        {
            // Spawned at the world origin with no rotation; this method does not place it anywhere
            // else.
            var playerGO = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
            var player = playerGO.GetComponent<Player>();

            // Keyboard players share keyboardListener itself, while each joystick player gets a
            // new action set bound to its own device.
            if (inputDevice == null)
            {
                // Usa a vinculação de chave do Keyboard com este player.
                player.playerActions = keyboardListener;
            }
            else
            {
                // Bindings here follow gameModeType, not the cartridge used in OnEnable, so
                // DTAdventure, for example, gets top-down joystick bindings; a mode not listed
                // leaves playerActions as the prefab had it.
                switch (GameManager.Instance.gameModeType)
                {
                    case GameManager.GameModeType.MSAdventure:
                        // Se inputDevice não for nulo, crie uma associação de classe de controle de novo para ele.
                        var newPlayerActions = PlayerActions.CreateWithJoystickBindingsTopDown();
                        newPlayerActions.Device = inputDevice;
                        player.playerActions = newPlayerActions;
                        break;
                    case GameManager.GameModeType.GBAdventure:
                        newPlayerActions = PlayerActions.CreateWithJoystickBindingsTopDown();
                        newPlayerActions.Device = inputDevice;
                        player.playerActions = newPlayerActions;
                        break;
                    case GameManager.GameModeType.USAdventure:
                        newPlayerActions = PlayerActions.CreateWithJoystickBindingsTopDown();
                        newPlayerActions.Device = inputDevice;
                        player.playerActions = newPlayerActions;
                        break;
                    case GameManager.GameModeType.USBeatYourScore:
                        newPlayerActions = PlayerActions.CreateWithJoystickBindingsTopDown();
                        newPlayerActions.Device = inputDevice;
                        player.playerActions = newPlayerActions;
                        break;
                    case GameManager.GameModeType.XTAdventure:
                        newPlayerActions = PlayerActions.CreateWithJoystickBindingsPlatform();
                        newPlayerActions.Device = inputDevice;
                        player.playerActions = newPlayerActions;
                        break;
                    case GameManager.GameModeType.BEAdventure:
                        newPlayerActions = PlayerActions.CreateWithJoystickBindingsBeatEmUp();
                        newPlayerActions.Device = inputDevice;
                        player.playerActions = newPlayerActions;
                        break;
                    case GameManager.GameModeType.BEBeatYourScore:
                        newPlayerActions = PlayerActions.CreateWithJoystickBindingsBeatEmUp();
                        newPlayerActions.Device = inputDevice;
                        player.playerActions = newPlayerActions;
                        break;
                    case GameManager.GameModeType.DTAdventure:
                        newPlayerActions = PlayerActions.CreateWithJoystickBindingsTopDown();
                        newPlayerActions.Device = inputDevice;
                        player.playerActions = newPlayerActions;
                        break;
                    case GameManager.GameModeType.FPAdventure:
                        newPlayerActions = PlayerActions.CreateWithJoystickBindingsFP();
                        newPlayerActions.Device = inputDevice;
                        player.playerActions = newPlayerActions;
                        break;
                    case GameManager.GameModeType.TPAdventure:
                        newPlayerActions = PlayerActions.CreateWithJoystickBindingsTopDown();
                        newPlayerActions.Device = inputDevice;
                        player.playerActions = newPlayerActions;
                        break;
                    case GameManager.GameModeType.BROBeatYourScore:
                        newPlayerActions = PlayerActions.CreateWithJoystickBindingsBeatEmUp();
                        newPlayerActions.Device = inputDevice;
                        player.playerActions = newPlayerActions;
                        break;
                }
            }

            // Only players is updated; playersGO and playerControllers stay as they were.
            players.Add(player);

            return player;

        }

        return null;
    }

    public bool IsAllPlayersDead()
    {
        // Multiplayer
        if (PhotonNetwork.offlineMode == false)
        {
            // Online, the flag sets once no object tagged Player remains in the scene.
            if (GameObject.FindGameObjectsWithTag("Player").Length == 0)
                isAllPlayersDead = true;
        }
        //Singleplayer - Multiplayer Coop local
        else
        {
            // Example: with two entries in playersGO the flag sets when totalPlayersDead is
            // exactly 2; a count above the list size never matches.
            if (totalPlayersDead == playersGO.Count)
            {
                isAllPlayersDead = true;
            }
        }

        // Nothing here sets the flag back to false, so once true it stays true until Reset.
        return isAllPlayersDead;
    }
}

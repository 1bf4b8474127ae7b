/*
 * Declares the InControl action set for player input and the abstract Photon-based base class for
 * player characters. PlayerActions creates one named action per input verb and combines the four
 * direction actions into Move and the four target actions into TargetMove. Each static factory
 * builds a fresh set and attaches default keyboard-and-mouse or gamepad bindings for one game
 * style: top-down, platform, beat-'em-up or first person. PlayerController holds state that
 * concrete player types share, such as level, money, health, movement, facing, aim angles and
 * weapon references, and clamps level, money and health through properties. Damage, pickups,
 * knockback, team, level points and car pickup are abstract, so each subclass supplies them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using InControl;
using UnityEngine.SceneManagement;


/// <summary>
/// The constructor fills every action field, but a bare new PlayerActions() has no bindings and
/// responds to no input until a factory or other code adds them.
/// </summary>
public class PlayerActions : PlayerActionSet
{
    public PlayerAction RestartGame;
    public PlayerAction Menu;
    public PlayerAction Start;
    public PlayerAction Back;
	public PlayerAction PickupWeapon;
	public PlayerAction ChangeWeapon;
	public PlayerAction PickupItem;
	public PlayerAction Quit;
	public PlayerAction Enter;
	public PlayerAction Shoot;
	public PlayerAction SpecialAttack;
	public PlayerAction Jump;
	public PlayerAction AttackPunch;
	public PlayerAction AttackKick;
	public PlayerAction ZoomIn;
	public PlayerAction ZoomOut;
	public PlayerAction Zoom1;
	public PlayerAction Zoom4;
	public PlayerAction Up;
	public PlayerAction Down;
	public PlayerAction Left;
	public PlayerAction Right;
	/// <summary>
	/// Two-axis value built from Left, Right, Down and Up, so a caller can read one direction
	/// vector instead of polling four buttons.
	/// </summary>
	public PlayerTwoAxisAction Move;
	public PlayerAction TargetUp;
	public PlayerAction TargetDown;
	public PlayerAction TargetLeft;
	public PlayerAction TargetRight;
	public PlayerTwoAxisAction TargetMove;

	/// <summary>
	/// Registers each action with the set under a name string, and those names identify the actions
	/// within the set.
	/// </summary>
	public PlayerActions()
	{
        RestartGame = CreatePlayerAction("RestartGame");
        Menu = CreatePlayerAction("Menu");
        PickupWeapon     = CreatePlayerAction( "PickupWeapon"     );
		ChangeWeapon     = CreatePlayerAction( "ChangeWeapon"     );
		PickupItem     = CreatePlayerAction( "PickupItem"     );
        Quit             = CreatePlayerAction( "Quit"             );
		Enter            = CreatePlayerAction( "Enter"            );
		Start = CreatePlayerAction("Start");
		Back = CreatePlayerAction("Back");
		Shoot            = CreatePlayerAction( "Shoot"            );
		SpecialAttack    = CreatePlayerAction( "SpecialAttack"    );
		Jump             = CreatePlayerAction( "Jump"             );
		AttackPunch      = CreatePlayerAction( "AttackPunch"      );
		AttackKick       = CreatePlayerAction( "AttackKick"       );
		ZoomIn           = CreatePlayerAction( "ZoomIn"           );
		ZoomOut          = CreatePlayerAction( "ZoomOut"          );
		Zoom1            = CreatePlayerAction( "Zoom4"            );
		Zoom4            = CreatePlayerAction( "ZoomZoom28"       );
		Up               = CreatePlayerAction( "Up"               );
		Down             = CreatePlayerAction( "Down"             );
		Left             = CreatePlayerAction( "Left"             );
		Right            = CreatePlayerAction( "Right"            );
		// Must come after Left, Right, Down and Up are created, because it takes those references.
		// Argument order is negative X, positive X, negative Y, positive Y, so Left pushes X
		// toward -1 and Up pushes Y toward +1.
		Move             = CreateTwoAxisPlayerAction( Left, Right, Down, Up );
		TargetUp         = CreatePlayerAction( "TargetUp"         );
		TargetDown       = CreatePlayerAction( "TargetDown"       );
		TargetLeft       = CreatePlayerAction( "TargetLeft"       );
		TargetRight      = CreatePlayerAction( "TargetRight"      );
		// Same ordering rule for the target directions. The keyboard factories bind these to mouse
		// movement axes and the joystick factories bind them to the right stick.
		TargetMove       = CreateTwoAxisPlayerAction( TargetLeft, TargetRight, TargetDown, TargetUp );
	}


	/// <summary>
	/// Keyboard-and-mouse defaults for the top-down layout. Escape feeds Quit, Back and Menu, and
	/// Return feeds Enter and RestartGame, so one keypress raises several actions in the same
	/// frame. Start gets no binding in this layout.
	/// </summary>
	public static PlayerActions CreateWithKeyboardBindingsTopDown()
	{
		var actions = new PlayerActions();
        actions.Quit.AddDefaultBinding(Key.Escape);
        actions.Back.AddDefaultBinding(Key.Escape);
		actions.Enter.AddDefaultBinding(Key.Return);
		actions.RestartGame.AddDefaultBinding(Key.Return);
        actions.Menu.AddDefaultBinding(Key.P);
        actions.Menu.AddDefaultBinding(Key.Escape);
        actions.Shoot.AddDefaultBinding( Key.K );
		// Mouse buttons and keys can sit in the same action, and either input drives it.
		actions.Shoot.AddDefaultBinding( Mouse.LeftButton );
		actions.SpecialAttack.AddDefaultBinding( Key.L );
		actions.SpecialAttack.AddDefaultBinding( Key.LeftControl  );
		actions.SpecialAttack.AddDefaultBinding( Mouse.RightButton);
		actions.Jump.AddDefaultBinding( Key.J );
		actions.Jump.AddDefaultBinding( Key.Space );
		actions.PickupWeapon.AddDefaultBinding( Key.E );
		// Space is also bound to Jump above, so pressing it raises both Jump and ChangeWeapon.
		actions.ChangeWeapon.AddDefaultBinding( Key.Space );
		actions.PickupItem.AddDefaultBinding(Key.C);
		actions.PickupItem.AddDefaultBinding(Key.V);
		actions.PickupItem.AddDefaultBinding(Key.B);
		actions.Up.AddDefaultBinding( Key.UpArrow );
		actions.Up.AddDefaultBinding( Key.W );
		actions.Down.AddDefaultBinding( Key.DownArrow );
		actions.Down.AddDefaultBinding( Key.S );
		actions.Left.AddDefaultBinding( Key.LeftArrow );
		actions.Left.AddDefaultBinding( Key.A );
		actions.Right.AddDefaultBinding( Key.RightArrow );
		actions.Right.AddDefaultBinding( Key.D );
		actions.ZoomIn.AddDefaultBinding( Key.Minus );
		actions.ZoomOut.AddDefaultBinding( Key.Equals );
		actions.Zoom1.AddDefaultBinding( Key.Key9 );
		actions.Zoom4.AddDefaultBinding( Key.Key0 );
		// The four mouse axis bindings reach TargetMove through the Target actions, so aiming
		// follows mouse movement.
		actions.TargetUp.AddDefaultBinding( Mouse.PositiveY );
		actions.TargetDown.AddDefaultBinding( Mouse.NegativeY );
		actions.TargetLeft.AddDefaultBinding( Mouse.NegativeX );
		actions.TargetRight.AddDefaultBinding( Mouse.PositiveX );
		return actions;
	}


	/// <summary>
	/// Gamepad defaults for the top-down layout. Command and Action1 both feed Start and
	/// RestartGame, and Action1 also feeds PickupItem. LeftBumper feeds Quit and SpecialAttack,
	/// LeftTrigger feeds Quit and ChangeWeapon, and Action2 feeds Back and PickupWeapon. Movement
	/// uses only the D-pad, and Enter stays unbound.
	/// </summary>
	public static PlayerActions CreateWithJoystickBindingsTopDown()
	{
		var actions = new PlayerActions();
        actions.Quit.AddDefaultBinding(InputControlType.LeftBumper);
        actions.Quit.AddDefaultBinding(InputControlType.LeftTrigger);
        actions.Back.AddDefaultBinding(InputControlType.Action2);
        actions.Start.AddDefaultBinding(InputControlType.Command);
        actions.Start.AddDefaultBinding(InputControlType.Action1);
        actions.RestartGame.AddDefaultBinding(InputControlType.Command);
        actions.RestartGame.AddDefaultBinding(InputControlType.Action1);
        // Menu keeps the P key even in this gamepad set, so the keyboard can still raise it while
        // this layout is active.
        actions.Menu.AddDefaultBinding(Key.P);
        actions.Menu.AddDefaultBinding(InputControlType.Command);
        actions.Shoot.AddDefaultBinding(InputControlType.RightBumper);
		actions.SpecialAttack.AddDefaultBinding(InputControlType.LeftBumper);
        actions.PickupWeapon.AddDefaultBinding(InputControlType.Action3);
        actions.PickupWeapon.AddDefaultBinding(InputControlType.Action2);
        actions.ChangeWeapon.AddDefaultBinding(InputControlType.Action4);
        actions.PickupItem.AddDefaultBinding(InputControlType.Action1);
        actions.ChangeWeapon.AddDefaultBinding(InputControlType.LeftTrigger);
		actions.ChangeWeapon.AddDefaultBinding( InputControlType.RightTrigger );
		actions.Up.AddDefaultBinding(InputControlType.DPadUp);
		actions.Down.AddDefaultBinding(InputControlType.DPadDown);
		actions.Left.AddDefaultBinding(InputControlType.DPadLeft);
		actions.Right.AddDefaultBinding(InputControlType.DPadRight);
		actions.TargetUp.AddDefaultBinding( InputControlType.RightStickUp );
		actions.TargetDown.AddDefaultBinding( InputControlType.RightStickDown );
		actions.TargetLeft.AddDefaultBinding( InputControlType.RightStickLeft );
		actions.TargetRight.AddDefaultBinding( InputControlType.RightStickRight );
		return actions;
	}

	/// <summary>
	/// Platform keyboard layout. Menu and movement keys match the top-down layout, but Shoot moves
	/// to J and Jump takes K, Space and L. SpecialAttack, PickupWeapon, ChangeWeapon and PickupItem
	/// get no bindings here, so they never fire with this set.
	/// </summary>
	public static PlayerActions CreateWithKeyboardBindingsPlatform()
	{
		var actions = new PlayerActions();
        actions.Quit.AddDefaultBinding(Key.Escape);
        actions.Back.AddDefaultBinding(Key.Escape);
		actions.Enter.AddDefaultBinding(Key.Return);
		actions.RestartGame.AddDefaultBinding(Key.Return);
        actions.Menu.AddDefaultBinding(Key.P);
        actions.Menu.AddDefaultBinding(Key.Escape);
        actions.Shoot.AddDefaultBinding( Key.J );
		actions.Shoot.AddDefaultBinding( Mouse.LeftButton );
		actions.Jump.AddDefaultBinding( Key.K );
		actions.Jump.AddDefaultBinding( Key.Space);
		actions.Jump.AddDefaultBinding( Key.L );
		actions.Up.AddDefaultBinding( Key.UpArrow );
		actions.Up.AddDefaultBinding( Key.W );
		actions.Down.AddDefaultBinding( Key.DownArrow );
		actions.Down.AddDefaultBinding( Key.S );
		actions.Left.AddDefaultBinding( Key.LeftArrow );
		actions.Left.AddDefaultBinding( Key.A );
		actions.Right.AddDefaultBinding( Key.RightArrow );
		actions.Right.AddDefaultBinding( Key.D );
		actions.ZoomIn.AddDefaultBinding( Key.Minus );
		actions.ZoomOut.AddDefaultBinding( Key.Equals );
		actions.Zoom1.AddDefaultBinding( Key.Key9 );
		actions.Zoom4.AddDefaultBinding( Key.Key0 );
		actions.TargetUp.AddDefaultBinding( Mouse.PositiveY );
		actions.TargetDown.AddDefaultBinding( Mouse.NegativeY );
		actions.TargetLeft.AddDefaultBinding( Mouse.NegativeX );
		actions.TargetRight.AddDefaultBinding( Mouse.PositiveX );
		return actions;
	}

	/// <summary>
	/// Platform gamepad layout with heavily shared controls. LeftTrigger feeds Quit, Jump and
	/// Zoom1. RightTrigger feeds Shoot and Zoom4. LeftBumper feeds Quit and Jump. Action1 feeds
	/// Start, RestartGame and Jump. A single press raises every action listed for that control.
	/// </summary>
	public static PlayerActions CreateWithJoystickBindingsPlatform()
	{
		var actions = new PlayerActions();
        actions.Quit.AddDefaultBinding(InputControlType.LeftBumper);
        actions.Quit.AddDefaultBinding(InputControlType.LeftTrigger);
        actions.Back.AddDefaultBinding(InputControlType.Action2);
        actions.Start.AddDefaultBinding(InputControlType.Command);
        actions.Start.AddDefaultBinding(InputControlType.Action1);
        actions.RestartGame.AddDefaultBinding(InputControlType.Command);
        actions.RestartGame.AddDefaultBinding(InputControlType.Action1);
        actions.Menu.AddDefaultBinding(Key.P);
        actions.Menu.AddDefaultBinding(InputControlType.Command);
        actions.Shoot.AddDefaultBinding(InputControlType.RightBumper);
		actions.Shoot.AddDefaultBinding( InputControlType.RightTrigger );
		actions.Shoot.AddDefaultBinding( InputControlType.Action3 );
		actions.Jump.AddDefaultBinding( InputControlType.LeftBumper );
		actions.Jump.AddDefaultBinding( InputControlType.LeftTrigger );
		actions.Jump.AddDefaultBinding( InputControlType.Action1 );
		actions.SpecialAttack.AddDefaultBinding( InputControlType.Action2 );
		actions.SpecialAttack.AddDefaultBinding( InputControlType.Action4 );
		actions.Zoom1.AddDefaultBinding( InputControlType.LeftTrigger );
		actions.Zoom4.AddDefaultBinding( InputControlType.RightTrigger );
		actions.Up.AddDefaultBinding(InputControlType.DPadUp);
		actions.Down.AddDefaultBinding(InputControlType.DPadDown);
		actions.Left.AddDefaultBinding(InputControlType.DPadLeft);
		actions.Right.AddDefaultBinding(InputControlType.DPadRight);
		actions.TargetUp.AddDefaultBinding( InputControlType.RightStickUp );
		actions.TargetDown.AddDefaultBinding( InputControlType.RightStickDown );
		actions.TargetLeft.AddDefaultBinding( InputControlType.RightStickLeft );
		actions.TargetRight.AddDefaultBinding( InputControlType.RightStickRight );
		return actions;
	}

	/// <summary>
	/// Beat-'em-up keyboard layout. J is bound to both Shoot and AttackPunch, so a J press raises
	/// both. K goes to AttackKick, and Space is only Jump here. The pickup and weapon-change
	/// actions stay unbound.
	/// </summary>
	public static PlayerActions CreateWithKeyboardBindingsBeatEmUp()
	{
		var actions = new PlayerActions();
        actions.Quit.AddDefaultBinding(Key.Escape);
        actions.Back.AddDefaultBinding(Key.Escape);
		actions.Enter.AddDefaultBinding(Key.Return);
		actions.RestartGame.AddDefaultBinding(Key.Return);
        actions.Menu.AddDefaultBinding(Key.P);
        actions.Menu.AddDefaultBinding(Key.Escape);
        actions.Shoot.AddDefaultBinding(Key.J);
		actions.Shoot.AddDefaultBinding(Mouse.LeftButton);
		actions.AttackPunch.AddDefaultBinding(Key.U);
		actions.AttackPunch.AddDefaultBinding(Key.J);
		actions.AttackKick.AddDefaultBinding(Key.I);
		actions.AttackKick.AddDefaultBinding(Key.H);
		actions.AttackKick.AddDefaultBinding(Key.K);
		actions.Shoot.AddDefaultBinding( Mouse.LeftButton );
		actions.Jump.AddDefaultBinding( Key.Space);
		actions.SpecialAttack.AddDefaultBinding(Key.L);
		actions.Up.AddDefaultBinding( Key.UpArrow );
		actions.Up.AddDefaultBinding( Key.W );
		actions.Down.AddDefaultBinding( Key.DownArrow );
		actions.Down.AddDefaultBinding( Key.S );
		actions.Left.AddDefaultBinding( Key.LeftArrow );
		actions.Left.AddDefaultBinding( Key.A );
		actions.Right.AddDefaultBinding( Key.RightArrow );
		actions.Right.AddDefaultBinding( Key.D );
		actions.ZoomIn.AddDefaultBinding( Key.Minus );
		actions.ZoomOut.AddDefaultBinding( Key.Equals );
		actions.Zoom1.AddDefaultBinding( Key.Key9 );
		actions.Zoom4.AddDefaultBinding( Key.Key0 );
		actions.TargetUp.AddDefaultBinding( Mouse.PositiveY );
		actions.TargetDown.AddDefaultBinding( Mouse.NegativeY );
		actions.TargetLeft.AddDefaultBinding( Mouse.NegativeX );
		actions.TargetRight.AddDefaultBinding( Mouse.PositiveX );
		return actions;
	}
    /// <summary>
    /// Beat-'em-up gamepad layout. Action1 feeds Start, RestartGame and Jump. RightTrigger feeds
    /// Jump and Zoom4, and LeftTrigger feeds Quit, Jump and Zoom1. LeftBumper feeds Quit and
    /// AttackKick, and Action2 feeds Back and SpecialAttack.
    /// </summary>
    public static PlayerActions CreateWithJoystickBindingsBeatEmUp()
    {
        var actions = new PlayerActions();
        actions.Quit.AddDefaultBinding(InputControlType.LeftBumper);
        actions.Quit.AddDefaultBinding(InputControlType.LeftTrigger);
        actions.Back.AddDefaultBinding(InputControlType.Action2);
        actions.Start.AddDefaultBinding(InputControlType.Command);
        actions.Start.AddDefaultBinding(InputControlType.Action1);
        actions.RestartGame.AddDefaultBinding(InputControlType.Command);
        actions.RestartGame.AddDefaultBinding(InputControlType.Action1);
        actions.Menu.AddDefaultBinding(Key.P);
        actions.Menu.AddDefaultBinding(InputControlType.Command);
        actions.AttackPunch.AddDefaultBinding(InputControlType.RightBumper);
        actions.AttackPunch.AddDefaultBinding(InputControlType.Action3);
        actions.AttackKick.AddDefaultBinding(InputControlType.LeftBumper);
        actions.AttackKick.AddDefaultBinding(InputControlType.Action4);
        actions.Jump.AddDefaultBinding(InputControlType.Action1);
        actions.Jump.AddDefaultBinding(InputControlType.RightTrigger);
        actions.Jump.AddDefaultBinding(InputControlType.LeftTrigger);
        actions.SpecialAttack.AddDefaultBinding(InputControlType.Action2);
        actions.Zoom1.AddDefaultBinding(InputControlType.LeftTrigger);
        actions.Zoom4.AddDefaultBinding(InputControlType.RightTrigger);
        // This is the only gamepad factory that also binds the left stick to the four direction
        // actions. Move therefore responds to either the left stick or the D-pad here, but to the
        // D-pad alone in the other gamepad layouts.
        actions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
        actions.Up.AddDefaultBinding(InputControlType.DPadUp);
        actions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
        actions.Down.AddDefaultBinding(InputControlType.DPadDown);
        actions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        actions.Left.AddDefaultBinding(InputControlType.DPadLeft);
        actions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
        actions.Right.AddDefaultBinding(InputControlType.DPadRight);
        actions.TargetUp.AddDefaultBinding(InputControlType.RightStickUp);
        actions.TargetDown.AddDefaultBinding(InputControlType.RightStickDown);
        actions.TargetLeft.AddDefaultBinding(InputControlType.RightStickLeft);
        actions.TargetRight.AddDefaultBinding(InputControlType.RightStickRight);
        return actions;
    }

    /// <summary>
    /// Binds exactly the same controls as CreateWithKeyboardBindingsTopDown. The two bodies are
    /// independent copies, so editing one layout does not change the other.
    /// </summary>
    public static PlayerActions CreateWithKeyboardBindingsFP()
    {
        var actions = new PlayerActions();
        actions.Quit.AddDefaultBinding(Key.Escape);
        actions.Back.AddDefaultBinding(Key.Escape);
        actions.Enter.AddDefaultBinding(Key.Return);
        actions.RestartGame.AddDefaultBinding(Key.Return);
        actions.Menu.AddDefaultBinding(Key.P);
        actions.Menu.AddDefaultBinding(Key.Escape);
        actions.Shoot.AddDefaultBinding(Key.K);
        actions.Shoot.AddDefaultBinding(Mouse.LeftButton);
        actions.SpecialAttack.AddDefaultBinding(Key.L);
        actions.SpecialAttack.AddDefaultBinding(Key.LeftControl);
        actions.SpecialAttack.AddDefaultBinding(Mouse.RightButton);
        actions.Jump.AddDefaultBinding(Key.J);
        actions.Jump.AddDefaultBinding(Key.Space);
        actions.PickupWeapon.AddDefaultBinding(Key.E);
        actions.ChangeWeapon.AddDefaultBinding(Key.Space);
        actions.PickupItem.AddDefaultBinding(Key.C);
        actions.PickupItem.AddDefaultBinding(Key.V);
        actions.PickupItem.AddDefaultBinding(Key.B);
        actions.Up.AddDefaultBinding(Key.UpArrow);
        actions.Up.AddDefaultBinding(Key.W);
        actions.Down.AddDefaultBinding(Key.DownArrow);
        actions.Down.AddDefaultBinding(Key.S);
        actions.Left.AddDefaultBinding(Key.LeftArrow);
        actions.Left.AddDefaultBinding(Key.A);
        actions.Right.AddDefaultBinding(Key.RightArrow);
        actions.Right.AddDefaultBinding(Key.D);
        actions.ZoomIn.AddDefaultBinding(Key.Minus);
        actions.ZoomOut.AddDefaultBinding(Key.Equals);
        actions.Zoom1.AddDefaultBinding(Key.Key9);
        actions.Zoom4.AddDefaultBinding(Key.Key0);
        actions.TargetUp.AddDefaultBinding(Mouse.PositiveY);
        actions.TargetDown.AddDefaultBinding(Mouse.NegativeY);
        actions.TargetLeft.AddDefaultBinding(Mouse.NegativeX);
        actions.TargetRight.AddDefaultBinding(Mouse.PositiveX);
        return actions;
    }

    /// <summary>
    /// Binds exactly the same controls as CreateWithJoystickBindingsTopDown, as a separate copy
    /// that must be edited on its own.
    /// </summary>
    public static PlayerActions CreateWithJoystickBindingsFP()
    {
        var actions = new PlayerActions();
        actions.Quit.AddDefaultBinding(InputControlType.LeftBumper);
        actions.Quit.AddDefaultBinding(InputControlType.LeftTrigger);
        actions.Back.AddDefaultBinding(InputControlType.Action2);
        actions.Start.AddDefaultBinding(InputControlType.Command);
        actions.Start.AddDefaultBinding(InputControlType.Action1);
        actions.RestartGame.AddDefaultBinding(InputControlType.Command);
        actions.RestartGame.AddDefaultBinding(InputControlType.Action1);
        actions.Menu.AddDefaultBinding(Key.P);
        actions.Menu.AddDefaultBinding(InputControlType.Command);
        actions.Shoot.AddDefaultBinding(InputControlType.RightBumper);
        actions.SpecialAttack.AddDefaultBinding(InputControlType.LeftBumper);
        actions.PickupWeapon.AddDefaultBinding(InputControlType.Action3);
        actions.PickupWeapon.AddDefaultBinding(InputControlType.Action2);
        actions.ChangeWeapon.AddDefaultBinding(InputControlType.Action4);
        actions.PickupItem.AddDefaultBinding(InputControlType.Action1);
        actions.ChangeWeapon.AddDefaultBinding(InputControlType.LeftTrigger);
        actions.ChangeWeapon.AddDefaultBinding(InputControlType.RightTrigger);
        actions.Up.AddDefaultBinding(InputControlType.DPadUp);
        actions.Down.AddDefaultBinding(InputControlType.DPadDown);
        actions.Left.AddDefaultBinding(InputControlType.DPadLeft);
        actions.Right.AddDefaultBinding(InputControlType.DPadRight);
        actions.TargetUp.AddDefaultBinding(InputControlType.RightStickUp);
        actions.TargetDown.AddDefaultBinding(InputControlType.RightStickDown);
        actions.TargetLeft.AddDefaultBinding(InputControlType.RightStickLeft);
        actions.TargetRight.AddDefaultBinding(InputControlType.RightStickRight);
        return actions;
    }
}


/// <summary>
/// Abstract base for player characters. Deriving from Photon.MonoBehaviour adds Photon's photonView
/// accessor to normal Unity component behaviour. It stores shared player state, and every gameplay
/// reaction, such as damage, pickups and knockback, is left to subclasses.
/// </summary>
public abstract class PlayerController : Photon.MonoBehaviour {

	/// <summary>
	/// Static, so a single reference is shared by all PlayerController instances. It stays null
	/// until some code assigns it.
	/// </summary>
	public static PlayerController localPlayerController;


	/// <summary>
	/// An auto-property, which Unity does not serialize, so it has to be set from code, for example
	/// with one of the PlayerActions factories. HideInInspector only keeps it off the Inspector.
	/// </summary>
	[HideInInspector]
	public PlayerActions playerActions { get; set; }

	/// <summary>
	/// A byte, so player numbers range from 0 to 255.
	/// </summary>
	[HideInInspector]
	public byte playerNumber;

	/// <summary>
	/// Upper bound enforced by the Level setter. currentLevel starts at 1 and currentLevelPoint at
	/// 0.
	/// </summary>
	public int maxLevel = 9;
	[HideInInspector]
	public int currentLevel = 1;
	[HideInInspector]
	public int currentLevelPoint = 0;
	/// <summary>
	/// Starts at 30. Turning level points into levels is left to IncreasePlayerLevelPoint in
	/// subclasses.
	/// </summary>
	[HideInInspector]
	public int nextLevelPoint = 30;


    /// <summary>
    /// Cap applied by the Money setter. With the default of 9999, GetCurrentMoney never prints more
    /// than four digits.
    /// </summary>
    [HideInInspector]
    public int maxMoney = 9999;
    [HideInInspector]
	public int currentMoney;

	/// <summary>
	/// One weapon reference per game style. This class never chooses between them, so which ones
	/// are set depends on Inspector assignment or subclass code.
	/// </summary>
	public PlayerWeaponTopDown playerWeapon;
	public PlayerWeaponPlatform playerWeaponPlatform;
	public PlayerWeaponBeatEmUp playerWeaponBeatEmUp;
	public PlayerWeaponFPS playerWeaponFPS;
	public PlayerWeaponThirdPersonShooter playerWeaponThirdPersonShooter;


    [HideInInspector]
    public Vector3 movement;
    [HideInInspector]
    public float velocity;
    /// <summary>
    /// Public tuning values, starting at 4, with no limits applied in this class.
    /// </summary>
    public float speedX = 4;
	public float speedY = 4;
	public float maxSpeedX = 4;
	public float maxSpeedY = 4;


    public GameObject spriteShapeGO;

    [HideInInspector]
    public bool hited = false;
    [HideInInspector]
	public float hitTime = 0;
	public float hitTimeReset = 0.1f;

	public Animator animator;
	public PlayerCrosshair playerCrosshair;

	[HideInInspector]
	public bool facingRight = true;
	[HideInInspector]
	public bool facingFront = true;

	[HideInInspector]
	public float angleToShoot;
	[HideInInspector]
	public float angleToShootX;
    [HideInInspector]
	public float angleToShootY;

    /// <summary>
    /// health is public and starts equal to maxHealth. Writing the field directly skips the clamp
    /// in Health, so use the property to keep health between 0 and maxHealth.
    /// </summary>
    public int maxHealth = 10;
	public int health = 10;
    public Sprite healthPadImage;

	[HideInInspector]
	public bool cameraFollowAttached;

	/// <summary>
	/// Both 2D and 3D rigidbody references exist so that either physics setup can be assigned.
	/// </summary>
	public Rigidbody2D playerRigidbody2D;
	public Rigidbody playerRigidbody;

	public int punchDamage = 1;
	public bool canMove = true;


    [HideInInspector]
	public bool isDead = false;

    [HideInInspector]
	public TouchController touchController;
	public GameObject joystickGO;


    [HideInInspector]
	public bool isDrivingVehicle = false;


    //Multiplayer
    [HideInInspector]
	public Team m_Team;
	public SpriteRenderer spriteRenderer;
	public int hashCode;

	[HideInInspector]
	public bool punchStrong;
	[HideInInspector]
	public bool attackedInTheAir;
	[HideInInspector]
	public int enemiesKilled;
	public bool isDisconnected = false;

	/// <summary>
	/// Clamps writes to the range 0..maxHealth. With maxHealth 10, setting 15 stores 10, setting -3
	/// stores 0 and setting 7 stores 7. maxHealth is read only when setting, so lowering maxHealth
	/// later leaves a larger existing health untouched.
	/// </summary>
	public int Health {
		get { return health; }
		set {

			if (value > maxHealth)
			{
                health = maxHealth;
			}
			else if (value < 0)
			{
                health = 0;
			}
			else
			{
                health = value;
			}
		}
	}

	/// <summary>
	/// Clamps only from above. With maxLevel 9, setting 12 stores 9, but 0 or negative values are
	/// stored as given. currentLevel is public, so direct writes bypass this check.
	/// </summary>
	public int Level
	{
		get { return currentLevel; }
		set
		{
			if (value > maxLevel)
			{
				currentLevel = maxLevel;
			}
			else
			{
				currentLevel = value;
			}
		}
	}


	/// <summary>
	/// Caps at maxMoney, which defaults to 9999, but has no lower bound, so a value below zero is
	/// stored as given.
	/// </summary>
	public int Money {
		get { return currentMoney; }
		set {

			if (value > maxMoney)
			{
                currentMoney = maxMoney;
			}
            else
            {
                currentMoney = value;
            }
		}
	}

	/// <summary>
	/// Zero-pads Money to four characters. 7 gives "0007", 42 gives "0042", 999 gives "0999", and
	/// anything above 999 prints unpadded, so 1234 gives "1234". A negative balance falls into the
	/// first branch, so -5 gives "000-5".
	/// </summary>
	public string GetCurrentMoney()
	{
		string currentMoneyString = "0";
		if (Money < 10)
		{
			currentMoneyString = "000" + Money;
		}
		else if (Money >= 10 && Money < 100)
		{
			currentMoneyString = "00" + Money;
		}
		else if (Money >= 100 && Money < 1000)
		{
			currentMoneyString = "0" + Money;
		}
		else if (Money > 999)
		{
			currentMoneyString = Money + "";
		}

		return currentMoneyString;
	}


    /// <summary>
    /// Two overloads for taking damage with a KilledBy cause. The second one also receives the
    /// angle of the hit.
    /// </summary>
    public abstract void DealDamage (int damage, KilledByManager.KilledBy killedBy);
    public abstract void DealDamage (int damage, KilledByManager.KilledBy killedBy, float angleHitted);
    /// <summary>
    /// Each pickup hook receives only its amount. Applying the amount, and routing it through the
    /// Money and Health setters for clamping, is up to the subclass.
    /// </summary>
    public abstract void SendPickupAmmo(int pickupAmmoMultiplayer);
	public abstract void SendPickupNextLevel();
	public abstract void SendPickupMoney(int moneyAmount);
    public abstract void SendPickupFirstAid(int healAmount);
    public abstract void SendIncreaseMaxHealth(int healthAmount);
   

    public abstract void SetTeam(Team team);
    /// <summary>
    /// Both knockback hooks take an angle and an integer force. How the force moves the body, and
    /// what the Reverse variant changes, are defined by subclasses.
    /// </summary>
    public abstract void KnockBack(float angle, int force);
    public abstract void KnockBackReverse(float angle, int force);

    /// <summary>
    /// Receives points to add. Comparing them with nextLevelPoint and raising Level is the
    /// subclass's job.
    /// </summary>
    public abstract void IncreasePlayerLevelPoint(int ammountLevelPoint);

	/// <summary>
	/// Receives the car's 2D position and its GameObject. Any change to isDrivingVehicle is left to
	/// the subclass.
	/// </summary>
	public abstract void PickupCar (Vector2 carPosition, GameObject carGO);

}

/*
 * Holds Inspector-assigned Sprite references for the player's weapons in a singleton that survives
 * scene loads. The sprites are grouped by use: the in-hand weapon sprite, its muzzle-flash frame,
 * a status-pad icon and an availability icon, plus two sprites for one platform character's
 * machine gun. Apart from claiming the static Instance, the class has no logic of its own; other
 * code reads the fields through PlayerWeaponManager.Instance.
 */
using UnityEngine;


public class PlayerWeaponManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and null before any instance has woken, so reading it from another
    /// script's Awake can depend on script execution order.
    /// </summary>
    public static PlayerWeaponManager Instance = null;

    //#############################
    //# SPRITES PLAYER WAEPON ANIMATED
    //#############################

    public Sprite weaponSpriteDisarmed;

    /// <summary>
    /// Weapon sprites follow the disarmed one in an order that the muzzle-flash, status-pad and
    /// availability groups repeat; of these, only the muzzle-flash group has no disarmed entry.
    /// </summary>
    public Sprite weaponSpriteRevolver;

    public Sprite weaponSpriteMachineGun;

    public Sprite weaponSpriteMachineGunTwo;

    public Sprite weaponSpriteBouncingBall;

    public Sprite weaponSpriteShotGun;

    public Sprite weaponSpriteAssaultRiffle;

    public Sprite weaponSpriteGranadeLauncher;

    public Sprite weaponSpriteRevolverTwo;

    public Sprite weaponSpriteBazooka;

    public Sprite weaponSpriteArrowBow;

    public Sprite weaponSpriteAxe;

    public Sprite weaponSpriteDevilFork;

    public Sprite weaponSpriteMaceOne;

    public Sprite weaponSpriteHSRifle;

    public Sprite weaponSpriteHSRiffleReflect;

    public Sprite weaponSpriteHSRevolverReflect;

    public Sprite weaponSpriteHSLaserOne;

    public Sprite weaponSpriteUSSwordOne;

    public Sprite weaponSpriteUSMagicWandOne;

    public Sprite weaponSpriteGBLaserOne;

    public Sprite weaponSpriteUSMagicWandRose;

    //#############################
    //# SPRITES PLAYER WAEPON MUZZLE FLASH ANIMATED
    //#############################
    public Sprite weaponSpriteRevolverMuzzleFlash;

    /// <summary>
    /// Muzzle-flash sprites are separate fields from the weapon sprites, so a flash left unassigned
    /// in the Inspector stays null even when its weapon sprite is set.
    /// </summary>
    public Sprite weaponSpriteMachineGunMuzzleFlash;

    public Sprite weaponSpriteMachineGunTwoMuzzleFlash;

    public Sprite weaponSpriteBouncingBallMuzzleFlash;

    public Sprite weaponSpriteShotGunMuzzleFlash;

    public Sprite weaponSpriteAssaultRiffleMuzzleFlash;

    public Sprite weaponSpriteGranadeLauncherMuzzleFlash;

    public Sprite weaponSpriteRevolverTwoMuzzleFlash;

    public Sprite weaponSpriteBazookaMuzzleFlash;

    public Sprite weaponSpriteArrowBowMuzzleFlash;

    public Sprite weaponSpriteAxeMuzzleFlash;

    public Sprite weaponSpriteDevilForkMuzzleFlash;

    public Sprite weaponSpriteMaceOneMuzzleFlash;

    public Sprite weaponSpriteHSRifleMuzzleFlash;

    public Sprite weaponSpriteHSRiffleReflectMuzzleFlash;

    public Sprite weaponSpriteHSRevolverReflectMuzzleFlash;

    public Sprite weaponSpriteHSLaserOneMuzzleFlash;

    public Sprite weaponSpriteUSSwordOneMuzzleFlash;

    public Sprite weaponSpriteUSMagicWandOneMuzzleFlash;

    public Sprite weaponSpriteGBLaserOneMuzzleFlash;

    public Sprite weaponSpriteUSMagicWandRoseMuzzleFlash;

    //#############################
    //# SPRITES PLAYER WAEPON STATUS PAD STATIC
    //#############################

    public Sprite weaponSpriteDisarmedGUIStatusPad;

    /// <summary>
    /// Status-pad icons mirror the in-hand list entry for entry, including the disarmed field
    /// above, so a new weapon needs one new field in every group to keep the lists aligned.
    /// </summary>
    public Sprite weaponSpriteRevolverGUIStatusPad;

    public Sprite weaponSpriteMachineGunGUIStatusPad;

    public Sprite weaponSpriteMachineGunTwoGUIStatusPad;

    public Sprite weaponSpriteBouncingBallGUIStatusPad;

    public Sprite weaponSpriteShotGunGUIStatusPad;

    public Sprite weaponSpriteAssaultRiffleGUIStatusPad;

    public Sprite weaponSpriteGranadeLauncherGUIStatusPad;

    public Sprite weaponSpriteRevolverTwoGUIStatusPad;

    public Sprite weaponSpriteBazookaGUIStatusPad;

    public Sprite weaponSpriteArrowBowGUIStatusPad;

    public Sprite weaponSpriteAxeGUIStatusPad;

    public Sprite weaponSpriteDevilForkGUIStatusPad;

    public Sprite weaponSpriteMaceOneGUIStatusPad;

    public Sprite weaponSpriteHSRifleGUIStatusPad;

    public Sprite weaponSpriteHSRiffleReflectGUIStatusPad;

    public Sprite weaponSpriteHSRevolverReflectGUIStatusPad;

    public Sprite weaponSpriteHSLaserOneGUIStatusPad;

    public Sprite weaponSpriteUSSwordOneGUIStatusPad;

    public Sprite weaponSpriteUSMagicWandOneGUIStatusPad;

    public Sprite weaponSpriteGBLaserOneGUIStatusPad;

    public Sprite weaponSpriteUSMagicWandRoseGUIStatusPad;

    //#############################
    //# SPRITES PLAYER WAEPON GUI AVALIABILITY STATIC
    //#############################

    public Sprite weaponSpriteDisarmedGUI;

    /// <summary>
    /// The availability icons follow the same order again, starting with a disarmed entry above
    /// this field.
    /// </summary>
    public Sprite weaponSpriteRevolverGUI;

    public Sprite weaponSpriteMachineGunGUI;

    public Sprite weaponSpriteMachineGunTwoGUI;

    public Sprite weaponSpriteBouncingBallGUI;

    public Sprite weaponSpriteShotGunGUI;

    public Sprite weaponSpriteAssaultRiffleGUI;

    public Sprite weaponSpriteGranadeLauncherGUI;

    public Sprite weaponSpriteRevolverTwoGUI;

    public Sprite weaponSpriteBazookaGUI;

    public Sprite weaponSpriteArrowBowGUI;

    public Sprite weaponSpriteAxeGUI;

    public Sprite weaponSpriteDevilForkGUI;

    public Sprite weaponSpriteMaceOneGUI;

    public Sprite weaponSpriteHSRifleGUI;

    public Sprite weaponSpriteHSRiffleReflectGUI;

    public Sprite weaponSpriteHSRevolverReflectGUI;

    public Sprite weaponSpriteHSLaserOneGUI;

    public Sprite weaponSpriteUSSwordOneGUI;

    public Sprite weaponSpriteUSMagicWandOneGUI;

    public Sprite weaponSpriteGBLaserOneGUI;

    /// <summary>
    /// Named with RoseOneGUI rather than the RoseGUI ending used by the matching fields in the
    /// other groups, so lookups must use this exact name.
    /// </summary>
    public Sprite weaponSpriteUSMagicWandRoseOneGUI;

    //#############################
    //# SPRITES PLAYER WAEPON PLATFORM ACTION
    //#############################

    public Sprite weaponPlatoformSpriteCharacterOneMachineGun;

    /// <summary>
    /// The platform pair covers just one character's machine gun and its flash, and it is kept
    /// apart from the per-weapon groups above.
    /// </summary>
    public Sprite weaponPlatoformSpriteCharacterOneMachineGunMuzzleFlash;



	void Awake()
	{
		// The first instance claims Instance; any later instance destroys its GameObject, so the
		// Inspector references come from one object only.
		if(Instance == null)
		{
			Instance = this;
		}
		else if(Instance != this)
		{
			Destroy(gameObject);
		}
		
		// Marks the object to survive scene loads, so the sprite references set on it stay
		// available in every later scene.
		DontDestroyOnLoad(gameObject);
	}
}

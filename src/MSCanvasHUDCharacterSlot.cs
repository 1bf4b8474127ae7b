/*
 * Copies one player's live state into a HUD status pad every frame: the connection label, the
 * tinted portrait, the health bar and text, level progress, and one icon plus ammo count per
 * carried weapon. It does nothing until a PlayerController is assigned, which the game-mode GUI
 * scripts do each frame by slot index. Every value is rewritten each frame, not only when it
 * changes, so the pad always matches the controller's current fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSCanvasHUDCharacterSlot : MonoBehaviour
{
    /// <summary>
    /// Left null while the slot is unused; Update skips all work until it is set.
    /// </summary>
    public PlayerController playerController;
    public Color originalHealthSliderColor;
    /// <summary>
    /// Fill color used once health falls to 3 or below; originalHealthSliderColor restores the fill
    /// above that.
    /// </summary>
    public Color redColor;
    
    public Image characterPadImage;
    public Slider healthSlider;
    public Image healthSliderFill;
    public Text healthText;
    public Text labelDetached;
    public Slider levelSlider;
    public Text levelText;
    public Text enemiesKilledText;
    /// <summary>
    /// Indexed in step with playerWeapon.listWeapons, so both arrays need at least as many elements
    /// as the weapons the player carries.
    /// </summary>
    public Image[] weaponImage;
    public Text[] ammoText;

    void Update()
    {
        if (playerController != null)
        {
            // Only a device that exists but reports not attached shows the label; a player with no
            // device at all gets an empty label, the same as a connected one.
            if(playerController.playerActions.Device == null)
            {
                labelDetached.text = string.Empty;
            }
            else if (playerController.playerActions.Device.IsAttached)
            {
                labelDetached.text = string.Empty;
            }
            else
            {
                labelDetached.text = "Disconnected";
            }
            

            characterPadImage.sprite = playerController.healthPadImage;
            // The pad takes the player's sprite tint, so each slot matches its character's color.
            characterPadImage.color = playerController.spriteRenderer.color;

            healthSlider.maxValue = playerController.maxHealth;
            healthSlider.value = playerController.health;
            // The threshold is inclusive: health 3 of 10 turns the fill red, and health 4 keeps
            // the original color.
            if(playerController.health <= 3)
            {
                healthSliderFill.color = redColor;
            }
            else
            {
                healthSliderFill.color = originalHealthSliderColor;
            }
            

            // Reads as current over maximum, for example "7 / 10".
            healthText.text = playerController.health.ToString() + " / " + playerController.maxHealth.ToString();

            // The slider range is the points needed for the next level, so the fill shows progress
            // toward it; for example, 30 of 120 fills a quarter.
            levelSlider.maxValue = playerController.nextLevelPoint;
            levelSlider.value = playerController.currentLevelPoint;
            levelText.text = playerController.currentLevel.ToString();
            
            for(int i = 0; i < playerController.playerWeapon.listWeapons.Count; i++)
            {
                PlayerWeaponTopDown.Weapon weapon = playerController.playerWeapon.listWeapons[i];
                // The ammo count is written first, and the switch below may then overwrite it for
                // weapons without ammo, so this order must be kept.
                ammoText[i].text = weapon.ammoAmount.ToString();

                // The equipped weapon's ammo turns green and all others turn white, so the
                // highlight moves as soon as currentWeaponIndex changes.
                if(i == playerController.playerWeapon.currentWeaponIndex)
                {
                    ammoText[i].color = Color.green;
                }
                else
                {
                    ammoText[i].color = Color.white;
                }

                // A weapon type with no case here keeps whatever sprite the image held before.
                switch (playerController.playerWeapon.listWeapons[i].weaponType)
                {
                    case PlayerWeaponTopDown.WeaponType.Disarmed:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteDisarmed;
                        // Disarmed shows no ammo text at all.
                        ammoText[i].text = string.Empty;
                        break;
                    case PlayerWeaponTopDown.WeaponType.Revolver:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteRevolverGUIStatusPad;
                        break;
                    case PlayerWeaponTopDown.WeaponType.MachineGun:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteMachineGunGUIStatusPad;
                        break;
                    case PlayerWeaponTopDown.WeaponType.Bazooka:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteBazookaGUIStatusPad;
                        break;
                    case PlayerWeaponTopDown.WeaponType.BouncingBall:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteBouncingBallGUIStatusPad;
                        break;
                    case PlayerWeaponTopDown.WeaponType.MachineGunTwo:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteMachineGunTwoGUIStatusPad;
                        break;
                    case PlayerWeaponTopDown.WeaponType.GunShot:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteShotGunGUIStatusPad;
                        break;
                    case PlayerWeaponTopDown.WeaponType.AssaultRifle:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteAssaultRiffleGUIStatusPad;
                        break;
                    case PlayerWeaponTopDown.WeaponType.GranadeLauncher:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteGranadeLauncherGUIStatusPad;
                        break;
                    case PlayerWeaponTopDown.WeaponType.RevolverTwo:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteRevolverTwoGUIStatusPad;
                        break;
                    case PlayerWeaponTopDown.WeaponType.ArrowBow:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteArrowBowGUIStatusPad;
                        break;
                    case PlayerWeaponTopDown.WeaponType.Axe:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteAxeGUIStatusPad;
                        // Axe shows a dash placeholder instead of its ammo value.
                        ammoText[i].text = "---";
                        break;
                    case PlayerWeaponTopDown.WeaponType.DevilForkTrident:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteDevilForkGUIStatusPad;
                        break;
                    case PlayerWeaponTopDown.WeaponType.MaceOne:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteMaceOneGUIStatusPad;
                        // MaceOne also shows the dash placeholder instead of an ammo number.
                        ammoText[i].text = "---";
                        break;
                    case PlayerWeaponTopDown.WeaponType.HsRifle:
                        weaponImage[i].sprite = PlayerWeaponManager.Instance.weaponSpriteHSRifleGUIStatusPad;
                        break;
                }

            }
        }
    }
}

/*
 * Drives the HUD for a timed score mode: it blanks every player, weapon, boss and item slot on
 * start, then after 0.8 seconds rewrites the HUD every frame from shared singletons (Timer,
 * EnemyManagerr, SettingsManager, PlayerWeaponManager) and from the PlayerController on each
 * object tagged Player. Every HUD element is located by GameObject.Find with a name built from an
 * index, so the scene must contain objects with exactly those names, such as HealthSlider0 to
 * HealthSlider3 and 0HudWeaponPadImage1. Status pads are hidden by scaling their sliders to zero
 * and swapping in a transparent sprite, and shown again by scaling back up. HideHUD must run
 * before the first draw because it captures the boss pad sprite that DrawScoreHUD later shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class BROGameModeBeatYourScoreGUI : MonoBehaviour
{
    /// <summary>
    /// Public sprites can be assigned in the Unity inspector; statusPadTransparent is the blank
    /// image used to hide pads and item slots.
    /// </summary>
    public Sprite statusPadTransparent;
    public Sprite weaponDisarmed;
    public Sprite statusPadMoney;
    public Sprite enemiesLivePad;
    /// <summary>
    /// Replaced at runtime by HideHUD with the sprite the boss pad image shows in the scene, so an
    /// inspector value here does not survive Start.
    /// </summary>
    public Sprite enemyBossPad;
    /// <summary>
    /// Copied from EnemyManagerr on each draw while a live player exists.
    /// </summary>
    int enemiesLive;
    /// <summary>
    /// Cached minimap object, kept across frames so it can still be reached after being
    /// deactivated.
    /// </summary>
    GameObject miniMap;

    /// <summary>
    /// Seconds since start; it is never reset, so once it passes 0.8 the HUD is redrawn every
    /// frame.
    /// </summary>
    float elapsedTimeToShow = 0;

    /// <summary>
    /// Fill colour of player slot 0's health bar as set in the scene, used to restore every slot's
    /// bar once health rises above 3.
    /// </summary>
    private Color originalGreenColor;
    private Color redColor;

    void Start()
    {
        // Blanks all slots first so nothing stale shows during the 0.8 seconds before the first
        // draw.
        HideHUD();

        // Get the original color of the fill image
        originalGreenColor = GameObject.Find("HealthSliderFill0").GetComponent<Image>().color;

        // Define the low health red color
        redColor = new Color(0.5882353f, 0.14509805f, 0.17254902f, 1f);
    }

    void Update()
    {
        // Accumulates frame time; at 60 frames per second (about 0.0167 s each) the first draw
        // happens after roughly 48 frames.
        elapsedTimeToShow += Time.deltaTime;

        if (elapsedTimeToShow >= 0.8f)
        {
            DrawScoreHUD();
        }
    }

    /// <summary>
    /// Resets the whole HUD to empty: four player slots, two weapon slots per player, the boss pad
    /// and sixteen item images.
    /// </summary>
    public void HideHUD()
    {
        // Must run before the boss pad is set transparent further down, or the captured sprite
        // would be the transparent one; for the same reason, calling HideHUD again after the pad
        // was cleared stores statusPadTransparent here.
        enemyBossPad = GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite;

        // Slot index i is the player slot; weapon element names put i in front and the weapon slot
        // (0 or 1) at the end, as in 2HudAmmoText1.
        for (int i = 0; i < 4; i++)
        {
            GameObject.Find("HudMoneyImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudMoneyText" + i).GetComponent<Text>().text = string.Empty;
            // A zero scale hides the slider while keeping the object active, so GameObject.Find
            // can still reach it on later frames.
            GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudSpecialLabel" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find("SpecialAttackSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject.Find(i + "HudWeaponPadImage" + 0).GetComponent<Image>().sprite = weaponDisarmed;
            GameObject.Find(i + "HudAmmoText" + 0).GetComponent<Text>().text = string.Empty;
            GameObject.Find(i + "HudWeaponPadImage" + 1).GetComponent<Image>().sprite = weaponDisarmed;
            GameObject.Find(i + "HudAmmoText" + 1).GetComponent<Text>().text = string.Empty;

            GameObject.Find("HealthSliderBoss" + 0).transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite = statusPadTransparent;
        }

        // Sixteen item images, named Item0 to Item15, all set to the transparent sprite.
        for (int j = 0; j < 16; j++)
        {
            GameObject.Find("Item" + j).GetComponent<Image>().sprite = statusPadTransparent;
        }
    }


    /// <summary>
    /// Rebuilds the HUD from game state: time and kill labels, then per-player pads, weapons and
    /// ammo, the minimap, the boss pad, and finally clearing of slots with no player.
    /// </summary>
    private void DrawScoreHUD()
    {
        // The null check comes first so GetComponent is not called on a missing player; when the
        // player is missing or dead only the four labels are blanked, and the player pads keep
        // whatever they last showed.
        if (GameManager.Instance.currentPlayerGO == null || GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUpDD>().isDead == true)
        {
            GameObject.Find("LabelTime").GetComponent<Text>().text = string.Empty;
            GameObject.Find("LabelEnemies").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTimeLeftSecondsText").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudEnemiesKilledText").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            GameObject.Find("HudTimeLeftSecondsText").GetComponent<Text>().text = Timer.Instance.currentTotalTimeBeatYourScore.ToString();
            GameObject.Find("HudEnemiesKilledText").GetComponent<Text>().text = EnemyManagerr.Instance.enemiesKilledPerScene.ToString();

            enemiesLive = EnemyManagerr.Instance.enemiesLive;

            // Each player's position in this array is its HUD slot number, so slot 0 shows
            // players[0].
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");


            // A StatusPadCharacter of 0 hides all four player pads on every frame, whatever number
            // of players exist.
            if (SettingsManager.Instance.StatusPadCharacter == 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    GameObject.Find("HudMoneyImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
                    GameObject.Find("HudMoneyText" + i).GetComponent<Text>().text = string.Empty;
                    GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);
                    GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
                    GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = string.Empty;
                    GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);
                    GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = string.Empty;
                    GameObject.Find("HudSpecialLabel" + i).GetComponent<Text>().text = string.Empty;
                    GameObject.Find(i + "HudWeaponPadImage" + 0).GetComponent<Image>().sprite = weaponDisarmed;
                    GameObject.Find(i + "HudAmmoText" + 0).GetComponent<Text>().text = string.Empty;
                    GameObject.Find(i + "HudWeaponPadImage" + 1).GetComponent<Image>().sprite = weaponDisarmed;
                    GameObject.Find(i + "HudAmmoText" + 1).GetComponent<Text>().text = string.Empty;
                }
            }
            else
            {
                // Only slots that have a player are filled here; the remaining slots are cleared
                // after the boss pad section.
                for (int i = 0; i < players.Length; i++)
                {
                    GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(1f, 1f, 1f);
                    // maxValue is set before value because a Unity Slider clamps value to its
                    // range: with an old max of 5 and a new health of 8, setting value first would
                    // leave 5.
                    GameObject.Find("HealthSlider" + i).GetComponent<Slider>().maxValue = players[i].GetComponent<PlayerController>().maxHealth;
                    GameObject.Find("HealthSlider" + i).GetComponent<Slider>().value = players[i].GetComponent<PlayerController>().health;

                    // A health of 3 or less turns the bar red, e.g. 3/10 is red and 4/10 is green.
                    if (players[i].GetComponent<PlayerController>().health <= 3)
                    {
                        GameObject.Find("HealthSliderFill" + i).GetComponent<Image>().color = redColor;
                    }
                    else
                    {
                        GameObject.Find("HealthSliderFill" + i).GetComponent<Image>().color = originalGreenColor;
                    }

                    GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = players[i].GetComponent<PlayerController>().healthPadImage;
                    // Shows current over maximum health, e.g. health 7 and maxHealth 10 display as
                    // 7/10.
                    GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = players[i].GetComponent<PlayerController>().health.ToString() + "/" + players[i].GetComponent<PlayerController>().maxHealth.ToString();
                    //----------------------------
                    GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(1f, 1f, 1f);
                    // The level bar fills from currentLevelPoint toward nextLevelPoint, e.g. 30 of
                    // 100 shows a bar about three tenths full, with currentLevel as the label.
                    GameObject.Find("LevelSlider" + i).GetComponent<Slider>().maxValue = players[i].GetComponent<PlayerController>().nextLevelPoint;
                    GameObject.Find("LevelSlider" + i).GetComponent<Slider>().value = players[i].GetComponent<PlayerController>().currentLevelPoint;
                    GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = players[i].GetComponent<PlayerController>().currentLevel.ToString();
                    GameObject.Find("HudSpecialLabel" + i).GetComponent<Text>().text = "Special";

                    // With no playerWeapon, the weapon pads and ammo texts keep what was last
                    // drawn (the disarmed sprite and empty text after HideHUD).
                    if (players[i].GetComponent<PlayerController>().playerWeapon != null)
                    {
                        // j is both the index into the weapon list and the weapon slot number in
                        // the HUD element name.
                        for (int j = 0; j < players[i].GetComponent<PlayerController>().playerWeapon.listWeapons.Count; j++)
                        {
                            // Maps each weapon type to its status pad sprite held by
                            // PlayerWeaponManager; a type with no case leaves the pad's sprite as
                            // it was.
                            switch (players[i].GetComponent<PlayerController>().playerWeapon.listWeapons[j].weaponType)
                            {
                                case PlayerWeaponTopDown.Weapon.Type.Disarmed:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteDisarmed;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.Revolver:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteRevolverGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.MachineGun:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteMachineGunGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.Bazooka:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteBazookaGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.BouncingBall:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteBouncingBallGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.MachineGunTwo:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteMachineGunTwoGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.ShotGun:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteShotGunGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.AssaultRiffle:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteAssaultRiffleGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.GranadeLauncher:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteGranadeLauncherGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.RevolverTwo:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteRevolverTwoGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.BowArrow:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteArrowBowGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.Axe:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteAxeGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.DevilFork:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteDevilForkGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.MaceOne:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteMaceOneGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.HSRifle:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteHSRifleGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.HSRifleReflect:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteHSRiffleReflectGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.HSRevolverReflect:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteHSRevolverReflectGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.HSLaserOne:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteHSLaserOneGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.GBLaserOne:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteGBLaserOneGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.SwordOne:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteUSSwordOneGUIStatusPad;
                                    break;
                                case PlayerWeaponTopDown.Weapon.Type.USMagicWandOne:
                                    GameObject.Find(i + "HudWeaponPadImage" + j).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteUSMagicWandOneGUIStatusPad;
                                    break;
                            }

                            // Ammo and highlight read the PlayerWeaponTopDown found in the
                            // player's children, using the same index j as the sprite above.
                            if (players[i].GetComponentInChildren<PlayerWeaponTopDown>() != null)
                            {
                                PlayerWeaponTopDown.Weapon weaponPlayer = players[i].GetComponentInChildren<PlayerWeaponTopDown>().listWeapons[j];

                                // Axe, MaceOne and SwordOne show --- instead of an ammo count.
                                if (weaponPlayer.weaponType == PlayerWeaponTopDown.Weapon.Type.Axe || weaponPlayer.weaponType == PlayerWeaponTopDown.Weapon.Type.MaceOne || weaponPlayer.weaponType == PlayerWeaponTopDown.Weapon.Type.SwordOne)
                                {
                                    GameObject.Find(i + "HudAmmoText" + j).GetComponent<Text>().text = "---";
                                }
                                else
                                {
                                    GameObject.Find(i + "HudAmmoText" + j).GetComponent<Text>().text = weaponPlayer.ammoAmount.ToString();
                                }

                                // The text of the weapon slot matching currentWeaponIndex turns
                                // green and the others white, e.g. with index 1 slot 1 is green
                                // and slot 0 white.
                                if (j == players[i].GetComponentInChildren<PlayerWeaponTopDown>().currentWeaponIndex)
                                {
                                    GameObject.Find(i + "HudAmmoText" + j).GetComponent<Text>().color = Color.green;
                                }
                                else
                                {
                                    GameObject.Find(i + "HudAmmoText" + j).GetComponent<Text>().color = Color.white;
                                }
                            }
                        }
                    }
                }
            }

            // The minimap is kept once found, because GameObject.Find no longer sees it once it is
            // deactivated; the setting can then switch it back on.
            if (miniMap == null)
                miniMap = GameObject.Find("RawImageMiniMap");
            if (miniMap != null)
            {
                // A StatusMiniMap of 0 hides the minimap and any other value shows it, reapplied
                // every frame so a settings change takes effect at once.
                if (SettingsManager.Instance.StatusMiniMap == 0)
                {
                    miniMap.SetActive(false);
                }
                else
                {
                    miniMap.SetActive(true);
                }
            }

            // The boss pad is hidden when the setting is 0 or no object is tagged EnemyLiveBoss;
            // the tag search runs again in the else branch to get the array.
            if (SettingsManager.Instance.StatusPadBoss == 0 || GameObject.FindGameObjectsWithTag("EnemyLiveBoss").Length <= 0)
            {
                GameObject.Find("HealthSliderBoss" + 0).transform.localScale = new Vector3(0f, 0f, 0f);
                GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite = statusPadTransparent;

                // Max and value are zeroed so the bar holds no old boss health while hidden.
                GameObject.Find("HealthSliderBoss" + 0).GetComponent<Slider>().maxValue = 0;
                GameObject.Find("HealthSliderBoss" + 0).GetComponent<Slider>().value = 0;
                GameObject.Find("HudHealthTextBoss" + 0).GetComponent<Text>().text = string.Empty;
            }
            else
            {
                // Only the first boss in the returned array is shown, because the loop breaks
                // after its first pass and always fills slot 0.
                GameObject[] enemyLiveBoss = GameObject.FindGameObjectsWithTag("EnemyLiveBoss");

                for (int i = 0; i < enemyLiveBoss.Length; i++)
                {
                    GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().maxValue = enemyLiveBoss[i].GetComponent<EnemyHealth>().maxHP;
                    // Uses the sprite captured from the scene in HideHUD.
                    GameObject.Find("HudHealthPadImageBoss" + i).GetComponent<Image>().sprite = enemyBossPad;
                    // Scales the boss bar up to 1.6875 rather than back to 1, which both shows it
                    // and sizes it larger than a player bar.
                    GameObject.Find("HealthSliderBoss" + i).transform.localScale = new Vector3(1.6875f, 1.6875f, 1.6875f);
                    GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().maxValue = enemyLiveBoss[i].GetComponent<EnemyHealth>().maxHP;
                    // As with the player bar, maxValue is set before value: after the hidden
                    // branch left max at 0, setting a current HP of 50 first would clamp it to 0.
                    GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().value = enemyLiveBoss[i].GetComponent<EnemyHealth>().currentHP;
                    // The boss label shows current HP only, without the maximum.
                    GameObject.Find("HudHealthTextBoss" + i).GetComponent<Text>().text = enemyLiveBoss[i].GetComponent<EnemyHealth>().currentHP.ToString();

                    break;
                }
            }

            // Clears every slot from players.Length up to 3, e.g. two players clear slots 2 and 3
            // and no players clear all four; weapon pads of these slots are not touched here.
            for (int i = players.Length; i < 4; i++)
            {
                GameObject.Find("HudMoneyImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
                GameObject.Find("HudMoneyText" + i).GetComponent<Text>().text = string.Empty;
                GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);
                GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);
                GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = string.Empty;
                GameObject.Find("HudSpecialLabel" + i).GetComponent<Text>().text = string.Empty;

                GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);
                GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
                GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = string.Empty;
            }
        }
    }







}

/*
 * Drives an in-game HUD built from uGUI objects that it looks up by name on each use: a number
 * suffix picks player slot 0 to 3, and weapon pads also take a player prefix plus a weapon index,
 * as in "1HudWeaponPadImage0". Start sets the two health bar colors and calls HideHUD, which
 * blanks every slot after first copying two sprites out of the scene. After 0.8 seconds, Update
 * calls DrawScoreHUD on every frame. DrawScoreHUD reads the players by the "Player" tag and reads
 * several singleton managers. It shows or blanks each HUD part by a SettingsManager status flag,
 * where 0 means hidden, and ends by blanking the slots that have no player.
 */
using UnityEngine;
using System.Collections.Generic; // whrite this if you want to use List<string>
using UnityEngine.UI;

public class GBGameModeAdventureGUI : MonoBehaviour
{

    /// <summary>
    /// Sprite put on pads and item images to make them look empty; HideHUD and DrawScoreHUD both
    /// use it to blank a slot.
    /// </summary>
    public Sprite statusPadTransparent;
    /// <summary>
    /// Sprite put on every weapon pad when blanking it, and on the parachute image when
    /// parachuteClosed is 0.
    /// </summary>
    public Sprite weaponDisarmed;
    public Sprite statusPadMoney;
    /// <summary>
    /// HideHUD replaces any Inspector value of this field and of enemyBossPad with the sprite the
    /// scene's own image holds, so the pad later shown is the one the scene was built with.
    /// </summary>
    public Sprite enemiesLivePad;
    public Sprite enemyBossPad;

    /// <summary>
    /// Copied from EnemyManagerr at the start of each draw, and shown only when StatusEnemyCounter
    /// is not 0.
    /// </summary>
    int enemiesLive;
    GameObject miniMap;

    /// <summary>
    /// Seconds since this component started. It is never reset, so once it reaches 0.8 the HUD is
    /// redrawn on every frame, not once every 0.8 seconds.
    /// </summary>
    float elapsedTimeToShow;
    /// <summary>
    /// Fill colors of the per-player health bars: DrawScoreHUD uses redColor at health 3 or less
    /// and originalGreenColor otherwise.
    /// </summary>
    Color originalGreenColor;
    Color redColor;

    void Start()
    {
        originalGreenColor = new Color(0.14509805f, 0.5882353f, 0.20392157f, 1f);
        redColor = new Color(0.5882353f, 0.14509805f, 0.17254902f, 1f);
        // Because of this call, the HUD stays blank for the first 0.8 seconds, until Update starts
        // drawing.
        HideHUD();

    }

    void Update()
    {
        // Example: at 60 frames a second the sum passes 0.8 after about 48 frames, and from then
        // on each frame draws.
        elapsedTimeToShow += Time.deltaTime;

        if (elapsedTimeToShow >= 0.8f)
        {
            DrawScoreHUD();
        }

    }

    /// <summary>
    /// Public, so it can be called from outside as well as from Start. It resets all four player
    /// slots, weapon pads 0 and 1 of each slot, the level name, the enemy counter, the boss pad and
    /// the 16 item images. Every name it looks up must exist in the scene, because each Find result
    /// is used without a null check.
    /// </summary>
    public void HideHUD()
    {

        // These two reads must come before the loop, which later sets the same two images to
        // statusPadTransparent. A second call of HideHUD would therefore copy the transparent
        // sprite into both fields.
        enemiesLivePad = GameObject.Find("HudEnemiesLiveImage").GetComponent<Image>().sprite;
        enemyBossPad = GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite;

        for (int i = 0; i < 4; i++)
        {


            GameObject.Find("HudMoneyImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudMoneyText" + i).GetComponent<Text>().text = string.Empty;

            // Sliders are hidden by scaling them to zero, not by deactivating them, so
            // GameObject.Find can still reach them on the next draw.
            GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = string.Empty;

            GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = string.Empty;

            GameObject.Find("HudSpecialLabel" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find("SpecialAttackSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);

            // Only weapon indexes 0 and 1 are cleared per slot; for example, "2HudWeaponPadImage1"
            // is player slot 2, second weapon.
            GameObject.Find(i + "HudWeaponPadImage" + 0).GetComponent<Image>().sprite = weaponDisarmed;
            GameObject.Find(i + "HudAmmoText" + 0).GetComponent<Text>().text = string.Empty;

            GameObject.Find(i + "HudWeaponPadImage" + 1).GetComponent<Image>().sprite = weaponDisarmed;
            GameObject.Find(i + "HudAmmoText" + 1).GetComponent<Text>().text = string.Empty;

            // The level name, enemy counter and boss pad lines do not depend on i, so the same
            // objects are set again on each of the four passes.
            GameObject.Find("HudCurrentLevelNameText").GetComponent<Text>().text = string.Empty;

            GameObject.Find("HudEnemiesLiveImage").GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudEnemiesLiveText").GetComponent<Text>().text = string.Empty;

            GameObject.Find("HealthSliderBoss" + 0).transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite = statusPadTransparent;

        }
        // Item images are shared by all players and run from Item0 to Item15.
        for (int i = 0; i < 16; i++)
        {
            GameObject.Find("Item" + i).GetComponent<Image>().sprite = statusPadTransparent;
        }


    }


    void DrawScoreHUD()
    {

        enemiesLive = EnemyManagerr.Instance.enemiesLive;

        // A player's position in this array picks its HUD slot: the player at index i fills the
        // objects whose names end in i.
        GameObject[] playersGO = GameObject.FindGameObjectsWithTag("Player");

        // StatusPadCharacter 0 hides the character pads, and any other value draws them. Unlike
        // HideHUD, this branch leaves the special attack slider and the item images as they are.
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

            // The parachute image follows only GameManager's current player, not each player in
            // playersGO.
            if (GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUpTopDownShooter>() != null)
            {
                // A value of 0 shows weaponDisarmed, 1 and 2 both show the player's
                // parachuteOpenedImage, and any other value leaves the image unchanged.
                // SetNativeSize resizes the image to the new sprite on each call.
                switch (GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUpTopDownShooter>().parachuteClosed)
                {

                    case 0:
                        GameObject.Find("ImageCharacterParachute").GetComponent<Image>().sprite = weaponDisarmed;
                        GameObject.Find("ImageCharacterParachute").GetComponent<Image>().SetNativeSize();
                        GameObject.Find("ImageCharacterParachute").GetComponent<Image>().fillOrigin = 0;

                        break;

                    case 1:
                        GameObject.Find("ImageCharacterParachute").GetComponent<Image>().sprite = GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUpTopDownShooter>().parachuteOpenedImage;
                        GameObject.Find("ImageCharacterParachute").GetComponent<Image>().SetNativeSize();
                        GameObject.Find("ImageCharacterParachute").GetComponent<Image>().fillOrigin = 0;

                        break;

                    case 2:
                        GameObject.Find("ImageCharacterParachute").GetComponent<Image>().sprite = GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUpTopDownShooter>().parachuteOpenedImage;
                        GameObject.Find("ImageCharacterParachute").GetComponent<Image>().SetNativeSize();
                        GameObject.Find("ImageCharacterParachute").GetComponent<Image>().fillOrigin = 0;

                        break;


                }
            }

            // Example: with two players found, slots 0 and 1 are drawn here, and the loop at the
            // end of this method blanks slots 2 and 3.
            for (int i = 0; i < playersGO.Length; i++)
            {
                GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(1f, 1f, 1f);
                // maxValue is set before value because a Slider clamps value to its current range.
                GameObject.Find("HealthSlider" + i).GetComponent<Slider>().maxValue = playersGO[i].GetComponent<PlayerController>().maxHealth;
                GameObject.Find("HealthSlider" + i).GetComponent<Slider>().value = playersGO[i].GetComponent<PlayerController>().health;

                // Example: health 3 with maxHealth 10 turns the fill red and sets the text to
                // "3/10"; health 4 keeps the fill green.
                if (playersGO[i].GetComponent<PlayerController>().health <= 3)
                {
                    GameObject.Find("HealthSliderFill" + i).GetComponent<Image>().color = redColor;

                }
                else
                {
                    GameObject.Find("HealthSliderFill" + i).GetComponent<Image>().color = originalGreenColor;

                }

                GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = playersGO[i].GetComponent<PlayerController>().healthPadImage;
                GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = playersGO[i].GetComponent<PlayerController>().health.ToString() + "/" + playersGO[i].GetComponent<PlayerController>().maxHealth.ToString();

                GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(1f, 1f, 1f);
                // The level bar fills from currentLevelPoint toward nextLevelPoint, and the text
                // beside it shows currentLevel.
                GameObject.Find("LevelSlider" + i).GetComponent<Slider>().maxValue = playersGO[i].GetComponent<PlayerController>().nextLevelPoint;
                GameObject.Find("LevelSlider" + i).GetComponent<Slider>().value = playersGO[i].GetComponent<PlayerController>().currentLevelPoint;

                GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = playersGO[i].GetComponent<PlayerController>().currentLevel.ToString();

                GameObject.Find("HudSpecialLabel" + i).GetComponent<Text>().text = "Special";

                // Runs once per player, but each run writes the same shared item images, from
                // Item0 up to the count of picked-up items.
                for (int u = 0; u < PickupItemManager.Instance.listOfAllItemsPickupedUp.Count; u++)
                {
                    GameObject.Find("Item" + u).GetComponent<Image>().sprite = PickupItemManager.Instance.GetItemSprite(u);
                }

                // Pad sprites come from playerWeapon, while the ammo text below reads the
                // PlayerWeaponTopDown found among the player's children; both lists are indexed by
                // the same x.
                if (playersGO[i].GetComponent<PlayerController>().playerWeapon != null)
                {
                    for (int x = 0; x < playersGO[i].GetComponent<PlayerController>().playerWeapon.listWeapons.Count; x++)
                    {
                        // Each weapon type maps to its status pad sprite held by
                        // PlayerWeaponManager. A type not listed here leaves the pad's sprite
                        // unchanged.
                        switch (playersGO[i].GetComponent<PlayerController>().playerWeapon.listWeapons[x].weaponType)
                        {
                            case PlayerWeaponTopDown.Weapon.Type.Disarmed:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteDisarmed;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.Revolver:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteRevolverGUIStatusPad;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.MachineGun:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteMachineGunGUIStatusPad;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.Bazooka:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteBazookaGUIStatusPad;
                                break;


                            case PlayerWeaponTopDown.Weapon.Type.BouncingBall:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteBouncingBallGUIStatusPad;
                                break;


                            case PlayerWeaponTopDown.Weapon.Type.MachineGunTwo:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteMachineGunTwoGUIStatusPad;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.ShotGun:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteShotGunGUIStatusPad;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.AssaultRiffle:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteAssaultRiffleGUIStatusPad;
                                break;


                            case PlayerWeaponTopDown.Weapon.Type.GranadeLauncher:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteGranadeLauncherGUIStatusPad;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.RevolverTwo:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteRevolverTwoGUIStatusPad;
                                break;


                            case PlayerWeaponTopDown.Weapon.Type.BowArrow:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteArrowBowGUIStatusPad;
                                break;


                            case PlayerWeaponTopDown.Weapon.Type.Axe:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteAxeGUIStatusPad;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.DevilFork:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteDevilForkGUIStatusPad;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.MaceOne:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteMaceOneGUIStatusPad;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.HSRifle:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteHSRifleGUIStatusPad;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.HSRifleReflect:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteHSRiffleReflectGUIStatusPad;
                                break;


                            case PlayerWeaponTopDown.Weapon.Type.HSRevolverReflect:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteHSRevolverReflectGUIStatusPad;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.HSLaserOne:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteHSLaserOneGUIStatusPad;
                                break;


                            case PlayerWeaponTopDown.Weapon.Type.GBLaserOne:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteGBLaserOneGUIStatusPad;
                                break;

                            case PlayerWeaponTopDown.Weapon.Type.SwordOne:
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteUSSwordOneGUIStatusPad;
                                break;


                            case PlayerWeaponTopDown.Weapon.Type.USMagicWandOne: // US magic wand
                                GameObject.Find(i + "HudWeaponPadImage" + x).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteUSMagicWandOneGUIStatusPad;
                                break;


                        }
                        if (playersGO[i].GetComponentInChildren<PlayerWeaponTopDown>() != null)
                        {
                            PlayerWeaponTopDown.Weapon heldWeapon = playersGO[i].GetComponentInChildren<PlayerWeaponTopDown>().listWeapons[x];

                            // Axe, MaceOne and SwordOne show "---" in place of a number, and every
                            // other type shows its ammoAmount.
                            if (heldWeapon.weaponType == PlayerWeaponTopDown.Weapon.Type.Axe || heldWeapon.weaponType == PlayerWeaponTopDown.Weapon.Type.MaceOne || heldWeapon.weaponType == PlayerWeaponTopDown.Weapon.Type.SwordOne)
                            {
                                GameObject.Find(i + "HudAmmoText" + x).GetComponent<Text>().text = "---";
                            }
                            else
                            {
                                GameObject.Find(i + "HudAmmoText" + x).GetComponent<Text>().text = heldWeapon.ammoAmount.ToString();
                            }

                            // Ajusting the color fot the equipped weapon
                            if (x == playersGO[i].GetComponentInChildren<PlayerWeaponTopDown>().currentWeaponIndex)
                            {
                                GameObject.Find(i + "HudAmmoText" + x).GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                GameObject.Find(i + "HudAmmoText" + x).GetComponent<Text>().color = Color.white;
                            }
                        }
                    }
                }

            }

        }

        // Set on every draw, whatever StatusPadCharacter is.
        GameObject.Find("HudCurrentLevelNameText").GetComponent<Text>().text = LevelManager.Instance.currentLevelName;

        // A value of 0 hides the counter; any other value shows enemiesLivePad and the count read
        // at the start of the draw.
        if (SettingsManager.Instance.StatusEnemyCounter == 0)
        {
            GameObject.Find("HudEnemiesLiveImage").GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudEnemiesLiveText").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            GameObject.Find("HudEnemiesLiveImage").GetComponent<Image>().sprite = enemiesLivePad;
            GameObject.Find("HudEnemiesLiveText").GetComponent<Text>().text = enemiesLive.ToString();
        }

        // The minimap is kept once found, because GameObject.Find does not return it once it is
        // hidden; the setting can then show it again.
        if (miniMap == null)
            miniMap = GameObject.Find("RawImageMiniMap");
        if (miniMap != null)
        {
            if (SettingsManager.Instance.StatusMiniMap == 0)
            {
                miniMap.SetActive(false);
            }
            else
            {
                miniMap.SetActive(true);
            }

        }

        // A value of 0 empties both the digits and the separator labels. The other branch writes
        // only the four digit fields from Timer's stored strings and leaves the separators as they
        // are.
        if (SettingsManager.Instance.StatusTimer == 0)
        {
            GameObject.Find("HudTextTimerHours").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextLabelTimeHoursSeparator").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextTimerMinutes").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextLabelTimerMinutesSeparator").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextTimerSeconds").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextLabelTimerSecondsSeparator").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextTimerMiliSeconds").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            GameObject.Find("HudTextTimerHours").GetComponent<Text>().text = Timer.Instance.GetStringHoursStored();
            GameObject.Find("HudTextTimerMinutes").GetComponent<Text>().text = Timer.Instance.GetStringMinutesStored();
            GameObject.Find("HudTextTimerSeconds").GetComponent<Text>().text = Timer.Instance.GetStringSecondsStored();
            GameObject.Find("HudTextTimerMiliSeconds").GetComponent<Text>().text = Timer.Instance.GetStringMiliSecondsStored();
        }

        // The boss pad is hidden when StatusPadBoss is 0 or when no object carries the
        // EnemyLiveBoss tag; both slider values are also set back to 0.
        if ((SettingsManager.Instance.StatusPadBoss == 0) || (GameObject.FindGameObjectsWithTag("EnemyLiveBoss").Length <= 0))
        {
            GameObject.Find("HealthSliderBoss" + 0).transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HealthSliderBoss" + 0).GetComponent<Slider>().maxValue = 0;
            GameObject.Find("HealthSliderBoss" + 0).GetComponent<Slider>().value = 0;
            GameObject.Find("HudHealthTextBoss" + 0).GetComponent<Text>().text = string.Empty;
        }
        else
        {
            GameObject[] enemyBossGO = GameObject.FindGameObjectsWithTag("EnemyLiveBoss");

            // The break ends the loop after its first pass. Only boss slot 0 is drawn, from the
            // first object the tag search returns, even when several bosses are live.
            for (int i = 0; i < enemyBossGO.Length; i++)
            {
                GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().maxValue = enemyBossGO[i].GetComponent<EnemyHealth>().maxHP;
                GameObject.Find("HudHealthPadImageBoss" + i).GetComponent<Image>().sprite = enemyBossPad;
                // Scale of the boss bar when shown; the player bars use 1.
                GameObject.Find("HealthSliderBoss" + i).transform.localScale = new Vector3(1.6875f, 1.6875f, 1.6875f);

                GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().maxValue = enemyBossGO[i].GetComponent<EnemyHealth>().maxHP;
                GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().value = enemyBossGO[i].GetComponent<EnemyHealth>().currentHP;
                // The boss text shows current HP only, with no maximum.
                GameObject.Find("HudHealthTextBoss" + i).GetComponent<Text>().text = enemyBossGO[i].GetComponent<EnemyHealth>().currentHP.ToString();
                break;
            }

        }


        // Blanks the slots that have no player: with one player found, i runs from 1 to 3, and
        // with four or more the loop does nothing. The weapon pads of these slots are not touched
        // here.
        for (int i = playersGO.Length; i < 4; i++)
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

/*
 * Draws the score HUD for the beat-your-score mode using four player slots, sixteen item images
 * and one boss bar, all looked up by name each time. Start clears every element, and Update then
 * redraws once 0.8 seconds have passed. Each draw reads the timer, the kill and live counts, the
 * tagged players and bosses, and the SettingsManager switches for the character pads, enemy
 * counter, mini map and boss pad. Elements are hidden by scaling them to zero or by giving them a
 * transparent sprite and empty text, so GameObject.Find can still reach them on a later draw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GBGameModeBeatYourScoreGUI : MonoBehaviour
{
    /// <summary>
    /// Blank sprite put on money, health pad, item and boss pad images whenever their slot is
    /// hidden.
    /// </summary>
    public Sprite statusPadTransparent;
    /// <summary>
    /// Sprite put on both weapon pads of a slot when that slot is cleared.
    /// </summary>
    public Sprite weaponDisarmed;
    public Sprite statusPadMoney;
    public Sprite enemiesLivePad;
    /// <summary>
    /// The value set in the Inspector is replaced in HideHUD by whatever sprite the scene's boss
    /// pad image holds at that moment, and DrawScoreHUD restores that captured sprite when a boss
    /// is on screen.
    /// </summary>
    public Sprite enemyBossPad;

    /// <summary>
    /// Copied from EnemyManagerr on every live draw and shown only when the enemy counter setting
    /// is not 0.
    /// </summary>
    int enemiesLive;
    /// <summary>
    /// Cached reference to the mini map image, so the setting can reactivate it after it has been
    /// switched off.
    /// </summary>
    GameObject miniMap;

    /// <summary>
    /// Seconds since this component started. It is never reset, so after the first 0.8 seconds the
    /// HUD redraws on every frame.
    /// </summary>
    float elapsedTimeToShow;

    /// <summary>
    /// Health fill colour while health is above 3. It is set in Start, and the red variant swaps
    /// its first two components.
    /// </summary>
    Color originalGreenColor;
    Color redColor;

    /// <summary>
    /// Clears the HUD before any draw, so leftover scene text is hidden during the 0.8 second
    /// delay. Color takes components from 0 to 1, so 0–255 values are divided by 255; for example,
    /// 150/255 ≈ 0.588.
    /// </summary>
    void Start()
    {
        HideHUD();

        originalGreenColor = new Color(37.0f / 255.0f, 150.0f / 255.0f, 52.0f / 255.0f);
        redColor = new Color(150.0f / 255.0f, 37.0f / 255.0f, 44.0f / 255.0f);
    }

    /// <summary>
    /// Accumulates frame time and, from 0.8 seconds on, calls DrawScoreHUD every frame.
    /// </summary>
    void Update()
    {
        elapsedTimeToShow += Time.deltaTime;

        if (elapsedTimeToShow >= 0.8f)
        {
            DrawScoreHUD();
        }
    }

    /// <summary>
    /// Hides every player slot, the boss bar and all sixteen item images. It is public, so other
    /// code can blank the HUD again; a later DrawScoreHUD refills it from the current state.
    /// </summary>
    public void HideHUD()
    {
        // Must run before the boss pad is set to transparent below, or the captured sprite would
        // be the blank one.
        enemyBossPad = GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite;

        for (int i = 0; i < 4; i++)
        {
            GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudSpecialLabel" + i).GetComponent<Text>().text = string.Empty;
            // Scaling to zero hides a slider while keeping it active, so it can still be found by
            // name and scaled back to 1 when the slot is drawn.
            GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(0, 0, 0);

            GameObject.Find("HudMoneyText" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudMoneyImage" + i).GetComponent<Image>().sprite = statusPadTransparent;

            GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = string.Empty;

            GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = statusPadTransparent;

            // Weapon element names put the slot number first and the weapon index last; for
            // example, slot 2's second ammo text is "2HudAmmoText1".
            GameObject.Find(i + "HudAmmoText0").GetComponent<Text>().text = string.Empty;
            GameObject.Find(i + "HudWeaponPadImage0").GetComponent<Image>().sprite = weaponDisarmed;
            GameObject.Find(i + "HudAmmoText1").GetComponent<Text>().text = string.Empty;
            GameObject.Find(i + "HudWeaponPadImage1").GetComponent<Image>().sprite = weaponDisarmed;

            // The single boss slot is hidden again on each of the four passes, which gives the
            // same result as doing it once.
            GameObject.Find("HealthSliderBoss" + 0).transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite = statusPadTransparent;
        }

        // All sixteen item images are blanked, however many items have been picked up.
        for (int i = 0; i < 16; i++)
        {
            GameObject.Find("Item" + i).GetComponent<Image>().sprite = statusPadTransparent;
        }
    }

    /// <summary>
    /// Redraws the HUD from the local player's state, the timer, the enemy manager and the
    /// settings.
    /// </summary>
    void DrawScoreHUD()
    {
        // While the local player is dead, only the time and enemy labels and values are blanked.
        // Player pads, items and the boss bar keep whatever was drawn last.
        if (GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerTopDown>().isDead)
        {
            GameObject.Find("LabelTime").GetComponent<Text>().text = string.Empty;
            GameObject.Find("LabelEnemies").GetComponent<Text>().text = string.Empty;

            GameObject.Find("HudTimeLeftSecondsText").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTimeLeftMilisecondsText").GetComponent<Text>().text = string.Empty;

            GameObject.Find("HudEnemiesKilledText").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudEnemiesLiveText").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            // Time and kill counts are written with ToString, without extra formatting.
            GameObject.Find("HudTimeLeftSecondsText").GetComponent<Text>().text = Timer.Instance.currentTotalTimeBeatYourScore.ToString();

            GameObject.Find("HudEnemiesKilledText").GetComponent<Text>().text = EnemyManagerr.Instance.enemiesKilledPerScene.ToString();
            enemiesLive = EnemyManagerr.Instance.enemiesLive;

            // Index i of this array decides which HUD slot a player fills, so slot order follows
            // the order of the returned array.
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

            // A setting of 0 hides all four character pads, including their weapon pads. Any other
            // value draws one pad per tagged player.
            if (SettingsManager.Instance.StatusPadCharacter == 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    GameObject.Find("HudMoneyText" + i).GetComponent<Text>().text = string.Empty;
                    GameObject.Find("HudMoneyImage" + i).GetComponent<Image>().sprite = statusPadTransparent;

                    GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0, 0, 0);
                    GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = string.Empty;

                    GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = statusPadTransparent;

                    GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(0, 0, 0);
                    GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = string.Empty;
                    GameObject.Find("HudSpecialLabel" + i).GetComponent<Text>().text = string.Empty;

                    GameObject.Find(i + "HudAmmoText0").GetComponent<Text>().text = string.Empty;
                    GameObject.Find(i + "HudWeaponPadImage0").GetComponent<Image>().sprite = weaponDisarmed;
                    GameObject.Find(i + "HudAmmoText1").GetComponent<Text>().text = string.Empty;
                    GameObject.Find(i + "HudWeaponPadImage1").GetComponent<Image>().sprite = weaponDisarmed;
                }
            }
            else
            {
                for (int i = 0; i < players.Length; i++)
                {
                    // Slot i is shown at full scale, and its health bar's range is set from the
                    // player's maxHealth before the value, so the fill is a fraction of that
                    // maximum.
                    GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(1f, 1f, 1f);
                    GameObject.Find("HealthSlider" + i).GetComponent<Slider>().maxValue = players[i].GetComponent<PlayerController>().maxHealth;
                    GameObject.Find("HealthSlider" + i).GetComponent<Slider>().value = players[i].GetComponent<PlayerController>().health;

                    // Health 3 or lower turns the fill red.
                    if (players[i].GetComponent<PlayerController>().health <= 3)
                    {
                        GameObject.Find("HealthSliderFill" + i).GetComponent<Image>().color = redColor;
                    }
                    else
                    {
                        GameObject.Find("HealthSliderFill" + i).GetComponent<Image>().color = originalGreenColor;
                    }

                    // The pad sprite comes from the player, and the text reads current over
                    // maximum health, for example "7/10".
                    GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = players[i].GetComponent<PlayerController>().healthPadImage;
                    GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = players[i].GetComponent<PlayerController>().health + "/" + players[i].GetComponent<PlayerController>().maxHealth;

                    GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(1f, 1f, 1f);
                    // The level bar runs from 0 to nextLevelPoint; for example, currentLevelPoint
                    // 40 with nextLevelPoint 100 fills it 40%.
                    GameObject.Find("LevelSlider" + i).GetComponent<Slider>().maxValue = players[i].GetComponent<PlayerController>().nextLevelPoint;
                    GameObject.Find("LevelSlider" + i).GetComponent<Slider>().value = players[i].GetComponent<PlayerController>().currentLevelPoint;

                    GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = players[i].GetComponent<PlayerController>().currentLevel.ToString();
                    GameObject.Find("HudSpecialLabel" + i).GetComponent<Text>().text = "Special";


                    // Item images show the shared pickup list, not one list per player, so they
                    // are rewritten once for every drawn player. Images from index Count up to 15
                    // keep their previous sprite.
                    for (int k = 0; k < PickupItemManager.Instance.listOfAllItemsPickupedUp.Count; k++)
                    {
                        GameObject.Find("Item" + k).GetComponent<Image>().sprite = PickupItemManager.Instance.GetItemSprite(k);
                    }

                    // Weapon pads and ammo texts are updated only when the player has a
                    // playerWeapon. Otherwise that slot's weapon elements keep their previous
                    // values.
                    if (players[i].GetComponent<PlayerController>().playerWeapon != null)
                    {
                        for (int j = 0; j < players[i].GetComponent<PlayerController>().playerWeapon.listWeapons.Count; j++)
                        {
                            // Maps each weapon type to its status pad sprite from
                            // PlayerWeaponManager. A type with no case leaves the pad's current
                            // sprite.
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

                            // Ammo and selection are read from the PlayerWeaponTopDown found among
                            // the player's children, using the same index j that walks
                            // playerWeapon's list.
                            if (players[i].GetComponentInChildren<PlayerWeaponTopDown>() != null)
                            {
                                PlayerWeaponTopDown.Weapon heldWeapon = players[i].GetComponentInChildren<PlayerWeaponTopDown>().listWeapons[j];
                                // Axe, MaceOne and SwordOne show "---" instead of an ammo number.
                                if (heldWeapon.weaponType == PlayerWeaponTopDown.Weapon.Type.Axe || heldWeapon.weaponType == PlayerWeaponTopDown.Weapon.Type.MaceOne || heldWeapon.weaponType == PlayerWeaponTopDown.Weapon.Type.SwordOne)
                                {
                                    GameObject.Find(i + "HudAmmoText" + j).GetComponent<Text>().text = "---";
                                }
                                else
                                {
                                    GameObject.Find(i + "HudAmmoText" + j).GetComponent<Text>().text = heldWeapon.ammoAmount.ToString();
                                }

                                // The selected weapon's ammo text turns green and every other
                                // slot's turns white, so exactly one text per player is
                                // highlighted when the index is in range.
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

            // A setting of 0 blanks the live enemy count; any other value shows the cached count.
            if (SettingsManager.Instance.StatusEnemyCounter == 0)
            {
                GameObject.Find("HudEnemiesLiveText").GetComponent<Text>().text = string.Empty;
            }
            else
            {
                GameObject.Find("HudEnemiesLiveText").GetComponent<Text>().text = enemiesLive.ToString();
            }

            //Mini Map
            // The mini map is optional in the scene; it is kept once found, because GameObject.Find
            // does not return it once it is deactivated, so the setting can turn it back on.
            if (miniMap == null)
                miniMap = GameObject.Find("RawImageMiniMap");
            if (miniMap != null)
            {
                // Applied on every draw, so changing the setting takes effect on the next frame.
                if (SettingsManager.Instance.StatusMiniMap == 0)
                {
                    miniMap.SetActive(false);
                }
                else
                {
                    miniMap.SetActive(true);
                }
            }

            //Enemy Boss

            if (SettingsManager.Instance.StatusPadBoss == 0 || GameObject.FindGameObjectsWithTag("EnemyLiveBoss").Length <= 0)
            {
                // The boss bar is hidden and zeroed when the boss pad setting is 0 or no object is
                // tagged EnemyLiveBoss.
                GameObject.Find("HealthSliderBoss" + 0).transform.localScale = new Vector3(0, 0, 0);
                GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite = statusPadTransparent;

                GameObject.Find("HealthSliderBoss" + 0).GetComponent<Slider>().maxValue = 0;
                GameObject.Find("HealthSliderBoss" + 0).GetComponent<Slider>().value = 0;
                GameObject.Find("HudHealthTextBoss" + 0).GetComponent<Text>().text = string.Empty;
            }
            else
            {
                // Only the first tagged boss is drawn, because the loop breaks after index 0. The
                // boss slot therefore always uses suffix 0.
                GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyLiveBoss");

                for (int i = 0; i < enemies.Length; i++)
                {
                    GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().maxValue = enemies[i].GetComponent<EnemyHealth>().maxHP;
                    GameObject.Find("HudHealthPadImageBoss" + i).GetComponent<Image>().sprite = enemyBossPad;
                    // Boss bar is shown at 1.6875 scale, larger than the player bars' scale of 1.
                    GameObject.Find("HealthSliderBoss" + i).transform.localScale = new Vector3(1.6875f, 1.6875f, 1.6875f);

                    GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().maxValue = enemies[i].GetComponent<EnemyHealth>().maxHP;
                    GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().value = enemies[i].GetComponent<EnemyHealth>().currentHP;
                    GameObject.Find("HudHealthTextBoss" + i).GetComponent<Text>().text = enemies[i].GetComponent<EnemyHealth>().currentHP.ToString();

                    break;
                }
            }

            // Clears the slots no player fills. For example, with two players slots 2 and 3 are
            // blanked; with no players all four are. Weapon pads of these slots are not touched
            // here.
            for (int i = players.Length; i < 4; i++)
            {
                GameObject.Find("HudMoneyText" + i).GetComponent<Text>().text = string.Empty;
                GameObject.Find("HudMoneyImage" + i).GetComponent<Image>().sprite = statusPadTransparent;

                GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0, 0, 0);
                GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(0, 0, 0);
                GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = string.Empty;
                GameObject.Find("HudSpecialLabel" + i).GetComponent<Text>().text = string.Empty;

                GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0, 0, 0);
                GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = string.Empty;

                GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
            }
        }
    }
}

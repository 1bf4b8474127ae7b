/*
 * Blanks the four player HUD slots on every frame, so nothing is ever drawn: each health slider is
 * scaled to zero, each pad gets statusPadTransparent or weaponDisarmed, and each text is emptied.
 */
using UnityEngine;
using System.Collections.Generic; // whrite this if you want to use List<string>
using UnityEngine.UI;

public class GameModePlatformLeapGUI : MonoBehaviour
{

    public Sprite statusPadTransparent;
    public Sprite weaponDisarmed;

    int enemiesLive;

    /// <summary>
    /// There is no delay, so the blanking runs from the first frame.
    /// </summary>
    void Update()
    {

        DrawScoreHUD();

    }

    void DrawScoreHUD()
    {

        for (int i = 0; i < 4; i++)
        {

            GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = string.Empty;

            // Weapon pad names here carry only the slot number, one pad per slot.
            GameObject.Find("HudWeaponPadImage" + i).GetComponent<Image>().sprite = weaponDisarmed;
            GameObject.Find("HudAmmoText" + i).GetComponent<Text>().text = string.Empty;


        }

    }

}

/*
 * Drives the adventure HUD each frame. While a round runs, it shows one status pad and one
 * crosshair per joined player and the time counter; once the round ends or all players die, it
 * hides the pads and blanks the counter. Slots are matched to players only by their index in
 * PlayerManager's lists.
 */
using UnityEngine;

public class MSGameModeAdventureGUI : MonoBehaviour
{
    [Header("Characters Components")]
	public GameObject[] characterSlot; // 0 1 2 3
    public MSCanvasHUDCharacterSlot[] beCanvasHUDCharacterSlot; // 0 1 2 3
    public GameObject[] playerCrosshairCanvasImageGO;
    public PlayerCrosshairCanvasImage[] playerCrosshairCanvasImage;
    public Sprite statusPadTransparent;
    public Sprite weaponDisarmed;
    public Sprite statusPadMoney;
    public Sprite enemiesLivePad;
    public Sprite enemyBossPad;
    int enemiesLive = 0;
    float elapsedTimeToShow = 0;
    public Color originalGreenColor;
    public Color redColor;

    public UnityEngine.UI.Text timeLeftSecondsText;
    

    void Update ()
    {
        // Either flag hides every pad and blanks the time text.
        if (PlayerManager.Instance.isRoundFinished || PlayerManager.Instance.isAllPlayersDead)
        {
            HideAllPlayersHud();
        }
        else
        {
            ShowSlotsAllPlayersConected();
            ShowTargetsAllPlayersConected();
        }
	}

    void HideAllPlayersHud()
    {
        for (int i = 0; i < 4; i++)
        {
            characterSlot[i].SetActive(false);
        }

        timeLeftSecondsText.text = string.Empty;
    }

    void ShowSlotsAllPlayersConected()
    {
        for (int i = 0; i < PlayerManager.Instance.players.Count; i++)
        {
            characterSlot[i].SetActive(true);
            
            // Rebinding each frame lets a slot follow whichever controller now sits at that index.
            beCanvasHUDCharacterSlot[i].playerController = PlayerManager.Instance.playerControllers[i];
        }

        // Slots past the player count are turned off; with 2 players, slots 2 and 3 are hidden.
        for (int i = PlayerManager.Instance.players.Count; i < 4; i++)
        {
            characterSlot[i].SetActive(false);
        }

        // A negative value is shown as "0", so the counter never displays below zero.
        if (Timer.Instance.currentTotalTimeBeatYourScore < 0)
        {
            timeLeftSecondsText.text = "0";
        }
        else
        {
            timeLeftSecondsText.text = Timer.Instance.currentTotalTimeBeatYourScore.ToString();
        }
    }

    void ShowTargetsAllPlayersConected()
    {
        for (int i = 0; i < PlayerManager.Instance.players.Count; i++)
        {
            playerCrosshairCanvasImageGO[i].SetActive(true);
            // With no controller at that index, the crosshair is still shown but keeps its last
            // position.
            if (PlayerManager.Instance.playerControllers[i] != null)
            {
                playerCrosshairCanvasImage[i].currentPos = PlayerManager.Instance.playerControllers[i].playerCrosshair.transform.position;
            }
        }

        for (int i = PlayerManager.Instance.players.Count; i < 4; i++)
        {
            playerCrosshairCanvasImageGO[i].SetActive(false);
        }
    }
}

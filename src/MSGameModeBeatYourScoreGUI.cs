/*
 * Drives the beat-your-score HUD each frame. It shows one status pad per joined player and the
 * remaining-time counter; once the round ends or every player is dead, it hides all pads and
 * blanks the counter. Pads are bound to controllers by their index in PlayerManager's lists.
 */
using UnityEngine;

public class MSGameModeBeatYourScoreGUI : MonoBehaviour
{
    [Header("Characters Components")]
	public GameObject[] characterSlot; // 0 1 2 3
    public MSCanvasHUDCharacterSlot[] beCanvasHUDCharacterSlot; // 0 1 2 3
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
        if (PlayerManager.Instance.isRoundFinished || PlayerManager.Instance.isAllPlayersDead)
        {
            HideAllPlayersHud();
        }
        else if (PlayerManager.Instance.playersGO.Count == PlayerManager.Instance.players.Count)
        {
            ShowSlotsAllPlayersConected();
        }
        else if (PlayerManager.Instance.playersGO.Count < PlayerManager.Instance.players.Count)
        {
            ShowSlotsAllPlayersConected();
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
            
            // The controller at the same index is rebound every frame, so the pad follows any
            // change in that list.
            beCanvasHUDCharacterSlot[i].playerController = PlayerManager.Instance.playerControllers[i];
        }

        // Slots past the player count are turned off; for example, with 3 players only slot 3 is
        // hidden.
        for (int i = PlayerManager.Instance.players.Count; i < 4; i++)
        {
            characterSlot[i].SetActive(false);
        }

        // Negative remaining time is shown as "0".
        if (Timer.Instance.currentTotalTimeBeatYourScore < 0)
        {
            timeLeftSecondsText.text = "0";
        }
        else
        {
            timeLeftSecondsText.text = Timer.Instance.currentTotalTimeBeatYourScore.ToString();
        }
    }

    void ShowSlotsNotAllPlayersConected()
    {
        for (int i = 0; i < PlayerManager.Instance.playersGO.Count; i++)
        {
            characterSlot[i].SetActive(true);

            beCanvasHUDCharacterSlot[i].playerController = PlayerManager.Instance.playerControllers[i];
        }

        if (Timer.Instance.currentTotalTimeBeatYourScore < 0)
        {
            timeLeftSecondsText.text = "0";
        }
        else
        {
            timeLeftSecondsText.text = Timer.Instance.currentTotalTimeBeatYourScore.ToString();
        }
    }
}

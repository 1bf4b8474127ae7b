using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Beat-your-score mode: the round ends for every local player when the Timer's countdown runs
/// out. Round data is kept in room custom properties as in adventure mode.
/// </summary>
public class GameModeBeatYourScore : GameModeBase
{
    #region Virtual Methods

    public override void OnSetup()
    {
        SpawnLocalPlayers();
    }

    public override void OnTearDown()
    {

    }

    public override GameMode GetGameModeType()
    {
        return GameMode.BeatYourScore;
    }

    #endregion

    #region Unity Methods

    void Awake()
    {
        // With scene sync on, a level load by the master client is followed by the other clients.
        PhotonNetwork.automaticallySyncScene = true;
    }

    public override bool IsRoundFinished()
    {
        // The countdown is seconds left; the HUDs show a negative value as 0.
        return Timer.Instance.currentTotalTimeBeatYourScore < 0;
    }

    public override bool IsUsingTeams()
    {
        return true;
    }

    void Update()
    {
        if (GameModeManager.CurrentGameMode != this)
        {
            return;
        }

        // isRoundFinished latches until PlayerManager.Reset, so the round is finished once, and its
        // kills count for the personal best that the round-finished screen shows. Players
        // already dead have had their game over; the BE and top-down controllers have
        // FinishRoundAndShowHUDScore, the others do not receive it.
        if (IsRoundFinished() && !PlayerManager.Instance.isRoundFinished)
        {
            PlayerManager.Instance.isRoundFinished = true;
            PlayerStatistics.Instance.UpdatePersonalBestScore();

            for (int i = 0; i < PlayerManager.Instance.playerControllers.Count; i++)
            {
                if (!PlayerManager.Instance.playerControllers[i].isDead)
                {
                    PlayerManager.Instance.playerControllers[i].SendMessage("FinishRoundAndShowHUDScore", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    #endregion
}

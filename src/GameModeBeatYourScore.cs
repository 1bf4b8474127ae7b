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
        // The players outlive the level scenes, so they are spawned on the first map only.
        if (PlayerManager.Instance.playersGO.Count == 0)
        {
            FindObjectOfType<PlayerSpawner>().CreateLocalPlayer(Team.Red);
        }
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

    /// <summary>
    /// Like adventure mode, each setter only writes a key the room already has.
    /// </summary>
    public void SetTotalCreatedEnemies(int totalCreatedEnemies)
    {
        string key = "TCE";

        Hashtable mapSeedProperty = new Hashtable();

        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            mapSeedProperty[key] = totalCreatedEnemies;
        }

        PhotonNetwork.room.SetCustomProperties(mapSeedProperty, null, false);
    }

    public void SetSeed(string seed)
    {
        string key = "MS";

        Hashtable mapSeedProperty = new Hashtable();

        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            mapSeedProperty[key] = seed;
        }

        PhotonNetwork.room.SetCustomProperties(mapSeedProperty, null, false);
    }

    public void SetMapCreated(int mapCreated)
    {
        string key = "MC";

        Hashtable mapSeedProperty = new Hashtable();

        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            mapSeedProperty[key] = mapCreated;
        }

        PhotonNetwork.room.SetCustomProperties(mapSeedProperty, null, false);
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

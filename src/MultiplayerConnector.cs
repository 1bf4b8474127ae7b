using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start of a session, in the first scene: it connects in offline mode and creates the room
/// whose map queue is every map of the selected mode. Once in the room it loads the room's current
/// map, the first of the queue.
/// </summary>
public class MultiplayerConnector : MonoBehaviour
{
    public static TypedLobby Lobby = new TypedLobby();

    /// <summary>
    /// The mode chosen in the menu. Adventure and BeatYourScore take their maps from the
    /// GameManager's mode type; UpWell, PlatformLeap and Survival have one map list each.
    /// </summary>
    public GameMode gameMode = GameMode.Adventure;

    void Start()
    {
        PhotonNetwork.offlineMode = true;
        // A new session spawns its characters afresh: those of a session left for the menu are gone.
        PlayerManager.Instance.Reset();

        // LevelManagerSurvival spawns its player when the room is joined in its own scene, so
        // survival loads that scene first and the connector there creates the room.
        if (gameMode == GameMode.Survival && SceneManager.GetActiveScene().name != ServerOptions.AvailableMapsGameModeSurvival[0])
        {
            PhotonNetwork.LoadLevel(ServerOptions.AvailableMapsGameModeSurvival[0]);
            return;
        }

        ServerOptions.CreateRoom(GameManager.Instance.gameModeType.ToString(), GetMapQueueString());
    }

    void OnJoinedRoom()
    {
        // A room created in its own map's scene does not load that scene again.
        string map = (string)PhotonNetwork.room.customProperties[RoomProperty.Map];
        if (SceneManager.GetActiveScene().name != map)
        {
            PhotonNetwork.LoadLevel(map);
        }
    }

    string GetMapQueueString()
    {
        switch (gameMode)
        {
            case GameMode.UpWell:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeUpWell, GameMode.UpWell);
            case GameMode.PlatformLeap:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModePlatformLeap, GameMode.PlatformLeap);
            case GameMode.Survival:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeSurvival, GameMode.Survival);
        }

        switch (GameManager.Instance.gameModeType)
        {
            case GameManager.GameModeType.MSAdventure:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeAdventureMS, GameMode.Adventure);
            case GameManager.GameModeType.GBAdventure:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeAdventureGB, GameMode.Adventure);
            case GameManager.GameModeType.USAdventure:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeAdventureUS, GameMode.Adventure);
            case GameManager.GameModeType.XTAdventure:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeAdventureXT, GameMode.Adventure);
            case GameManager.GameModeType.DTAdventure:
                // DT has no map list of its own: it plays the GB adventure maps, whose HUD
                // (GBGameModeAdventureGUI) draws the DT hero's parachute stages.
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeAdventureGB, GameMode.Adventure);
            case GameManager.GameModeType.BEAdventure:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeAdventureBE, GameMode.Adventure);
            case GameManager.GameModeType.FPAdventure:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeAdventureFP, GameMode.Adventure);
            case GameManager.GameModeType.TPAdventure:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeAdventureTP, GameMode.Adventure);
            case GameManager.GameModeType.USBeatYourScore:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeBeatYourScoreUS, GameMode.BeatYourScore);
            case GameManager.GameModeType.BEBeatYourScore:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeBeatYourScoreBE, GameMode.BeatYourScore);
            case GameManager.GameModeType.BROBeatYourScore:
                return MapQueue.CreateMapQueueString(ServerOptions.AvailableMapsGameModeBeatYourScoreBRO, GameMode.BeatYourScore);
        }

        return null;
    }
}

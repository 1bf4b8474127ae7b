using UnityEngine;

/// <summary>
/// The start of a session, in the first scene: it connects in offline mode and creates the room
/// whose map queue is every map of the selected mode type. Once in the room it loads the room's
/// current map, the first of the queue.
/// </summary>
public class MultiplayerConnector : MonoBehaviour
{
    public static TypedLobby Lobby = new TypedLobby();

    void Start()
    {
        PhotonNetwork.offlineMode = true;

        ServerOptions.CreateRoom(GameManager.Instance.gameModeType.ToString(), GetMapQueueString());
    }

    void OnJoinedRoom()
    {
        PhotonNetwork.LoadLevel((string)PhotonNetwork.room.customProperties[RoomProperty.Map]);
    }

    string GetMapQueueString()
    {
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

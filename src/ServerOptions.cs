/*
 * Holds the scene-name lists for each game mode and creates or joins the multiplayer room for a
 * match. CreateRoom reads the first entry of a map-queue string. It then seeds the room's custom
 * properties with the whole queue, zeroed scores and counters, and that first map's name and mode
 * before handing the options to Photon. Only Map and Mode are published to the lobby; everything
 * else is seen once inside the room.
 */
using ExitGames.Client.Photon;
using System.Collections;
using UnityEngine;

public class ServerOptions 
{
    /// <summary>
    /// This list has twelve entries, pairs ending in _1 and _2 for numbers 1 to 6; the other
    /// adventure and beat-your-score lists stop at 4.
    /// </summary>
    public static string[] AvailableMapsGameModeAdventureMS = new string[]
            {
                "MSSceneLevelAdventure1_1",
                "MSSceneLevelAdventure1_2",
                "MSSceneLevelAdventure2_1",
                "MSSceneLevelAdventure2_2",
                "MSSceneLevelAdventure3_1",
                "MSSceneLevelAdventure3_2",
                "MSSceneLevelAdventure4_1",
                "MSSceneLevelAdventure4_2",
                "MSSceneLevelAdventure5_1",
                "MSSceneLevelAdventure5_2",
                "MSSceneLevelAdventure6_1",
                "MSSceneLevelAdventure6_2"
            };

    public static string[] AvailableMapsGameModeAdventureGB = new string[]
            {
                "GBSceneLevelAdventure1_1",
                "GBSceneLevelAdventure1_2",
                "GBSceneLevelAdventure2_1",
                "GBSceneLevelAdventure2_2",
                "GBSceneLevelAdventure3_1",
                "GBSceneLevelAdventure3_2",
                "GBSceneLevelAdventure4_1",
                "GBSceneLevelAdventure4_2",
            };

    public static string[] AvailableMapsGameModeAdventureUS = new string[]
            {
                "USSceneLevelAdventure1_1",
                "USSceneLevelAdventure1_2",
                "USSceneLevelAdventure2_1",
                "USSceneLevelAdventure2_2",
                "USSceneLevelAdventure3_1",
                "USSceneLevelAdventure3_2",
                "USSceneLevelAdventure4_1",
                "USSceneLevelAdventure4_2",
            };

    public static string[] AvailableMapsGameModeBeatYourScoreUS = new string[]
            {
                "USSceneLevelBeatYourScore1_1",
                "USSceneLevelBeatYourScore1_2",
                "USSceneLevelBeatYourScore2_1",
                "USSceneLevelBeatYourScore2_2",
                "USSceneLevelBeatYourScore3_1",
                "USSceneLevelBeatYourScore3_2",
                "USSceneLevelBeatYourScore4_1",
                "USSceneLevelBeatYourScore4_2",
            };
    
    public static string[] AvailableMapsGameModeBeatYourScoreBE = new string[]
            {
                "BESceneLevelBeatYourScore1_1",
                "BESceneLevelBeatYourScore1_2",
                "BESceneLevelBeatYourScore2_1",
                "BESceneLevelBeatYourScore2_2",
                "BESceneLevelBeatYourScore3_1",
                "BESceneLevelBeatYourScore3_2",
                "BESceneLevelBeatYourScore4_1",
                "BESceneLevelBeatYourScore4_2",
            };

    public static string[] AvailableMapsGameModeAdventureXT = new string[]
            {
                "XTSceneLevelAdventure1_1",
                "XTSceneLevelAdventure1_2",
                "XTSceneLevelAdventure2_1",
                "XTSceneLevelAdventure2_2",
                "XTSceneLevelAdventure3_1",
                "XTSceneLevelAdventure3_2",
                "XTSceneLevelAdventure4_1",
                "XTSceneLevelAdventure4_2",
            };

    public static string[] AvailableMapsGameModeAdventureTP = new string[]
            {
                "TPSceneLevelAdventure1_1",
                "TPSceneLevelAdventure1_2",
                "TPSceneLevelAdventure2_1",
                "TPSceneLevelAdventure2_2",
                "TPSceneLevelAdventure3_1",
                "TPSceneLevelAdventure3_2",
                "TPSceneLevelAdventure4_1",
                "TPSceneLevelAdventure4_2",
            };

    public static string[] AvailableMapsGameModeAdventureFP = new string[]
            {
                "FPSceneLevelAdventure1_1",
                "FPSceneLevelAdventure1_2",
                "FPSceneLevelAdventure2_1",
                "FPSceneLevelAdventure2_2",
                "FPSceneLevelAdventure3_1",
                "FPSceneLevelAdventure3_2",
                "FPSceneLevelAdventure4_1",
                "FPSceneLevelAdventure4_2",
            };

    public static string[] AvailableMapsGameModeAdventureBE = new string[]
            {
                "BESceneLevelAdventure1_1",
                "BESceneLevelAdventure1_2",
                "BESceneLevelAdventure2_1",
                "BESceneLevelAdventure2_2",
                "BESceneLevelAdventure3_1",
                "BESceneLevelAdventure3_2",
                "BESceneLevelAdventure4_1",
                "BESceneLevelAdventure4_2"
            };

    public static string[] AvailableMapsGameModeBeatYourScoreBRO = new string[]
            {
                "BROSceneLevelBeatYourScore1_1",
                "BROSceneLevelBeatYourScore1_2",
                "BROSceneLevelBeatYourScore2_1",
                "BROSceneLevelBeatYourScore2_2",
                "BROSceneLevelBeatYourScore3_1",
                "BROSceneLevelBeatYourScore3_2",
                "BROSceneLevelBeatYourScore4_1",
                "BROSceneLevelBeatYourScore4_2",
            };

    /// <summary>
    /// Survival, UpWell and PlatformLeap each have a single scene.
    /// </summary>
    public static string[] AvailableMapsGameModeSurvival = new string[]
            {
                "LevelSurvival1_1",
            };

    public static string[] AvailableMapsGameModeUpWell = new string[]
            {
                "LevelModeUpWell1_1",
            };

    public static string[] AvailableMapsGameModePlatformLeap = new string[]
            {
                "LevelModePlatformLeap1_1",
            };

    /// <summary>
    /// Four modes are listed here; Survival has a scene list but is not among them.
    /// </summary>
    public static GameMode[] AvailableModes = new GameMode[]
    {
        GameMode.Adventure,
        GameMode.BeatYourScore,
        GameMode.UpWell,
        GameMode.PlatformLeap,
    };

    /// <summary>
    /// name is the Photon room name; only entry 0 of the parsed queue is read here, to pick the
    /// starting map and mode.
    /// </summary>
    public static void CreateRoom(string name, string mapQueueString, int skillLevel = 5)
    {
        MapQueueEntry firstEntry = MapQueue.GetSingleEntryInMapQueue(mapQueueString, 0);
        RoomOptions roomOptions = new RoomOptions();
        // Four players at most, matching the four HUD slots that the game-mode GUIs fill.
        roomOptions.maxPlayers = 4;
        roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable();
        // The full queue string is stored as a room property so every client in the room can read
        // the later maps, while MapIndex 0 below marks the first one as current.
        roomOptions.customRoomProperties.Add(RoomProperty.MapQueue, mapQueueString);
        roomOptions.customRoomProperties.Add(RoomProperty.RedScore, 0);
        roomOptions.customRoomProperties.Add(RoomProperty.BlueScore, 0);
        // Created enemies start at 1 while dead enemies start at 0, so the two counters differ
        // when the room opens.
        roomOptions.customRoomProperties.Add(RoomProperty.TotalCreatedEnemies, 1);
        roomOptions.customRoomProperties.Add(RoomProperty.TotalDeadEnemies, 0);
        roomOptions.customRoomProperties.Add(RoomProperty.MapCreated, 0);
        roomOptions.customRoomProperties.Add(RoomProperty.MapIndex, 0);
        // Map and Mode come from the queue's first entry, so they agree with MapIndex 0.
        roomOptions.customRoomProperties.Add(RoomProperty.Map, firstEntry.Name); // MAP NAME
        // The mode enum is stored as an int, a type Photon hashtables carry directly.
        roomOptions.customRoomProperties.Add(RoomProperty.Mode, (int)firstEntry.Mode);
        roomOptions.customRoomProperties.Add(RoomProperty.MapSeed, string.Empty);
        // Only Map and Mode are exposed to clients browsing the lobby room list; the other
        // properties are visible only inside the room.
        roomOptions.customRoomPropertiesForLobby = new string[]
        {
            RoomProperty.Map,
            RoomProperty.Mode
        };
        // Joins the room if one with this name exists, otherwise creates it; the options above
        // apply only when this call creates the room.
        PhotonNetwork.JoinOrCreateRoom(name, roomOptions, MultiplayerConnector.Lobby);
    }
}

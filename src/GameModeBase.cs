using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Base of the game mode components that sit with GameModeManager in a level scene. The manager
/// sets up the mode the room plays and tears down the others.
/// </summary>
public abstract class GameModeBase : MonoBehaviour
{
    public abstract void OnSetup();

    public abstract void OnTearDown();

    public abstract GameMode GetGameModeType();

    public abstract bool IsRoundFinished();

    public abstract bool IsUsingTeams();

    /// <summary>
    /// The players outlive the level scenes, so they are spawned on the first map only.
    /// </summary>
    protected void SpawnLocalPlayers()
    {
        if (PlayerManager.Instance.playersGO.Count == 0)
        {
            FindObjectOfType<PlayerSpawner>().CreateLocalPlayer(Team.Red);
        }
    }

    /// <summary>
    /// Each setter only writes a key the room already has; if the key is missing an empty table is
    /// sent, so the property is never created here.
    /// </summary>
    public void SetTotalCreatedEnemies(int totalCreatedEnemies)
    {
        string key = RoomProperty.TotalCreatedEnemies;

        Hashtable totalCreatedEnemiesProperty = new Hashtable();

        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            totalCreatedEnemiesProperty[key] = totalCreatedEnemies;
        }

        PhotonNetwork.room.SetCustomProperties(totalCreatedEnemiesProperty, null, false);
    }

    public void SetSeed(string seed)
    {
        string key = RoomProperty.MapSeed;

        Hashtable mapSeedProperty = new Hashtable();

        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            mapSeedProperty[key] = seed;
        }

        PhotonNetwork.room.SetCustomProperties(mapSeedProperty, null, false);
    }

    public void SetMapCreated(int mapCreated)
    {
        string key = RoomProperty.MapCreated;

        Hashtable mapCreatedProperty = new Hashtable();

        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            mapCreatedProperty[key] = mapCreated;
        }

        PhotonNetwork.room.SetCustomProperties(mapCreatedProperty, null, false);
    }

    /// <summary>
    /// Moves the room to the next entry of its map queue: the index, map name and mode are written
    /// to the room before the scene is loaded, so the next scene's GameModeManager reads the new mode.
    /// </summary>
    protected void LoadNextMap()
    {
        int nextMapIndex = (int)PhotonNetwork.room.customProperties[RoomProperty.MapIndex] + 1;
        MapQueueEntry nextMap = MapQueue.GetSingleEntryInMapQueue((string)PhotonNetwork.room.customProperties[RoomProperty.MapQueue], nextMapIndex);

        Hashtable mapProperties = new Hashtable();
        mapProperties[RoomProperty.MapIndex] = nextMapIndex;
        mapProperties[RoomProperty.Map] = nextMap.Name;
        mapProperties[RoomProperty.Mode] = (int)nextMap.Mode;
        PhotonNetwork.room.SetCustomProperties(mapProperties, null, false);

        PhotonNetwork.LoadLevel(nextMap.Name);
    }
}

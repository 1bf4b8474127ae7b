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

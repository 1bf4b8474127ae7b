using UnityEngine;

/// <summary>
/// Sits in each level scene on the object that holds the game mode components. When it wakes it
/// sets up the mode whose type is the room's "C1" (RoomProperty.Mode) and tears down the others;
/// CurrentGameMode is the mode set up, or null when the object holds no mode of that type.
/// </summary>
public class GameModeManager : MonoBehaviour
{
    public static GameModeBase CurrentGameMode = null;

    void Awake()
    {
        CurrentGameMode = null;

        GameMode roomGameMode = (GameMode)(int)PhotonNetwork.room.customProperties[RoomProperty.Mode];
        GameModeBase[] gameModes = GetComponents<GameModeBase>();

        for (int i = 0; i < gameModes.Length; i++)
        {
            if (gameModes[i].GetGameModeType() == roomGameMode)
            {
                CurrentGameMode = gameModes[i];
                gameModes[i].OnSetup();
            }
            else
            {
                gameModes[i].OnTearDown();
            }
        }
    }
}

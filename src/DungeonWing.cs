/*
 * Settings for one wing of the dungeon. Of these, Dungeon reads Name for logging, Direction for
 * the first step and PathLength as the number of rooms to place; DungeonRoom uses Wing in room
 * names.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonWing : MonoBehaviour
{

    public bool Active;
    public int Wing;

    public string Name = "Unnamed Wing";

    public int SetWidth;
    public int SetHeight;

    public MapWaveDirection Direction;

    public Transform Rooms;

    public int AddWidth = 10;
    public int AddHeight = 10;

    public int PathLength = 80;

    public List<Enemy> Enemies = new List<Enemy>();

    public int ShopCount = 5;

    public float HiddenRoomProbability = 0.1f;
    public float LockedDoorProbability = 0.1f;

    public DungeonExitContent ExitClosed;
    public DungeonExitContent ExitOpen;
    public DungeonExitContent ExitLocked;
    public DungeonExitContent ExitHidden;
    public DungeonExitContent ExitShop;

}

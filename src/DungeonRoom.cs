/*
 * One grid cell of the dungeon. Initialize places it in the world and under the Dungeon. ConnectTo
 * links it to a neighbour in both directions, through room references and paired exits.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonRoom : MonoBehaviour
{
    public int Index;

    public Dungeon Dungeon;

    public RoomType type = RoomType.Normal;

    public List<Entity> Entities = new List<Entity>();

    public bool Visited;
    public int X;
    public int Y;

    /// <summary>
    /// Uses the same formula as Dungeon.WorldPosition, so Dungeon must be set by Initialize first.
    /// </summary>
    public Vector3 WorldPosition
    {
        get { return new Vector3(X * Dungeon.RoomWidth, Y * -Dungeon.RoomHeight, 0.0f); }
    }

    public DungeonWing Wing;

    public DungeonRoom RoomToNorth;
    public DungeonRoom RoomToSouth;
    public DungeonRoom RoomToEast;
    public DungeonRoom RoomToWest;

    public DungeonExit ExitToNorth;
    public DungeonExit ExitToSouth;
    public DungeonExit ExitToEast;
    public DungeonExit ExitToWest;

    public DungeonRoomContent RoomContentsPrefab;
    public DungeonRoomContent Content;

    private float deactivateTimer = 0.0f;

    public void Initialize(Dungeon dungeon, int index, DungeonWing wing, int x, int y)
    {
        Index = index;
        Wing = wing;
        Dungeon = dungeon;
        X = x;
        Y = y;

        transform.position = WorldPosition;
        // Parenting under the dungeon is what lets FindRoom and RandomRoomInWing see this room.
        transform.parent = dungeon.transform;


        if (Wing != null)
        {
            name = "W" + Wing.Wing + "(" + X + ", " + Y + ")";
        }
    }

    /// <summary>
    /// Tests East, West, South (larger Y) and North in that order, and applies the first whose slot
    /// on this room is still empty; the other room's slot is not checked. A diagonal other takes
    /// the first test that matches, and if none match nothing is linked. The four exit fields must
    /// already be assigned, because they are initialized here, not created.
    /// </summary>
    public void ConnectTo(DungeonRoom other, ExitType exitType)
    {
        if (other.X > X && RoomToEast == null)
        {
            RoomToEast = other;
            other.RoomToWest = this;

            ExitToEast.Initialize(this, Direction.East, exitType);
            other.ExitToWest.Initialize(other, Direction.West, exitType);

            ExitToEast.ConnectTo(other.ExitToWest);
        } else if (other.X < X && RoomToWest == null)
        {
            RoomToWest = other;
            other.RoomToEast = this;

            ExitToWest.Initialize(this, Direction.West, exitType);
            other.ExitToEast.Initialize(other, Direction.East, exitType);

            ExitToWest.ConnectTo(other.ExitToEast);
        } else if (other.Y > Y && RoomToSouth == null)
        {
            RoomToSouth = other;
            other.RoomToNorth = this;

            ExitToSouth.Initialize(this, Direction.South, exitType);
            other.ExitToNorth.Initialize(other, Direction.North, exitType);

            ExitToSouth.ConnectTo(other.ExitToNorth);
        } else if (other.Y < Y && RoomToNorth == null)
        {
            RoomToNorth = other;
            other.RoomToSouth = this;

            ExitToNorth.Initialize(this, Direction.North, exitType);
            other.ExitToSouth.Initialize(other, Direction.South, exitType);

            ExitToNorth.ConnectTo(other.ExitToSouth);
        }
    }

}

/*
 * One side of a doorway between two rooms. DungeonRoom.ConnectTo initializes both sides and then
 * calls ConnectTo, which points each exit at the other exit and at the other exit's room.
 */
using UnityEngine;

public class DungeonExit : MonoBehaviour
{
    public DungeonRoom Room;
    public DungeonRoom ConnectedToRoom;
    public DungeonExit ConnectedToExit;

    public Direction ExitDirection;
    public ExitType ExitType;
    public bool Open;

    public DungeonExitContent Content;

    public void Initialize(DungeonRoom room, Direction exitDirection, ExitType exitType)
    {
        Room = room;

        ExitDirection = exitDirection;
        ExitType = exitType;
    }

    public void ConnectTo(DungeonExit other)
    {
        ConnectedToRoom = other.Room;
        ConnectedToExit = other;

        other.ConnectedToRoom = Room;
        other.ConnectedToExit = this;
    }
}

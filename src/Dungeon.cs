/*
 * Grows a grid dungeon by random walk: GeneratePath calls Step, which copies BaseRoom into a free
 * neighbouring cell, then records the cell in Extents and links the two rooms with an open exit.
 * Rooms are looked up by scanning this object's children, and DungeonRoom.Initialize parents each
 * room there. World Y is the negated grid Y, and only cells with negative grid Y are accepted. A
 * blocked walk resumes from a random room of the same wing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dungeon : MonoBehaviour
{
    public int Seed = 0;
    public bool RandomizeSeed = false;
    public bool GenerateOnStart = false;

    public DungeonRoom BaseRoom;

    protected int MaxWidth;
    protected int MaxHeight;

    public Texture2D White;

    /// <summary>
    /// Grid cell size in world units, shared by both WorldPosition methods, FindRoomWorld and
    /// DungeonRoom.WorldPosition.
    /// </summary>
    public float RoomWidth = 38.4f;
    public float RoomHeight = 19.2f;

    /// <summary>
    /// Bounds of the rooms placed by GeneratePath; addCoordIfEmpty uses them to cap growth at
    /// MaxWidth and MaxHeight.
    /// </summary>
    public Extents Extents = new Extents();

    private float scrollScale = 1.0f;
    private Vector2 scrollOffset = new Vector2(0.0f, 0.0f);

    /// <summary>
    /// North is negative Y to match the flipped world Y; Any returns one of the four offsets at
    /// random, and other values return zero.
    /// </summary>
    public Vector2 DirectionToVector2(MapWaveDirection direction)
    {
        switch (direction)
        {
            case MapWaveDirection.Any:
                {
                    Vector2[] p = {-Vector2.right, Vector2.right, Vector2.up, -Vector2.up};
                    return p[Random.Range(0, p.Length)];
                }

            case MapWaveDirection.North:
                return -Vector2.up;

            case MapWaveDirection.South:
                return Vector2.up;

            case MapWaveDirection.East:
                return Vector2.right;

            case MapWaveDirection.West:
                return -Vector2.right;


            default:
                return Vector2.zero;
        }
    }

    public Vector3 WorldPosition(int x, int y)
    {
        // Grid (2, -3) lands at world (76.8, 57.6) with the default cell size.
        return new Vector3(x * RoomWidth, y * -RoomHeight, 0.0f);
    }

    public Vector3 WorldPosition(Vector2 position)
    {
        return new Vector3(position.x * RoomWidth, position.y * -RoomHeight, 0.0f);
    }

    /// <summary>
    /// Linear scan that returns the first child room at (x, y), or null; it runs for every
    /// candidate cell.
    /// </summary>
    public DungeonRoom FindRoom(int x, int y)
    {
        foreach (Transform child in transform)
        {

            DungeonRoom dr = child.GetComponent<DungeonRoom>();

            if (dr.X == x && dr.Y == y)
            {
                return dr;
            }
        }

        return null;

    }

    public DungeonRoom FindRoomWorld(float x, float y)
    {
        // Inverts WorldPosition with rounding: world y 57.6 gives 57.6 / 19.2 = 3, negated to grid
        // -3.
        int rx = Mathf.RoundToInt(x / RoomWidth);
        int ry = -Mathf.RoundToInt(y / RoomHeight);

        DungeonRoom room = FindRoom(rx, ry);
        
        if (room == null)
        {
            Debug.Log("Found No room at (" + rx + ", " + ry + ")");
        }

        return room;
    }


    /// <summary>
    /// Adds the offset (dx, dy), not the absolute cell, when that cell is free. Cells with ny &gt;=
    /// 0 are refused. Once Width reaches MaxWidth the target needs West &lt;= nx &lt; East, and
    /// once Height reaches MaxHeight it needs North &lt;= ny &lt; South.
    /// </summary>
    protected void addCoordIfEmpty(DungeonRoom room, int dx, int dy, List<Vector2> list)
    {
        int nx = room.X + dx;
        int ny = room.Y + dy;

        if (ny >= 0)
        {
            return;
        }

        if (Extents.Width >= MaxWidth && (nx < Extents.West || nx >= Extents.East))
        {
            return;
        }

        if (Extents.Height >= MaxHeight && (ny < Extents.North || ny >= Extents.South))
        {
            return;
        }

        if (FindRoom(nx, ny) == null)
        {
            list.Add(new Vector2(dx, dy));
        }
    }

    public DungeonRoom Step(DungeonRoom currentRoom, MapWaveDirection direction, DungeonWing wing)
    {
        List<Vector2> possibles = new List<Vector2>();

        if (direction == MapWaveDirection.Any)
        {
            addCoordIfEmpty(currentRoom, -1, 0, possibles);
            addCoordIfEmpty(currentRoom, 1, 0, possibles);
            addCoordIfEmpty(currentRoom, 0, -1, possibles);
            addCoordIfEmpty(currentRoom, 0, 1, possibles);
        } else
        {
            Vector2 nv = DirectionToVector2(direction);

            addCoordIfEmpty(currentRoom, (int)nv.x, (int)nv.y, possibles);
        }

        if (possibles.Count == 0)
        {
            return null;
            
        }

        Vector2 np = new Vector2(currentRoom.X, currentRoom.Y) + possibles[Random.Range(0, possibles.Count)];

        DungeonRoom nroom = Instantiate(BaseRoom);

        // Index is one past the parent's; Step neither updates Extents nor connects rooms, and
        // GeneratePath does both.
        nroom.Initialize(this, currentRoom.Index + 1, wing, (int)np.x, (int)np.y);

        return nroom;
    }

    /// <summary>
    /// stepCount counts only rooms actually placed. loopCount caps the loop at 1000 passes in case steps
    /// keep failing. If the wing has no rooms at all, every pass finds null and only this cap ends
    /// the loop.
    /// </summary>
    public void GeneratePath(DungeonRoom start, DungeonWing wing)
    {
        DungeonRoom currentRoom = start;

        Debug.Log(wing.Name + " starts at " + start.X + " : " + start.Y);

        int stepCount = 0;

        int loopCount = 0;

        while (stepCount < wing.PathLength && loopCount < 1000)
        {
            loopCount += 1;

            if (currentRoom == null)
            {
                // This is probably because this isn't our main section and we need
                // to start in the middle of someplace.
                currentRoom = RandomRoomInWing(wing);
            } else
            {
                // Only the first placed room follows the wing's Direction; later steps try all
                // four neighbours.
                DungeonRoom nextRoom = Step(currentRoom, stepCount == 0 ? wing.Direction : MapWaveDirection.Any, wing);

                // Start marks the first room placed, not the start passed in.
                if (stepCount == 0 && nextRoom != null) nextRoom.type = RoomType.Start; 


                if (nextRoom == null)
                {
                    // A dead end jumps to a random room of this wing without counting a step.
                    currentRoom = RandomRoomInWing(wing);
                } else
                {

                    // Extents grows before the next Step so its size limits see this room.
                    Extents.Update(nextRoom.X, nextRoom.Y);

                    currentRoom.ConnectTo(nextRoom, ExitType.Open);
                    stepCount += 1;

                    currentRoom = nextRoom;
                }
            }
        }
    }

    public DungeonRoom RandomRoomInWing(DungeonWing wing)
    {
        List<DungeonRoom> choices = new List<DungeonRoom>();

        foreach (Transform child in transform)
        {

            DungeonRoom dr = child.GetComponent<DungeonRoom>();

            if (dr.Wing == wing)
            {
                choices.Add(dr);
            }
        }

        if (choices.Count == 0)
        {
            return null;
        }

        return choices[Random.Range(0, choices.Count)];
    }
}

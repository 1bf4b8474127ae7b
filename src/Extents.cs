/*
 * Bounding box of grid cells, grown one point at a time by Update.
 */
using UnityEngine;

public class Extents
{
    public int North;
    public int South;
    public int West;
    public int East;

    private bool initialized = false;


    /// <summary>
    /// These are differences, not cell counts: rooms spanning x = -2 to 3 give Width 5, and a
    /// single room gives 0.
    /// </summary>
    public int Width { get { return East - West; } }
    public int Height { get { return South - North; } }

    public void Update(int x, int y)
    {
        // The first point sets all four edges, so no default value widens the box.
        if (!initialized)
        {
            South = y;
            North = y;

            West = x;
            East = x;

            initialized = true;
        } else
        {
            if (x < West) { West = x; }
            if (x > East) { East = x;  }
            if (y < North) { North = y; }
            if (y > South) { South = y; }
        }
    }

    public override string ToString()
    {
        return string.Format("[Extents: N: {0} S: {1} E: {2} W: {3} ({4}, {5})]", North, South, East, West, Width, Height);
    }
}

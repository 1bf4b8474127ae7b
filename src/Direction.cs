/// <summary>
/// The side of a dungeon room an exit sits on. North is grid Y - 1, which is up on screen.
/// </summary>
public enum Direction
{
    North,
    South,
    East,
    West
}

/// <summary>
/// What a dungeon exit is: Open joins two rooms with a door, Closed is a plain wall.
/// </summary>
public enum ExitType
{
    Open,
    Closed
}

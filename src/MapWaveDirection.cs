/// <summary>
/// The way a dungeon wing first grows. Any picks one of the four sides at random.
/// </summary>
public enum MapWaveDirection
{
    Any,
    North,
    South,
    East,
    West
}

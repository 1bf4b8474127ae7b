/// <summary>
/// The kind of a dungeon room. Start marks the first room a wing places.
/// </summary>
public enum RoomType
{
    Normal,
    Start
}

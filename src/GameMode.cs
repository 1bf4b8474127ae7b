/// <summary>
/// The game modes a room can play. The room keeps its mode as the int value under "C1"
/// (RoomProperty.Mode) and map queue entries keep it as "Scene#int", so the order of the values is
/// what every client reads. Count marks no mode (MapQueueEntry.None).
/// </summary>
public enum GameMode
{
    Adventure,
    BeatYourScore,
    UpWell,
    PlatformLeap,
    Survival,
    Count
}

/// <summary>
/// Holds short string keys for room-wide values: team scores, start time, map queue, index, seed
/// and created flag, map, mode, and created and dead enemy totals.
/// </summary>
public class RoomProperty {
    public const string RedScore = "RS";
    public const string BlueScore = "BS";
    public const string StartTime = "ST";
    public const string MapQueue = "MQ";
    public const string MapIndex = "MI";
    public const string Map = "C0";
    public const string Mode = "C1";
    public const string MapSeed = "MS";
    public const string TotalCreatedEnemies = "TCE";
    public const string TotalDeadEnemies = "TDE";
    public const string MapCreated = "MC";
}

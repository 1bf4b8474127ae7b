/// <summary>
/// A map queue is one string of entries "SceneName#modeInt" joined by '~'. The room keeps it under
/// "MQ" (RoomProperty.MapQueue) and the index of the map being played under "MI".
/// </summary>
public class MapQueue
{
    /// <summary>
    /// One entry per scene, all with the same mode, in the order given.
    /// </summary>
    public static string CreateMapQueueString(string[] maps, GameMode mode)
    {
        string[] entries = new string[maps.Length];

        for (int i = 0; i < maps.Length; i++)
        {
            entries[i] = maps[i] + "#" + (int)mode;
        }

        return string.Join("~", entries);
    }

    /// <summary>
    /// The index is taken modulo the queue length, so after its last map the queue starts over.
    /// </summary>
    public static MapQueueEntry GetSingleEntryInMapQueue(string mapQueueString, int mapIndex)
    {
        string[] mapSegments = mapQueueString.Split('~');
        string[] entry = mapSegments[mapIndex % mapSegments.Length].Split('#');

        return new MapQueueEntry
        {
            Name = entry[0],
            Mode = (GameMode)int.Parse(entry[1])
        };
    }
}

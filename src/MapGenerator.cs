/// <summary>
/// Base of the map generators. MapType says which kind of map a generator builds; the
/// beat-your-score map keeps spawning enemies after it is built.
/// </summary>
public class MapGenerator : Photon.MonoBehaviour
{
    public enum MapType
    {
        MapGeneratorRandom,
        MapGeneratorRandomBeatYourScore
    }
}

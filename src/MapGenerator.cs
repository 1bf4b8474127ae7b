using PathologicalGames;
using UnityEngine;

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

    /// <summary>
    /// A wall blown up at a map position becomes a floor tile. The border sprite is drawn at sorting
    /// order 1 and the crater at order 2, so the crater shows above it on the "Ground" layer.
    /// </summary>
    public static void ExplodeWall(GameObject wall, GameObject[] tileGround, Vector2 position, Transform parent, Sprite spriteGroundExploded, Sprite spriteGroundExplodedBorder, Material lightEffect)
    {
        GameObject newTile = Instantiate(tileGround[UnityEngine.Random.Range(0, tileGround.Length)], position, Quaternion.identity) as GameObject;
        newTile.transform.parent = parent;

        if (spriteGroundExplodedBorder != null)
        {
            GameObject explodedTileBorder = new GameObject();
            explodedTileBorder.transform.position = position;
            explodedTileBorder.AddComponent<SpriteRenderer>();
            explodedTileBorder.GetComponent<SpriteRenderer>().sprite = spriteGroundExplodedBorder;
            explodedTileBorder.GetComponent<SpriteRenderer>().sortingLayerName = "Ground";
            explodedTileBorder.GetComponent<SpriteRenderer>().sortingOrder = 1;
        }

        if (spriteGroundExploded != null)
        {
            GameObject explodedTile = new GameObject();
            explodedTile.transform.position = position;
            explodedTile.AddComponent<SpriteRenderer>();
            explodedTile.GetComponent<SpriteRenderer>().sprite = spriteGroundExploded;
            explodedTile.GetComponent<SpriteRenderer>().sortingLayerName = "Ground";
            explodedTile.GetComponent<SpriteRenderer>().sortingOrder = 2;
            explodedTile.GetComponent<SpriteRenderer>().material = lightEffect;
        }

        Destroy(wall);

        //Sound
        AudioManager.Instance.USSlidingStones();

        //Pooling
        Transform transParticleTile01 = ((GameObject)Resources.Load("USParticleTile01Ground01")).transform;
        PoolManager.Pools["PathLogical"].Spawn(transParticleTile01, position, Quaternion.identity);

        CameraFollowMain.Instance.ShakeCameraExplosion();
    }
}

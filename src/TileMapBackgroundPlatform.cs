/*
 * Gives a background tile a random tile sprite and a random border sprite at start; each array
 * needs at least one entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TileMapBackgroundPlatform : MonoBehaviour
{
    public SpriteRenderer spriteRendererTile;
    public SpriteRenderer spriteRendererTileBorder;
    public Sprite[] spriteTile;
    public Sprite[] spriteTileBorder;

    void Start()
    {
        spriteRendererTile.sprite = spriteTile[UnityEngine.Random.Range(0, spriteTile.Length)];
        spriteRendererTileBorder.sprite = spriteTileBorder[UnityEngine.Random.Range(0, spriteTileBorder.Length)];
    }

}

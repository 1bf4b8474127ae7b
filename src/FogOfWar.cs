using UnityEngine;

public enum FogState
{
    Unseen, // Black alpha full -> Never explored
    Seen,   // Black alpha 50% -> Explored but currently not visble
    Active  // Transparent black alpha 0% -> currently visible
}

/// <summary>
/// Keeps one FogState per world unit on a _width by _height grid and paints it into FogTexture on a
/// quad of the same size. Cell (x, y) is stored at x + y * _width.
/// </summary>
public class FogOfWar : MonoBehaviour
{
    //Fog OF War Params
    public Texture2D FogTexture;
    public Material Material;

    private FogState[] _fog;
    private readonly int _height = 450; // 15*30
    private readonly int _width = 1050; // 35*30
    // Use this for initialization
    void Start()
    {
        //Initialize fog paramterers
        _fog = new FogState[_width * _height];
        //Set all regions to unseen
        for (int i = 0; i < _width * _height; i++)
        {
            _fog[i] = FogState.Unseen;
        }

        CreateDefaultTexture();
        CreateMesh();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateFog();
        UpdateTexture();
    }

    void UpdateFog()
    {
        // First set all tiles to out of sight
        for (int i = 0; i < _width*_height; i++)
        {
            // Active cells fall back to Seen each frame before players relight them. No cell
            // returns to Unseen.
            var state = _fog[i];
            if (state == FogState.Active)
                _fog[i] = FogState.Seen;
        }
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        // Assume all units are at whereever they are each frame
        for (int i = 0; i < players.Length; i++)
        {
            Vector3 p = players[i].transform.position;

            // The cast truncates toward zero, so 3.7 maps to cell 3.
            int x = (int)p.x;
            int y = (int)p.y;

            _fog[x + y*_width] = FogState.Active;

            int size = 8;
            int sqrSize = size*size;
            for (int dy = -size; dy <= size; dy++)
            {
                var ySqr = dy*dy;
                for (int dx = -size; dx <= size; dx++)
                {
                    // Lights a disc of radius 8, the cells where dx² + dy² ≤ 64. (8, 0) is lit, and
                    // (6, 6) at 72 is not. Only cells inside the grid are lit.
                    if (dx*dx + ySqr <= sqrSize && x+dx >= 0 && x+dx < _width && y+dy >= 0 && y+dy < _height)
                        _fog[x+dx + (y+dy)*_width] = FogState.Active;
                }
            }
        }
    }

    void UpdateTexture()
    {
        Color seen = new Color(0, 0, 0, 0.5f);
        Color hidden = new Color(0, 0, 0, 0);


        for (int y = 0; y < _height; y++)
        {
            var yw = y*_width;
            for (int x = 0; x < _width; x++)
            {
                var finalPos = yw + x;
                var state = _fog[finalPos];
                // Unseen cells are never written here, so they keep the texture's initial pixels.
                switch (state)
                {
                    case FogState.Seen:
                        FogTexture.SetPixel(x, y, seen);
                        break;
                    case FogState.Active:
                        FogTexture.SetPixel(x, y, hidden);
                        break;
                }
            }
        }
        // Uploads the whole texture every frame: 1050 × 450 = 472,500 pixels.
        FogTexture.Apply();
    }

    void CreateDefaultTexture()
    {
        FogTexture = new Texture2D(_width, _height, TextureFormat.ARGB32, false, false);
        Color black = new Color(0, 0, 0, 1);

        for (int x = 0; x < _width; x++)
        {
            for (int y = 0; y < _height; y++)
            {
                FogTexture.SetPixel(x, y, black);
            }
        }
        Material.mainTexture = FogTexture;

    }

    void CreateMesh()
    {
        MeshFilter mf = gameObject.AddComponent<MeshFilter>();
        MeshRenderer mr = gameObject.AddComponent<MeshRenderer>();
        // Drawn on the "Fog" sorting layer.
        mr.sortingLayerName = "Fog";

        Mesh m = new Mesh();

        Vector3[] vertices = new Vector3[4];
        Vector2[] uv = new Vector2[4];
        int[] triangles = new int[6];

        for (int i = 0; i < 4; i++)
        {
            // Bit 0 of i picks x and bit 1 picks y, giving 0 = (0,0), 1 = (w,0), 2 = (0,h), 3 =
            // (w,h). UVs span the full texture.
            vertices[i].x = i % 2 == 0 ? 0 : _width;
            vertices[i].y = i / 2 == 0 ? 0 : _height;

            uv[i].x = i % 2 == 0 ? 0 : 1;
            uv[i].y = i / 2 == 0 ? 0 : 1;

        }
        // Two triangles, 0-1-2 and 2-1-3, cover the quad.
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        triangles[3] = 2;
        triangles[4] = 1;
        triangles[5] = 3;

        m.vertices = vertices;
        m.uv = uv;
        m.triangles = triangles;

        mf.mesh = m;

        mr.material = Material;
    }
}

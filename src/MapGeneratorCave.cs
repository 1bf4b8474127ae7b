using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cave map. The grid starts as random walls and floor, a cellular automaton smooths it into
/// caves, and only the largest cave is kept, so every floor tile can be reached from the spawn
/// tile. Cell codes, tiles and explosions are those of MapGeneratorRandom. The master builds the
/// map alone; the seed is not shared with other peers.
/// </summary>
public class MapGeneratorCave : MapGenerator
{
    public static MapGeneratorCave Instance = null;

    //Size
    public int width = 32;
    public int height = 32;

    /// <summary>
    /// Chance in 100 that a cell starts as a wall.
    /// </summary>
    [Range(0, 100)]
    public int randomFillPercent = 45;

    /// <summary>
    /// Smoothing passes. Each pass makes a cell a wall when more than 4 of its 8 neighbours are
    /// walls, floor when fewer than 4 are, and leaves it as it was at exactly 4.
    /// </summary>
    public int smoothIterations = 5;

    //Offset
    public float OffsetHorizontal = 2f;
    public float OffsetVertical = 2f;

    public GameObject[] tileGround;
    public GameObject[] tileBottom;

    [Range(0, 100)]
    public int enemyProbabillity;
    public GameObject[] enemies;

    public Material lightEffect;

    private int[,] mapInt;
    private GameObject[,] mapGO;

    private List<Coord> groundTiles = new List<Coord>();

    private string seed;

    private System.Random pseudoNumber;

    private GameObject spawnedEnemies;

    struct Coord
    {
        public int tileIndexX;
        public int tileIndexY;

        public Coord(int x, int y)
        {
            tileIndexX = x;
            tileIndexY = y;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (PhotonNetwork.isMasterClient)
        {
            spawnedEnemies = new GameObject("SpawnedEnemies");

            seed = Environment.TickCount.ToString();
            pseudoNumber = new System.Random(seed.GetHashCode());

            RandomFillMapInt();
            for (int i = 0; i < smoothIterations; i++)
            {
                SmoothMapInt();
            }
            KeepLargestCave();
            TileMap();
            InitializeGroundTiles();
            PositionPlayers();
            SpawnEnemies();
        }
    }

    /// <summary>
    /// Cell codes as in MapGeneratorRandom: 0 is floor, 1 a destructible wall, 2 the
    /// indestructible border, which is the outer ring.
    /// </summary>
    private void RandomFillMapInt()
    {
        mapInt = new int[width, height];
        mapGO = new GameObject[width, height];

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (x == 0 || x == width - 1 || y == 0 || y == height - 1)
                {
                    mapInt[x, y] = 2;
                }
                else
                {
                    mapInt[x, y] = pseudoNumber.Next(0, 100) < randomFillPercent ? 1 : 0;
                }
            }
        }
    }

    /// <summary>
    /// One pass of the automaton over a copy, so every cell reads its neighbours from the same
    /// pass. The outer ring stays the border.
    /// </summary>
    private void SmoothMapInt()
    {
        int[,] newMapInt = new int[width, height];

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (x == 0 || x == width - 1 || y == 0 || y == height - 1)
                {
                    newMapInt[x, y] = 2;
                    continue;
                }

                int walls = GetSurroundingWallCount(x, y);

                if (walls > 4)
                {
                    newMapInt[x, y] = 1;
                }
                else if (walls < 4)
                {
                    newMapInt[x, y] = 0;
                }
                else
                {
                    newMapInt[x, y] = mapInt[x, y];
                }
            }
        }

        mapInt = newMapInt;
    }

    /// <summary>
    /// Wall and border cells among the 8 around an inner cell.
    /// </summary>
    private int GetSurroundingWallCount(int indexX, int indexY)
    {
        int walls = 0;

        for (int x = indexX - 1; x <= indexX + 1; x++)
        {
            for (int y = indexY - 1; y <= indexY + 1; y++)
            {
                if (x == indexX && y == indexY)
                {
                    continue;
                }

                if (mapInt[x, y] != 0)
                {
                    walls++;
                }
            }
        }

        return walls;
    }

    /// <summary>
    /// Floods each cave through its four side neighbours and turns every cave but the largest
    /// into wall. A cave the players cannot reach would keep its enemies out of their way.
    /// </summary>
    private void KeepLargestCave()
    {
        bool[,] visited = new bool[width, height];
        List<Coord> largestCave = new List<Coord>();
        int[] stepX = { 1, -1, 0, 0 };
        int[] stepY = { 0, 0, 1, -1 };

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (mapInt[x, y] != 0 || visited[x, y])
                {
                    continue;
                }

                List<Coord> cave = new List<Coord>();
                Queue<Coord> queue = new Queue<Coord>();
                queue.Enqueue(new Coord(x, y));
                visited[x, y] = true;

                while (queue.Count > 0)
                {
                    Coord coord = queue.Dequeue();
                    cave.Add(coord);

                    for (int i = 0; i < 4; i++)
                    {
                        int nx = coord.tileIndexX + stepX[i];
                        int ny = coord.tileIndexY + stepY[i];

                        // The border ring is never floor, so the neighbours stay inside the grid.
                        if (mapInt[nx, ny] == 0 && !visited[nx, ny])
                        {
                            visited[nx, ny] = true;
                            queue.Enqueue(new Coord(nx, ny));
                        }
                    }
                }

                if (cave.Count > largestCave.Count)
                {
                    // The smaller cave is filled in before the larger one replaces it.
                    FillCave(largestCave);
                    largestCave = cave;
                }
                else
                {
                    FillCave(cave);
                }
            }
        }
    }

    private void FillCave(List<Coord> cave)
    {
        foreach (Coord coord in cave)
        {
            mapInt[coord.tileIndexX, coord.tileIndexY] = 1;
        }
    }

    /// <summary>
    /// The same tiling as MapGeneratorRandom: wall tiles keep their grid index and are stored in
    /// mapGO for ExplodeTile; border tiles cannot be destroyed.
    /// </summary>
    private void TileMap()
    {
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                Vector2 position = new Vector2(x * OffsetHorizontal, y * OffsetVertical);

                if (mapInt[x, y] == 0)
                {
                    GameObject newTile = Instantiate(tileGround[UnityEngine.Random.Range(0, tileGround.Length)], position, Quaternion.identity) as GameObject;
                    newTile.transform.parent = transform;
                }

                if (mapInt[x, y] == 1)
                {
                    GameObject newTile = Instantiate(tileBottom[UnityEngine.Random.Range(0, tileBottom.Length)], position, Quaternion.identity) as GameObject;
                    newTile.transform.parent = transform;
                    newTile.GetComponent<TileMapTopDown>().indexX = x;
                    newTile.GetComponent<TileMapTopDown>().indexY = y;
                    mapGO[x, y] = newTile;
                }

                if (mapInt[x, y] == 2)
                {
                    GameObject newTile = Instantiate(tileBottom[UnityEngine.Random.Range(0, tileBottom.Length)], position, Quaternion.identity) as GameObject;
                    newTile.transform.parent = transform;
                    newTile.GetComponent<TileMapTopDown>().canBeDestroyed = false;
                }
            }
        }
    }

    /// <summary>
    /// Column by column, as in MapGeneratorRandom, so groundTiles[0] is the floor tile with the
    /// lowest x.
    /// </summary>
    private void InitializeGroundTiles()
    {
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (mapInt[x, y] == 0)
                {
                    groundTiles.Add(new Coord(x, y));
                }
            }
        }
    }

    /// <summary>
    /// Every player goes to the first floor tile. Offline, the list comes from PlayerManager;
    /// online, from the objects tagged "Player".
    /// </summary>
    private void PositionPlayers()
    {
        Vector2 position = new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical);

        if (PhotonNetwork.offlineMode)
        {
            for (int i = 0; i < PlayerManager.Instance.playersGO.Count; i++)
            {
                PlayerManager.Instance.playersGO[i].transform.position = position;
            }
        }
        else
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

            for (int i = 0; i < players.Length; i++)
            {
                players[i].transform.position = position;
            }
        }
    }

    /// <summary>
    /// As in MapGeneratorRandom, the first seven floor tiles in scan order get no enemy.
    /// </summary>
    private void SpawnEnemies()
    {
        if (enemies.Length <= 0)
        {
            return;
        }

        for (int i = 7; i < groundTiles.Count; i++)
        {
            if (UnityEngine.Random.Range(0, 100) < enemyProbabillity)
            {
                GameObject enemy = enemies[UnityEngine.Random.Range(0, enemies.Length)];
                GameObject enemyGO = PhotonNetwork.InstantiateSceneObject(enemy.name, new Vector2(groundTiles[i].tileIndexX * OffsetHorizontal, groundTiles[i].tileIndexY * OffsetVertical), Quaternion.identity, 0, null);
                enemyGO.transform.parent = spawnedEnemies.transform;
            }
        }
    }

    /// <summary>
    /// As MapGeneratorRandom.ExplodeTile: the wall becomes floor (MapGenerator.ExplodeWall).
    /// </summary>
    public void ExplodeTile(int indexX, int indexY, Sprite spriteGroundExploded, Sprite spriteGroundExplodedBorder)
    {
        if (mapGO != null)
        {
            ExplodeWall(mapGO[indexX, indexY], tileGround, new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), transform, spriteGroundExploded, spriteGroundExplodedBorder, lightEffect);
        }
    }
}

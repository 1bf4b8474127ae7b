/*
 * Builds a random top-down tile map, places the players on it and fills it with networked enemies,
 * obstacles, pickups and cars. The master client makes a seed from the tick count and runs the
 * whole chain: GenerateMapInt, RandomFillMapInt, TileMap, InitializeGroundTiles, PositionPlayers,
 * then the spawners. It also shares the seed through an RPC. Other clients wait, read the seed
 * back from the room, rebuild the same grid from it and replay any walls destroyed so far. The
 * grid codes 0 as floor, 1 as a destructible wall and 2 as the fixed border, and the order of
 * groundTiles decides where players, cars and pickups go.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class MapGeneratorRandom : MapGenerator {

    /// <summary>
    /// Set in Awake, so every access reaches the most recently awakened generator.
    /// </summary>
    public static MapGeneratorRandom Instance = null;

    /// <summary>
    /// Only MapGeneratorRandomBeatYourScore changes what Start does: it adds the timed
    /// SpawnNewEnemy loop.
    /// </summary>
    public MapGenerator.MapType mapType = MapGenerator.MapType.MapGeneratorRandom;

    //Size
    public int numberOfGroundTilesToSpawn = 128;
    /// <summary>
    /// Grid size in cells. RandomFillMapInt starts its walk at the centre cell, ((width - 1) / 2,
    /// (height - 1) / 2), which is (15, 15) for 32 by 32.
    /// </summary>
    public int width = 32;
    public int height = 32;

    public int trapProbabillity;

    //Offset
    public float OffsetHorizontal = 2f;
    public float OffsetVertical = 2f;

    /// <summary>
    /// When true, Start on the master still builds the tiles and positions the players, but spawns
    /// no pickups, cars, enemies or obstacles and never reports the map as created.
    /// </summary>
    public bool generateOnlyMap = false;
    /// <summary>
    /// Set only inside OnMapCreated on the master, once the enemy count and the map-created flag
    /// have been passed to the game mode.
    /// </summary>
    public bool mapCreated = false;

    /// <summary>
    /// Floor cells in column-major order (x outer, y inner), filled by InitializeGroundTiles. Index
    /// 0 is the player start, index 1 the car and indices 3 to 5 the pickup items, and random
    /// enemies begin at index 7.
    /// </summary>
    private List<Coord> groundTiles = new List<Coord>();

    /// <summary>
    /// Coordinates of exploded walls collected from OnExplodeTile RPCs; a non-master client
    /// destroys these tiles once it has built its own copy of the map.
    /// </summary>
    private List<Coord> tilesDestroyed = new List<Coord>();

    /// <summary>
    /// Shared by RandomFillMapInt and CarveGround as the number of carved steps.
    /// </summary>
    private int counter = 0;

    /// <summary>
    /// Prefab variants for floor cells; TileMap picks one with UnityEngine.Random, which does not
    /// use the shared seed, so the look of a tile may differ between clients while the layout
    /// matches.
    /// </summary>
    public GameObject[] tileGround;
    /// <summary>
    /// Prefab variants used both for destructible walls (code 1) and for the border (code 2); each
    /// must carry a TileMapTopDown component.
    /// </summary>
    public GameObject[] tileBottom;

    /// <summary>
    /// Ensures at most one first-aid pickup is placed per generator, however many players are low
    /// on health.
    /// </summary>
    private bool generatedFirstPickupFirstAid = false;

    [Range(0, 100)]
    public int enemyBossProbabillity;
    /// <summary>
    /// Spawned through PhotonNetwork by the prefab's name, so a prefab of that name must be
    /// loadable by Photon.
    /// </summary>
    public GameObject enemyBoss;

    [Range(0, 100)]
    public int enemyProbabillity;
    public SpawnableEnemy[] spawnEnemyList;
    /// <summary>
    /// Sum of all enemyPercentage weights, recomputed by OnValidate; SpawnEnemy scales a 0 to 1
    /// random value by it for weighted selection.
    /// </summary>
    private float totalSpawnWeight;

    [Range(0, 100)]
    public int enemySpecialProbabillity;
    public GameObject enemySpecial;

    [Range(0, 100)]
    public int obstacleProbabillity;
    public SpawnableObstacle[] spawnObstacleList;
    private float totalSpawnWeightObstacle;

    public GameObject[] pickupWeapons;
    public GameObject pickupFirstAid;
    public GameObject pickupAmmo;
    public GameObject[] traps;
    public GameObject[] cars;

    /// <summary>
    /// Counts enemies made through either SpawnEnemy overload (bosses and special enemies are not
    /// counted); the total is handed to the game mode through OnMapCreated.
    /// </summary>
    private int totalCreatedEnemies = 0;
    private int totalPickupFirstAid = 0;
    private int totalPickupWeapon = 0;
    private int totalPickupAmmo = 0;

    /// <summary>
    /// Weighted entry for SpawnEnemy; the weights are relative, so they need not add up to 100.
    /// </summary>
    [Serializable]
    public struct SpawnableEnemy
    {
        public GameObject enemy;
        public float enemyPercentage;
    }

    [Serializable]
    public struct SpawnableObstacle
    {
        public GameObject obstacle;
        public float obstaclePercentage;

    }

    /// <summary>
    /// Layout grid indexed [x, y]: 0 floor, 1 destructible wall, 2 indestructible border.
    /// GenerateMapInt fills it with walls before the walk carves it.
    /// </summary>
    private int[,] mapInt;

    /// <summary>
    /// Master: the tick count as a string. Other clients: the room property read by GetSeed.
    /// RandomFillMapInt seeds its own generator from this value, so the same string yields the same
    /// layout on every client.
    /// </summary>
    private string seed;

    private System.Random pseudoNumber;

    public GameObject playerGO;
    /// <summary>
    /// Holds only destructible wall tiles (code 1); floor and border cells stay null, which
    /// DestroyTile and ExplodeTile look up by grid index.
    /// </summary>
    private GameObject[,] mapGO;

    /// <summary>
    /// Empty scene objects used as parents to group spawned objects; they are created in Start, so
    /// the spawners that parent to them must run after it.
    /// </summary>
    private GameObject spawnedItemsPickupWeapon;
    private GameObject spawnedItemsPickupAmmo;
    private GameObject spawnedEnemies;
    private GameObject spawnedSpecialEnemies;
    private GameObject spawnedTraps;
    private GameObject spawnedObstacles;

    public Material lightEffect;

    /// <summary>
    /// Grid cell index. As a struct it compares by field values, so tilesDestroyed.Contains finds a
    /// new Coord with the same x and y.
    /// </summary>
    struct Coord
    {
        public int tileIndexX;
        public int tileIndexY;

        public Coord (int x, int y)
        {
            tileIndexX = x;
            tileIndexY = y;
        }
    }

    /// <summary>
    /// Unity calls this in the editor when inspector values change; Awake calls it as well so both
    /// weight totals exist at runtime. An empty list gives a total of 0.
    /// </summary>
    private void OnValidate()
    {
        totalSpawnWeight = 0f;
        for (int i = 0; i < spawnEnemyList.Length; i++)
        {
            totalSpawnWeight += spawnEnemyList[i].enemyPercentage;
        }

        totalSpawnWeightObstacle = 0f;
        for (int i = 0; i < spawnObstacleList.Length; i++)
        {
            totalSpawnWeightObstacle += spawnObstacleList[i].obstaclePercentage;
        }
    }

    private void Awake()
    {
        Instance = this;
        OnValidate();
    }

    // Use this for initialization
    void Start () {

        // The parent objects are created first because the spawners called below attach their
        // objects to them.
        spawnedItemsPickupWeapon = new GameObject("SpawnedItemsPickupWeapon");
        spawnedItemsPickupAmmo = new GameObject("SpawnedItemsPickupAmmo");
        spawnedEnemies = new GameObject("SpawnedEnemies");
        spawnedSpecialEnemies = new GameObject("SpawnedSpecialEnemies");
        spawnedTraps = new GameObject("SpawnedTraps");
        spawnedObstacles = new GameObject("SpawnedObstacles");

        if (PhotonNetwork.isMasterClient)
        {
            //Map generator => MasterClient
            seed = Environment.TickCount.ToString();
            pseudoNumber = new System.Random(seed.GetHashCode());
            if (!PhotonNetwork.offlineMode)
            {
                photonView.RPC("OnRandomSeedCreated", PhotonTargets.AllBuffered, seed);
            }

            // The order matters: the grid must exist before the walk, the walk before tiling, and
            // groundTiles must be filled before PositionPlayers and the spawners index into it.
            GenerateMapInt();
            RandomFillMapInt();
            TileMap();
            InitializeGroundTiles();
            PositionPlayers();

            if (!generateOnlyMap)
            {
                SpawnPickupItems();
                SpawnCars();
                SpawnItemsAndEnemies();
            }

            switch(mapType)
            {
                case MapType.MapGeneratorRandomBeatYourScore:
                    StartCoroutine(SpawnNewEnemy());
                    break;
            }
        }
        else
        {
            //Not MasterClient
            StartCoroutine(GenerateMapCoroutine());

        }
    }

    /// <summary>
    /// Spawns one enemy every 1 to 3 whole seconds (the int Range excludes 4) for as long as the
    /// current player is not dead. Tiles are chosen from index 3 up to Count - 4, so the first
    /// three floor tiles near the start never get one. This needs at least 7 floor tiles.
    /// </summary>
    private IEnumerator SpawnNewEnemy()
    {
        while (!GameManager.Instance.currentPlayerGO.GetComponent<PlayerController>().isDead)
        {
            int randomDuration = UnityEngine.Random.RandomRange(1, 4);
            yield return new WaitForSeconds(randomDuration);

            int newIndexPos = UnityEngine.Random.RandomRange(3, groundTiles.Count - 3);
            SpawnEnemy(groundTiles[newIndexPos].tileIndexX, groundTiles[newIndexPos].tileIndexY);

            EffectSpawn(new Vector2(groundTiles[newIndexPos].tileIndexX * OffsetHorizontal, groundTiles[newIndexPos].tileIndexY * OffsetVertical));
            Invoke("EffectSpawnSFXImpact", 0.2f);
        }
    }

    private IEnumerator GenerateMapCoroutine()
    {
        // Gives the seed time to arrive before it is read from the room; if it has not arrived,
        // GetSeed returns an empty string and the layout comes from that instead.
        yield return new WaitForSeconds(0.5f);

        //Wait for seed
        if (!PhotonNetwork.offlineMode)
        {
            seed = GetSeed();
            pseudoNumber = new System.Random(seed.GetHashCode());
        }

        GenerateMapInt();
        RandomFillMapInt();

        TileMap();
        InitializeGroundTiles();
        PositionPlayers();

        // Replays explosions recorded before this client built its tiles, so its walls match the
        // master's.
        foreach (Coord coord in tilesDestroyed)
        {
            DestroyTile(coord.tileIndexX, coord.tileIndexY);
        }
    }

    /// <summary>
    /// Every cell starts as a wall (1), so only cells the walk carves become floor. mapGO is
    /// reallocated at the same size for TileMap to fill.
    /// </summary>
    private void GenerateMapInt()
    {
        mapInt = new int[width, height];

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                mapInt[x, y] = 1;
            }
        }

        mapGO = new GameObject[width, height];
    }

    /// <summary>
    /// Carves floor with a random walk driven by a System.Random seeded from the hash of seed, so
    /// clients with the same seed string make the same layout. counter is a field that is not reset
    /// here, so the target counts from whatever value it already holds. Each step picks a move from
    /// 1 to 10, plus a run length of 1 to 3 for the longer moves.
    /// </summary>
    public void RandomFillMapInt()
    {
        int indexX = (width - 1) / 2;
        int indexY = (height - 1) / 2;

        System.Random prng = new System.Random(seed.GetHashCode());

        // The centre cell is floor before the walk starts, and the counter is raised by one for
        // it.
        mapInt[indexX, indexY] = 0;

        counter++;

        // The loop ends once counter reaches the target. counter rises when CarveGround turns a
        // wall into floor and also on the extra steps below, so the number of floor tiles can be
        // lower than numberOfGroundTilesToSpawn.
        while (counter < numberOfGroundTilesToSpawn)
        {
            // Next's upper bound is exclusive: val is 1 to 10 and amountToMove is 1 to 3.
            int val = prng.Next(1, 11);
            int amountToMove = prng.Next(1, 4);

            //Check boundaries
            if ((indexX + 1 < width) && (indexY + 1 < height) && (indexX >= 0) && (indexY >= 0))
            {
                try
                {
                    switch (val)
                    {
                        case 1:
                            // Single step right. CarveGround raises counter only when it turns a
                            // wall into floor, so stepping onto existing floor moves the walker
                            // without counting.
                            CarveGround(indexX + 1, indexY);
                            indexX++;
                            break;
                        case 2:
                            CarveGround(indexX, indexY + 1);
                            indexY++;
                            break;
                        case 3:
                            CarveGround(indexX, indexY - 1);
                            indexY--;
                            break;
                        case 4:
                            CarveGround(indexX - 1, indexY);
                            indexX--;
                            break;
                        case 5:
                            // Run of 1 to 3 cells upward (increasing y). For example, amountToMove
                            // 3 from (15, 15) carves (15, 16), (15, 17) and (15, 18) and leaves
                            // the walker at (15, 18).
                            for (int i = 0; i < amountToMove; i++)
                            {
                                CarveGround(indexX, indexY + 1);
                                indexY++;
                            }

                            break;
                        case 6:
                            for (int i = 0; i < amountToMove; i++)
                            {
                                CarveGround(indexX, indexY - 1);
                                indexY--;
                            }

                            break;
                        case 7:

                            for (int i = 0; i < amountToMove; i++)
                            {
                                CarveGround(indexX + 1, indexY);
                                indexX++;
                            }

                            break;

                        case 8:

                            for (int i = 0; i < amountToMove; i++)
                            {
                                CarveGround(indexX - 1, indexY);
                                indexX--;
                            }

                            break;

                        case 9:
                            //left,down,right

                            //left
                            for (int i = 0; i < amountToMove; i++)
                            {
                                CarveGround(indexX - 1, indexY);
                                indexX--;
                            }
                            //down
                            CarveGround(indexX, indexY - 1);
                            indexY--;
                            // This extra increment is on top of any made by CarveGround, so a
                            // turn adds to the count even when it carves nothing.
                            counter++;
                            //right
                            for (int i = 0; i < amountToMove; i++)
                            {
                                CarveGround(indexX + 1, indexY);
                                indexX++;
                            }

                            break;
                        case 10:
                            //right,up,left

                            //right
                            for (int i = 0; i < amountToMove; i++)
                            {
                                CarveGround(indexX + 1, indexY);
                                indexX++;
                            }
                            //up
                            CarveGround(indexX, indexY + 1);
                            indexY++;
                            // This extra increment is on top of any made by CarveGround, as in
                            // the left, down, right case.
                            counter++;
                            //left
                            for (int i = 0; i < amountToMove; i++)
                            {
                                CarveGround(indexX - 1, indexY);
                                indexX--;
                            }

                            break;
                        case 11:
                            //up,left,down

                            //up
                            for (int i = 0; i < amountToMove; i++)
                            {
                                CarveGround(indexX, indexY + 1);
                                indexY++;
                            }
                            //left
                            CarveGround(indexX - 1, indexY);
                            indexX--;
                            //down
                            for (int i = 0; i < amountToMove; i++)
                            {
                                CarveGround(indexX, indexY - 1);
                                indexY--;
                            }
                            break;
                    }
                }
                catch (Exception e)
                {
                    // A failure inside one step is logged and the loop carries on with the next
                    // step.
                    Debug.Log("System.Exception method BuildMapInt()" + e.ToString());
                }
            }
            else
            {
                // The walker is outside the allowed range; counting this step is what lets the
                // loop end.
                counter++;
            }

        }

        // Sets every cell on the outer ring to 2 after the walk. Floor the walk carved on the edge
        // becomes border again, so the final floor count can be lower than counter suggests.
        for (int y = 0; y < width; y++)
        {
            for (int x = 0; x < height; x++)
            {
                if (y == 0 || y == width - 1 || x == 0 || x == height - 1)
                {
                    mapInt[y, x] = 2;
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when an in-range wall cell becomes floor, and only then raises counter.
    /// Out-of-range cells and cells that are already floor leave the grid and the counter as they
    /// are.
    /// </summary>
    public bool CarveGround(int indexX, int indexY)
    {
        if ((indexX < width) && (indexY < height) && (indexX >= 0) && (indexY >= 0))
        {
            if (mapInt[indexX, indexY] == 0)
            {
                return false;
            }
            else
            {
                mapInt[indexX, indexY] = 0;
                counter++;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Creates one GameObject per cell at (x * OffsetHorizontal, y * OffsetVertical), parented to
    /// this generator. With offsets of 2, cell (3, 5) is placed at world position (6, 10).
    /// </summary>
    private void TileMap()
    {
        if (mapInt != null)
        {
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    if (mapInt[x, y] == 0)
                    {
                        float horPosition = x * OffsetHorizontal;
                        float verPosition = y * OffsetVertical;

                        GameObject newTile = Instantiate(tileGround[UnityEngine.Random.Range(0, tileGround.Length)], new Vector2(horPosition, verPosition), Quaternion.identity) as GameObject;
                        newTile.transform.parent = transform;
                    }

                    // Destructible walls store their grid index on TileMapTopDown and are kept in
                    // mapGO so they can later be found by index.
                    if (mapInt[x, y] == 1)
                    {
                        float horPosition = x * OffsetHorizontal;
                        float verPosition = y * OffsetVertical;

                        GameObject newTile = Instantiate(tileBottom[UnityEngine.Random.Range(0, tileBottom.Length)], new Vector2(horPosition, verPosition), Quaternion.identity) as GameObject;
                        newTile.transform.parent = transform;
                        newTile.GetComponent<TileMapTopDown>().indexX = x;
                        newTile.GetComponent<TileMapTopDown>().indexY = y;
                        mapGO[x, y] = newTile;
                    }

                    // Border tiles use the wall prefabs but are flagged as not destroyable, and
                    // they are not kept in mapGO.
                    if (mapInt[x, y] == 2)
                    {
                        float horPosition = x * OffsetHorizontal;
                        float verPosition = y * OffsetVertical;

                        GameObject newTile = Instantiate(tileBottom[UnityEngine.Random.Range(0, tileBottom.Length)], new Vector2(horPosition, verPosition), Quaternion.identity) as GameObject;
                        newTile.transform.parent = transform;
                        newTile.GetComponent<TileMapTopDown>().canBeDestroyed = false;

                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects floor cells x-major then y, so groundTiles[0] is the floor cell with the smallest
    /// x, and among those the smallest y. Entries are appended, so calling this a second time
    /// duplicates the list.
    /// </summary>
    public void InitializeGroundTiles()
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
    /// Places all players on groundTiles[0], so the list must not be empty. The four modes do the
    /// same thing: offline uses PlayerManager's list, online finds every object tagged Player. Any
    /// other mode leaves the players where they are.
    /// </summary>
    public void PositionPlayers()
    {
        switch (GameManager.Instance.gameModeCartridge)
        {
            case GameManager.GameModeCartridge.MS:
                if (PhotonNetwork.offlineMode)
                {
                    for (int x = 0; x < PlayerManager.Instance.playersGO.Count; x++)
                    {
                        // Disables the collider, moves the player to the start tile, then
                        // re-enables it, so the collider is off while the position changes.
                        PlayerManager.Instance.playersGO[x].GetComponent<BoxCollider2D>().enabled = false;
                        PlayerManager.Instance.playersGO[x].transform.position = new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical);
                        PlayerManager.Instance.playersGO[x].GetComponent<BoxCollider2D>().enabled = true;
                        EffectSpawn(new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical));
                        // One spawn effect per player, each followed by the impact sound 0.2
                        // seconds later.
                        Invoke("EffectSpawnSFXImpact", 0.2f);
                    }
                }
                else
                {
                    GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

                    for (int x = 0; x < players.Length; x++)
                    {
                        players[x].GetComponent<BoxCollider2D>().enabled = false;
                        players[x].transform.position = new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical);
                        players[x].GetComponent<BoxCollider2D>().enabled = true;
                        EffectSpawn(new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical));
                        Invoke("EffectSpawnSFXImpact", 0.2f);
                    }
                }
                break;
            case GameManager.GameModeCartridge.GB:
                if (PhotonNetwork.offlineMode)
                {
                    for (int x = 0; x < PlayerManager.Instance.playersGO.Count; x++)
                    {
                        PlayerManager.Instance.playersGO[x].GetComponent<BoxCollider2D>().enabled = false;
                        PlayerManager.Instance.playersGO[x].transform.position = new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical);
                        PlayerManager.Instance.playersGO[x].GetComponent<BoxCollider2D>().enabled = true;
                        EffectSpawn(new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical));
                        Invoke("EffectSpawnSFXImpact", 0.2f);
                    }
                }
                else
                { 
                    GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

                    for (int x = 0; x < players.Length; x++)
                    {
                        players[x].GetComponent<BoxCollider2D>().enabled = false;
                        players[x].transform.position = new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical);
                        players[x].GetComponent<BoxCollider2D>().enabled = true;
                        EffectSpawn(new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical));
                        Invoke("EffectSpawnSFXImpact", 0.2f);
                    }
                }
                break;
            case GameManager.GameModeCartridge.US:
                if (PhotonNetwork.offlineMode)
                {
                    for (int x = 0; x < PlayerManager.Instance.playersGO.Count; x++)
                    {
                        PlayerManager.Instance.playersGO[x].GetComponent<BoxCollider2D>().enabled = false;
                        PlayerManager.Instance.playersGO[x].transform.position = new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical);
                        PlayerManager.Instance.playersGO[x].GetComponent<BoxCollider2D>().enabled = true;
                        EffectSpawn(new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical));
                        Invoke("EffectSpawnSFXImpact", 0.2f);
                    }
                }
                else
                {
                    GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

                    for (int x = 0; x < players.Length; x++)
                    {
                        players[x].GetComponent<BoxCollider2D>().enabled = false;
                        players[x].transform.position = new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical);
                        players[x].GetComponent<BoxCollider2D>().enabled = true;
                        EffectSpawn(new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical));
                        Invoke("EffectSpawnSFXImpact", 0.2f);
                    }
                }
                break;
            case GameManager.GameModeCartridge.XT:
                if (PhotonNetwork.offlineMode)
                {
                    for (int x = 0; x < PlayerManager.Instance.playersGO.Count; x++)
                    {
                        PlayerManager.Instance.playersGO[x].GetComponent<BoxCollider2D>().enabled = false;
                        PlayerManager.Instance.playersGO[x].transform.position = new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical);
                        PlayerManager.Instance.playersGO[x].GetComponent<BoxCollider2D>().enabled = true;
                        EffectSpawn(new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical));
                        Invoke("EffectSpawnSFXImpact", 0.2f);
                    }
                }
                else
                {
                    GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

                    for (int x = 0; x < players.Length; x++)
                    {
                        players[x].GetComponent<BoxCollider2D>().enabled = false;
                        players[x].transform.position = new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical);
                        players[x].GetComponent<BoxCollider2D>().enabled = true;
                        EffectSpawn(new Vector2(groundTiles[0].tileIndexX * OffsetHorizontal, groundTiles[0].tileIndexY * OffsetVertical));
                        Invoke("EffectSpawnSFXImpact", 0.2f);
                    }
                }
                break;

        }

    }

    /// <summary>
    /// Invoked by name, 0.2 seconds after EffectSpawn, so the impact sound follows the visual
    /// effect.
    /// </summary>
    private void EffectSpawnSFXImpact()
    {
        AudioManager.Instance.EffectSpawnBoom();
    }

    /// <summary>
    /// Plays the spawn sound, loads the EffectSpawnTwo prefab from Resources and places it one unit
    /// below pos, then shakes the camera.
    /// </summary>
    private void EffectSpawn(Vector2 pos)
    {
        AudioManager.Instance.EffectSpawn();

        Instantiate(Resources.Load("EffectSpawnTwo"), new Vector2(pos.x, pos.y + -1), Quaternion.identity);
        CameraFollowMain.Instance.ShakeSpawn();
    }

    /// <summary>
    /// Looks up the wall by grid index in mapGO; floor and border cells hold no object there.
    /// </summary>
    public void DestroyTile(int indexX, int indexY)
    {
        if (mapGO != null)
        {
            Destroy(mapGO[indexX, indexY]);
        }
    }

    /// <summary>
    /// The wall is replaced by a floor tile (MapGenerator.ExplodeWall).
    /// </summary>
    public void ExplodeTile(int indexX, int indexY, Sprite spriteGroundExploded, Sprite spriteGroundExplodedBorder)
    {
        if (mapGO != null)
        {
            ExplodeWall(mapGO[indexX, indexY], tileGround, new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), transform, spriteGroundExploded, spriteGroundExplodedBorder, lightEffect);
            if (!PhotonNetwork.offlineMode)
            {
                // Sent through the server to all clients and buffered, so every client, including
                // the sender, records the cell in tilesDestroyed. Clients that build their map
                // later replay these cells.
                photonView.RPC("OnExplodeTile", PhotonTargets.AllBufferedViaServer, indexX, indexY);
            }
        }
    }

    /// <summary>
    /// Only records the cell; it does not touch tiles that already exist. The Contains check stops
    /// the same cell from being stored twice.
    /// </summary>
    [PunRPC]
    public void OnExplodeTile(int indexX, int indexY)
    {
        if (tilesDestroyed != null)
        {
            if (!tilesDestroyed.Contains(new Coord(indexX, indexY)))
            {
                tilesDestroyed.Add(new Coord(indexX, indexY));
            }
        }
    }

    /// <summary>
    /// Uses the fixed floor tiles at indices 3, 4 and 5, so the map needs at least six floor tiles.
    /// </summary>
    public void SpawnPickupItems()
    {
        SpawnPickupItem(groundTiles[3].tileIndexX, groundTiles[3].tileIndexY);
        SpawnPickupItem(groundTiles[4].tileIndexX, groundTiles[4].tileIndexY);
        SpawnPickupItem(groundTiles[5].tileIndexX, groundTiles[5].tileIndexY);


    }

    /// <summary>
    /// Does nothing while PickupItemManager lists no items. The prefab is chosen by cartridge mode,
    /// and the spawned item then gets a random type; modes not listed here spawn nothing.
    /// </summary>
    public void SpawnPickupItem(int indexX, int indexY)
    {
        if (PickupItemManager.Instance.listOfAllItems.Count > 0)
        {
            switch (GameManager.Instance.gameModeCartridge)
            {
                case GameManager.GameModeCartridge.MS:

                    GameObject newPickupItemGOMS = PhotonNetwork.InstantiateSceneObject("GBPickupItem", new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
                    PickupItemm pickupItemMS = newPickupItemGOMS.GetComponent<PickupItemm>();
                    pickupItemMS.ChangeToRandomType();

                    break;

                case GameManager.GameModeCartridge.GB:

                    GameObject newPickupItemGO = PhotonNetwork.InstantiateSceneObject("GBPickupItem", new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
                    PickupItemm pickupItemGB = newPickupItemGO.GetComponent<PickupItemm>();
                    pickupItemGB.ChangeToRandomType();

                    break;

                case GameManager.GameModeCartridge.US:

                    GameObject newPickupItemGOUS = PhotonNetwork.InstantiateSceneObject("USPickupItem", new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
                    PickupItemm pickupItemUS = newPickupItemGOUS.GetComponent<PickupItemm>();
                    pickupItemUS.ChangeToRandomType();

                    break;
            }



        }
    }

    /// <summary>
    /// Places one car on groundTiles[1], the floor cell right after the player start.
    /// </summary>
    public void SpawnCars()
    {
        SpawnCar(groundTiles[1].tileIndexX, groundTiles[1].tileIndexY);
    }

    /// <summary>
    /// Master-only population pass. It places special enemies, a boss, enemies and obstacles, a
    /// first-aid pickup, weapons and ammo, then reports the enemy total through OnMapCreated. The
    /// dice use UnityEngine.Random, which is not shared between clients; the results reach other
    /// clients as Photon scene objects.
    /// </summary>
    public void SpawnItemsAndEnemies()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        // Special enemies are only considered once the stored total play time gives at least 1
        // hour or at least 30 minutes. Then, with enemySpecialProbabillity percent chance, 1 to 3
        // of them go on random tiles from the second half of groundTiles.
        if (Timer.Instance.GetIntHoursStored(PlayerStatistics.Instance.GetTotalTimePlayed()) >= 1 || Timer.Instance.GetIntMinutesStored(PlayerStatistics.Instance.GetTotalTimePlayed()) >= 30)
        {
            if (UnityEngine.Random.Range(0, 100) < enemySpecialProbabillity)
            {
                int randomAmountToSpawn = UnityEngine.Random.Range(1, 4);

                for (int i = 0; i < randomAmountToSpawn; i++)
                {
                    int randomNum = UnityEngine.Random.Range(groundTiles.Count / 2, groundTiles.Count);
                    SpawnSpecialEnemy(groundTiles[randomNum].tileIndexX, groundTiles[randomNum].tileIndexY);
                }
            }
        }

        int randomIndex = 0;

        // Range(0, 100) < p is true for p of the 100 values, so a probability of 25 spawns a boss
        // 25% of the time, on a tile in the second half of the list.
        if (UnityEngine.Random.Range(0, 100) < enemyBossProbabillity)
        {
            randomIndex = UnityEngine.Random.Range(groundTiles.Count / 2, groundTiles.Count);
            SpawnBoss(groundTiles[randomIndex].tileIndexX, groundTiles[randomIndex].tileIndexY);
        }

        // Starts at index 7, so the tiles nearest the player start get no enemies or obstacles. A
        // single tile can receive both an enemy and an obstacle.
        for (int i = 7; i < groundTiles.Count; i++)
        {
            if (ModManager.Instance.ModEnabled == 1)
            {
                // With a mod enabled, the mod's enemy probability is doubled and used as a
                // percentage; for example, 20 becomes a 40% chance per tile.
                if (UnityEngine.Random.Range(0, 100) < ModManager.Instance.EnemyProbability * 2)
                {
                    SpawnEnemy(groundTiles[i].tileIndexX, groundTiles[i].tileIndexY);
                }
            }
            else
            {
                if (UnityEngine.Random.Range(0, 100) < enemyProbabillity)
                {
                    SpawnEnemy(groundTiles[i].tileIndexX, groundTiles[i].tileIndexY);
                }
            }

            if (UnityEngine.Random.Range(0, 100) < obstacleProbabillity)
            {
                SpawnObstacle(groundTiles[i].tileIndexX, groundTiles[i].tileIndexY);
            }
        }

        for (int i = 0; i < players.Length; i++)
        {
            // The flag makes this run once: the first player at 5 health or less causes one
            // first-aid pickup at index Count / 5, for example index 20 of 100 floor tiles.
            if (players[i].GetComponent<PlayerController>().Health <= 5 && generatedFirstPickupFirstAid == false)
            {
                generatedFirstPickupFirstAid = true;
                SpawnPickupFirstAid(groundTiles[groundTiles.Count / 5].tileIndexX, groundTiles[groundTiles.Count / 5].tileIndexY);
            }
        }


        // Range(2, 4) gives 2 or 3 weapons. The lower bound for the tile index rises with i (1, 2,
        // 3), so the player start tile at index 0 is never used.
        int amountOfPickupWeapons = UnityEngine.Random.Range(2, 4);
        for (int i = 0; i < amountOfPickupWeapons; i++)
        {
            if (i == 0)
            {
                int tileIndex = UnityEngine.Random.Range(1, groundTiles.Count);
                SpawnPickupWeapon(groundTiles[tileIndex].tileIndexX, groundTiles[tileIndex].tileIndexY);
            }
            if (i == 1)
            {
                int tileIndex = UnityEngine.Random.Range(2, groundTiles.Count);
                SpawnPickupWeapon(groundTiles[tileIndex].tileIndexX, groundTiles[tileIndex].tileIndexY);
            }
            if (i == 2)
            {
                int tileIndex = UnityEngine.Random.Range(3, groundTiles.Count);
                SpawnPickupWeapon(groundTiles[tileIndex].tileIndexX, groundTiles[tileIndex].tileIndexY);
            }
        }

        // Range(4, 6) gives 4 or 5 ammo packs, each on a random tile from index 4 onward.
        int amountOfAmmoPacks = UnityEngine.Random.Range(4, 6);
        for (int i = 0; i < amountOfAmmoPacks; i++)
        {
            if (i == 0)
            {
                int tileIndex = UnityEngine.Random.Range(4, groundTiles.Count);
                SpawnPickupAmmo(groundTiles[tileIndex].tileIndexX, groundTiles[tileIndex].tileIndexY);
            }
            if (i == 1)
            {
                int tileIndex = UnityEngine.Random.Range(4, groundTiles.Count);
                SpawnPickupAmmo(groundTiles[tileIndex].tileIndexX, groundTiles[tileIndex].tileIndexY);
            }
            if (i == 2)
            {
                int tileIndex = UnityEngine.Random.Range(4, groundTiles.Count);
                SpawnPickupAmmo(groundTiles[tileIndex].tileIndexX, groundTiles[tileIndex].tileIndexY);
            }
            if (i == 3)
            {
                int tileIndex = UnityEngine.Random.Range(4, groundTiles.Count);
                SpawnPickupAmmo(groundTiles[tileIndex].tileIndexX, groundTiles[tileIndex].tileIndexY);
            }
            if (i == 4)
            {
                int tileIndex = UnityEngine.Random.Range(4, groundTiles.Count);
                SpawnPickupAmmo(groundTiles[tileIndex].tileIndexX, groundTiles[tileIndex].tileIndexY);
            }
            if (i == 5)
            {
                int tileIndex = UnityEngine.Random.Range(4, groundTiles.Count);
                SpawnPickupAmmo(groundTiles[tileIndex].tileIndexX, groundTiles[tileIndex].tileIndexY);
            }
        }



        // Offline, the report is a direct call. Online, it is a buffered RPC, but OnMapCreated
        // acts only on the master anyway.
        if (PhotonNetwork.offlineMode)
        {
            OnMapCreated(totalCreatedEnemies);
        }
        else
        {
            photonView.RPC("OnMapCreated", PhotonTargets.AllBuffered, totalCreatedEnemies);
        }

    }

    /// <summary>
    /// Weighted random pick. Example: weights 50, 30 and 20 with a random value of 0.7 give
    /// randomAmount 70. That is above 50, so the index moves to 1 and the running sum becomes 80;
    /// 70 is not above 80, so enemy 1 spawns. The length guard keeps the index inside the array
    /// even when randomAmount reaches the total. Returns without spawning if the list is empty.
    /// </summary>
    public void SpawnEnemy(int indexX, int indexY)
    {
        if (spawnEnemyList.Length <= 0)
        {
            return;
        }

        float randomAmount = UnityEngine.Random.value * totalSpawnWeight;
        int itemSpawnIndex = 0;

        float currentSpawnWeight = spawnEnemyList[0].enemyPercentage;

        while (randomAmount > currentSpawnWeight && itemSpawnIndex < spawnEnemyList.Length - 1)
        {
            itemSpawnIndex++;
            currentSpawnWeight += spawnEnemyList[itemSpawnIndex].enemyPercentage;
        }

        GameObject enemyGO = PhotonNetwork.InstantiateSceneObject(spawnEnemyList[itemSpawnIndex].enemy.name, new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
        totalCreatedEnemies++;
        enemyGO.transform.parent = spawnedEnemies.transform;
    }

    /// <summary>
    /// Spawns a named prefab without weighting; it is counted and parented like a weighted enemy.
    /// </summary>
    public void SpawnEnemy(int indexX, int indexY, string enemyName)
    {
        GameObject enemyGO = PhotonNetwork.InstantiateSceneObject(enemyName, new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
        totalCreatedEnemies++;
        enemyGO.transform.parent = spawnedEnemies.transform;
    }

    /// <summary>
    /// Does nothing without a boss prefab. The boss is neither counted in totalCreatedEnemies nor
    /// parented.
    /// </summary>
    public void SpawnBoss(int indexX, int indexY)
    {
        if (enemyBoss != null)
        {
            GameObject enemyGO = PhotonNetwork.InstantiateSceneObject(enemyBoss.name, new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
        }
    }

    /// <summary>
    /// Instantiates the GeneralSpawnEnemy object rather than the special enemy itself, and hands it
    /// enemySpecial through its SpawnEnemy component.
    /// </summary>
    public void SpawnSpecialEnemy(int indexX, int indexY)
    {
        if (enemySpecial != null)
        {
            GameObject newEnemyGO = PhotonNetwork.InstantiateSceneObject("GeneralSpawnEnemy", new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
            newEnemyGO.GetComponent<SpawnEnemy>().enemyGO = enemySpecial;
            newEnemyGO.transform.parent = spawnedSpecialEnemies.transform;
        }
    }

    //Bonus
    public void SpawnCar(int indexX, int indexY)
    {
        // Returns without spawning if there are no car prefabs; otherwise one is picked uniformly.
        if (cars.Length <= 0)
        {
            return;
        }

        int rand = UnityEngine.Random.Range(0, cars.Length);

        GameObject carGO = PhotonNetwork.InstantiateSceneObject(cars[rand].name, new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
    }

    public void SpawnPickupWeapon(int indexX, int indexY)
    {
        // Picks a weapon prefab uniformly; with an empty array nothing spawns.
        if (pickupWeapons.Length <= 0)
        {
            return;
        }

        int rand = UnityEngine.Random.Range(0, pickupWeapons.Length);

        GameObject pickupGO = PhotonNetwork.InstantiateSceneObject(pickupWeapons[rand].name, new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
        pickupGO.transform.parent = spawnedItemsPickupWeapon.transform;
    }

    public void SpawnPickupAmmo(int indexX, int indexY)
    {
        if (pickupAmmo != null)
        {
            GameObject pickupGO = PhotonNetwork.InstantiateSceneObject(pickupAmmo.name, new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);

            // Range(1, 3) sets the ammo multiplier to 1 or 2. autoDestroy is turned off so the
            // pack stays on the map.
            int rand = UnityEngine.Random.Range(1, 3);
            pickupGO.GetComponent<PickupAmmo>().pickupAmmoMultiplayer = rand;
            pickupGO.GetComponent<PickupAmmo>().autoDestroy = false;
            pickupGO.transform.parent = spawnedItemsPickupAmmo.transform;
        }
    }

    /// <summary>
    /// Same weighted pick as SpawnEnemy, using the obstacle weights and totalSpawnWeightObstacle.
    /// </summary>
    public void SpawnObstacle(int indexX, int indexY)
    {
        if (spawnObstacleList.Length <= 0)
        {
            return;
        }

        float randomAmount = UnityEngine.Random.value * totalSpawnWeightObstacle;
        int itemSpawnIndex = 0;

        float currentSpawnWeight = spawnObstacleList[0].obstaclePercentage;

        while (randomAmount > currentSpawnWeight && itemSpawnIndex < spawnObstacleList.Length - 1)
        {
            itemSpawnIndex++;
            currentSpawnWeight += spawnObstacleList[itemSpawnIndex].obstaclePercentage;
        }

        GameObject obstacleGO = PhotonNetwork.InstantiateSceneObject(spawnObstacleList[itemSpawnIndex].obstacle.name, new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
        obstacleGO.transform.parent = spawnedObstacles.transform;
    }

    public void SpawnTrap(int indexX, int indexY)
    {
        // Spawns nothing unless trap prefabs exist and the trap setting equals 1.
        if (traps.Length <= 0 || SettingsManager.Instance.HasTraps != 1)
        {
            return;
        }

        int rand = UnityEngine.Random.Range(0, traps.Length);

        GameObject trapGO = PhotonNetwork.InstantiateSceneObject(traps[rand].name, new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
        trapGO.transform.parent = spawnedTraps.transform;
    }

    public void SpawnPickupFirstAid(int indexX, int indexY)
    {
        if (pickupFirstAid != null)
        {
            // autoDestroy is turned off so the first-aid pickup stays on the map.
            GameObject pickupGO = PhotonNetwork.InstantiateSceneObject(pickupFirstAid.name, new Vector2(indexX * OffsetHorizontal, indexY * OffsetVertical), Quaternion.identity, 0, null);
            pickupGO.GetComponent<PickupFirstAid>().autoDestroy = false;
        }
    }

    /// <summary>
    /// Only the master passes the enemy total and the created flag to the game mode, then sets
    /// mapCreated.
    /// </summary>
    [PunRPC]
    private void OnMapCreated(int totalCreatedEnemies)
    {
        if (PhotonNetwork.isMasterClient)
        {
            SetTotalCreatedEnemies(totalCreatedEnemies);
            SetMapCreated(1);
            mapCreated = true;
        }
    }

    /// <summary>
    /// Passes the total to the current game mode, cast to the Adventure or BeatYourScore type that
    /// matches the mode; modes not listed are ignored.
    /// </summary>
    private void SetTotalCreatedEnemies(int totalCreatedEnemies)
    {
        switch (GameManager.Instance.gameModeType)
        {
            case GameManager.GameModeType.MSAdventure:
                (GameModeManager.CurrentGameMode as GameModeAdventure).SetTotalCreatedEnemies(totalCreatedEnemies);
                break;
            case GameManager.GameModeType.GBAdventure:
                (GameModeManager.CurrentGameMode as GameModeAdventure).SetTotalCreatedEnemies(totalCreatedEnemies);
                break;
            case GameManager.GameModeType.USAdventure:
                (GameModeManager.CurrentGameMode as GameModeAdventure).SetTotalCreatedEnemies(totalCreatedEnemies);
                break;
            case GameManager.GameModeType.USBeatYourScore:
                (GameModeManager.CurrentGameMode as GameModeBeatYourScore).SetTotalCreatedEnemies(totalCreatedEnemies);
                break;
            case GameManager.GameModeType.XTAdventure:
                (GameModeManager.CurrentGameMode as GameModeAdventure).SetTotalCreatedEnemies(totalCreatedEnemies);
                break;
            case GameManager.GameModeType.BEAdventure:
                (GameModeManager.CurrentGameMode as GameModeAdventure).SetTotalCreatedEnemies(totalCreatedEnemies);
                break;
            case GameManager.GameModeType.BEBeatYourScore:
                (GameModeManager.CurrentGameMode as GameModeBeatYourScore).SetTotalCreatedEnemies(totalCreatedEnemies);
                break;
        }
    }

    /// <summary>
    /// Same dispatch as SetTotalCreatedEnemies, passing the map-created value (always 1 from
    /// OnMapCreated).
    /// </summary>
    private void SetMapCreated(int mapCreated)
    {
        switch (GameManager.Instance.gameModeType)
        {
            case GameManager.GameModeType.MSAdventure:
                (GameModeManager.CurrentGameMode as GameModeAdventure).SetMapCreated(mapCreated);
                break;
            case GameManager.GameModeType.GBAdventure:
                (GameModeManager.CurrentGameMode as GameModeAdventure).SetMapCreated(mapCreated);
                break;
            case GameManager.GameModeType.USAdventure:
                (GameModeManager.CurrentGameMode as GameModeAdventure).SetMapCreated(mapCreated);
                break;
            case GameManager.GameModeType.USBeatYourScore:
                (GameModeManager.CurrentGameMode as GameModeBeatYourScore).SetMapCreated(mapCreated);
                break;
            case GameManager.GameModeType.XTAdventure:
                (GameModeManager.CurrentGameMode as GameModeAdventure).SetMapCreated(mapCreated);
                break;
            case GameManager.GameModeType.BEAdventure:
                (GameModeManager.CurrentGameMode as GameModeAdventure).SetMapCreated(mapCreated);
                break;
            case GameManager.GameModeType.BEBeatYourScore:
                (GameModeManager.CurrentGameMode as GameModeBeatYourScore).SetMapCreated(mapCreated);
                break;
        }
    }

    /// <summary>
    /// Only the master stores the seed in the current game mode. Other peers read it back
    /// through GetSeed.
    /// </summary>
    [PunRPC]
    private void OnRandomSeedCreated(string seed)
    {
        if (PhotonNetwork.isMasterClient)
        {
            SetSeed(seed);
        }
    }

    /// <summary>
    /// BeatYourScore and Adventure modes each store the seed through their own type; any other mode
    /// stores nothing.
    /// </summary>
    private void SetSeed(string seed)
    {
        switch (GameManager.Instance.gameModeType)
        {
            case GameManager.GameModeType.USBeatYourScore:
            case GameManager.GameModeType.BEBeatYourScore:
                ((GameModeBeatYourScore)GameModeManager.CurrentGameMode).SetSeed(seed);
                break;
            case GameManager.GameModeType.MSAdventure:
            case GameManager.GameModeType.GBAdventure:
            case GameManager.GameModeType.USAdventure:
            case GameManager.GameModeType.XTAdventure:
            case GameManager.GameModeType.BEAdventure:
                ((GameModeAdventure)GameModeManager.CurrentGameMode).SetSeed(seed);
                break;
        }
    }

    /// <summary>
    /// Returns the room's custom property MS as the seed, or an empty string when there is no room
    /// or the key is missing.
    /// </summary>
    public string GetSeed()
    {
        string seed = string.Empty;

        if (PhotonNetwork.room != null && PhotonNetwork.room.customProperties.ContainsKey("MS"))
        {
            seed = (string)PhotonNetwork.room.customProperties["MS"];
        }

        return seed;
    }
}

using System;
using UnityEngine;

/// <summary>
/// Builds the dungeon: an entrance room at (0, 0), then a path of rooms for each active wing, then
/// floor and wall tiles for every room, with a door where two rooms are joined. It is the Dungeon
/// itself, because MaxWidth and MaxHeight can only be set from a subclass. The tiles follow
/// MapGeneratorRandom's cell codes: 0 is floor, 1 a wall between two rooms, which explosions can
/// open, and 2 the outer wall and the room corners.
/// </summary>
public class MapGeneratorDungeon : Dungeon
{
    public static MapGeneratorDungeon Instance = null;

    /// <summary>
    /// The wings in the order they grow; each one after the first starts where the path of the wing
    /// before it ended. They must not be children of the dungeon, whose children are all rooms.
    /// </summary>
    public DungeonWing[] Wings;

    //Offset
    public float OffsetHorizontal = 2f;
    public float OffsetVertical = 2f;

    public GameObject[] tileGround;
    public GameObject[] tileBottom;

    public Material lightEffect;

    private DungeonRoom entrance;

    /// <summary>
    /// Tiles across and down one room.
    /// </summary>
    private int roomTilesX;
    private int roomTilesY;

    private GameObject[,] mapGO;

    private GameObject spawnedEnemies;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (GenerateOnStart)
        {
            Generate();
        }
    }

    /// <summary>
    /// Every peer builds the same dungeon from the same Seed; the enemies are scene objects, so
    /// only the master spawns them.
    /// </summary>
    public void Generate()
    {
        if (RandomizeSeed)
        {
            Seed = Environment.TickCount;
        }
        UnityEngine.Random.InitState(Seed);

        entrance = Instantiate(BaseRoom);
        entrance.Initialize(this, 0, Wings[0], 0, 0);
        Extents.Update(entrance.X, entrance.Y);

        DungeonRoom start = entrance;
        for (int i = 0; i < Wings.Length; i++)
        {
            if (!Wings[i].Active)
            {
                continue;
            }

            // The size limits hold for the whole dungeon so far, so a later wing needs a larger
            // SetWidth or SetHeight to grow past the earlier ones.
            MaxWidth = Wings[i].SetWidth;
            MaxHeight = Wings[i].SetHeight;

            GeneratePath(start, Wings[i]);

            // The next wing starts from the room placed last, where this wing's path ended.
            start = transform.GetChild(transform.childCount - 1).GetComponent<DungeonRoom>();
        }

        CloseExits();
        TileMap();
        PositionPlayers();

        if (PhotonNetwork.isMasterClient)
        {
            SpawnEnemies();
        }
    }

    /// <summary>
    /// An exit that GeneratePath did not join to another room becomes a closed wall on its side.
    /// </summary>
    private void CloseExits()
    {
        foreach (Transform child in transform)
        {
            DungeonRoom room = child.GetComponent<DungeonRoom>();

            if (room.ExitToNorth.ConnectedToExit == null) room.ExitToNorth.Initialize(room, Direction.North, ExitType.Closed);
            if (room.ExitToSouth.ConnectedToExit == null) room.ExitToSouth.Initialize(room, Direction.South, ExitType.Closed);
            if (room.ExitToEast.ConnectedToExit == null) room.ExitToEast.Initialize(room, Direction.East, ExitType.Closed);
            if (room.ExitToWest.ConnectedToExit == null) room.ExitToWest.Initialize(room, Direction.West, ExitType.Closed);
        }
    }

    /// <summary>
    /// Each room is a block of roomTilesX by roomTilesY tiles centred on its WorldPosition and
    /// parented to it. The tile grid covers the extents: room column X - West and room row
    /// South - Y, with grid y growing upward like world y. A wall tile keeps its grid index for
    /// ExplodeTile.
    /// </summary>
    private void TileMap()
    {
        roomTilesX = Mathf.RoundToInt(RoomWidth / OffsetHorizontal);
        roomTilesY = Mathf.RoundToInt(RoomHeight / OffsetVertical);

        mapGO = new GameObject[(Extents.Width + 1) * roomTilesX, (Extents.Height + 1) * roomTilesY];

        foreach (Transform child in transform)
        {
            DungeonRoom room = child.GetComponent<DungeonRoom>();

            for (int x = 0; x < roomTilesX; x++)
            {
                for (int y = 0; y < roomTilesY; y++)
                {
                    int indexX = (room.X - Extents.West) * roomTilesX + x;
                    int indexY = (Extents.South - room.Y) * roomTilesY + y;

                    Vector3 position = room.WorldPosition + new Vector3((x - (roomTilesX - 1) * 0.5f) * OffsetHorizontal, (y - (roomTilesY - 1) * 0.5f) * OffsetVertical, 0.0f);

                    int cell = RoomCell(room, x, y);

                    if (cell == 0)
                    {
                        GameObject newTile = Instantiate(tileGround[UnityEngine.Random.Range(0, tileGround.Length)], position, Quaternion.identity) as GameObject;
                        newTile.transform.parent = room.transform;
                    }

                    if (cell == 1)
                    {
                        GameObject newTile = Instantiate(tileBottom[UnityEngine.Random.Range(0, tileBottom.Length)], position, Quaternion.identity) as GameObject;
                        newTile.transform.parent = room.transform;
                        newTile.GetComponent<TileMapTopDown>().indexX = indexX;
                        newTile.GetComponent<TileMapTopDown>().indexY = indexY;
                        mapGO[indexX, indexY] = newTile;
                    }

                    if (cell == 2)
                    {
                        GameObject newTile = Instantiate(tileBottom[UnityEngine.Random.Range(0, tileBottom.Length)], position, Quaternion.identity) as GameObject;
                        newTile.transform.parent = room.transform;
                        newTile.GetComponent<TileMapTopDown>().canBeDestroyed = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The cell code of tile (x, y) of a room, y = 0 being its bottom row, the South side. An open
    /// exit is a door of two or three floor tiles in the middle of its side. The rest of a side is
    /// wall 1 when another room lies beyond it and border 2 when nothing does; corners are 2.
    /// </summary>
    private int RoomCell(DungeonRoom room, int x, int y)
    {
        bool west = x == 0;
        bool east = x == roomTilesX - 1;
        bool south = y == 0;
        bool north = y == roomTilesY - 1;

        if ((west || east) && (south || north))
        {
            return 2;
        }

        if (west) return SideCell(room.ExitToWest, room.X - 1, room.Y, y, roomTilesY);
        if (east) return SideCell(room.ExitToEast, room.X + 1, room.Y, y, roomTilesY);
        if (south) return SideCell(room.ExitToSouth, room.X, room.Y + 1, x, roomTilesX);
        if (north) return SideCell(room.ExitToNorth, room.X, room.Y - 1, x, roomTilesX);

        return 0;
    }

    private int SideCell(DungeonExit exit, int otherX, int otherY, int along, int length)
    {
        if (exit.ExitType == ExitType.Open && Mathf.Abs(along - (length - 1) * 0.5f) <= 1.0f)
        {
            return 0;
        }

        if (FindRoom(otherX, otherY) != null)
        {
            return 1;
        }

        return 2;
    }

    /// <summary>
    /// Every player goes to the middle of the entrance room. Offline, the list comes from
    /// PlayerManager; online, from the objects tagged "Player".
    /// </summary>
    private void PositionPlayers()
    {
        if (PhotonNetwork.offlineMode)
        {
            for (int i = 0; i < PlayerManager.Instance.playersGO.Count; i++)
            {
                PlayerManager.Instance.playersGO[i].transform.position = entrance.WorldPosition;
            }
        }
        else
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

            for (int i = 0; i < players.Length; i++)
            {
                players[i].transform.position = entrance.WorldPosition;
            }
        }
    }

    /// <summary>
    /// One enemy of its wing's list in the middle of each normal room but the entrance; the Start
    /// room that opens each wing stays empty.
    /// </summary>
    private void SpawnEnemies()
    {
        spawnedEnemies = new GameObject("SpawnedEnemies");

        foreach (Transform child in transform)
        {
            DungeonRoom room = child.GetComponent<DungeonRoom>();

            if (room == entrance || room.type != RoomType.Normal || room.Wing.Enemies.Count == 0)
            {
                continue;
            }

            Enemy enemy = room.Wing.Enemies[UnityEngine.Random.Range(0, room.Wing.Enemies.Count)];
            GameObject enemyGO = PhotonNetwork.InstantiateSceneObject(enemy.name, room.WorldPosition, Quaternion.identity, 0, null);
            enemyGO.transform.parent = spawnedEnemies.transform;
        }
    }

    /// <summary>
    /// As MapGeneratorRandom.ExplodeTile, at the wall's own position: the wall becomes floor
    /// (MapGenerator.ExplodeWall).
    /// </summary>
    public void ExplodeTile(int indexX, int indexY, Sprite spriteGroundExploded, Sprite spriteGroundExplodedBorder)
    {
        if (mapGO != null)
        {
            Transform wall = mapGO[indexX, indexY].transform;
            MapGenerator.ExplodeWall(wall.gameObject, tileGround, wall.position, wall.parent, spriteGroundExploded, spriteGroundExplodedBorder, lightEffect);
        }
    }
}

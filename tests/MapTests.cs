// Map generation: the carved random map, a wall blown up through ExplodeTile, and the dungeon's path of rooms.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests
{
	static (int x, int y) Cell(Vector3 p) { return (Mathf.RoundToInt(p.x / 2), Mathf.RoundToInt(p.y / 2)); }

	[Fact]
	public void RandomMapIsACaveInsideAWholeBorderRingWithThePlayersOnTheFirstFloorTile()
	{
		Host host = TestSetup.Start("US", "Adventure", null, "--players", "2");
		host.Steps(3);
		MapGeneratorRandom map = MapGeneratorRandom.Instance;
		Assert.True(map.mapCreated);
		HashSet<(int x, int y)> floor = new HashSet<(int x, int y)>(), border = new HashSet<(int x, int y)>();
		int walls = 0;
		foreach (Transform t in map.transform)
		{
			TileMapTopDown tile = t.GetComponent<TileMapTopDown>();
			if (tile == null) floor.Add(Cell(t.position));
			else if (tile.canBeDestroyed) { walls++; Assert.Equal(Cell(t.position), (tile.indexX, tile.indexY)); }
			else border.Add(Cell(t.position));
		}
		Assert.Equal(32 * 32, floor.Count + walls + border.Count);
		Assert.InRange(floor.Count, 7, map.numberOfGroundTilesToSpawn);
		Assert.Equal(4 * 31, border.Count);
		Assert.All(border, c => Assert.True(c.x == 0 || c.y == 0 || c.x == 31 || c.y == 31));

		// The first floor tile in the scan (lowest column, then lowest row) holds both players (the border ring, set after the
		// walk, can cut a stretch of floor off: no test of reachability).
		var start = floor.OrderBy(c => c.x).ThenBy(c => c.y).First();
		Assert.All(PlayerManager.Instance.playersGO, p => Assert.Equal(start, Cell(p.transform.position)));

		// The three items lie on floor tiles 3 to 5 of the scan; the enemy count went to the room.
		var scan = floor.OrderBy(c => c.x).ThenBy(c => c.y).ToList();
		Assert.Equal(scan.Skip(3).Take(3), Object.FindObjectsOfType<PickupItemm>().Select(i => Cell(i.transform.position)).OrderBy(c => c.x).ThenBy(c => c.y));
		Assert.Equal(GameObject.Find("SpawnedEnemies").transform.childCount, (int)PhotonNetwork.room.customProperties["TCE"]);
		Assert.Equal(1, (int)PhotonNetwork.room.customProperties["MC"]);
	}

	[Fact]
	public void TheMapsCarStandsOnTheSecondFloorTileAndTheHeroGetsInAndDrivesIt()
	{
		Host host = TestSetup.Start("MS", "Adventure");
		host.Steps(3);
		MapGeneratorRandom map = MapGeneratorRandom.Instance;
		var scan = map.transform.Cast<Transform>().Where(t => t.GetComponent<TileMapTopDown>() == null).Select(t => t.position).OrderBy(p => p.x).ThenBy(p => p.y).ToList();
		PickupCar car = Object.FindObjectOfType<PickupCar>();
		Assert.Equal(scan[1], car.transform.position);

		// On touching the car the hero gets in (his sprite hides) and drives it along the floor.
		PlayerControllerTopDown hero = GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerTopDown>();
		hero.transform.position = car.transform.position;
		host.Steps(2);
		Assert.True(hero.isDrivingVehicle);
		Assert.False(hero.GetComponent<SpriteRenderer>().enabled);
		Vector3 way = scan.Select(p => p - car.transform.position).First(d => d.magnitude == 2);
		Engine.SetKey(way.x > 0 ? KeyCode.D : way.x < 0 ? KeyCode.A : way.y > 0 ? KeyCode.W : KeyCode.S, true);
		host.Steps(10);
		Assert.True(Vector3.Dot(car.transform.position - scan[1], way) > 0.5f);
		Assert.Equal(hero.transform.position, car.transform.position);
		// Steering left flips the car's sprite.
		Engine.SetKey(KeyCode.D, false); Engine.SetKey(KeyCode.W, false); Engine.SetKey(KeyCode.S, false);
		Engine.SetKey(KeyCode.A, true);
		host.Steps(2);
		Assert.True(Quaternion.Angle(Quaternion.Euler(180, 0, 0), car.carSpriteGO.transform.localRotation) < 0.01f);
	}

	[Fact]
	public void BazookaShotTurnsTheWallItHitsIntoFloorWithItsCraterAndLeavesTheBorder()
	{
		Host host = TestSetup.Start("MS", "Adventure", "70:Mouse0");
		host.Steps(3);
		GameObject player = GameManager.Instance.currentPlayerGO;
		Object.Instantiate(Prefabs.Get("GBPickupWeaponBazooka"), player.transform.position, Quaternion.identity);
		host.Steps(2);
		Assert.Equal(PlayerWeaponTopDown.WeaponType.Bazooka, player.GetComponent<PlayerController>().playerWeapon.weaponType);

		// Once the camera has settled, aim west along the row at the tile beside the player, who stands in the first
		// floor column (a border tile when that is column 1).
		host.Steps(60);
		Vector3 target = player.transform.position + new Vector3(-2, 0, 0);
		TileMapTopDown wall = Object.FindObjectsOfType<TileMapTopDown>().Single(t => t.transform.position == target);
		Engine.SetMouse(Camera.main.WorldToScreenPoint(target), -1, false);
		host.Steps(60);
		bool floorThere = MapGeneratorRandom.Instance.transform.Cast<Transform>().Any(t => t.GetComponent<TileMapTopDown>() == null && t.position == target);
		if (!wall.canBeDestroyed)
		{
			Assert.True(wall != null);
			Assert.False(floorThere);
			return;
		}
		Assert.True(wall == null);
		Assert.True(floorThere);
		SpriteRenderer[] craters = Object.FindObjectsOfType<SpriteRenderer>().Where(s => (Vector2)s.transform.position == (Vector2)target && s.sortingLayerName == "Ground").ToArray();
		Assert.Equal(new[] { 1, 2 }, craters.Select(s => s.sortingOrder).OrderBy(o => o));
	}

	[Fact]
	public void GrenadeBouncesOffTheWallBesideThePlayerInsteadOfLeavingTheMap()
	{
		Host host = TestSetup.Start("MS", "Adventure");
		host.Steps(3);
		PlayerController player = GameManager.Instance.currentPlayerGO.GetComponent<PlayerController>();
		player.playerWeapon.PickupWeapon(PlayerWeaponMain.WeaponType.MSPickupWeaponGranadeLauncher, 5, 0, 0);
		host.Steps(40);
		Vector3 wall = player.transform.position + new Vector3(-2, 0, 0);
		Assert.True(Object.FindObjectsOfType<TileMapTopDown>().Single(t => t.transform.position == wall).CompareTag("Wall"));
		player.playerWeapon.Attack(180);
		Bullet grenade = Object.FindObjectsOfType<BulletGranadeLauncher>().Single().GetComponent<Bullet>();
		host.Steps(30);
		Assert.True(grenade.transform.position.x > wall.x + 1, "grenade at " + grenade.transform.position);
	}

	[Fact]
	public void DungeonPathPlacesEachWingsRoomsLinkedExitToExitInsideItsExtents()
	{
		Host host = TestSetup.Start("MS", "Adventure");
		host.Steps(2);
		PhotonNetwork.LoadLevel(TopDownScenes.DungeonScene);
		host.Steps(2);
		MapGeneratorDungeon dungeon = MapGeneratorDungeon.Instance;
		List<DungeonRoom> rooms = dungeon.transform.Cast<Transform>().Select(t => t.GetComponent<DungeonRoom>()).ToList();
		Assert.Equal(1 + dungeon.Wings.Sum(w => w.PathLength), rooms.Count);
		Assert.Equal(rooms.Count, rooms.Select(r => (r.X, r.Y)).Distinct().Count());
		Assert.Equal(dungeon.Wings.Length, rooms.Count(r => r.type == RoomType.Start));
		Assert.All(rooms, r =>
		{
			Assert.InRange(r.X, dungeon.Extents.West, dungeon.Extents.East);
			Assert.InRange(r.Y, dungeon.Extents.North, 0);
		});
		Assert.True(dungeon.Extents.Width <= dungeon.Wings.Max(w => w.SetWidth) && dungeon.Extents.Height <= dungeon.Wings.Max(w => w.SetHeight));

		// Each open exit is linked to the facing exit of a neighbouring room, both ways; the path joins every room.
		int links = 0;
		foreach (DungeonRoom r in rooms)
			foreach (DungeonExit e in new[] { r.ExitToNorth, r.ExitToSouth, r.ExitToEast, r.ExitToWest }.Where(e => e.ExitType == ExitType.Open))
			{
				links++;
				Assert.Same(e, e.ConnectedToExit.ConnectedToExit);
				Assert.Equal(1, Mathf.Abs(r.X - e.ConnectedToRoom.X) + Mathf.Abs(r.Y - e.ConnectedToRoom.Y));
			}
		Assert.Equal(2 * (rooms.Count - 1), links);
		Assert.Equal(Vector3.zero, GameManager.Instance.currentPlayerGO.transform.position);
	}
}

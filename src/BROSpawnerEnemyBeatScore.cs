/*
 * Keeps enemies coming in from off screen. Every elapsedTimeToSpawnEnemyReset seconds, while the
 * live count allows, one random prefab from enemyGO is network-instantiated as a scene object 6
 * units beyond the left or right camera edge.
 */
using UnityEngine;

public class BROSpawnerEnemyBeatScore : MonoBehaviour 
{	
	public GameObject[] enemyGO;

	public Transform spawnPosLeft;
	public Transform spawnPosRight;

	private float distance;
	private float leftBorder;
	private float rightBorder;

	public float elapsedTimeToSpawnEnemy = 0;
	public float elapsedTimeToSpawnEnemyReset = 2;
	
	public int maxOfEnemiesToSpawn = 7;

	public float minPosY = -1.2f;
	public float maxPosY = -4.7f;

	void Update () 
	{
		elapsedTimeToSpawnEnemy += Time.deltaTime;

		// Spawning is allowed while enemiesLive is at most maxOfEnemiesToSpawn, so with the
		// default 7 an eighth enemy is still added when seven are alive.
		if(elapsedTimeToSpawnEnemy > elapsedTimeToSpawnEnemyReset && EnemyManagerr.Instance.enemiesLive <= maxOfEnemiesToSpawn)
		{
			elapsedTimeToSpawnEnemy = 0;
			SpawnEnemies();
		}
	}

	public void SpawnEnemies()
	{
		// The camera edges are found at the depth of spawnPosLeft, using viewport x of 0 and 1.
		distance = (spawnPosLeft.localPosition - Camera.main.transform.position).z;
        leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
        rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;

		bool spawnLeft = Random.Range(0, 2) == 0;

		Vector2 randomPosition = new Vector2();
		// y is drawn between minPosY and maxPosY, -1.2 and -4.7 by default.
		randomPosition.y = Random.Range(minPosY, maxPosY);

		if(spawnLeft)
		{
			randomPosition = new Vector2(leftBorder - 6, randomPosition.y);
		}
		else
		{
			randomPosition = new Vector2(rightBorder + 6, randomPosition.y);
		}

		int randomEnemyNumber = Random.Range(0, enemyGO.Length);
		// Photon instantiates by prefab name, so every entry of enemyGO must be loadable under its
		// own name.
		PhotonNetwork.InstantiateSceneObject(enemyGO[randomEnemyNumber].name, 
			                                                                randomPosition, 
			                                                                Quaternion.identity, 
			                                                                0, 
			                                                                null);

	}

}

/*
 * Spawns a cloud prefab at a randomly chosen anchor at random intervals. Each wait is drawn
 * between timeToStartSpawnMin and timeToStartSpawnMax, and each cloud's y is shifted by up to
 * offsetPos either way.
 */
using UnityEngine;

public class SpawnerClouds : MonoBehaviour
{
    public Transform[] positions;
    public GameObject cloudsGO;
    private float timeToSpawnRandom = 4f;
    public float timeToStartSpawnMin = 4f;
    public float timeToStartSpawnMax = 6f;
    float elapsedTime;  
    public float offsetPos = 3f;

    void Start()
    {
        timeToSpawnRandom = Random.Range(timeToStartSpawnMin, timeToStartSpawnMax);
    }

    void Update()
    {
        // elapsedTime resets to zero on each spawn, so with bounds of 4 and 6 a cloud appears
        // every 4 to 6 seconds.
        elapsedTime += Time.deltaTime;
        if (elapsedTime >= timeToSpawnRandom) {
            elapsedTime = 0;
            timeToSpawnRandom = Random.Range(timeToStartSpawnMin, timeToStartSpawnMax);
            SpawnCloud();
        }
    }

    void SpawnCloud  () {
        // The integer overload excludes the upper bound, so the index stays within positions. The
        // array must not be empty.
        int randomPos = Random.RandomRange(0, positions.Length);
        // ** Instantiate Cloud
        GameObject cloudGOInstantiate = (GameObject) Instantiate(cloudsGO, new Vector2(positions[randomPos].position.x,positions[randomPos].position.y + Random.Range(-offsetPos, offsetPos)), Quaternion.identity);
        timeToSpawnRandom = Random.Range(timeToStartSpawnMin, timeToStartSpawnMax);
    }
}

/*
 * Spawns clouds in 3D at random intervals from random anchors, with waits between
 * timeToStartSpawnMin and timeToStartSpawnMax. Each cloud uses the anchor's x, a fixed y of -4,
 * and the anchor's z shifted by up to offsetPos.
 */
using UnityEngine;

public class SpawnerCloudsBE : MonoBehaviour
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
        elapsedTime += Time.deltaTime;
        if (elapsedTime >= timeToSpawnRandom) {
            elapsedTime = 0;
            timeToSpawnRandom = Random.Range(timeToStartSpawnMin, timeToStartSpawnMax);
            SpawnCloud();
        }
    }

    void SpawnCloud  () {
        // The upper bound is exclusive, so positions must hold at least one anchor.
        int randomPos = Random.RandomRange(0, positions.Length);
        // ** Instantiate Cloud
        Instantiate(cloudsGO, new Vector3(positions[randomPos].position.x,-4f, positions[randomPos].position.z + Random.Range(-offsetPos, offsetPos)), Quaternion.identity);
        timeToSpawnRandom = Random.Range(timeToStartSpawnMin, timeToStartSpawnMax);
    }
}

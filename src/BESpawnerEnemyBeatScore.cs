/*
 * Spawns enemies on a fixed interval just off a random screen edge while the live count allows,
 * sometimes choosing a boss prefab instead.
 */
using UnityEngine;

using PathologicalGames;

public class BESpawnerEnemyBeatScore : MonoBehaviour {

    public float elapsedTimeToSpawnEnemy;
    public float elapsedTimeToSpawnEnemyReset = 2;

    public GameObject[] enemyGO;
    public GameObject[] enemyBossGO;

    public Transform spawnPosLeft;
    public Transform spawnPosRight;

    private float distance;
    private float leftBorder;
    private float rightBorder;

    public int maxEnemies = 8;

    public float minPosZ = -14.5f;
    public float maxPosZ = -6.5f;

    private void Update() {

        elapsedTimeToSpawnEnemy += Time.deltaTime;

        if (elapsedTimeToSpawnEnemy > elapsedTimeToSpawnEnemyReset) {

            // If too many are alive the timer is not reset, so a spawn happens on the first frame
            // the count drops. The check uses <=, so a spawn is still allowed with exactly
            // maxEnemies alive.
            if (EnemyManagerr.Instance.enemiesLive <= maxEnemies) {

                elapsedTimeToSpawnEnemy = 0;
                SpawnEnemies();
            }


        }
    }

    public void SpawnEnemies() {

        // Borders are recomputed for each spawn because the camera may have moved.
        distance = (spawnPosLeft.localPosition - Camera.main.transform.position).z;
        leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
        rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;

        bool spawnLeft = Random.Range(0, 2) == 0;
        Vector3 posOfSpawn = new Vector3();
        posOfSpawn.z = Random.Range(minPosZ, maxPosZ);

        if (spawnLeft) {
            posOfSpawn = new Vector3(leftBorder - 6, 0, posOfSpawn.z);
        } else {
            posOfSpawn = new Vector3(rightBorder + 6, 0, posOfSpawn.z);
        }




        // A boss is chosen one time in four when the game allows it. Clearing canSpawnBigEnemy
        // stops further bosses from here until it is set again.
        if (GameManager.Instance.canSpawnBigEnemy && enemyBossGO.Length > 0 && Random.Range(0, 4) == 0) {

            GameManager.Instance.canSpawnBigEnemy = false;

            int randomEnemyNumber = Random.Range(0, enemyBossGO.Length);
            PhotonNetwork.InstantiateSceneObject(enemyBossGO[randomEnemyNumber].name, posOfSpawn, Quaternion.identity, 0, null);



        } else {

            int randomEnemyNumber = Random.Range(0, enemyGO.Length);
            PhotonNetwork.InstantiateSceneObject(enemyGO[randomEnemyNumber].name, posOfSpawn, Quaternion.identity, 0, null);



        }

    }





}

/*
 * Tracks enemies by tag. On the Photon master client it counts live enemies each frame and, when
 * exactly one remains, remembers it as lastEnemy. It also finds the dead-tagged enemy nearest the
 * current player. Reset clears all counters and the remembered enemy.
 */
using UnityEngine;

public class EnemyManagerr : MonoBehaviour
{
    public static EnemyManagerr Instance = null;

    /// <summary>
    /// Recomputed every frame only on the master client; other clients keep whatever value was last
    /// assigned.
    /// </summary>
    public int enemiesLive;
    public int enemiesKilledPerScene;
    public int enemiesKilledTotal;

    /// <summary>
    /// Kept after the count moves off 1, until the next single survivor or Reset.
    /// </summary>
    public GameObject lastEnemy;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void Reset()
    {
        enemiesLive = 0;
        enemiesKilledPerScene = 0;
        enemiesKilledTotal = 0;
        lastEnemy = null;
    }
    void Update()
    {
        if (PhotonNetwork.isMasterClient)
        {
            enemiesLive = GameObject.FindGameObjectsWithTag("EnemyLive").Length + GameObject.FindGameObjectsWithTag("EnemyLiveBoss").Length;

            if (enemiesLive == 1)
            {
                // With a count of 1, exactly one of the two tags holds the enemy; this checks
                // which one.
                if (GameObject.FindGameObjectWithTag("EnemyLive") != null)
                {
                    lastEnemy = GameObject.FindGameObjectWithTag("EnemyLive");
                }

                else
                {
                    lastEnemy = GameObject.FindGameObjectWithTag("EnemyLiveBoss");
                }
            }
        }
    }

    public GameObject ChooseNearestEnemyDead()
    {
        float enemyDistance = 0.0f;
        float enemyDistanceToTarget = 0.0f;
        GameObject closestEnemy = null;

        GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyDead");
        if (enemies.Length > 1)
        {
            closestEnemy = enemies[0];
            enemyDistance = GetDistance(GameManager.Instance.currentPlayerGO, enemies[0]);
            for (int i = 1; i < enemies.Length; i++)
            {
                enemyDistanceToTarget = GetDistance(GameManager.Instance.currentPlayerGO, enemies[i]);

                // Strict < keeps the earliest enemy on ties; if the player is null every distance
                // is 0 and enemies[0] wins.
                if (enemyDistanceToTarget < enemyDistance)
                {
                    enemyDistance = enemyDistanceToTarget;
                    closestEnemy = enemies[i];
                }
            }
        }

        else if (enemies.Length == 1)
        {
            closestEnemy = enemies[0];
        }

        return closestEnemy;
    }


    /// <summary>
    /// Converting to Vector2 drops z, so the distance is measured in the x–y plane: (0,0,5) to
    /// (3,4,0) gives 5. A missing object yields 0.
    /// </summary>
    public float GetDistance(GameObject target, GameObject player)
    {
        if (target == null || player == null)
        {
            return 0;
        }

        return Vector2.Distance(target.transform.position, player.transform.position);
    }
}

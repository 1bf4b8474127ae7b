/*
 * Holds the bounds used to clamp enemy and boss positions, reachable through the static Instance;
 * the minimums default to 0.
 */
using UnityEngine;

public class Limits : MonoBehaviour
{
    public static Limits Instance = null;

    public float clampEnemyMinPosX;

    public float clampEnemyMinPosY;
    public float clampEnemyBossMinPosX;

    public float clampEnemyBossMinPosY;
    
    public float clampEnemyMaxPosX = 64f;

    public float clampEnemyMaxPosY = 32f;

    public float clampEnemyBossMaxPosX = 64f;

    public float clampEnemyBossMaxPosY = 30f;
    private void Awake()
    {
        // Each Awake overwrites Instance, so the last one to wake is the one used.
        Instance = this;
    }
}

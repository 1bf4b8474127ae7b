/*
 * Runs the adventure game mode over a Photon room. Awake turns on scene sync and sets the static
 * Instance. On the master client, Update watches for the moment no enemies are left and, once
 * only, starts a one-second-delayed sequence. That sequence shows the level-completed message,
 * places the networked next-level pickup, and plays the spawn effect and a burst of fifteen pooled
 * explosions. LoadNextMapPublicMethod pauses the timer and loads the next map shortly after.
 */
using System;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class GameModeAdventure : GameModeBase
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one referenced.
    /// </summary>
    public static GameModeAdventure Instance = null;

    int enemiesLive;
    /// <summary>
    /// Guards the level-end sequence so it starts only once. In this class it is only ever set to
    /// true.
    /// </summary>
    bool loadNextMap;

    #region Virtual Methods

    /// <summary>
    /// Spawns the local players when the mode is set up.
    /// </summary>
    public override void OnSetup()
    {
        SpawnLocalPlayers();
    }

    public override void OnTearDown()
    {

    }

    public override GameMode GetGameModeType()
    {
        return GameMode.Adventure;
    }

    #endregion

    #region Unity Methods

    /// <summary>
    /// With automaticallySyncScene on, levels loaded by the master client are also loaded on the
    /// other clients.
    /// </summary>
    void Awake()
    {
        PhotonNetwork.automaticallySyncScene = true;
        Instance = this;
    }

    /// <summary>
    /// Adds one to the room's dead-enemy count. For example, a stored 4 is sent as 5. When the key
    /// is not yet in the room properties, the table stays empty and no count is started here.
    /// </summary>
    public void IncreaseTotalDeadEnemies()
    {
        string key = RoomProperty.TotalDeadEnemies;

        Hashtable totalDeadEnemiesProperty = new Hashtable();

        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            totalDeadEnemiesProperty[key] = (int)PhotonNetwork.room.customProperties[key] + 1;
        }

        PhotonNetwork.room.SetCustomProperties(totalDeadEnemiesProperty, null, false);
    }

    /// <summary>
    /// The round counts as finished only when the enemy manager's live count is exactly 0.
    /// </summary>
    public override bool IsRoundFinished()
    {
        return EnemyManagerr.Instance.enemiesLive == 0;
    }

    public override bool IsUsingTeams()
    {
        return true;
    }

    void Update()
    {
        // Does nothing unless this object is the active game mode.
        if (GameModeManager.CurrentGameMode != this)
        {
            return;
        }

        // Only the master client starts the sequence, and the flag keeps it from starting again on
        // later frames.
        if (IsRoundFinished() && !loadNextMap && PhotonNetwork.isMasterClient)
        {
            loadNextMap = true;
            StartCoroutine(SpawnEffectNextLevel());
        }
    }

    /// <summary>
    /// Waits one second, then runs the level-end effects for the MS, GB and US cartridges. Any
    /// other cartridge gets no message or pickup.
    /// </summary>
    IEnumerator SpawnEffectNextLevel()
    {
        yield return new WaitForSeconds(1.0f);

        // All three cartridge cases do the same thing: the level-completed message and the next-level
        // pickup; an unlisted cartridge spawns no pickup.
        switch (GameManager.Instance.gameModeCartridge)
        {
            case GameManager.GameModeCartridge.MS:
                LevelManager.Instance.ShowMessageLevelCompleted();
                // The pickup appears at the last killed enemy when there is one, otherwise at the
                // local player's position.
                if (EnemyManagerr.Instance.lastEnemy != null)
                {
                    PhotonNetwork.InstantiateSceneObject("USPickupNextLevel", EnemyManagerr.Instance.lastEnemy.transform.position, Quaternion.identity, 0, null);
                }
                else
                {
                    PhotonNetwork.InstantiateSceneObject("USPickupNextLevel", GameManager.Instance.currentPlayerGO.transform.position, Quaternion.identity, 0, null);
                }

                if (EnemyManagerr.Instance.lastEnemy != null)
                {
                    StartCoroutine(ExplosionEffect(EnemyManagerr.Instance.lastEnemy.transform.position));

                    EffectSpawn(EnemyManagerr.Instance.lastEnemy.transform.position);
                    InstantiateExplosion(EnemyManagerr.Instance.lastEnemy.transform.position);
                }
                // The boom sound plays here at once. When a last enemy exists, EffectSpawn plays
                // it again 0.25 seconds later through Invoke.
                EffectSpawnSFXImpact();
                break;

            case GameManager.GameModeCartridge.GB:
                LevelManager.Instance.ShowMessageLevelCompleted();
                if (EnemyManagerr.Instance.lastEnemy != null)
                {
                    PhotonNetwork.InstantiateSceneObject("USPickupNextLevel", EnemyManagerr.Instance.lastEnemy.transform.position, Quaternion.identity, 0, null);
                }
                else
                {
                    PhotonNetwork.InstantiateSceneObject("USPickupNextLevel", GameManager.Instance.currentPlayerGO.transform.position, Quaternion.identity, 0, null);
                }

                if (EnemyManagerr.Instance.lastEnemy != null)
                {
                    StartCoroutine(ExplosionEffect(EnemyManagerr.Instance.lastEnemy.transform.position));

                    EffectSpawn(EnemyManagerr.Instance.lastEnemy.transform.position);
                    InstantiateExplosion(EnemyManagerr.Instance.lastEnemy.transform.position);
                }
                EffectSpawnSFXImpact();
                break;

            case GameManager.GameModeCartridge.US:
                LevelManager.Instance.ShowMessageLevelCompleted();
                if (EnemyManagerr.Instance.lastEnemy != null)
                {
                    PhotonNetwork.InstantiateSceneObject("USPickupNextLevel", EnemyManagerr.Instance.lastEnemy.transform.position, Quaternion.identity, 0, null);
                }
                else
                {
                    PhotonNetwork.InstantiateSceneObject("USPickupNextLevel", GameManager.Instance.currentPlayerGO.transform.position, Quaternion.identity, 0, null);
                }

                if (EnemyManagerr.Instance.lastEnemy != null)
                {
                    StartCoroutine(ExplosionEffect(EnemyManagerr.Instance.lastEnemy.transform.position));

                    EffectSpawn(EnemyManagerr.Instance.lastEnemy.transform.position);
                    InstantiateExplosion(EnemyManagerr.Instance.lastEnemy.transform.position);
                }
                EffectSpawnSFXImpact();
                break;
        }
    }

    void EffectSpawn(Vector2 pos)
    {
        AudioManager.Instance.EffectSpawn();

        // Invoke calls by method name, so renaming EffectSpawnSFXImpact would silently stop this
        // delayed call.
        Invoke("EffectSpawnSFXImpact", 0.25f);

        // The effect is placed 0.2 units above the given point.
        GameObject effectGO = (GameObject)Instantiate(Resources.Load("EffectSpawnTwo"), new Vector2(pos.x, pos.y + 0.2f), Quaternion.identity);
        // Cancels the effect's scheduled self-destroy so it stays in the scene, and its x scale is
        // then reduced by 0.2.
        effectGO.GetComponent<DestroyGO>().CancelInvokeDestroy();
        effectGO.transform.localScale += new Vector3(-0.2f, 0, 0);
        CameraFollowMain.Instance.ShakeSpawn();
    }

    public void InstantiateExplosion(Vector2 pos)
    {
        // Spawns from the "PathLogical" pool rather than with Instantiate. hitPlayer is then
        // cleared, so this explosion is not set to hurt players.
        GameObject explosionGO = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USExplosionKiller")).transform, pos, Quaternion.identity).gameObject;
        explosionGO.GetComponent<Explosion>().hitPlayer = false;
    }

    private void EffectSpawnSFXImpact()
    {
        AudioManager.Instance.EffectSpawnBoom();
    }

    public void LoadNextMapPublicMethod()
    {
        StartCoroutine(LoadNextMapCoroutine());
    }

    /// <summary>
    /// Pauses the timer first, then waits 0.05 seconds before loading the next map.
    /// </summary>
    IEnumerator LoadNextMapCoroutine()
    {
        Timer.Instance.Pause();
        yield return new WaitForSeconds(0.05f);
        LoadNextMap();
    }

    IEnumerator ExplosionEffect(Vector2 pos)
    {
        // Fifteen explosions, each followed by a wait of 0.08 to 0.1 seconds, so the burst lasts
        // about 1.2 to 1.5 seconds.
        for (int i = 0; i < 15; i++)
        {
            AudioManager.Instance.Explosion();

            // Random offset: x within ±3.5, y from 1 below to 4 above the given point; the
            // animation, the light and the hole all sit there.
            Vector2 position = new Vector2(pos.x + UnityEngine.Random.Range(-3.5f, 3.5f), pos.y + UnityEngine.Random.Range(-1.0f, 4.0f));

            PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("USExplosionAnimation")).transform, position, Quaternion.identity);

            // The point light is added only when the ExplosionLight setting is 1.
            if (SettingsManager.Instance.ExplosionLight == 1)
            {
                PathologicalGames.PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load("GeneralExplosionPointLight")).transform, position, Quaternion.identity);
            }

            CameraFollowMain.Instance.ShakeCameraExplosion();

            InstantiateExplosionHole(position);

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.08f, 0.1f));
        }
    }

    public void InstantiateExplosionHole(Vector2 pos)
    {
        // Holes are created with plain Instantiate, not taken from the pool.
        Instantiate(Resources.Load("MSExplosionHole"), pos, Quaternion.identity);
    }
    #endregion
}

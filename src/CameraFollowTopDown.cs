/*
 * Each physics step eases the orthographic size of gameCamera, and of liquidCamera when present,
 * according to game mode. It then picks a follow point: playerController's position when there is
 * one player, otherwise the mean player position. The camera is smoothed toward that point with
 * SmoothDamp. The shake flags, amounts and timers shared with ShakeCameraBullet add a random
 * offset while any flag is set, and the timers count down until each flag clears.
 */
using UnityEngine;

/// <summary>
/// Moves the camera toward the centre of the players in scene (a lone player: playerController)
/// and eases its orthographic zoom by game mode. Active shake flags add a random offset on each
/// physics step.
/// </summary>
public class CameraFollowTopDown : CameraFollowMain
{
    GameObject[] players;

    public CameraFollowTopDown()
    {

    }



    void FixedUpdate()
    {
        if (GameManager.Instance.gameModeType == GameManager.GameModeType.DTAdventure)
        {
            if (GameManager.Instance.isIntoAirplane)
            {
                gameCamera.orthographicSize = 20;
                if (liquidCamera != null)
                    liquidCamera.orthographicSize = 20;
            }
            else
            {
                // In FixedUpdate Time.deltaTime returns the fixed step, so with a 0.02 s step t is
                // 0.01: going from size 20 toward 8, the first step lands on 19.88.
                gameCamera.orthographicSize = Mathf.Lerp(gameCamera.orthographicSize, 8, 0.5f * Time.deltaTime);
                // The liquid camera lerps from gameCamera's size as already updated on the line
                // above, so each step it ends slightly nearer the target than gameCamera.
                if (liquidCamera != null)
                    liquidCamera.orthographicSize = Mathf.Lerp(gameCamera.orthographicSize, 8, 0.5f * Time.deltaTime);
            }
        }
        else
        {
            // With t = 5 × step (0.1 at 0.02 s), each step closes 10% of the gap to the settings
            // size, far faster than the adventure ease.
            gameCamera.orthographicSize = Mathf.Lerp(gameCamera.orthographicSize, SettingsManager.Instance.OrthographicSizeAdventurePC, 5 * Time.deltaTime);
            if (liquidCamera != null)
                liquidCamera.orthographicSize = Mathf.Lerp(gameCamera.orthographicSize, SettingsManager.Instance.OrthographicSizeAdventurePC, 5 * Time.deltaTime);
        }

        //---Determinado el centro de los jugadores que estan en escena
        if (PhotonNetwork.offlineMode)
        {
            if (PlayerManager.Instance.playersGO.Count == 1)
            {
                currentCenterPositionAllPlayers = PlayerManager.Instance.playersGO[0].transform.position;
                currentCenterPositionAllPlayers = PlayerManager.Instance.playerControllers[0].transform.position;
            }
            else
            {
                currentCenterPositionAllPlayers = CenterOfVectors(PlayerManager.Instance.playersGO);
            }
        }
        else
        {
            // If no tagged players are found, the loop body never runs and the previous centre is
            // kept.
            players = GameObject.FindGameObjectsWithTag("Player");
            for (int i = 0; i < players.Length; i++)
            {
                currentCenterPositionAllPlayers = CenterOfVectors(players);
            }
        }


        //---Identificacion de la posicion de la camara basado en el centro de todos los jugadores en escena
        if (PlayerManager.Instance.playersGO.Count == 1 || GameObject.FindGameObjectsWithTag("Player").Length == 1)
        {
            // The lone player is the one the camera follows; survival's hero is not in
            // PlayerManager's list.
            currentCenterPositionAllPlayers = playerController.transform.position;
            if (playerController.playerActions.Device == null) // Teclado y rat√≥n
            {
                amount = 3f;
            }
            else
            {
                amount = 4.8f;

            }
            // SmoothDamp moves each axis toward its target with a damped spring, returns the next
            // value and updates the velocity kept through ref; smooth sets roughly how long
            // reaching the target takes.
            newPosition.x = Mathf.SmoothDamp(transform.position.x, (currentCenterPositionAllPlayers.x - currentCenterPositionAllPlayers.x) / amount + currentCenterPositionAllPlayers.x, ref velocity.x, smooth);
            newPosition.y = Mathf.SmoothDamp(transform.position.y, (currentCenterPositionAllPlayers.y - currentCenterPositionAllPlayers.y) / amount + currentCenterPositionAllPlayers.y, ref velocity.y, smooth);
        }
        else
        {
            newPosition.x = Mathf.SmoothDamp(transform.position.x, currentCenterPositionAllPlayers.x, ref velocity.x, smooth);
            newPosition.y = Mathf.SmoothDamp(transform.position.y, currentCenterPositionAllPlayers.y, ref velocity.y, smooth);
        }

        Vector3 targetPosition = new Vector3(newPosition.x, newPosition.y, transform.position.z);
        // Slerp clamps t to the range 0 to 1, so once Time.time passes one second this puts the
        // camera exactly on targetPosition every step.
        transform.position = Vector3.Slerp(transform.position, targetPosition, Time.time);


        //---Calculo del shake camera
        Vector3 cameraPosition = Camera.main.transform.position;
        // While any flag is set, the position is replaced by Camera.main's position plus x and y
        // offsets from two separate insideUnitSphere draws, each within ±shakeAmount, and local z
        // is fixed at -100.
        if (shakeBullet || shakeExplosion || shakeSpawn)
        {
            Vector3 shakePosition = new Vector3(cameraPosition.x + Random.insideUnitSphere.x * shakeAmount, cameraPosition.y + Random.insideUnitSphere.y * shakeAmount, -100);
            transform.localPosition = shakePosition;
        }

        // Each timer keeps falling every step even while its flag is off; a flag clears on the
        // first step its timer is at or below zero. Only the bullet timer is set in this class.
        shakeBulletTime -= Time.deltaTime;
        if (shakeBullet && shakeBulletTime <= 0)
        {
            shakeBullet = false;
        }
        shakeExplosionTime -= Time.deltaTime;
        if (shakeExplosion && shakeExplosionTime <= 0)
        {
            shakeExplosion = false;
        }
        shakeSpawnTime -= Time.deltaTime;
        if (shakeSpawn && shakeSpawnTime <= 0)
        {
            shakeSpawn = false;
        }
    }

    /// <summary>
    /// A bullet shake is ignored while an explosion shake runs. Each case shakes for 0.15 s with a
    /// base amount scaled by CameraShake as a percentage: at 100 a revolver gives 0.15 and a
    /// machine gun 0.08, and at 50 both halve. Any other type sets the flag but keeps the previous
    /// time and amount.
    /// </summary>
    public override void ShakeCameraBullet(ShakeAmountType shakeAmountType)
    {
        if (!shakeExplosion)
        {
            shakeBullet = true;

            switch (shakeAmountType)
            {
                case ShakeAmountType.ShakeAmountBulletRevolver: // Revolver, Assault Riffle
                    shakeBulletTime = 0.15f;
                    shakeAmount = (0.15f * SettingsManager.Instance.CameraShake) * 0.01f;
                    break;
                case ShakeAmountType.ShakeAmountBulletMachineGun: // MachineGun
                    shakeBulletTime = 0.15f;
                    shakeAmount = (0.08f * SettingsManager.Instance.CameraShake) * 0.01f;
                    break;
                case ShakeAmountType.ShakeAmountBulletBazooka: // Bazooka, GranadeLauncher
                    shakeBulletTime = 0.15f;
                    shakeAmount = (0.2f * SettingsManager.Instance.CameraShake) * 0.01f;
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the mean of the objects' positions: (0,0,0) and (4,2,0) give (2,1,0). A null or
    /// empty list returns Vector3.zero, which sends the camera toward the origin.
    /// </summary>
    public Vector3 CenterOfVectors(System.Collections.Generic.List<GameObject> objects)
    {
        Vector3 sum = Vector3.zero;
        if (objects == null || objects.Count == 0)
        {
            return sum;
        }

        foreach (GameObject go in objects)
        {
            sum += go.transform.position;
        }
        return sum / objects.Count;
    }

    public Vector3 CenterOfVectors(GameObject[] objects)
    {
        Vector3 sum = Vector3.zero;
        if (objects == null || objects.Length == 0)
        {
            return sum;
        }

        foreach (GameObject go in objects)
        {
            sum += go.transform.position;
        }
        return sum / objects.Length;
    }
}

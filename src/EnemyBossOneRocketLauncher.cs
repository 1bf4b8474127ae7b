/*
 * Aims one boss rocket launcher at the player whose number the boss assigns, finding that player
 * by scanning the "Player" tag every frame. It snaps to the target for its first 0.2 s and turns
 * smoothly after that. Rockets come from the pool, aimed along the launcher's z angle, and get the
 * target player object passed to them.
 */
using UnityEngine;
using PathologicalGames;

public class EnemyBossOneRocketLauncher : MonoBehaviour {
    Vector3 vectorToTarget;
    float angle;
    public GameObject playerGo;
    public byte playerNumber;
    private Quaternion newRotation;
    private float orientTransform;
    private float orientTarget;
    public float elapsedTimeToFlip = 0f;
    public float enemyAimSpeed = 5f;

    void Update() {
        elapsedTimeToFlip += Time.deltaTime;
        // Runs a tag search every frame; when no player has the number, playerGo keeps its last
        // value, and while it is null the launcher does not turn.
        GetPlayer(playerNumber);
        if (elapsedTimeToFlip >= 0.2f && playerGo != null) {
            orientTransform = transform.position.x;
            orientTarget = playerGo.transform.position.x;
            if (orientTransform > orientTarget) {
                newRotation = Quaternion.LookRotation(transform.position - playerGo.transform.position, Vector3.up * -1);
            }
            else {
                newRotation = Quaternion.LookRotation(transform.position - playerGo.transform.position, Vector3.up);
            }
            newRotation.x = 0;
            newRotation.y = 0;
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * enemyAimSpeed);
        }
        else if(playerGo != null){
            vectorToTarget = playerGo.transform.position - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            Vector3 newAngle = new Vector3(0, 0, angle);
            transform.rotation = Quaternion.Euler(newAngle);
        }
    }

    public void Attack() {
        InstantiateBullet("MSEnemyBoss01BulletRocket", transform.localEulerAngles.z);
    }

    public void InstantiateBullet(string bulletName, float angleToShoot) {
        Transform bulletTransform = PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load(bulletName)).transform, new Vector2(transform.position.x, transform.position.y), Quaternion.Euler(0, 0, angleToShoot));
        GameObject rocket = bulletTransform.gameObject;
        rocket.transform.position = new Vector2(transform.position.x, transform.position.y);
        rocket.transform.eulerAngles = new Vector3(0, 0, angleToShoot);
        // The rocket is activated and its BulletRocket receives the current target object, in
        // addition to the shared enemy-shot setup.
        rocket.SetActive(true);
        Bullet bulletScript = rocket.GetComponent<Bullet>();
        bulletScript.isEnemyShot = true;
        bulletScript.killedBy = KilledByManager.KilledBy.MSBossOne;
        BulletRocket bulletRocket = rocket.GetComponent<BulletRocket>();
        bulletRocket.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angleToShoot));
        bulletRocket.playerGo = playerGo;
        AudioManager.Instance.BulletEnemyBoss01Rocket();
    }

    /// <summary>
    /// When several players share the number, the last match in the array wins.
    /// </summary>
    public void GetPlayer(byte playerNumber) {
        GameObject[] aviablePlayers = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < aviablePlayers.Length; i++) {
            if (aviablePlayers[i].GetComponent<PlayerController>().playerNumber == playerNumber) {
                playerGo = aviablePlayers[i];
            }
        }
    }
}

/*
 * Turns a trigger into a one-time enemy spawner. When a Player-tagged collider enters and no spawn
 * has happened yet, OnSpawn runs either directly (offline) or as an RPC. On the master client it
 * plays the music, sound, effect and camera shake. After 1.5 seconds it network-instantiates the
 * enemy and removes the spawner.
 */
using UnityEngine;

public class SpawnEnemy : Photon.MonoBehaviour
{
    public GameObject enemyGO;
    bool wasSpawned;

    void OnTriggerEnter2D(Collider2D coll) {
        if(coll.gameObject.CompareTag("Player") && CanSpawn()) {
            SpawnEnemyGO();
        }
    }

    void SpawnEnemyGO () {
        if (PhotonNetwork.offlineMode) {
            OnSpawn();
        } else {
            // AllBufferedViaServer sends the call to every client, including the sender, and
            // buffers it so that players who join later also receive it.
            photonView.RPC("OnSpawn", PhotonTargets.AllBufferedViaServer);
        }
    }

    [PunRPC]
    public void OnSpawn() {
        // Only the master client acts, so the enemy is created once. wasSpawned is set only on
        // that client, which also blocks repeat triggers there.
        if (!wasSpawned && PhotonNetwork.isMasterClient) {
            wasSpawned = true;
            EffectSpawn();
            Invoke ("InstantiateEnemy", 1.5f);
        }
    }

    void EffectSpawn() {
        // ** Change Soundtrack
        LevelManager.Instance.PlaySoundTrackBossFight();
        AudioManager.Instance.EffectSpawn();
        // The impact sound follows the spawn sound 0.2 seconds later. The effect prefab is placed
        // one unit below the spawner.
        Invoke("EffectSpawnSFXImpact", 0.2f);
        // ** Instantiate Effect
        Instantiate(Resources.Load("EffectSpawnTwo"), new Vector2(transform.position.x, transform.position.y + -1) , Quaternion.identity);
        // ** Camera Shake
        CameraFollowMain.Instance.ShakeSpawn();
    }
   
    void InstantiateEnemy () {
        // ** Instantiate Enemy
        PhotonNetwork.Instantiate(enemyGO.name, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);   
        Destroy(); 
    }  

    void EffectSpawnSFXImpact() {
        AudioManager.Instance.EffectSpawnBoom();
    }

    public bool CanSpawn() {
        return !wasSpawned; 
    }

    void Destroy() {
        if (PhotonNetwork.offlineMode) {
            Destroy(gameObject);
        } else {
            PhotonNetwork.Destroy(gameObject); 
        }
    }

}

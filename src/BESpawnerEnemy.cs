/*
 * Runs a locked combat wave when the player enters its trigger. The camera is frozen and clamped
 * at its current x, and the player is confined to the visible screen. Enemies then spawn one per
 * interval just off either edge. Once spawning has started and no enemies are counted alive,
 * Update releases the camera, restores the player's range and shows the blinking go sign. A
 * spawner that is not the last then destroys itself, while the last one only widens the player's
 * right limit.
 */
using UnityEngine;
using System.Collections;

using PathologicalGames;

public class BESpawnerEnemy : MonoBehaviour {

    public GameObject[] enemyGO;

    public int currentEnemiesSpawned;
    public int numberOfEnemiesToSpawn = 6;
    public float spawnTimeInterval = 1;

    public Transform spawnPosLeft;
    public Transform spawnPosRight;

    private float distance;
    private float leftBorder;
    private float rightBorder;

    public float minPosZ = -14.5f;
    public float maxPosZ = -6.5f;

    public float originalClampMinPosX;
    public float originalClampMaxPosX;

    public bool canDeacttivate;

    public bool blinked;

    public bool isLastSpawner;

    public bool canShowTextGoBlink = true;

    private void Update() {

        // canDeacttivate turns true with the first spawn, so the wave cannot end before any enemy
        // exists.
        if (canDeacttivate && EnemyManagerr.Instance.enemiesLive <= 0 && !isLastSpawner) {

            CameraFollowMain.Instance.clampMinPosX = originalClampMinPosX;
            CameraFollowMain.Instance.clampMaxPosX = originalClampMaxPosX;

            // blinked lets the camera release and the sign start only once, though this block
            // keeps running every frame.
            if (!blinked) {
                blinked = true;
                CameraFollowMain.Instance.cameraFreezed = false;
                if (canShowTextGoBlink) {
                    StartCoroutine(BEImageTextGoBlink());
                }
            }

            GetComponent<BoxCollider>().enabled = false;

            GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUp>().minPosX = -6;
            GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUp>().maxPosX = 135;
        }


        if (canDeacttivate && EnemyManagerr.Instance.enemiesLive <= 0 && isLastSpawner && canShowTextGoBlink) {
            StartCoroutine(BEImageTextGoBlink());
            GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUp>().maxPosX = rightBorder + 5;
        }
    }



    IEnumerator BEImageTextGoBlink() {

        // The flag stays false for the whole six-second sequence, which stops Update from
        // restarting it each frame.
        canShowTextGoBlink = false;

        BEImageTextGo.Instance.animator.SetTrigger("Blink");

        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.TextGoGo();

        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.TextGoGo();

        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.TextGoGo();

        yield return new WaitForSeconds(3.5f);

        BEImageTextGo.Instance.animator.SetTrigger("Hide");
        yield return new WaitForSeconds(1);

        if (!isLastSpawner) {
            this.gameObject.SetActive(false);
            Destroy(this.gameObject);
        }

        // Only the last spawner reaches this point, so its sequence can repeat while the wave
        // stays cleared.
        canShowTextGoBlink = true;
    }


    private void OnTriggerEnter(Collider coll) {
        if (coll.CompareTag("Player")) {

            CameraFollowMain.Instance.cameraFreezed = true;

            // Disabling the collider lets the trigger fire only once.
            GetComponent<BoxCollider>().enabled = false;

            originalClampMinPosX = CameraFollowMain.Instance.clampMinPosX;
            originalClampMaxPosX = CameraFollowMain.Instance.clampMaxPosX;

            CameraFollowMain.Instance.clampMinPosX = CameraFollowMain.Instance.transform.position.x;
            CameraFollowMain.Instance.clampMaxPosX = CameraFollowMain.Instance.transform.position.x;

            // The borders are the world x of the screen's left and right edges, at the depth of
            // spawnPosLeft measured from the main camera.
            distance = (spawnPosLeft.localPosition - Camera.main.transform.position).z;
            leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
            rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;

            GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUp>().minPosX = leftBorder;
            GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUp>().maxPosX = rightBorder;

            SpawnEnemies();

        }
    }

    public void SpawnEnemies() {

        bool spawnLeft = Random.Range(0, 2) == 0;
        Vector3 posOfSpawn = new Vector3();
        posOfSpawn.z = Random.Range(minPosZ, maxPosZ);

        if (spawnLeft) {
            // Enemies appear 6 units beyond the chosen edge, off screen, at y 0 and a random z.
            posOfSpawn = new Vector3(leftBorder - 6, 0, posOfSpawn.z);
        } else {
            posOfSpawn = new Vector3(rightBorder + 6, 0, posOfSpawn.z);
        }

        int randomEnemyNumber = Random.Range(0, enemyGO.Length);
        PhotonNetwork.InstantiateSceneObject(enemyGO[randomEnemyNumber].name, posOfSpawn, Quaternion.identity, 0, null);

        currentEnemiesSpawned++;

        canDeacttivate = true;

        // The count rises before this check, so with numberOfEnemiesToSpawn 6, calls run for
        // counts 1 to 7 and seven enemies spawn.
        if (currentEnemiesSpawned <= numberOfEnemiesToSpawn) {
            Invoke("SpawnEnemies", spawnTimeInterval);
        }

    }

}

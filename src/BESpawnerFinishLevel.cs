/*
 * Stops free scrolling when the player enters its trigger. The camera is frozen and clamped at its
 * current x, and the player is confined between the world x positions of the left and right screen
 * edges.
 */
using UnityEngine;
using System.Collections;

public class BESpawnerFinishLevel : MonoBehaviour {
    public Transform spawnPosLeft;
    public Transform spawnPosRight;

    private float distance;
    private float leftBorder;
    private float rightBorder;

    IEnumerator BEImageTextGoBlink() {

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

        CameraFollowMain.Instance.cameraFreezed = false;

        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }


    private void OnTriggerEnter(Collider coll) {
        if (coll.CompareTag("Player")) {

            CameraFollowMain.Instance.cameraFreezed = true;

            // Turning off the collider keeps this block from running more than once.
            GetComponent<BoxCollider>().enabled = false;

            CameraFollowMain.Instance.clampMinPosX = CameraFollowMain.Instance.transform.position.x;
            CameraFollowMain.Instance.clampMaxPosX = CameraFollowMain.Instance.transform.position.x;

            // Depth is the z distance from the main camera to spawnPosLeft's local position.
            // Viewport x 0 and 1 give the left and right edges at that depth.
            distance = (spawnPosLeft.localPosition - Camera.main.transform.position).z;
            leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
            rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;

            GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUp>().minPosX = leftBorder;
            GameManager.Instance.currentPlayerGO.GetComponent<PlayerControllerBeatEmUp>().maxPosX = rightBorder;

            Debug.Log("FINSH LEVEL");
        }
    }
}

/*
 * Makes an enemy fire bullets at random intervals on the master client. Update counts a timer
 * whose limit is re-rolled between the min and max fields after each check. It starts an attack
 * when the enemy is visible and near the player. The attack flashes the sprite, plays a fuse sound
 * and waits one second, then spawns a pooled bullet facing left or right. Flipping is switched off
 * when the attack begins and restored two seconds after the bullet spawns.
 */
using UnityEngine;
using System.Collections;

using PathologicalGames;

public class BEEnemyShoot : MonoBehaviour {

    public GameObject bulletGO;

    private float lookForSpottedPlayerTimerReset = 2;
    public float lookForSpottedPLayerResetMin = 1;
    public float lookForSpottedPLayerResetMax = 3;
    private float lookForSpottedPLayerTimer;

    public BEEnemyMain beEnemyMain;

    public Transform weaponHead;

    private void Start() {
        if (PhotonNetwork.isMasterClient) {
            lookForSpottedPlayerTimerReset = Random.Range(lookForSpottedPLayerResetMin, lookForSpottedPLayerResetMax);
        }
    }

    private void Update() {

        if (!PlayerManager.Instance.isRoundFinished && PhotonNetwork.isMasterClient && !beEnemyMain.isDead) {

            lookForSpottedPLayerTimer += Time.deltaTime;

            if (lookForSpottedPLayerTimer >= lookForSpottedPlayerTimerReset && GameManager.Instance.canAttackPlayer) {
                lookForSpottedPLayerTimer = 0;

                lookForSpottedPlayerTimerReset = Random.Range(lookForSpottedPLayerResetMin, lookForSpottedPLayerResetMax);

                // GetDistance returns 0 when either object is missing, which also passes the
                // 10-unit check.
                if (beEnemyMain.isVisible && GetDistance(beEnemyMain.player, gameObject) <= 10) {

                    StartCoroutine(AttackAngle (bulletGO.name, beEnemyMain.facingRight));
                }
            }
        }



    }

    IEnumerator AttackAngle (string bulletName, bool facingRight) {
        beEnemyMain.canFlip = false;

        FlashingObject.Instance.MakeObjectFlashSprite(beEnemyMain.spriteRenderer, 25, 0.025f, 1);
        AudioManager.Instance.BombFuse();
        yield return new WaitForSeconds(1);

        // facingRight is the value captured when the attack began, so the shot goes the way the
        // enemy faced a second earlier.
        if (facingRight) {
            InstantiateBullet(bulletName, 0, weaponHead.position);
        } else {
            InstantiateBullet(bulletName, 180, weaponHead.position);
        }
    }

    IEnumerator AttackAngle (string bulletName, float angleToShoot) {
        FlashingObject.Instance.MakeObjectFlashSprite(beEnemyMain.spriteRenderer, 25, 0.025f, 1);
        AudioManager.Instance.BombFuse();
        yield return new WaitForSeconds(1);

        InstantiateBullet(bulletName, angleToShoot, weaponHead.position);
    }

    public void InstantiateBullet(string bulletName, float angleToShoot, Vector3 weaponHead) {

        // Checked again because the enemy may have died during the one-second wind-up.
        if (!beEnemyMain.isDead) {
            CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBROLaser);

            // The prefab is loaded from Resources by name and spawned from the pool named
            // PathLogical at the given position.
            Transform bulletTransform = PoolManager.Pools["PathLogical"].Spawn(((GameObject)Resources.Load(bulletName)).transform, weaponHead, Quaternion.identity);
            GameObject bulletGODuplicate = bulletTransform.gameObject;

			// Only an angle of exactly 0 keeps the bullet unmirrored. Any other angle, such as
			// 180, flips its x scale.
			if (angleToShoot == 0) {
				bulletGODuplicate.transform.localScale = new Vector3(1, 1, 1);
			} else {
				bulletGODuplicate.transform.localScale = new Vector3(-1, 1, 1);
			}

            Bullet bullet = bulletGODuplicate.GetComponent<Bullet>();

            // The Transform field is handed to the bullet, not the Vector3 parameter of the same
            // name.
            bullet.weaponHead = this.weaponHead;

            bullet.isEnemyShot = true;

            AudioManager.Instance.EnemyBigEyeShoot();



            Invoke("CanFlip", 2);
        }
    }


    public void CanFlip() {
        beEnemyMain.canFlip = true;
    }

    private float GetDistance(GameObject source, GameObject target) {

        if (source == null || target == null) {
            return 0;
        }

        return Vector3.Distance(source.transform.position, target.transform.position);

    }
}

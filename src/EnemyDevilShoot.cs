/*
 * Makes an enemy fire short bursts of pooled machine-gun bullets while it is on screen and has
 * spotted a player. Only the master client runs the timer in Update. The timer starts the Shoot
 * coroutine, which spawns bullets through InstantiateBullet 0.1 s apart. Shoot calls
 * SetDirectionInput on the zig-zag mover before each shot and once after the burst.
 */
using System.Collections;
using UnityEngine;

public class EnemyDevilShoot : MonoBehaviour {
	
	private float lookForSpottedPLayer;
	
	public float lookForSpottedPLayerResetMin = 1f;
	public float lookForSpottedPLayerResetMax = 3f;
	
	private EnemyMainXT enemyMainXT;
	private EnemyMovementXT enemyMovementXT;
	private EnemySpottedPlayerXT enemySpottedPlayerXT;
	private EnemyMovementZigZagXT enemyMovementZigZagXT;
	
	/// <summary>
	/// The components are fetched on every client, so that one which becomes the master has them;
	/// Update uses them on the master only.
	/// </summary>
	void Start ()
	{
		enemyMainXT = GetComponent<EnemyMainXT> ();
		enemyMovementXT = GetComponent<EnemyMovementXT> ();
		enemySpottedPlayerXT = GetComponent<EnemySpottedPlayerXT> ();	
		enemyMovementZigZagXT = GetComponent<EnemyMovementZigZagXT> ();	
	}
		
	void Update ()
	{
		if (PhotonNetwork.isMasterClient) {
			lookForSpottedPLayer += Time.deltaTime;
			// The threshold is redrawn every frame between the min and max, so it is not one fixed
			// wait. The timer resets whether or not a burst starts.
			if (lookForSpottedPLayer >= Random.Range (lookForSpottedPLayerResetMin, lookForSpottedPLayerResetMax)) {
				lookForSpottedPLayer = 0;
				if (enemyMainXT.IsVisible () && enemySpottedPlayerXT.spottedPlayer) {
					StartCoroutine (Shoot (enemyMainXT.facingRight));
				}
			}
		}
	}

	IEnumerator Shoot (bool facingRight)
	{
		int counter = 0;
		// Integer Random.Range excludes the top value, giving 1 to 3. Because the loop runs while
		// counter <= total, a burst has 2 to 4 bullets.
		int numTotalBullets = Random.Range (1, 4);

		while (counter <= numTotalBullets) {
			enemyMovementZigZagXT.SetDirectionInput (-1);
			if (facingRight) {
				// The spread is -4 to 3 degrees. Left-facing shots add 180, giving 176 to 183.
				InstantiateBullet (Random.Range (-4, 4), new Vector2 (transform.position.x + 0.4f, transform.position.y + 0.3f));
			} else {
				InstantiateBullet (180 + Random.Range (-4, 4), new Vector2 (transform.position.x - 0.4f, transform.position.y + 0.3f));
			}
			yield return new WaitForSeconds (0.1f);
			counter++;
		}
		enemyMovementZigZagXT.SetDirectionInput (-1);
		yield return new WaitForSeconds (0.1f);
	}
	
	public void InstantiateBullet (float angleToShoot, Vector3 weaponHead)
	{
		Transform bulletTransform = 
			PathologicalGames.PoolManager.Pools ["PathLogical"].Spawn (((GameObject)Resources.Load ("XTBulletMachineGun")).transform, weaponHead, Quaternion.Euler (0f, 0f, angleToShoot));
		Bullet bulletScript = bulletTransform.GetComponent<Bullet> ();
		// Flagging the bullet as an enemy shot makes EnemyMainXT's trigger skip it as player fire.
		bulletScript.isEnemyShot = true;
		bulletScript.killedBy = KilledByManager.KilledBy.XTEnemyDevil;
		bulletScript.SetVelocity (angleToShoot);
		AudioManager.Instance.BulletMachineGun ();
	}
}

/*
 * On the master client, while the parent enemy is airborne, this resets the zig-zag mover's
 * stopped timer and picks a random direction input each frame.
 */
using UnityEngine;

public class EnemyMovementGroundedXT : Photon.MonoBehaviour {

	private EnemyMovementZigZagXT enemyMovementZigZagXT;
	private EnemyMainXT enemyMainXT;

	private float elapsedTime;

	// Use this for initialization
	void Start () {
		enemyMainXT = GetComponentInParent<EnemyMainXT> ();
		enemyMovementZigZagXT = GetComponentInParent<EnemyMovementZigZagXT> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (PhotonNetwork.isMasterClient) {
			if (!enemyMainXT.isGrounded) {
				enemyMovementZigZagXT.elapsedTimeStopped = 0;
				// Range(-2, 1) yields -2, -1 or 0. Two of the three values send -1, and 0 sends 0
				// when facing right or 1 when facing left.
				switch (Random.Range (-2, 1)) {
				case -1:
					enemyMovementZigZagXT.SetDirectionInput (-1);
					break;
				case -2:
					enemyMovementZigZagXT.SetDirectionInput (-1);
					break;
				case 0:
					if (enemyMainXT.facingRight) {
						enemyMovementZigZagXT.SetDirectionInput (0);
					} else {
						enemyMovementZigZagXT.SetDirectionInput (1);
					}
					break;
				}
			}
		}
	}
}

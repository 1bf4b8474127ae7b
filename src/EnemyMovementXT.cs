/*
 * Walks the enemy on the master client after a start delay. A positive inputX faces it right and a
 * negative one faces it left. Either way, it advances by speed per second, and the animator's
 * Velocity gets the input's magnitude.
 */
using UnityEngine;

public class EnemyMovementXT : Photon.MonoBehaviour {

	public float speed = 2f;
	[HideInInspector]
	public float inputX;
	private float elapsedTimeToStartMovement;
	private float timeToStartMovement = 0.5f;
	
	private float waitToFlipAgain;
	private bool canFlipAgain;
	
	private EnemyMainXT enemyMainXT;
	
	private Vector2 movement;
	private Rigidbody2D enemyRigidbody2D ;

	void Start ()
	{
		enemyMainXT = GetComponent<EnemyMainXT> ();
		enemyRigidbody2D = GetComponent<Rigidbody2D> ();
		inputX = 1;
		// This overrides the 0.5 field value, so movement starts after 1 s.
		timeToStartMovement = 1;
	}

	void Update ()
	{
		if (PhotonNetwork.isMasterClient) {
			elapsedTimeToStartMovement += Time.deltaTime;
			if (elapsedTimeToStartMovement >= timeToStartMovement) {		
				if (!enemyMainXT.isDead) {			
					if (inputX > 0) {	
						enemyMainXT.facingRight = true;
						gameObject.transform.eulerAngles = Vector2.zero;
						// Translate uses local space, so after the 180-degree turn, Vector2.right
						// moves the enemy left in world space. At speed 2, it covers 2 units per
						// second.
						gameObject.transform.Translate (Vector2.right * speed * Time.deltaTime);
					}
					//Is Looking left
					if (inputX < 0) {	
						enemyMainXT.facingRight = false;
						gameObject.transform.eulerAngles = new Vector2 (0, 180);
						gameObject.transform.Translate (Vector2.right * speed * Time.deltaTime);
					}
					enemyMainXT.animator.SetFloat ("Velocity", Mathf.Abs (inputX));
				}
			}
		}
	}
}

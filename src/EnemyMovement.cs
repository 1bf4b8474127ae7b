using UnityEngine;

using Photon;

/// <summary>
/// Movement for the enemies.
/// </summary>
public class EnemyMovement : Photon.MonoBehaviour
{
	/// <summary>
	/// The speed of the enemy.
	/// </summary>
	public float speed = 2f;

	/// <summary>
	/// The time to start the movement.
	/// </summary>
	private float timeToStartMovement = 0.5f;
	
	/// <summary>
	/// The time to start the movement min.
	/// </summary>
	public float timeToStartMovementMin = 4f;
	
	/// <summary>
	/// The time to start the movement max.
	/// </summary>
	public float timeToStartMovementMax = 6f;

	/// <summary>
	/// The enemy main script.
	/// </summary>
	private EnemyMainTD enemyMain;

	/// <summary>
	/// The movement of this enemy.
	/// </summary>
	private Vector2 movement;
	
	/// <summary>
	/// The enemy's rigidbody.
	/// </summary>
	private Rigidbody2D enemyRigidbody2D;
	
	/// <summary>
	/// The input x.
	/// </summary>
	[HideInInspector]
	public float inputX;

	/// <summary>
	/// The input y.
	/// </summary>
	[HideInInspector]
	public float inputY;

	/// <summary>
	/// The elapsed time to start movement.
	/// </summary>
	private float elapsedTimeToStartMovement = 0;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
	{
		enemyMain = GetComponent<EnemyMainTD>();
		enemyRigidbody2D = GetComponent<Rigidbody2D>();

		if (PhotonNetwork.isMasterClient) 
		{
			inputX = Random.Range (-1f, 1f);
			inputY = Random.Range (-1f, 1f);

			// Options to start move
			timeToStartMovement = Random.Range(timeToStartMovementMin, timeToStartMovementMax);
		}
	}

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
	{
		if (PhotonNetwork.isMasterClient) 
		{
			// Wait a little time for move
			elapsedTimeToStartMovement += Time.deltaTime;
			
			if (elapsedTimeToStartMovement >= timeToStartMovement)
			{
				if (enemyMain.isDead || enemyMain.isPunching)
				{
					movement = Vector2.zero;
					enemyRigidbody2D.velocity = movement;
					enemyMain.animator.SetTrigger("Idle");
				}
				else
				{
					movement = new Vector2(speed * inputX, speed * inputY);
					// Inputs are not normalized, so the speed cap in FixedUpdate keeps diagonal or
					// large inputs to the set speed.
					enemyRigidbody2D.velocity = movement;
					
					// Only positive inputs start the walking animation; purely negative movement
					// sends no trigger here.
					if (inputX > 0 || inputY > 0)
					{
						enemyMain.animator.SetTrigger("Walking");
					}
					
					if (inputX == 0 && inputY == 0)
					{
						enemyMain.animator.SetTrigger("Idle");
					}
				}
			}
		}

		// Enemy always with walking animation not depending of Master Client
		if (movement.x > 0 || movement.y > 0)
		{
			enemyMain.animator.SetTrigger("Walking");
		}
		
		if (movement.x == 0 && movement.y == 0)
		{
			enemyMain.animator.SetTrigger("Idle");
		}
	}

    /// <summary>
    /// Fix update this instance.
    /// </summary>
    void FixedUpdate()
	{
		if (PhotonNetwork.isMasterClient) 
		{
			if (!enemyMain.isDead)
			{
				// Caps speed after physics forces too, so knockback only lasts until this step
				// scales velocity back, except while the enemy is dead.
				if (enemyRigidbody2D.velocity.magnitude > speed)
				{
					enemyRigidbody2D.velocity = enemyRigidbody2D.velocity.normalized * speed;
				}
			}
		}
	}
}

using UnityEngine;
using Photon;

/// <summary>
/// Class utilized for simple sprites enemies MS and GB that just go to random directions.
/// </summary>
public class EnemyMovementZigZag : Photon.MonoBehaviour
{
	/// <summary>
	/// The minimum range for the direction input of the enemy movement script.
	/// </summary>
	public float rangeMin = -1;

	/// <summary>
	/// The maximum range for the direction input of the enemy movement script.
	/// </summary>
	public float rangeMax = 1;

	/// <summary>
	/// Activate flip sprite.
	/// </summary>
	public bool flipSprite = true;

	/// <summary>
	/// Defines if the character should stop, after walk some seconds.
	/// </summary>
	public bool walkAndStop = false;

	/// <summary>
	/// The reset elapsed time stopped.
	/// </summary>
	public float elapsedTimeStoppedReset = 3;

	/// <summary>
	/// The elapsed time stopped.
	/// </summary>
	private float elapsedTimeStopped = 0;
	
	/// <summary>
	/// The enemy main script.
	/// </summary>
	private EnemyMainTD enemyMain;

	/// <summary>
	/// The enemy movement.
	/// </summary>
	private EnemyMovement enemyMovement;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
	{
		if (PhotonNetwork.isMasterClient) 
		{
			enemyMain = GetComponent<EnemyMainTD>();
			enemyMovement = GetComponent<EnemyMovement>();
		}
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if (PhotonNetwork.isMasterClient && walkAndStop) 
		{
			// Elapsed time
			elapsedTimeStopped += Time.deltaTime;
			
			if (elapsedTimeStopped >= elapsedTimeStoppedReset)
			{
				elapsedTimeStopped = 0;
				// Integer Random.Range excludes 4, giving cases -1 to 3: stop, or walk left or
				// right with a random vertical drift, with right and left each twice as likely as
				// stopping.
				SetDirectionInput(Random.Range (-1, 4));	
			}
		}
	}

	/// <summary>
	/// Sets the direction for the input of the movement script.
	/// </summary>
	/// <param name="currentColliderPosition">Current collider position.</param>
	public void SetDirectionInput(int currentColliderPosition)
	{
		// enemyMain and enemyMovement are only assigned on the master client, so calls from other
		// clients must stop here.
		if (PhotonNetwork.isMasterClient) 
		{
			switch (currentColliderPosition)
			{
			case -1:
				enemyMain.animator.SetTrigger("Idle");
				enemyMovement.inputX = 0f;
				enemyMovement.inputY = 0f;
				
				if(flipSprite  == true)
				{
					enemyMain.SetFaceRight(false);
				}
				break;
				
			case 0:
				enemyMain.animator.SetTrigger("Walking");
				enemyMovement.inputX = -1f;
				enemyMovement.inputY = Random.Range(rangeMin, rangeMax);
				
				if(flipSprite  == true)
				{
					enemyMain.SetFaceRight(false);
				}
				break;

			case 1:
				enemyMain.animator.SetTrigger("Walking");
				enemyMovement.inputX = 1f;
				enemyMovement.inputY = Random.Range(rangeMin, rangeMax);
				
				if(flipSprite  == true)
				{
					enemyMain.SetFaceRight(true);
				}
				break;

			case 2:
				enemyMain.animator.SetTrigger("Walking");
				enemyMovement.inputX = 1f;
				enemyMovement.inputY = Random.Range(rangeMin, rangeMax);
				
				if(flipSprite  == true)
				{
					enemyMain.SetFaceRight(true);
				}
				break;

			case 3:
				enemyMain.animator.SetTrigger("Walking");
				enemyMovement.inputX = -1f;
				enemyMovement.inputY = Random.Range(rangeMin, rangeMax);

				if(flipSprite  == true)
				{
					enemyMain.SetFaceRight(false);
				}
				break;
				
			default:
				break;
			}
		}
	}
}

using UnityEngine;
using Photon;

/// <summary>
/// Class utilized for normal enemies MS and GB and HS.
/// </summary>
public class EnemyMovementFollowPlayerSpotted : Photon.MonoBehaviour
{
	/// <summary>
	/// Time for Raycasting know if player was spotted.
	/// </summary>
	public float lookForSpottedPLayerReset = 2;
	
	/// <summary>
	/// Time elapsed for Raycasting know if player was spotted.
	/// </summary>
	private float lookForSpottedPLayer = 0;
	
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
		enemyMain = GetComponent<EnemyMainTD>();
		enemyMovement = GetComponent<EnemyMovement>();
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Line of sight is checked every 2 seconds by default rather than every frame, since each
		// check searches all players and casts a line.
		if (PhotonNetwork.isMasterClient) 
		{
			lookForSpottedPLayer += Time.deltaTime;
	
			if (lookForSpottedPLayer >= lookForSpottedPLayerReset)
			{
				lookForSpottedPLayer = 0;
				
				// Players must be within 8 units and in clear sight; chasing uses the raw offset
				// as input, and the speed cap in EnemyMovement limits the result.
				if(enemyMain.RaycastingNearestPlayerIntoMaxDistance(8))
				{
					enemyMovement.inputX = enemyMain.vectorToTarget.x;
					enemyMovement.inputY = enemyMain.vectorToTarget.y;
					
					enemyMain.FaceRight();
				}	
			}
		}
	}
}

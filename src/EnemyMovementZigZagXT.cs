using UnityEngine;

/// <summary>
/// The platform twin of EnemyMovementZigZag: walks the XT enemy left or right, or stops it,
/// through EnemyMovementXT's input.
/// </summary>
public class EnemyMovementZigZagXT : Photon.MonoBehaviour {

	/// <summary>
	/// Defines if the character should stop, after walk some seconds.
	/// </summary>
	public bool walkAndStop = false;

	/// <summary>
	/// The reset elapsed time stopped.
	/// </summary>
	public float elapsedTimeStoppedReset = 3;

	/// <summary>
	/// The elapsed time stopped. EnemyMovementGroundedXT sets it back to 0 at a ledge, so the
	/// turn it makes there lasts a full period.
	/// </summary>
	[HideInInspector]
	public float elapsedTimeStopped = 0;

	private EnemyMovementXT enemyMovementXT;

	void Start ()
	{
		enemyMovementXT = GetComponent<EnemyMovementXT> ();
	}

	void Update ()
	{
		if (PhotonNetwork.isMasterClient && walkAndStop) {
			elapsedTimeStopped += Time.deltaTime;

			if (elapsedTimeStopped >= elapsedTimeStoppedReset) {
				elapsedTimeStopped = 0;
				// The integer Random.Range excludes 2: stop, walk left or walk right.
				SetDirectionInput (Random.Range (-1, 2));
			}
		}
	}

	/// <summary>
	/// -1 stops the enemy, 0 walks it left and 1 walks it right. EnemyMovementXT turns the
	/// sprite and sets the animator from the input.
	/// </summary>
	public void SetDirectionInput (int direction)
	{
		// Only the master client moves the enemy.
		if (PhotonNetwork.isMasterClient) {
			switch (direction) {
			case -1:
				enemyMovementXT.inputX = 0f;
				break;
			case 0:
				enemyMovementXT.inputX = -1f;
				break;
			case 1:
				enemyMovementXT.inputX = 1f;
				break;
			}
		}
	}
}

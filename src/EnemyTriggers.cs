/*
 * Turns an enemy's zig-zag movement when something enters this trigger, on the master client only.
 * After each touch the collider stays off for about 1.9 s, and the whole object deactivates once
 * the parent EnemyMainTD is dead.
 */
using UnityEngine;

public class EnemyTriggers : Photon.MonoBehaviour 
{
	public int position;

	private EnemyMovementZigZag enemyMovementZigZag;
	private EnemyMainTD enemyMain;

	private float elapsedTime;

	void Start()
	{
		if (PhotonNetwork.isMasterClient) 
		{
			enemyMain = GetComponentInParent <EnemyMainTD> ();
			enemyMovementZigZag = GetComponentInParent<EnemyMovementZigZag> ();
		}
	}

	void Update()
	{
		if (PhotonNetwork.isMasterClient) 
		{
			if (enemyMain.isDead) 
			{
				GetComponent<Collider2D> ().enabled = false;
				this.gameObject.SetActive (false);
			} else 
			{
				elapsedTime += Time.deltaTime;
				// elapsedTime keeps growing after this point, so the collider is enabled again on
				// each frame until the next touch resets the timer.
				if (elapsedTime >= 1.9f) 
				{
					GetComponent<Collider2D> ().enabled = true;
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (PhotonNetwork.isMasterClient)
		{
			if (enemyMovementZigZag != null)
			{
				// Any collider entering hands position to the zig-zag movement as its new
				// direction input.
				enemyMovementZigZag.SetDirectionInput (position);
				GetComponent<Collider2D> ().enabled = false;
				elapsedTime = 0f;
			}
		}
	}
}

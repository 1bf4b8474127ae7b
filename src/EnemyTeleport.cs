/*
 * Moves an enemy between TileGround tiles with a fade out and a fade in. Only the master client's
 * Update starts Teleport. The sprite alpha fade runs in Update on every client, in the direction
 * turnTrasparent gives it. Teleport also clears hitDamage and moves the object and its collider to
 * layer 22 for its whole run, then restores hitDamage and layer 9 at the end.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every 1 to 3 seconds, unless a teleport is under way, the master client fades the enemy out,
/// moves it to a random TileGround tile and fades it back in.
/// </summary>
public class EnemyTeleport : MonoBehaviour 
{
	private EnemyMainTD enemyMain;

	private float timeToNextTeleport;
	private float timeToNextTeleportRandom = 2f;
	public float timeToNextTeleportResetMin = 1f;
	public float timeToNextTeleportResetMax = 3f;

	GameObject[] grounds;
	private GameObject groundSelected;

	private bool turnTrasparent;

	void Start () 
	{
		enemyMain = GetComponent<EnemyMainTD> ();
		// Tiles are gathered once in Start, so tiles tagged later are never chosen.
		grounds = GameObject.FindGameObjectsWithTag ("TileGround");
		timeToNextTeleportRandom=Random.Range(timeToNextTeleportResetMin,timeToNextTeleportResetMax);
	}
		
	void Update () 
	{
		if (PhotonNetwork.isMasterClient)
		{
			timeToNextTeleport += Time.deltaTime;
			if (timeToNextTeleport >= timeToNextTeleportRandom) 
			{
				timeToNextTeleport = 0;
				timeToNextTeleportRandom=Random.Range(timeToNextTeleportResetMin,timeToNextTeleportResetMax);
				// The enemy is invincible only while a teleport runs, so teleports never overlap.
				if (!enemyMain.isDead && !enemyMain.isInvincible) 
				{
					StartCoroutine (Teleport ());
				}
			}
		}

		if (turnTrasparent) 
		{
			// Alpha changes by 0.006 per frame, not per second, so a full fade takes about 167
			// frames. The >= and <= checks let it step slightly past 0 or 1.
			if (enemyMain.sprite.color.a >= 0f) 
			{
				enemyMain.sprite.color -= new Color (0f, 0f, 0f, 0.006f);
			}
		}

		if (!turnTrasparent) 
		{
			if (enemyMain.sprite.color.a <= 1f) 
			{
				enemyMain.sprite.color += new Color (0f, 0f, 0f, 0.006f);
			}
		}

	}

	IEnumerator Teleport()
	{
		// The integer Range excludes grounds.Length, so any tile index from 0 to Length-1 can be
		// picked.
		int groundIndex = Random.Range (0, grounds.Length);

		groundSelected = grounds [groundIndex];

		enemyMain.isInvincible = true;

		gameObject.layer = 22;
		enemyMain.enemyCollider.gameObject.layer = 22;
		enemyMain.sprite.color = new Color(1f, 1f, 1f, 1f);
		turnTrasparent=true;
		FlashingObject.Instance.MakeObjectFlashSprite (enemyMain.sprite, 50, 0.025f, 0);
		enemyMain.hitDamage = false;
		// At 60 frames per second, 3 s is 180 frames, which is enough for the 167-frame fade to
		// finish before the jump.
		yield return new WaitForSeconds (3f);
		transform.position=groundSelected.transform.position;
		enemyMain.sprite.color = new Color(1f, 1f, 1f, 0f);
		turnTrasparent=false;
		FlashingObject.Instance.MakeObjectFlashSprite (enemyMain.sprite, 50, 0.025f, 0);

		yield return new WaitForSeconds (3f);
		enemyMain.hitDamage = true;
		enemyMain.isInvincible = false;
		gameObject.layer = 9;
		enemyMain.enemyCollider.gameObject.layer = 9;
	}
}

/*
 * Runs a four-legged brawler enemy. The master client's Update advances timers, tracks the player
 * and clamps x, FixedUpdate turns the random inputs from BehaviourCoroutine into rigidbody
 * velocity, and Dead, a Photon RPC, marks the enemy dead. It starts its own attacks: when the
 * cooldown passes it raises punchStrong and fires the animator's Attack trigger. It also turns to
 * face the player on every frame. BEEnemyFourFeetSprite, found on this object or a child, calls
 * back into this class for speed changes and knock-backs.
 */
using UnityEngine;
using System.Collections;

public class BEEnemyFourFeet : BEEnemyMain 
{
	void Update()
	{
		// Grounding is updated before the master-client check, so each client drives IsGrounded
		// itself.
		isGrounded = Physics.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
		animator.SetBool("IsGrounded", isGrounded);

		if (!PhotonNetwork.isMasterClient)
			return;

		if (isDead)
		{
			// 3 lies outside the 0 to 2 range the coroutine draws from, so it marks death.
			enemyState = 3;
		} 
		else
		{
			hitTime += Time.deltaTime;

			attackTimer += Time.deltaTime;
			directionWithLagTimer += Time.deltaTime;

			if (hitTime >= hitTimeReset)
			{
				hited = false;
				hitTime = 0;
			}

			if (!PlayerManager.Instance.isRoundFinished)
			{
				// An attack fires at most once per attackTimerReset seconds, never while hited,
				// and only while the round runs and GameManager allows it.
				if (attackTimer >= attackTimerReset && !hited)
				{
					if (GameManager.Instance.canAttackPlayer)
					{
						canAttackPlayer = true;
						attackTimer = 0;
						// punchStrong is raised with each attack and is not lowered anywhere in
						// this class.
						punchStrong = true;

						animator.SetTrigger("Attack");
					}
				}
			}

			if (directionWithLagTimer >= directionWithLagTimerReset)
			{
				directionWithLagTimer = 0;
				// The chase direction is sampled from last frame's vector every
				// directionWithLagTimerReset seconds, and the 0.001 keeps it finite at distance 0.
				directionWithLag = (vectorToTarget) / (distance + 0.001f);
			}

			if (player != null)
			{
				// There is no canFlip gate here, so the enemy mirrors localScale.x toward the
				// player on every frame.
				if (player.transform.position.x < transform.position.x)
				{
					facingRight = false;
					gameObject.transform.localScale = new Vector3(-1, 1, 1);
				}
				else
				{
					facingRight = true;
					gameObject.transform.localScale = new Vector3(1, 1, 1);
				}
			}
			
			isVisible = IsVisible(spriteRenderer);

			if (player != null)
			{
				vectorToTarget = player.transform.position - transform.position;
			}

			distance = vectorToTarget.magnitude;
			// direction is the exact unit vector, while FixedUpdate steers by the lagged
			// directionWithLag instead.
			direction = vectorToTarget / distance;

			transform.position = new Vector3(Mathf.Clamp(transform.position.x, minPosX, maxPosX), transform.position.y, transform.position.z);
		} 
	}

	void FixedUpdate()
	{
		// Velocity is written only while the enemy is alive and not hited.
		if (!isDead && !hited)
		{
			if (player != null)
			{
				if (hited)
				{
					animator.SetFloat("Velocity", 0);
					rigidBody.velocity = Vector3.zero;
				}
				else
				{
					animator.SetFloat("Velocity", (Mathf.Abs(rigidBody.velocity.x) + Mathf.Abs(rigidBody.velocity.z)));

					// State 1 uses the grid inputs alone. With inputX 1, inputY -1 and speed m,
					// the velocity is (m, y, -m), and the clamp below then scales the whole
					// vector, y included, back to maxSpeed.
					if (enemyState == 1)
					{
						rigidBody.velocity = new Vector3(inputX * currentSpeed, rigidBody.velocity.y, inputY * currentSpeed);
					}
					else
					{
						rigidBody.velocity = new Vector3((directionWithLag.x + inputX) * currentSpeed, rigidBody.velocity.y, (directionWithLag.z + inputY) * currentSpeed);
					}
					if (rigidBody.velocity.magnitude > maxSpeed)
					{
						rigidBody.velocity = rigidBody.velocity.normalized * maxSpeed;
					}
				}
			}
		}
	}

	public override void Behaviour() 
	{
		StartCoroutine(BehaviourCoroutine());
	}

	IEnumerator BehaviourCoroutine()
	{
		while (true)
		{
			// Draws 0 (idle), 1 (wander) or 2 (chase) with equal odds, and holds each for the
			// random wait in its case.
			enemyState = Random.Range(0, 3);
			
			switch (enemyState)
			{
				case 0:
					inputX = 0;
					inputY = 0;
					currentSpeed = 0;
					yield return new WaitForSeconds(Random.Range(0.6f, 1f));
	
					break;
	
				case 1:
					// Each axis gets -1, 0 or 1.
					inputX = Random.Range(-1, 2);
					inputY = Random.Range(-1, 2);
					currentSpeed = maxSpeed;
					yield return new WaitForSeconds(Random.Range(0.8f, 1.2f));
	
					break;
	
				case 2:
					inputX = 0;
					inputY = 0;
					currentSpeed = maxSpeed;
					yield return new WaitForSeconds(Random.Range(0.8f, 1.3f));
	
					break;
			}
		}
	}

	public override void Hit (int damage)
	{
	}

	public override void Hit(int damage, PlayerController playerController)
	{
		// This plays sounds only, and only when the enemy is alive and hited.
		if (!isDead && hited)
		{
			AudioManager.Instance.PunchOne();
			AudioManager.Instance.PlayerHitted();
		}
	}

	/// <summary>
	/// On every receiving client this sets the dead tag, layer 11 and the animator flags.
	/// Knock-back and the one-in-four drop of item 0 to 8 happen only offline or on the master.
	/// </summary>
	[PunRPC]
	public override void Dead()
	{
		isDead = true;
		animator.SetBool("IsDead", isDead);

		gameObject.tag = "EnemyDead";
		gameObject.layer = 11; //Enemy Layer Dead
		AudioManager.Instance.EnemyFourFeetDead();

		if (PhotonNetwork.offlineMode)
		{
			if (GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.BE)
			{
				KnockBack(20, 5f);
				isGrounded = false;
				isDead = true;
				animator.SetInteger("KickedNumber", 0);
				animator.SetBool("IsDead", true);
				animator.SetBool("IsGrounded", false);
			}
			if (Random.Range(0, 4) == 0)
				DropItem(Random.Range(0, 9));
		}
		else if (PhotonNetwork.isMasterClient)
		{
			if (GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.BE)
			{
				KnockBack(20, 5f);
				isGrounded = false;
				isDead = true;
				animator.SetInteger("KickedNumber", 0);
				animator.SetBool("IsDead", true);
				animator.SetBool("IsGrounded", false);
			}
			if (Random.Range(0, 4) == 0)
				DropItem(Random.Range(0, 9));
		}
	}

	public override void HitAudio()
	{
		// This enemy answers hits with the metal punch sound.
		AudioManager.Instance.PunchMetal();
		AudioManager.Instance.PlayerHitted();
	}
}

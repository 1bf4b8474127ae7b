/*
 * Drives a brawler enemy that picks random idle, wander and chase states and drifts toward its
 * player through rigidbody velocity. Update checks grounding on every client, and only on the
 * master client advances the hit, attack and lag timers, turns toward the player, refreshes the
 * target vector and clamps x. FixedUpdate turns the inputX, inputY and currentSpeed set by
 * BehaviourCoroutine into velocity, and Behaviour must be called to start that coroutine. Dead, a
 * Photon RPC, gives the enemy its dead tag and layer, and offline or on the master it also knocks
 * the body back and may drop an item.
 */
using UnityEngine;
using System.Collections;

public class BEEnemyBigEye : BEEnemyMain 
{
	void Update()
	{
		// The ground check runs before the master-client return, so each client sets the
		// animator's IsGrounded from its own physics.
		isGrounded = Physics.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
		animator.SetBool("IsGrounded", isGrounded);

		// All AI timers, tracking and position clamping below run only on the master client.
		if (!PhotonNetwork.isMasterClient)
			return;
		
		if (isDead)
		{
			// 3 lies outside the 0 to 2 range that BehaviourCoroutine draws from, so it marks the
			// dead state.
			enemyState = 3;
		} 
		else
		{
			hitTime += Time.deltaTime;

			attackTimer += Time.deltaTime;
			directionWithLagTimer += Time.deltaTime;

			// hited stays true for up to hitTimeReset seconds after a hit, and while it is true no
			// attack is armed and FixedUpdate leaves velocity alone.
			if (hitTime >= hitTimeReset)
			{
				hited = false;
				hitTime = 0;
			}

			if (!PlayerManager.Instance.isRoundFinished)
			{
				// attackTimer keeps growing until every condition holds, so the attack is armed on
				// the first frame the cooldown has passed, no hit is active and GameManager allows
				// attacks.
				if (attackTimer >= attackTimerReset && !hited)
				{
					if (GameManager.Instance.canAttackPlayer)
					{
						canAttackPlayer = true;
						attackTimer = 0;
					}
				}
			}

			if (directionWithLagTimer >= directionWithLagTimerReset)
			{
				directionWithLagTimer = 0;
				// This uses the previous frame's vectorToTarget and distance, since both are
				// refreshed further down, and it is resampled only every
				// directionWithLagTimerReset seconds, so the chase trails the player. The 0.001
				// keeps the division finite at distance 0: a vector of (3,0,4) with distance 5
				// gives about (0.6,0,0.8).
				directionWithLag = (vectorToTarget) / (distance + 0.001f);
			}

			if (player != null)
			{
				// Facing mirrors the whole object through localScale.x, and only while canFlip is
				// true.
				if (canFlip)
				{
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
			}
			
			isVisible = IsVisible(spriteRenderer);

			if (player != null)
			{
				vectorToTarget = player.transform.position - transform.position;
			}

			distance = vectorToTarget.magnitude;
			direction = vectorToTarget / distance;
			// The angle is taken in the x-z ground plane, in degrees from +x toward +z.
			angle = Mathf.Atan2(vectorToTarget.z, vectorToTarget.x) * Mathf.Rad2Deg;

			// Only x is clamped to the range minPosX to maxPosX, and y and z stay free.
			transform.position = new Vector3(Mathf.Clamp(transform.position.x, minPosX, maxPosX), transform.position.y, transform.position.z);
		} 
	}

	void FixedUpdate()
	{
		// Velocity is written only while the enemy is alive and not hited, so a velocity set
		// elsewhere during a hit is not overwritten here.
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
					// The animator gets the sum of the absolute x and z speeds from the last
					// physics step, not the true magnitude, and y is left out.
					animator.SetFloat("Velocity", (Mathf.Abs(rigidBody.velocity.x) + Mathf.Abs(rigidBody.velocity.z)));

					// State 1 moves on the grid inputs alone. Other states add the inputs to the
					// lagged chase direction, so state 0 stands still at speed 0 and state 2
					// chases at maxSpeed.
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
						// The speed is scaled down to maxSpeed, so an idle enemy still falls.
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
			// Each of the three states is equally likely, and each call to Behaviour starts
			// another endless loop that writes these same fields.
			enemyState = Random.Range(0, 3);
			
			switch (enemyState)
			{
				case 0:
					inputX = 0;
					inputY = 0;
					currentSpeed = 0;
					// Each state holds for a random time: 0.6 to 1 s idle, 0.8 to 1.2 s wandering,
					// 0.8 to 1.3 s chasing.
					yield return new WaitForSeconds(Random.Range(0.6f, 1f));
	
					break;
	
				case 1:
					// Integer Random.Range excludes its upper bound, so each axis gets -1, 0 or 1.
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

	/// <summary>
	/// This plays sounds only, and only when the enemy is alive and already flagged hited. damage
	/// and playerController are not read.
	/// </summary>
	public override void Hit(int damage, PlayerController playerController)
	{
		if (!isDead && hited)
		{
			AudioManager.Instance.PunchOne();
			AudioManager.Instance.PlayerHitted();
		}
	}

	/// <summary>
	/// As an RPC this runs on every receiving client, so tag, layer 11 and the IsDead flag change
	/// everywhere, while knock-back and drops happen only offline or on the master.
	/// </summary>
	[PunRPC]
	public override void Dead()
	{
		isDead = true;
		animator.SetBool("IsDead", isDead);

		gameObject.tag = "EnemyDead";
		gameObject.layer = 11; //Enemy Layer Dead

		AudioManager.Instance.EnemyBigEyeDead();

		if (PhotonNetwork.offlineMode)
		{
			if (GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.BE)
			{
				// In the BE cartridge the body is launched with KnockBack(20, 5f), and the
				// animator is set dead and airborne with KickedNumber 0.
				KnockBack(20, 5f);
				isGrounded = false;
				isDead = true;
				animator.SetInteger("KickedNumber", 0);
				animator.SetBool("IsDead", true);
				animator.SetBool("IsGrounded", false);
			}
			// Random.Range(0, 4) == 0 gives a one-in-four chance, and the dropped item index is 0
			// to 8.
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

	/// <summary>
	/// Unlike the Hit overload, this plays both sounds without any check.
	/// </summary>
	public override void HitAudio()
	{
		AudioManager.Instance.PunchOne();
		AudioManager.Instance.PlayerHitted();
	}
}

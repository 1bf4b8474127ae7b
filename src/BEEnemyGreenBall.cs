/*
 * Runs a ball enemy that wanders and chases like the other BE brawlers and adds a charge.
 * BehaviourCoroutine picks one of four states. In state 3 the ball turns invincible and flashes,
 * waits, then rushes at 15 along a locked heading with an attack box active. isRunning freezes the
 * lagged direction and facing during the charge and selects which velocity rule FixedUpdate
 * applies. Dead, a Photon RPC, turns the attack box off and stops every coroutine on the receiving
 * client.
 */
using UnityEngine;
using System.Collections;

public class BEEnemyGreenBall : BEEnemyMain 
{
	public float maxSpeedOriginal;
	public bool isRunning;
	/// <summary>
	/// This object is active only during a charge, and Dead turns it off.
	/// </summary>
	public GameObject attackBoxCollier;

	void Update()
	{
		isGrounded = Physics.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
		animator.SetBool("IsGrounded", isGrounded);

		if (!PhotonNetwork.isMasterClient)
			return;

		if (isDead)
		{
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

			// During a charge directionWithLag is not refreshed, so the rush keeps the heading it
			// had when the charge began.
			if (!isRunning)
			{
				if (directionWithLagTimer >= directionWithLagTimerReset)
				{
					directionWithLagTimer = 0;
					directionWithLag = (vectorToTarget) / (distance + 0.001f);
				}
			}

			if (player != null)
			{
				// Facing is frozen while the ball runs.
				if (!isRunning)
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

			transform.position = new Vector3(Mathf.Clamp(transform.position.x, minPosX, maxPosX), transform.position.y, transform.position.z);
		} 
	}

	void FixedUpdate()
	{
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

					// Each rule needs both a state and a running flag: state 1 or 2 only when not
					// running, state 3 only when running. State 0 matches no rule, so its velocity
					// is left as it was.
					if ((enemyState == 1) && (!isRunning))
					{
						rigidBody.velocity = new Vector3(inputX * currentSpeed, rigidBody.velocity.y, inputY * currentSpeed);
					}
					if ((enemyState == 2) && (!isRunning))
					{
						rigidBody.velocity = new Vector3((directionWithLag.x + inputX) * currentSpeed, rigidBody.velocity.y, (directionWithLag.z + inputY) * currentSpeed);
					}
					// During a charge both inputs are 0, so velocity is directionWithLag times
					// currentSpeed. That is 0 while loading, then about 15 along the locked
					// heading, and the clamp allows it because maxSpeed is 15 at that point.
					if ((enemyState == 3) && (isRunning))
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
			// Draws 0 to 3, each a quarter of the time. When the ball is not visible, cases 0, 1
			// and 3 do nothing and the loop draws again without yielding, until it lands on case
			// 2.
			enemyState = Random.Range(0, 4);
			
			switch (enemyState)
			{
				case 0:
					if (isVisible)
					{
						inputX = 0;
						inputY = 0;
						// Each normal state sets maxSpeed back to 2.5, the value the charge ends
						// with.
						maxSpeed = 2.5f;
						currentSpeed = 0;
						yield return new WaitForSeconds(Random.Range(0.6f, 1f));
					}
					break;
	
				case 1:
					if (isVisible)
					{
						// Gives -1, 0 or 1, as in the other brawlers.
						inputX = Random.Range(-1, 2);
						inputY = Random.Range(-1, 2);
						maxSpeed = 2.5f;
						currentSpeed = 2.5f;
						yield return new WaitForSeconds(Random.Range(0.8f, 1.2f));
					}
					break;
	
				case 2:
					inputX = 0;
					inputY = 0;
					maxSpeed = 2.5f;
					currentSpeed = 2.5f;

					yield return new WaitForSeconds(Random.Range(0.8f, 1.3f));
	
					break;

				case 3:
					if (isVisible)
					{
						// The charge has three steps: a 0.8 to 1.3 s loading pause at speed 0
						// while flashing, a 0.5 to 0.9 s rush at 15, and then every flag is
						// restored.
						if (!isDead)
						{
							AudioManager.Instance.SlashGreenBallLoading();
							// isInvincible, isRunning, punchStrong and the attack box stay set
							// until the rush ends.
							isInvincible = true;
							isRunning = true;
							punchStrong = true;
							attackBoxCollier.SetActive(true);
							inputX = 0;
							inputY = 0;
							currentSpeed = 0;

							animator.SetTrigger("Running");
							FlashingObject.Instance.MakeObjectFlashSprite(spriteRenderer, 25, 0.025f, 5);
							yield return new WaitForSeconds(Random.Range(0.8f, 1.3f));

							maxSpeed = 15f;
							currentSpeed = 15f;
							AudioManager.Instance.SlashGreenBallRunning();
							yield return new WaitForSeconds(Random.Range(0.5f, 0.9f));

							maxSpeed = 2.5f;
							currentSpeed = 2.5f;
							attackBoxCollier.SetActive(false);
							punchStrong = false;
							isRunning = false;
							isInvincible = false;
						}
					}
					break;
			}
		}
	}

	public override void Hit (int damage)
	{
	}
		
	/// <summary>
	/// This plays sounds only, when the ball is alive and hited.
	/// </summary>
	public override void Hit(int damage, PlayerController playerController)
	{
		if (!isDead && hited)
		{
			AudioManager.Instance.PunchOne();
			AudioManager.Instance.PlayerHitted();
		}
	}

	[PunRPC]
	public override void Dead()
	{
		isDead = true;
		// The attack box is turned off first, so a ball killed mid-charge does not keep it active.
		attackBoxCollier.SetActive(false);
		animator.SetBool("IsDead", isDead);

		gameObject.tag = "EnemyDead";
		gameObject.layer = 11; //Enemy Layer Dead
		AudioManager.Instance.EnemyHumanOneDead();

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

		// Stopping all coroutines ends BehaviourCoroutine, including a charge in progress, so it
		// cannot restore speed or flags after death.
		StopCoroutine("BehaviourCoroutine");
		StopAllCoroutines();
	}

	public override void HitAudio()
	{
		AudioManager.Instance.PunchOne();
		AudioManager.Instance.PlayerHitted();
	}
}

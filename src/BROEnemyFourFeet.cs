/*
 * Drives a four-legged enemy. Update runs only on the master client: it turns the enemy toward the
 * player, measures the offset to it and, every enemyStateTimerReset seconds, picks a state from
 * the player's distance and the camera's position. FixedUpdate turns that state into a Rigidbody2D
 * velocity, an occasional attack and water footsteps. Dead, a Photon RPC, pushes the body away
 * from the player twice and starts the dead arc on BROEnemyHumanOneAnimator.
 */
using UnityEngine;

public class BROEnemyFourFeet : BROEnemyMain {

	private void Update() {
		if (!PhotonNetwork.isMasterClient) {
			return;
		}

		if (isDead) {
			enemyState = 3;
			return;
		}

		hitTime += Time.deltaTime;
		walkRandomTimer += Time.deltaTime;
		enemyStateTimer += Time.deltaTime;

		// hited blocks new hits in HitEnemy. It clears hitTimeReset seconds after the last hit:
		// 0.1 s for a normal punch or 1.2 s for a strong one, as set in OnTriggerEnter2D.
		if (hitTime >= hitTimeReset) {
			hited = false;
			hitTime = 0.0f;
		}

		if (player != null) {
			if (player.transform.position.x < transform.position.x) {
				facingRight = false;
			} else {
				facingRight = true;
			}

			if (facingRight) {
				gameObject.transform.localScale = new Vector3 (1, 1, 1);
			} else {
				gameObject.transform.localScale = new Vector3 (-1, 1, 1);
			}
		}

		isVisible = IsVisible (spriteRenderer);

		// If player is null, vectorToTarget keeps its previous value, so distance and direction
		// reuse the last offset.
		if (player != null) {
			vectorToTarget = player.transform.position - transform.position;
		}
		distance = vectorToTarget.magnitude;
		direction = vectorToTarget / distance; // This is now the normalized direction.

		// More than 10 units on x from the camera, the enemy is forced into state 2 (following)
		// with new random offsets, at most once per enemyStateTimerReset seconds.
		if (Mathf.Abs (transform.position.x - CameraFollowMain.Instance.transform.position.x) > 10.0f && enemyStateTimer > enemyStateTimerReset) {
			enemyStateTimer = 0;
			enemyState = 2;
			currentXRandom = Random.Range (minXRandom, maxXRandom);
			currentYRandom = Random.Range (minYRandom, maxYRandom);
		}

		if (canAttackPlayer || Mathf.Abs (transform.position.x - CameraFollowMain.Instance.transform.position.x) <= 10.0f) {
			if (enemyStateTimer > enemyStateTimerReset) {
				enemyStateTimer = 0;
				float currentDistance = GetDistance (player, gameObject);
				if (currentDistance < 2.0f) {
					// Integer Random.Range excludes its upper bound: (0, 2) gives 0 or 1 and (0,
					// 3) gives 0, 1 or 2. Following is therefore only chosen beyond 2 units, and a
					// null player measures as 0.
					enemyState = Random.Range (0, 2);
				} else if (currentDistance >= 2.0f && currentDistance <= 10.0f) {
					enemyState = Random.Range (0, 3);
				} else {
					enemyState = 2;
				}
				currentXRandom = Random.Range (minXRandom, maxXRandom);
				currentYRandom = Random.Range (minYRandom, maxYRandom);
			}
		}

		transform.position = new Vector2(Mathf.Clamp(transform.position.x, minPosX, maxPosX), transform.position.y);
	}

	private void FixedUpdate()
	{
		if (!isDead && player != null) {
			switch (enemyState) {
			case 0:
				// Idle
				currentSpeed = 0;
				break;
			case 1:
				// Walking random
				if (walkRandomTimer > walkRandomTimerReset) {
					walkRandomTimer = 0;
					// Int Random.Range(-1, 2) returns -1, 0 or 1.
					inputX = Random.Range (-1, 2);
					inputY = Random.Range (-1, 2);
				}

				if (currentSpeed != 0) {
					rigidBody2D.velocity = new Vector3 (inputX * currentSpeed, inputY * currentSpeed);
				}
				break;
			case 2:
				// Following Player
				currentSpeed = maxSpeed;
				break;
			}

			// Besides the cooldown, Random.Range(0, 100) == 0 gives a 1 in 100 chance per physics
			// step. The z offset must also be under 3.
			if (canAttackPlayer && !hited && Mathf.Abs(vectorToTarget.z) < 3.0f && Time.time > attackTimer && Random.Range(0, 100) == 0) {
				animator.SetTrigger ("Attack");
				attackTimer = Time.time + attackTimerReset;
			}

			animator.SetFloat ("Velocity", Mathf.Abs (currentSpeed));
			// Every state but a moving wander steers toward the player plus the random offset.
			if (enemyState != 1 || currentSpeed == 0) {
				rigidBody2D.velocity = new Vector3 ((direction.x + currentXRandom) * currentSpeed, (direction.y + currentYRandom) * currentSpeed);
			}

			// The cap rescales to currentSpeed, not maxSpeed. For example, direction (1, 0) plus
			// offset (3, 0) at speed 1 gives (4, 0), magnitude 4, which becomes (1, 0).
			if (rigidBody2D.velocity.magnitude > maxSpeed) {
				rigidBody2D.velocity = rigidBody2D.velocity.normalized * currentSpeed;
			}

			if (Mathf.Abs (rigidBody2D.velocity.x) > 0.0f || Mathf.Abs (rigidBody2D.velocity.y) > 0.0f) {
				// isMovingFootWaterSteps stops a second MoveFootSteps from starting while one
				// runs. That coroutine clears waterFoot.instantiateFootSteps when it ends.
				if (!isMovingFootWaterSteps && !isJumping && waterFoot.instantiateFootSteps) {
					StartCoroutine(MoveFootSteps(gameObject));
				}
			}
		}
	}

	public override void Hit() {
		if (!isDead && hited == true) {
			AudioManager.Instance.PunchOne ();
			AudioManager.Instance.PlayerHitted ();
		}
	}

	[PunRPC]
	public override void Dead() {
		isDead = true;
		gameObject.layer = 11;
		gameObject.tag = "EnemyDead";
		animator.SetBool ("IsDead", isDead);
		AudioManager.Instance.EnemyFourFeetDead ();

		// Facing right means the player is on the right, so angle 180 pushes the body left, away
		// from the player. The same push repeats 0.15 s later from zero velocity.
		if (facingRight) {
			KnockBack (180.0f, 400);
			Invoke ("KnockBack100Angle180", 0.15f);
		} else {
			KnockBack (0.0f, 400);
			Invoke ("KnockBack100AngleZero", 0.15f);
		}

		IsGrounded (false);

		broEnemyHumanOneAnimator.stopEnemyMovement = true;
		broEnemyHumanOneAnimator.StartLerping (1);

		if (PhotonNetwork.offlineMode) {
			if (Random.Range (0, 4) == 0) {
			}
		} else {
			if (PhotonNetwork.isMasterClient && Random.Range (0, 4) == 0) {
			}
		}
	}

	public void KnockBack(float angle, int force) {
		IsGrounded (false);
		// Rotating +x about z by angle: 0 gives (1, 0) and 180 gives (-1, 0).
		Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
		rigidBody2D.velocity = Vector2.zero;
		rigidBody2D.AddForce(knockDirection * force);
	}

	public void KnockBack100AngleZero() {
		IsGrounded (false);
		Vector3 knockDirection = Quaternion.AngleAxis(0.0f, Vector3.forward) * Vector3.right;
		rigidBody2D.velocity = Vector2.zero;
		rigidBody2D.AddForce (knockDirection * 400);
	}

	public void KnockBack100Angle180() {
		IsGrounded (false);
		Vector3 knockDirection = Quaternion.AngleAxis(180.0f, Vector3.forward) * Vector3.right;
		rigidBody2D.velocity = Vector2.zero;
		rigidBody2D.AddForce (knockDirection * 400);
	}

	// for when the enemy is facing left
	public void KnockBackReverse(float angle, int force) {		
		Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
		rigidBody2D.AddForce(knockDirection * force);
	}
}

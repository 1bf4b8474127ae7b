/*
 * Drives a humanoid enemy. On the master client, Update faces the player, re-arms the attack every
 * attackTimerReset seconds and fires it when the player is 2 to 4 units away. FixedUpdate applies
 * velocity only while the body is Dynamic and not recovering from a strong hit. On death it plays
 * the dead arc through JumpAndKnockBackForce(1).
 */
using UnityEngine;

public class BROEnemyHumanOne : BROEnemyMain {
		
	private void Update() {
		if (!PhotonNetwork.isMasterClient) {
			return;
		}

		if (isDead) {
			enemyState = 3;
			return;
		}

		hitTime += Time.deltaTime;
		attackTimer += Time.deltaTime;

		if (hitTime >= hitTimeReset) {
			hited = false;
			hitTime = 0.0f;
		}

		// canAttackPlayer is spent by the attack below and comes back once attackTimer reaches
		// attackTimerReset.
		if (attackTimer >= attackTimerReset) {
			canAttackPlayer = true;
			attackTimer = 0f;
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

		// After a strong hit, the animator makes the body Kinematic near landing and then clears
		// hittedStrong. This step returns the body to Dynamic once both have happened.
		if (!hittedStrong && rigidBody2D.bodyType == RigidbodyType2D.Kinematic) {
			rigidBody2D.bodyType = RigidbodyType2D.Dynamic;
		}

		isVisible = IsVisible (spriteRenderer);

		if (player != null) {
			vectorToTarget = player.transform.position - transform.position;
		}
		distance = vectorToTarget.magnitude;
		direction = vectorToTarget / distance; // This is now the normalized direction.

		// The attack fires only inside this distance band, so a player closer than 2 units is not
		// attacked.
		if (distance >= 2.0f && distance <= 4.0f) {
			if (canAttackPlayer) {
				canAttackPlayer = false;
				animator.SetTrigger ("Attack");
			}
		}

		transform.position = new Vector2(Mathf.Clamp(transform.position.x, minPosX, maxPosX), transform.position.y);
	}

	private void FixedUpdate()
	{
		if (!isDead && player != null && !hittedStrong) {
			switch (enemyState) {
			case 0:
				// Idle
				currentSpeed = 0;
				inputX = 0;
				inputY = 0;
				break;
			case 1:
				// Walking random

				break;
			case 2:
				// Following Player

				break;
			}

			animator.SetFloat ("Velocity", Mathf.Abs (currentSpeed));
			// Assigning velocity to a Kinematic body would move it during the knock-back arc, so
			// it is skipped.
			if (rigidBody2D.bodyType != RigidbodyType2D.Kinematic) {
				rigidBody2D.velocity = new Vector3 ((direction.x + currentXRandom) * currentSpeed, (direction.y + currentYRandom) * currentSpeed);

				if (rigidBody2D.velocity.magnitude > maxSpeed) {
					rigidBody2D.velocity = rigidBody2D.velocity.normalized * currentSpeed;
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
		animator.SetTrigger ("Dead");
		AudioManager.Instance.EnemyHumanOneDead ();

		JumpAndKnockBackForce (1);

		if (PhotonNetwork.offlineMode) {
			if (Random.Range (0, 4) == 0) {
			}
		} else {
			if (PhotonNetwork.isMasterClient && Random.Range (0, 4) == 0) {
			}
		}
	}
}

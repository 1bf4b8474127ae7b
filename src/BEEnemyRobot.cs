/*
 * Drives a robot enemy: on the master client, Update runs its timers, facing, lagged chase
 * direction and attack trigger, and FixedUpdate turns the current state and inputs into a
 * Rigidbody velocity. A looping coroutine started by Behaviour picks idle, wander or chase at
 * random, with matching inputs and speed, and holds each for a random time. Dead, callable as a
 * Photon RPC, marks the robot dead on every peer. The knockback and item-drop roll run offline or
 * on the master client only.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class BEEnemyRobot : BEEnemyMain {

    private void Update() {

        // Ground checking runs before the master-client return, so the IsGrounded animation
        // parameter stays current on every peer. The linecast only hits colliders on the layer
        // named Ground.
        isGrounded = Physics.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
		animator.SetBool("IsGrounded", isGrounded);

        if (!PhotonNetwork.isMasterClient) {
            return;
        }

        if (isDead) {
            enemyState = 3;
        } else {

            hitTime += Time.deltaTime;
            attackTimer += Time.deltaTime;
            directionWithLagTimer += Time.deltaTime;

            // hited clears itself once hitTime reaches hitTimeReset, so a hit stun lasts about
            // hitTimeReset seconds and blocks the attack trigger below meanwhile.
            if (hitTime >= hitTimeReset) {
                hited = false;
                hitTime = 0;
            }

            if (!PlayerManager.Instance.isRoundFinished && attackTimer >= attackTimerReset && !hited && GameManager.Instance.canAttackPlayer) {

                canAttackPlayer = true;
                attackTimer = 0;
                punchStrong = true;

                animator.SetTrigger("Attack");
            }

            if (directionWithLagTimer >= directionWithLagTimerReset) {
                directionWithLagTimer = 0;
                // The chase direction is resampled only every directionWithLagTimerReset seconds,
                // from the vectorToTarget of the previous frame, since that is updated further
                // down. The robot therefore steers toward where the player was. Adding 0.001 keeps
                // the division finite at zero distance.
                directionWithLag = vectorToTarget / (distance + 0.001f);
            }

            if (player != null)
            {

                if (player.transform.position.x < transform.position.x) {
                    facingRight = false;
                    gameObject.transform.localScale = new Vector3(-1, 1, 1);
                } else {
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
            direction = vectorToTarget / distance;

            // Holds the robot inside the band minPosX to maxPosX after this frame's movement.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minPosX, maxPosX), transform.position.y, transform.position.z);


        }

    }


    private void FixedUpdate() {

        if (!isDead && !hited && player != null) {
            if (hited) {
    			animator.SetFloat("Velocity", 0);
    			rigidBody.velocity = Vector3.zero;
            } else {
    			animator.SetFloat("Velocity", Mathf.Abs(rigidBody.velocity.x) + Mathf.Abs(rigidBody.velocity.z));

                // Wander (state 1) moves only by the random inputs, while idle and chase use the
                // lagged direction. Idle has currentSpeed 0, and chase has zero inputs, so it
                // follows directionWithLag alone. The y velocity is kept so gravity still acts.
                if (enemyState == 1) {
                    // Example: inputX 1, inputY -1 and currentSpeed 2 give (2, 0, -2), about 2.83
                    // long. With a maxSpeed of 2, the check below scales it to about (1.41, 0,
                    // -1.41).
                    rigidBody.velocity = new Vector3(inputX * currentSpeed, rigidBody.velocity.y, inputY * currentSpeed);
                } else {
                    rigidBody.velocity = new Vector3((directionWithLag.x + inputX) * currentSpeed, rigidBody.velocity.y, (directionWithLag.z + inputY) * currentSpeed);
                }

                // When over maxSpeed, the velocity is rescaled to maxSpeed, so an idle robot
                // (currentSpeed 0) still falls.
                if (rigidBody.velocity.magnitude > maxSpeed) {
                    rigidBody.velocity = rigidBody.velocity.normalized * maxSpeed;
                }
            }
        }


    }

    public override void Behaviour() {
        StartCoroutine(BehaviourCoroutine());
    }

    IEnumerator BehaviourCoroutine() {

        while (true) {

            // Random.Range(0, 3) yields 0, 1 or 2, so the dead state 3 set in Update never comes
            // from here. Each case waits before the loop rolls again.
            enemyState = Random.Range(0, 3);

            switch (enemyState) {

                case 0:
                    inputX = 0;
                    inputY = 0;
                    currentSpeed = 0;
                    yield return new WaitForSeconds(Random.Range(0.6f, 1f));
                    break;
                case 1:
                    // The int overload of Random.Range excludes the upper bound, so each axis gets
                    // -1, 0 or 1.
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

    public override void Hit(int damage) {
    }

    public override void Hit(int damage, PlayerController playerController) {

        // Sounds play only if the robot is alive and hited is already set. This method changes no
        // state itself.
        if (!isDead && hited) {
            AudioManager.Instance.PunchOne();
			AudioManager.Instance.PlayerHitted();
        }

    }

    [PunRPC]
    public override void Dead() {

        isDead = true;
        animator.SetBool("IsDead", isDead);

        gameObject.tag = "EnemyDead";
        gameObject.layer = 11;

        AudioManager.Instance.EnemyRobotOneDead();

        // Knockback and the drop roll run once per death: locally when offline, and only on the
        // master client when online.
        if (PhotonNetwork.offlineMode) {
			if (GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.BE) {
				KnockBack(20, 5f);
					
				isGrounded = false;
				isDead = true;
				animator.SetInteger("KickedNumber", 0);
				animator.SetBool("IsDead", true);
				animator.SetBool("IsGrounded", false);
			}
			
			// One chance in four of a drop, with the item index picked from 0 to 8.
			if (Random.Range(0, 4) == 0) {
				DropItem(Random.Range(0, 9));
			}

        } else {


            if (PhotonNetwork.isMasterClient) {
				if (GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.BE) {
					KnockBack(20, 5f);
					
					isGrounded = false;
					isDead = true;
					animator.SetInteger("KickedNumber", 0);
					animator.SetBool("IsDead", true);
					animator.SetBool("IsGrounded", false);
				}
			
				if (Random.Range(0, 4) == 0) {
                    DropItem(Random.Range(0, 9));
                }
            }
        }

    }

	public override void HitAudio()
	{
		AudioManager.Instance.PunchMetal();
		AudioManager.Instance.PlayerHitted();
	}


}

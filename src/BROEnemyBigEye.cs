/*
 * Controls a 2D enemy. On the master client, Update picks a movement state on a timer from its
 * distance to the player and to the camera. FixedUpdate turns that state into a Rigidbody2D
 * velocity for idle, random wander, or chase with a random offset. Dead, callable as a Photon RPC,
 * marks it dead, pushes it away from the player twice and stops movement through
 * broEnemyHumanOneAnimator.
 */
using UnityEngine;

public class BROEnemyBigEye : BROEnemyMain {

    public Transform shadow;

    private void Update() {

        if (!PhotonNetwork.isMasterClient) {
            return;
        }

        if (isDead) {
            enemyState = 3;
        } else {

            hitTime += Time.deltaTime;
            walkRandomTimer += Time.deltaTime;
            enemyStateTimer += Time.deltaTime;

            if (hitTime >= hitTimeReset) {
                hited = false;
                hitTime = 0;
            }

            if (player != null)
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
                    transform.eulerAngles = new Vector2(0, 0);
                }
            }

            isVisible = IsVisible(spriteRenderer);


            if (player != null)
            {
                vectorToTarget = player.transform.position - transform.position;
            }
            distance = vectorToTarget.magnitude;
            direction = vectorToTarget / distance;
            // angle is the direction to the player in degrees, for example 90 when the player is
            // straight above.
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;


            // An enemy more than 10 units in x from the camera is forced to chase, with fresh
            // random offsets, each time the state timer runs out.
            if (Mathf.Abs(transform.position.x - CameraFollowMain.Instance.transform.position.x) > 10 && enemyStateTimer > enemyStateTimerReset) {

                enemyStateTimer = 0;

                enemyState = 2;

                currentXRandom = Random.Range(minXRandom, maxXRandom);
                currentYRandom = Random.Range(minYRandom, maxYRandom);

            }

            if (canAttackPlayer || Mathf.Abs(transform.position.x - CameraFollowMain.Instance.transform.position.x) <= 10) {



                if (enemyStateTimer > enemyStateTimerReset) {
                    enemyStateTimer = 0;

                    float objectDistance = GetDistance(player, gameObject);

                    // Example: at distance 1.5 the state is idle or wander, at 5 any of the three,
                    // and beyond 10 always chase.
                    if (objectDistance < 2) {
                        enemyState = Random.Range(0, 2);
                    } else if (objectDistance >= 2 && objectDistance <= 10) {
                        enemyState = Random.Range(0, 3);
                    } else {
                        enemyState = 2;
                    }

                    currentXRandom = Random.Range(minXRandom, maxXRandom);
                    currentYRandom = Random.Range(minYRandom, maxYRandom);
                }

            }


            // Assigning a Vector2 clamps x to the allowed band and also sets z to 0.
            transform.position = new Vector2(Mathf.Clamp(transform.position.x, minPosX, maxPosX), transform.position.y);
            
        }

    }

    private void FixedUpdate() {

        if (!isDead && player != null) {

            switch (enemyState) {

                case 0:
                    currentSpeed = 0;
                    break;

                case 1:
                    // Each axis becomes -1, 0 or 1; the upper bound is excluded.
                    if (walkRandomTimer > walkRandomTimerReset) {
                        walkRandomTimer = 0;
                        inputX = Random.Range(-1, 2);
                        inputY = Random.Range(-1, 2);
                    }

                    // Wander velocity is applied only while currentSpeed is non-zero.
                    if (currentSpeed != 0) {
                        rigidBody2D.velocity = new Vector2(inputX * currentSpeed, inputY * currentSpeed);
                    }

                    break;

                case 2:
                    currentSpeed = maxSpeed;
                    break;
            }

            if (canAttackPlayer && !hited && Mathf.Abs(vectorToTarget.z) < 3 && Time.time > attackTimer && Random.Range(0, 100) == 0) {
                attackTimer = Time.time + attackTimerReset;
            }

            animator.SetFloat("Velocity", Mathf.Abs(currentSpeed));
            // Chase direction plus a random offset set at each state change, so enemies spread out
            // instead of stacking on one line. A moving wander keeps its own velocity.
            if (enemyState != 1 || currentSpeed == 0) {
                rigidBody2D.velocity = new Vector3((direction.x + currentXRandom) * currentSpeed, (direction.y + currentYRandom) * currentSpeed);
            }

            if (rigidBody2D.velocity.magnitude > maxSpeed) {
                rigidBody2D.velocity = rigidBody2D.velocity.normalized * currentSpeed;
            }
        }
    }

    public override void Hit() {

        // Sounds play only if alive and hited is already set.
        if (!isDead && hited) {
            AudioManager.Instance.PunchOne();
            AudioManager.Instance.PlayerHitted();
        }

    }

    /// <summary>
    /// As a Photon RPC it can run on each peer, so the death layer, tag, animation and sound apply
    /// everywhere.
    /// </summary>
    [PunRPC]
    public override void Dead() {

        isDead = true;
        gameObject.layer = 11;
        gameObject.tag = "EnemyDead";
        animator.SetBool("IsDead", isDead);

        AudioManager.Instance.EnemyBigEyeDead();

        // facingRight means the player is to the right, so angle 180 pushes the body left, away
        // from the player. A second push in the same direction follows 0.15 seconds later.
        if (facingRight) {
            KnockBack(180, 400);
            Invoke("KnockBack100Angle180", 0.15f);
        } else {
            KnockBack(0, 400);
            Invoke("KnockBack100AngleZero", 0.15f);
        }

        IsGrounded(false);



        broEnemyHumanOneAnimator.stopEnemyMovement = true;
        broEnemyHumanOneAnimator.StartLerping(1);

        shadow.localPosition = new Vector2(0, 0.1f);

    }

    /// <summary>
    /// The angle rotates Vector3.right about z: 0 gives (1, 0), 90 gives (0, 1) and 180 gives (-1,
    /// 0). Velocity is zeroed first so the push does not add to current motion.
    /// </summary>
    public void KnockBack(float angle, int force) {
        IsGrounded(false);

        Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;

        rigidBody2D.velocity = Vector2.zero;
        rigidBody2D.AddForce(knockDirection * force);
    }
    
    /// <summary>
    /// Takes no parameters so Invoke can schedule it by name. It repeats the 400-force push at a
    /// fixed angle.
    /// </summary>
    public void KnockBack100AngleZero() {
        IsGrounded(false);

        Vector3 knockDirection = Quaternion.AngleAxis(0, Vector3.forward) * Vector3.right;

        rigidBody2D.velocity = Vector2.zero;
        rigidBody2D.AddForce(knockDirection * 400);
    }

    public void KnockBack100Angle180() {
        IsGrounded(false);

        Vector3 knockDirection = Quaternion.AngleAxis(180, Vector3.forward) * Vector3.right;

        rigidBody2D.velocity = Vector2.zero;
        rigidBody2D.AddForce(knockDirection * 400);
    }

    /// <summary>
    /// Pushes the opposite way without zeroing velocity or changing the grounded state, so the
    /// force adds to current motion.
    /// </summary>
    public void KnockBackReverse(float angle, int force) {

        Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;

        rigidBody2D.AddForce(-knockDirection * force);
    }

}

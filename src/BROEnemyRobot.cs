/*
 * Drives a robot enemy in a networked 2D scene. Update, on the master client only, runs the hit
 * and state timers, turns the robot toward its player and picks a new enemyState at most once per
 * enemyStateTimerReset seconds. That pick depends on the robot's distance from the camera and from
 * the player. FixedUpdate turns the state into rigidbody velocity, sometimes fires the Attack
 * trigger and starts footstep effects. Dead, an RPC, marks the robot dead, plays its sound and
 * throws it away from the player with two pushes 0.15 seconds apart. The KnockBack methods push
 * the rigidbody along an angle measured from +x around z.
 */
using PathologicalGames;
using UnityEngine;

public class BROEnemyRobot : BROEnemyMain
{
    #region Unity Functions

    private void Update()
    {
        // Only the master client picks states and advances timers here; on other clients this
        // method does nothing.
        if (!PhotonNetwork.isMasterClient)
            return;

        if (isDead)
        {
            enemyState = EnemyState.EnemyStateStop;
        }
        else
        {
            hitTime += Time.deltaTime;
            walkRandomTimer += Time.deltaTime;
            enemyStateTimer += Time.deltaTime;
            // hitTime counts up every frame whether or not a hit happened, so a hited flag set
            // mid-cycle clears at the next wrap, anywhere from one frame to hitTimeReset seconds
            // later.
            if (hitTime >= hitTimeReset)
            {
                hited = false;
                hitTime = 0;
            }

            if (player != null)
            {
                // Facing follows the side of the robot the player is on; an equal x counts as
                // facing right.
                if (player.transform.position.x < transform.position.x)
                {
                    facingRight = false;
                }
                else
                {
                    facingRight = true;
                }

                if (facingRight)
                {
                    // Flipping the x scale mirrors the robot together with all of its children.
                    gameObject.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    gameObject.transform.localScale = new Vector3(-1, 1, 1);
                }
            }

            isVisible = IsVisible(spriteRenderer);
            // Distance becomes a divisor, so a player exactly on the enemy gives a direction with no
            // finite length.
            if (player != null)
            {
                vectorToTarget = player.transform.position - transform.position;
            }
            distance = vectorToTarget.magnitude;
            direction = vectorToTarget / distance;

            // More than 10 units from the camera horizontally, the robot is switched to chase once
            // its state timer has run out. Resetting the timer here also stops the block below
            // from choosing a second state in the same frame.
            if (Mathf.Abs(transform.position.x - CameraFollowMain.Instance.transform.position.x) > 10 && enemyStateTimer > enemyStateTimerReset)
            {
                enemyStateTimer = 0;
                enemyState = EnemyState.EnemyStateChaseCurrentPlayer;
                currentXRandom = Random.Range(minXRandom, maxXRandom);
                currentYRandom = Random.Range(minYRandom, maxYRandom);
            }

            // Near the camera, or when canAttackPlayer is set, distance to the player decides the
            // state. Under 2 units it is any state from idle through walk, from 2 to 10 units any
            // state from idle through chase, and farther always chase. Integer Random.Range
            // excludes its upper bound, hence the +1.
            if (canAttackPlayer || Mathf.Abs(transform.position.x - CameraFollowMain.Instance.transform.position.x) <= 10)
            {
                if (enemyStateTimer > enemyStateTimerReset)
                {
                    enemyStateTimer = 0;
                    float currentDistance = GetDistance(player, gameObject);

                    if (currentDistance < 2.0f)
                    {
                        enemyState = Random.Range(EnemyState.EnemyStateIdle, EnemyState.EnemyStateWalk + 1);
                    }
                    else if (currentDistance >= 2.0f && currentDistance <= 10)
                    {
                        enemyState = Random.Range(EnemyState.EnemyStateIdle, EnemyState.EnemyStateChaseCurrentPlayer + 1);
                    }
                    else
                    {
                        enemyState = EnemyState.EnemyStateChaseCurrentPlayer;
                    }

                    // Fresh random offsets come with every state change and bend the approach path
                    // in FixedUpdate.
                    currentXRandom = Random.Range(minXRandom, maxXRandom);
                    currentYRandom = Random.Range(minYRandom, maxYRandom);
                }
            }

            // Only x is kept within minPosX..maxPosX; y is left free.
            transform.position = new Vector2(Mathf.Clamp(transform.position.x, minPosX, maxPosX), transform.position.y);
        }
    }

    #endregion

    #region Main Functions

    /// <summary>
    /// There is no master-client check here, so this acts on whatever enemyState holds on this
    /// client.
    /// </summary>
    private void FixedUpdate()
    {
        if (!isDead && player != null)
        {
            switch (enemyState)
            {
                case EnemyState.EnemyStateIdle:
                    currentSpeed = 0;
                    break;
                case EnemyState.EnemyStateWalk:
                    // Walk does not set currentSpeed and keeps whatever the previous state left.
                    // After idle it is 0 and the robot stands still. After chase it is maxSpeed
                    // and the robot wanders in one of eight grid directions, or stays put, redrawn
                    // every walkRandomTimerReset seconds.
                    if (walkRandomTimer > walkRandomTimerReset)
                    {
                        walkRandomTimer = 0;
                        // Integer Random.Range(-1, 2) yields -1, 0 or 1.
                        inputX = Random.Range(-1, 2);
                        inputY = Random.Range(-1, 2);
                    }
                    if (currentSpeed != 0)
                    {
                        rigidBody2D.velocity = new Vector3(inputX * currentSpeed, inputY * currentSpeed);
                    }
                    break;
                case EnemyState.EnemyStateChaseCurrentPlayer:
                    currentSpeed = maxSpeed;
                    break;
            }

            // An attack needs canAttackPlayer, no recent hit, a target within 3 units on z and an
            // expired cooldown, and even then only a 1 in 100 roll per physics step triggers it. A
            // success pushes the next allowed time attackTimerReset seconds ahead.
            if (canAttackPlayer)
            {
                if(!hited)
                {
                    if (Mathf.Abs(vectorToTarget.z) < 3)
                    {
                        if (Time.time > attackTimer)
                        {
                            if (Random.Range(0, 100) == 0)
                            {
                                animator.SetTrigger("Attack");
                                attackTimer = Time.time + attackTimerReset;
                            }
                        }
                    }
                }
            }
            #region animations
            // The animator is fed the chosen speed, not the rigidbody's actual velocity, so the
            // animation follows the state rather than real motion.
            animator.SetFloat("Velocity", Mathf.Abs(currentSpeed));
            #endregion

            // The random offsets bend the approach; for example a direction of (1,0) with offsets
            // (0.5,-0.5) at speed 2 gives velocity (3,-1). A moving walk keeps its wander velocity.
            if (enemyState != EnemyState.EnemyStateWalk || currentSpeed == 0)
            {
                rigidBody2D.velocity = new Vector3((direction.x + currentXRandom) * currentSpeed, (direction.y + currentYRandom) * currentSpeed);
            }

            // Any velocity longer than maxSpeed is rescaled to currentSpeed. If maxSpeed is 2, the
            // (3,-1) above, about 3.16 long, becomes roughly (1.90,-0.63).
            if (rigidBody2D.velocity.magnitude > maxSpeed)
            {
                rigidBody2D.velocity = rigidBody2D.velocity.normalized * currentSpeed;
            }

            #region instantiate foot steps
            if (Mathf.Abs(rigidBody2D.velocity.x) > 0 || Mathf.Abs(rigidBody2D.velocity.y) > 0)
            {
                // Footsteps start only while moving, not jumping and not already stepping, and
                // only if waterFoot asks for them.
                if (!isMovingFootWaterSteps && !isJumping)
                {
                    if (waterFoot.instantiateFootSteps)
                    {
                        StartCoroutine(MoveFootSteps(gameObject));

                    }
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// This only plays the punch and hit sounds, and only while hited is already set; it changes no
    /// state.
    /// </summary>
    public override void Hit()
    {
        if (!isDead)
        {
            if (hited)
            {
                AudioManager.Instance.PunchOne();
                AudioManager.Instance.PlayerHitted();
            }
        }
    }

    #endregion

    #region Dead Functions

    [PunRPC]
    public override void Dead()
    {
        isDead = true;
        // Layer 11 and the EnemyDead tag change how the body collides and is found from now on.
        gameObject.layer = 11;
        gameObject.tag = "EnemyDead";
        animator.SetBool("IsDead", isDead);
        AudioManager.Instance.EnemyRobotOneDead();
        // The push goes away from the player: facing right means the player is on the right, so
        // angle 180 sends the robot toward -x. Invoke repeats the same 400-force push 0.15 seconds
        // later through the parameterless copies below, because Invoke can only call methods
        // without arguments.
        if (facingRight)
        {
            KnockBack(180, 400);
            Invoke("KnockBack100Angle180", 0.15f);
        }
        else
        {
            KnockBack(0, 400);
            Invoke("KnockBack100AngleZero", 0.15f);
        }

        IsGrounded(false);
        // broEnemyHumanOneAnimator is told to stop enemy movement and to lerp toward 1.
        broEnemyHumanOneAnimator.stopEnemyMovement = true;
        broEnemyHumanOneAnimator.StartLerping(1);
        if (PhotonNetwork.offlineMode)
        {
            if (Random.Range(0, 4) == 0)
            {
            }
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (Random.Range(0, 4) == 0)
                {
                }
            }
        }
    }

    #endregion

    #region Knock Back

    /// <summary>
    /// Rotates +x by angle degrees around z, so 0 pushes right, 90 up and 180 left. Velocity is
    /// zeroed first so the force does not add to the current motion.
    /// </summary>
    public void KnockBack(float angle, int force)
    {
        IsGrounded(false);
        Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        rigidBody2D.velocity = Vector3.zero;
        rigidBody2D.AddForce(knockDirection * force);
    }

    /// <summary>
    /// A fixed-argument form of KnockBack(0, 400), so Invoke can call it by name.
    /// </summary>
    public void KnockBack100AngleZero()
    {
        IsGrounded(false);
        Vector3 knockDirection = Quaternion.AngleAxis(0, Vector3.forward) * Vector3.right;
        rigidBody2D.velocity = Vector3.zero;
        rigidBody2D.AddForce(knockDirection * 400);
    }

    /// <summary>
    /// A fixed-argument form of KnockBack(180, 400), so Invoke can call it by name.
    /// </summary>
    public void KnockBack100Angle180()
    {
        IsGrounded(false);
        Vector3 knockDirection = Quaternion.AngleAxis(180, Vector3.forward) * Vector3.right;
        rigidBody2D.velocity = Vector3.zero;
        rigidBody2D.AddForce(knockDirection * 400);
    }

    /// <summary>
    /// Pushes along the mirrored direction, -x rotated by angle, so 0 pushes left. Unlike KnockBack
    /// it neither zeroes velocity nor clears grounding.
    /// </summary>
    public void KnockBackReverse(float angle, int force)
    {
        Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
        rigidBody2D.AddForce(knockDirection * force);
    }

    #endregion
}

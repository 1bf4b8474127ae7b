/*
 * Drives another enemy type on top of BEEnemyMain, with the same movement and timers as the human
 * enemy. Update checks ground on every client, then only the master ticks hit stun, the attack
 * interval, the lagged heading, facing and the x clamp. FixedUpdate maps enemyState and the inputs
 * set by the endless BehaviourCoroutine onto rigidbody velocity. Dead also re-enables
 * GameManager's big-enemy spawn flag before its death handling.
 */
using UnityEngine;
using System.Collections;
using System;

public class BEEnemyOctopus : BEEnemyMain
{
    void Update()
    {
        // Ground contact is a line cast from the pivot to groundCheck on the Ground layer. It runs
        // on all clients so each one animates IsGrounded.
        isGrounded = Physics.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
        animator.SetBool("IsGrounded", isGrounded);

        // The rest of the simulation belongs to the master client; other clients stop here.
        if (!PhotonNetwork.isMasterClient)
            return;

        if (isDead)
        {
            // Held at 3 every frame while dead, overriding the coroutine's rolls.
            enemyState = 3;
        }
        else
        {
            hitTime += Time.deltaTime;
            attackTimer += Time.deltaTime;
            directionWithLagTimer += Time.deltaTime;

            // hitTime is zeroed whenever it passes hitTimeReset, hit or not, and HitEnemy zeroes
            // it on a hit. A hit therefore stuns for the full hitTimeReset.
            if (hitTime >= hitTimeReset)                            // reset hit var
            {
                hited = false;
                hitTime = 0;
            }

            // attackTimer is reset only when an attack fires. A delayed attack therefore goes off
            // as soon as the round, the hit stun and the game flag allow it.
            if (!PlayerManager.Instance.isRoundFinished && attackTimer >= attackTimerReset && !hited && GameManager.Instance.canAttackPlayer)
            {
                canAttackPlayer = true;
                attackTimer = 0;                                    // punch every n seconds
                punchStrong = false;
                animator.SetTrigger("Attack");
            }

            if (directionWithLagTimer >= directionWithLagTimerReset)
            {
                directionWithLagTimer = 0;
                // Uses last frame's vectorToTarget, since it is updated further down. The 0.001
                // guards against a zero distance. The heading changes only every
                // directionWithLagTimerReset seconds.
                directionWithLag = vectorToTarget / (distance + 0.001f);
            }

            if (player != null)
            {
                if (player.transform.position.x < transform.position.x)      // player is at the left of the enemy
                {
                    facingRight = false;
                    // Mirrors by forcing the x scale to -1, replacing any other scale on this
                    // object.
                    gameObject.transform.localScale = new Vector3(-1, 1f, 1f);
                }                
                else
                {
                    facingRight = true;
                    gameObject.transform.localScale = new Vector3(1, 1f, 1f);
                }
            }
            

            isVisible = IsVisible(spriteRenderer);

            if(player != null)
                vectorToTarget = player.transform.position - transform.position;
            distance = vectorToTarget.magnitude;
            direction = vectorToTarget / distance;                           // This is now the normalized direction.

            // Keeps x within [minPosX, maxPosX] after physics moved it; y and z are untouched.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minPosX, maxPosX), transform.position.y, transform.position.z);
        }
    }

    void FixedUpdate()
    {
        // Skipped while dead, stunned or without a target, so knockback and gravity move the body
        // freely.
        if (!isDead && !hited && player != null)
        {
            animator.SetFloat("Velocity", Mathf.Abs(rigidBody.velocity.x) + Mathf.Abs(rigidBody.velocity.z));

            // State 1 uses only the rolled inputs. States 0 and 2 add directionWithLag, but state
            // 0's currentSpeed of 0 stops horizontal motion. Keeping the y velocity lets gravity
            // act.
            if (enemyState == 1)
            {
                rigidBody.velocity = new Vector3(inputX * currentSpeed, rigidBody.velocity.y, inputY * currentSpeed);
            }
            else
            {
                // Example: heading (0, 0, -1) with maxSpeed 2 gives (0, vy, -2). The cap below
                // rescales the full vector, y included, whenever its length exceeds maxSpeed.
                rigidBody.velocity = new Vector3((directionWithLag.x + inputX) * currentSpeed, rigidBody.velocity.y, (directionWithLag.z + inputY) * currentSpeed);
            }

            // limit enemy velocity
            if (rigidBody.velocity.magnitude > maxSpeed)
            {
                // Uses maxSpeed, so an idle enemy (currentSpeed 0) still falls.
                rigidBody.velocity = rigidBody.velocity.normalized * maxSpeed;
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
            // Range(0, 3) yields state 0, 1 or 2, each with equal odds, and the loop runs as long
            // as the object lives.
            enemyState = UnityEngine.Random.Range(0, 3);
            switch (enemyState)
            {
                case 0:
                    inputX = 0;                                                                                   // Idle
                    inputY = 0;
                    currentSpeed = 0;
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 1f));
                    break;
                case 1:
                    // Yields -1, 0 or 1.
                    inputX = UnityEngine.Random.Range(-1, 2);
                    inputY = UnityEngine.Random.Range(-1, 2);
                    // Wander at full speed for 0.8–1.2 s. Diagonal inputs are cut back by the
                    // maxSpeed cap in FixedUpdate.
                    currentSpeed = maxSpeed;
                    yield return new WaitForSeconds(UnityEngine.Random.Range(.8f, 1.2f));
                    break;
                case 2:
                    inputX = 0;
                    inputY = 0;
                    // Chase along directionWithLag at full speed for 0.8–1.3 s.
                    currentSpeed = maxSpeed;
                    yield return new WaitForSeconds(UnityEngine.Random.Range(.8f, 1.3f));
                    break;
            }
        }
    }

    public override void Hit(int damage)
    {
    }

    public override void Hit(int damage, PlayerController playerController)
    {
        // The sounds play only while alive and inside the hit window.
        if (!isDead && hited)
        {
            AudioManager.Instance.PunchOne();
            AudioManager.Instance.PlayerHitted();
        }
    }

    /// <summary>
    /// Runs on every client that receives the buffered RPC from HitEnemy, or directly offline.
    /// </summary>
    [PunRPC]
    public override void Dead()
    {
        // Reopens big-enemy spawning; this runs on every client, not only the master.
        GameManager.Instance.canSpawnBigEnemy = true;

        isDead = true;
        animator.SetBool("IsDead", isDead);
        gameObject.tag = "EnemyDead";
        gameObject.layer = 11;                                      // enemy dead layer           

        AudioManager.Instance.EnemyHumanOneDead();

        if (PhotonNetwork.offlineMode)
        {
            if (GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.BE)
            {
                // Binds to KnockBack(int forceUp, float forceRight): up 20, sideways 5 away from
                // the facing side.
                KnockBack(20, 5f);
                isGrounded = false;
                isDead = true;
                animator.SetInteger("KickedNumber", 0);
                animator.SetBool("IsDead", true);
                animator.SetBool("IsGrounded", false);
            }

            // A drop happens on a roll of 0 out of 0–3, one kill in four. Item type 0 of 0–8 means
            // first aid.
            if (UnityEngine.Random.Range(0, 4) == 0)
            {
                DropItem(UnityEngine.Random.Range(0, 9));
            }
        }
        else
        {
            // Online, only the master knocks the body back and rolls the drop, so at most one
            // pickup spawns.
            if (PhotonNetwork.isMasterClient)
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

                if (UnityEngine.Random.Range(0, 4) == 0)
                {
                    DropItem(UnityEngine.Random.Range(0, 9));
                }
            }
        }
    }

    public override void HitAudio()
    {
        AudioManager.Instance.PunchOne();
        AudioManager.Instance.PlayerHitted();
    }
}

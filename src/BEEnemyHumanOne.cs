/*
 * Runs one enemy type on top of BEEnemyMain's shared fields. Update checks ground contact on every
 * client. After that, only the master client runs the hit cooldown, the attack timer, facing and
 * target tracking, and FixedUpdate turns enemyState, inputX/inputY, currentSpeed and
 * directionWithLag into rigidbody velocity. Behaviour starts an endless coroutine that keeps
 * re-rolling enemyState and those inputs. Dead arrives as a Photon RPC and runs on each client
 * that receives it, but knockback and item drops happen only offline or on the master.
 */
using UnityEngine;
using System.Collections;
using System;

public class BEEnemyHumanOne : BEEnemyMain
{
    void Update()
    {
        // Ground contact is a line cast from the pivot to groundCheck against the Ground layer
        // only. It runs before the master check, so every client drives the IsGrounded animation
        // itself.
        isGrounded = Physics.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
        animator.SetBool("IsGrounded", isGrounded);

        // Clients other than the master stop here, so the timers, facing and clamping below run in
        // one place.
        if (!PhotonNetwork.isMasterClient)
            return;

        if (isDead)
        {
            // Set every frame while dead, overriding whatever BehaviourCoroutine last rolled.
            enemyState = 3;
        }
        else
        {
            hitTime += Time.deltaTime;
            attackTimer += Time.deltaTime;
            directionWithLagTimer += Time.deltaTime;

            // hitTime counts up even when not hit and is zeroed each time it passes hitTimeReset.
            // HitEnemy also zeroes it, so a fresh hit keeps hited true for the full hitTimeReset
            // (0.1 s or 2 s, as chosen in OnTriggerEnter).
            if (hitTime >= hitTimeReset)                            // reset hit var
            {
                hited = false;
                hitTime = 0;
            }

            // attackTimer is zeroed only when an attack fires. If the round state, hit stun or the
            // game-wide flag held an attack back, it fires on the first frame all conditions
            // allow. With attackTimerReset rolled to 2–2.5 s in Start, attacks come at most that
            // often.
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
                // vectorToTarget is still last frame's value here, because it is refreshed further
                // down. Adding 0.001 keeps the division finite when distance is 0. The heading is
                // resampled only every directionWithLagTimerReset seconds, so chasing trails the
                // player.
                directionWithLag = vectorToTarget / (distance + 0.001f);
            }

            if (player != null)
            {
                if (player.transform.position.x < transform.position.x)      // player is at the left of the enemy
                {
                    facingRight = false;
                    // Mirroring is done with a -1 x scale, which overwrites any other scale on
                    // this object with exactly ±1.
                    gameObject.transform.localScale = new Vector3(-1, 1f, 1f);
                }
                else
                {
                    facingRight = true;
                    gameObject.transform.localScale = new Vector3(1, 1f, 1f);
                }
            }


            isVisible = IsVisible(spriteRenderer);

            if (player != null)
                vectorToTarget = player.transform.position - transform.position;
            distance = vectorToTarget.magnitude;
            direction = vectorToTarget / distance;                           // This is now the normalized direction.

            // Clamps x into [minPosX, maxPosX] (-12 to 8 by default) after physics has moved the
            // enemy; y and z are untouched.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minPosX, maxPosX), transform.position.y, transform.position.z);
        }
    }

    void FixedUpdate()
    {
        // Velocity is driven only while alive, out of hit stun and with a target. Otherwise
        // knockback impulses and gravity act alone.
        if (!isDead && !hited && player != null)
        {
            animator.SetFloat("Velocity", Mathf.Abs(rigidBody.velocity.x) + Mathf.Abs(rigidBody.velocity.z));

            // State 1 moves on the rolled inputs only. States 0 and 2 steer along
            // directionWithLag, and state 0 has currentSpeed 0, so its horizontal velocity becomes
            // 0. The current y velocity is carried over so gravity keeps working.
            if (enemyState == 1)
            {
                rigidBody.velocity = new Vector3(inputX * currentSpeed, rigidBody.velocity.y, inputY * currentSpeed);
            }
            else
            {
                // Example: state 2 with maxSpeed 1 and heading (0.6, 0, 0.8) gives (0.6, vy, 0.8).
                // The cap below then rescales the whole vector, vertical part included, to length
                // 1 whenever it is longer.
                rigidBody.velocity = new Vector3((directionWithLag.x + inputX) * currentSpeed, rigidBody.velocity.y, (directionWithLag.z + inputY) * currentSpeed);
            }

            // limit enemy velocity
            if (rigidBody.velocity.magnitude > maxSpeed)
            {
                // Rescaled to maxSpeed, so an idle enemy (currentSpeed 0) still falls.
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
            // Integer Range(0, 3) picks state 0, 1 or 2 with equal odds. The loop has no exit, so
            // it runs as long as the object does.
            enemyState = UnityEngine.Random.Range(0, 3);
            switch (enemyState)
            {
                case 0:
                    inputX = 0;                                                                                   // Idle
                    inputY = 0;
                    currentSpeed = 0;
                    // Idle pause of 0.6–1 s before the next roll.
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 1f));
                    break;
                case 1:
                    // Integer Range(-1, 2) yields -1, 0 or 1 on each axis.
                    inputX = UnityEngine.Random.Range(-1, 2);
                    inputY = UnityEngine.Random.Range(-1, 2);
                    // Wander at full speed on the rolled axes for 0.8–1.2 s. Both inputs 0 gives a
                    // standstill, and a diagonal such as (1, 1) is cut back to maxSpeed by
                    // FixedUpdate's cap.
                    currentSpeed = maxSpeed;
                    yield return new WaitForSeconds(UnityEngine.Random.Range(.8f, 1.2f));
                    break;
                case 2:
                    inputX = 0;
                    inputY = 0;
                    // Chase: with the inputs at zero, FixedUpdate moves along directionWithLag
                    // alone at full speed for 0.8–1.3 s.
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
        // Plays the punch sounds only while alive and still inside the hit window opened by
        // HitEnemy.
        if (!isDead && hited)
        {
            AudioManager.Instance.PunchOne();
            AudioManager.Instance.PlayerHitted();
        }
    }

    /// <summary>
    /// Called directly offline or through a buffered RPC from HitEnemy online. The tag, layer 11
    /// and death sound apply on every client that runs it.
    /// </summary>
    [PunRPC]
    public override void Dead()
    {
        isDead = true;
        animator.SetBool("IsDead", isDead);
        gameObject.tag = "EnemyDead";
        gameObject.layer = 11;                                      // enemy dead layer           

        AudioManager.Instance.EnemyHumanOneDead();

        if (PhotonNetwork.offlineMode)
        {
            if (GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.BE)
            {
                // Binds to KnockBack(int forceUp, float forceRight): an upward impulse of 20 and a
                // sideways push of 5 away from the facing side.
                KnockBack(20, 5f);
                isGrounded = false;
                isDead = true;
                animator.SetInteger("KickedNumber", 0);
                animator.SetBool("IsDead", true);
                animator.SetBool("IsGrounded", false);
            }

            // Range(0, 4) gives 0–3, so one kill in four drops something. Range(0, 9) then gives
            // 0–8, where 0 means first aid, so about one drop in nine is first aid.
            if (UnityEngine.Random.Range(0, 4) == 0)
            {
                DropItem(UnityEngine.Random.Range(0, 9));
            }
        }
        else
        {
            // Online, only the master applies the knockback and rolls the drop, so a kill spawns
            // at most one pickup rather than one per client.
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

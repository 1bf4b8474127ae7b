/*
 * Sits on a child sprite object and passes its public calls to the BEEnemyMain found on a parent
 * in Start, adding camera shake and sounds where needed. The strong-hit methods repeat one
 * knockback sequence with different flags. StateDeadTwo leaves the enemy dead and airborne, and
 * StateHitedStrongTwo leaves it alive and marked grounded. StateHitedStrongFour ends the
 * PunchedStrong animation that HitEnemy started.
 */
using UnityEngine;

public class BEEnemyHumanSprite : MonoBehaviour
{
    public BEEnemyMain beEnemyMain;

    void Start()
    {
        beEnemyMain = GetComponentInParent<BEEnemyMain>();
    }

    public void ResetSpeed()
    {
        beEnemyMain.ResetSpeed();
    }

    public void ZeroSpeed()
    {
        beEnemyMain.ZeroSpeed();
    }

    public void ShakeCamera()
    {
        CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEDeadBounce);
    }

    public void PlayAudioDeadBounce()
    {
        AudioManager.Instance.EnemyDeadBounce();
    }

    public void PlayAudioDead()
    {
        AudioManager.Instance.EnemyHumanOneDead();
    }

    public void KnockBack()  // To dead state
    {
        // An upward impulse of 16 with only a 0.3 sideways push away from the facing side.
        beEnemyMain.KnockBack(16, 0.3f);
    }

    public void KickedNumber(int number)
    {
        beEnemyMain.animator.SetInteger("KickedNumber", number);
    }

    public void StateDeadTwo()
    {
        CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEDeadBounce);
        AudioManager.Instance.EnemyDeadBounce();

        // Same numbers as the strong-hit path: up 9, sideways 4 away from the facing side.
        beEnemyMain.KnockBack(9, 4f);
        beEnemyMain.isGrounded = false;
        beEnemyMain.isDead = true;
        beEnemyMain.animator.SetInteger("KickedNumber", 1);
        beEnemyMain.animator.SetBool("IsDead", true);
        beEnemyMain.animator.SetBool("IsGrounded", false);
    }
    public void StateHitedStrongTwo()
    {
        CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEDeadBounce);
        AudioManager.Instance.EnemyDeadBounce();

        beEnemyMain.KnockBack(9, 4f);
        beEnemyMain.isGrounded = false;
        // The same knockback as StateDeadTwo, but the enemy stays alive and is marked grounded, so
        // it can recover.
        beEnemyMain.isDead = false;
        beEnemyMain.animator.SetInteger("KickedNumber", 1);
        beEnemyMain.animator.SetBool("IsDead", false);
        beEnemyMain.animator.SetBool("IsGrounded", true);
    }

    public void StateHitedStrongFour()
    {
        beEnemyMain.animator.SetBool("PunchedStrong", false);
        AudioManager.Instance.EnemyDeadBounce();

        beEnemyMain.animator.SetInteger("KickedNumber", 0);
    }
}

/*
 * Relays calls made on this object to the BEEnemyMain found on it or a parent, and adds camera
 * shake and sounds. Each public method takes no argument or a single int, and changes that enemy's
 * speed, knock-back or animator state. beEnemyMain is looked up in Start, so these calls rely on
 * Start having run first.
 */
using UnityEngine;

public class BEEnemyFourFeetSprite : MonoBehaviour 
{
	public BEEnemyMain beEnemyMain;

	void Start () 
	{
		// GetComponentInParent searches this object first, then its parents.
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

	public void KnockBack()
	{
		beEnemyMain.KnockBack(16, 0.3f);
	}

	public void KickedNumber(int number)
	{
		beEnemyMain.animator.SetInteger("KickedNumber", number);
	}

	/// <summary>
	/// This bounces the body again as dead, setting the animator dead and airborne with
	/// KickedNumber 1.
	/// </summary>
	public void StateDeadTwo()
	{
		CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEDeadBounce);
		AudioManager.Instance.EnemyDeadBounce();
		beEnemyMain.KnockBack(9, 4f);
		beEnemyMain.isGrounded = false;
		beEnemyMain.isDead = true;
		beEnemyMain.animator.SetInteger("KickedNumber", 1);
		beEnemyMain.animator.SetBool("IsDead", true);
		beEnemyMain.animator.SetBool("IsGrounded", false);
	}

	/// <summary>
	/// This is the same bounce as StateDeadTwo, but the enemy stays alive and the animator is told
	/// it is grounded.
	/// </summary>
	public void StateHitedStrongTwo()
	{
		CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEDeadBounce);
		AudioManager.Instance.EnemyDeadBounce();
		beEnemyMain.KnockBack(9, 4f);
		beEnemyMain.isGrounded = false;
		beEnemyMain.isDead = false;
		beEnemyMain.animator.SetInteger("KickedNumber", 1);
		beEnemyMain.animator.SetBool("IsDead", false);
		beEnemyMain.animator.SetBool("IsGrounded", true);
	}

	/// <summary>
	/// Clears PunchedStrong and resets KickedNumber to 0, and plays the bounce sound.
	/// </summary>
	public void StateHitedStrongFour()
	{
		beEnemyMain.animator.SetBool("PunchedStrong", false);
		AudioManager.Instance.EnemyDeadBounce();
		beEnemyMain.animator.SetInteger("KickedNumber", 0);
	}
}

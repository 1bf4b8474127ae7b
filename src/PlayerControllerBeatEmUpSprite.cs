/*
 * Receives animation events on the player's sprite child: each public method is called by a clip
 * and either forwards to the parent PlayerControllerBeatEmUp or plays shared camera shake and
 * audio. The parent reference is looked up in Start, so events fired before Start runs would find
 * it null.
 */
using UnityEngine;

public class PlayerControllerBeatEmUpSprite : MonoBehaviour 
{
	/// <summary>
	/// Found by searching up from this object, so the sprite must sit under the controller.
	/// </summary>
	public PlayerControllerBeatEmUp playerControllerBeatEmUpThreeD;

	// Called when the script is enabled
	void Start () 
	{
		playerControllerBeatEmUpThreeD = GetComponentInParent<PlayerControllerBeatEmUp>();
	}

	public void ZeroSpeed()
	{
		playerControllerBeatEmUpThreeD.ZeroSpeed();
	}

	public void ResetSpeed()
	{
		playerControllerBeatEmUpThreeD.ResetSpeed();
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
		// Fixed knockback of 16 up and 1 sideways for the clip that calls it.
		playerControllerBeatEmUpThreeD.KnockBack(16, 1.0f);
	}

	public void KickedNumber(int number)
	{
		playerControllerBeatEmUpThreeD.animator.SetInteger("KickedNumber", number);
	}

	public void StateDeadTwo()
	{
		CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEDeadBounce);

		// Sound dead fall
		AudioManager.Instance.EnemyDeadBounce();

		// Keeps the player marked dead, airborne and on the falling death animation during the
		// bounce.
		this.playerControllerBeatEmUpThreeD.KnockBack(15, 6.0f);
		this.playerControllerBeatEmUpThreeD.isGrounded = false;
		this.playerControllerBeatEmUpThreeD.isDead = true;
		this.playerControllerBeatEmUpThreeD.animator.SetInteger("KickedNumber", 1);
		this.playerControllerBeatEmUpThreeD.animator.SetBool("IsDead", true);
		this.playerControllerBeatEmUpThreeD.animator.SetBool("IsGrounded", false);
	}

	public void StateHitedStrongTwo()
	{
		CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEDeadBounce);
		
		// Sound dead fall
		AudioManager.Instance.EnemyDeadBounce();
		
		// A strong hit that is not fatal plays the same bounce, but the animator returns to a
		// grounded, alive state with a smaller 9/4 push.
		this.playerControllerBeatEmUpThreeD.animator.SetInteger("KickedNumber", 1);
		this.playerControllerBeatEmUpThreeD.animator.SetBool("IsDead", false);
		this.playerControllerBeatEmUpThreeD.animator.SetBool("IsGrounded", true);
		this.playerControllerBeatEmUpThreeD.isGrounded = false;
		this.playerControllerBeatEmUpThreeD.isDead = false;
		this.playerControllerBeatEmUpThreeD.KnockBack(9, 4.0f);
	}

	public void StateHitedStrongFour()
	{
		// Ends the strong-hit state that DealDamage started with PunchedStrong.
		this.playerControllerBeatEmUpThreeD.animator.SetBool("PunchedStrong", false);
		AudioManager.Instance.EnemyDeadBounce();

		// Reset KickedNumber when the hit animation plays, not after it is done
		this.playerControllerBeatEmUpThreeD.animator.SetInteger("KickedNumber", 0);
	}
}

/*
 * Moves this object's local position through a three-phase out-and-back path (start to middle,
 * middle to end, end back to start), driven by FixedUpdate. StartLerping picks one of three sets
 * of waypoints and timings by type; each phase raises the next phase's flag when it reaches 100%,
 * so one call runs the whole sequence. Near the end of the return phase it plays a one-off landing
 * sound, and sometimes a camera shake, for that type. When the return completes it tells the
 * player controller it is grounded. The remaining public methods forward directly to the player
 * controller or camera.
 */
using UnityEngine;

public class PlayerControllerBeatEmUpDDAnimator : MonoBehaviour
{

	public PlayerControllerBeatEmUpDD playerControllerBeatEmUpDD;

	private bool isStartLerping;
	private bool isMiddleLerping;
	private bool isEndLerping;

	/// <summary>
	/// Active waypoints for the current sequence; StartLerping overwrites them with the jump, dead
	/// or kick set.
	/// </summary>
	public Transform startPosition;
	public Transform middlePosition;
	public Transform endPosition;

	public Transform startPositionJump;
	public Transform middlePositionJump;
	public Transform endPositionJump;

	public Transform startPositionDead;
	public Transform middlePositionDead;
	public Transform endPositionDead;

	public Transform startPositionKick;
	public Transform middlePositionKick;
	public Transform endPositionKick;

	/// <summary>
	/// Active phase durations in seconds, also overwritten by StartLerping. For a jump the whole
	/// sequence takes 0.16 + 0.28 + 0.14 = 0.58 s.
	/// </summary>
	private float timeTakenDuringStartLerp = .16f;
	private float timeTakenDuringMiddleLerp = .28f;
	private float timeTakenDuringEndLerp = .14f;

	private float timeTakenDuringStartLerpJump = .16f;
	private float timeTakenDuringMiddleLerpJump = .28f;
	private float timeTakenDuringEndLerpJump = .14f;

	private float timeTakenDuringStartLerpDead = .12f;
	private float timeTakenDuringMiddleLerpDead = .22f;
	private float timeTakenDuringEndLerpDead = .11f;

	private float timeTakenDuringStartLerpKick = .08f;
	private float timeTakenDuringMiddleLerpKick = .10f;
	private float timeTakenDuringEndLerpKick = .08f;

	private float timeStartedLerping;
	private float timeMiddleLerping;
	private float timeEndedLerping;

	public bool stopPlayerMovement;

	/// <summary>
	/// Last sequence type: 0 jump, 1 dead, 2 kick. Also chooses the landing sound.
	/// </summary>
	public int type = 0;

	/// <summary>
	/// Makes the landing sound play only once per return phase. EndLerping clears it.
	/// </summary>
	private bool playedAudioLanded = false;

	/// <summary>
	/// Only starts the first phase. The others are chained from FixedUpdate. Any type other than 0,
	/// 1 or 2 keeps the previous waypoints and timings.
	/// </summary>
	public void StartLerping(int type)
	{
		this.type = type;

		isStartLerping = true;
		timeStartedLerping = Time.time;

		switch (type)
		{
			case 0:
				startPosition = startPositionJump;
				middlePosition = middlePositionJump;
				endPosition = endPositionJump;

				timeTakenDuringStartLerp = timeTakenDuringStartLerpJump;
				timeTakenDuringMiddleLerp = timeTakenDuringMiddleLerpJump;
				timeTakenDuringEndLerp = timeTakenDuringEndLerpJump;
				break;

			case 1:
				startPosition = startPositionDead;
				middlePosition = middlePositionDead;
				endPosition = endPositionDead;

				timeTakenDuringStartLerp = timeTakenDuringStartLerpDead;
				timeTakenDuringMiddleLerp = timeTakenDuringMiddleLerpDead;
				timeTakenDuringEndLerp = timeTakenDuringEndLerpDead;
				break;

			case 2:
				startPosition = startPositionKick;
				middlePosition = middlePositionKick;
				endPosition = endPositionKick;

				timeTakenDuringStartLerp = timeTakenDuringStartLerpKick;
				timeTakenDuringMiddleLerp = timeTakenDuringMiddleLerpKick;
				timeTakenDuringEndLerp = timeTakenDuringEndLerpKick;
				break;
		}
	}

	public void MiddleLerping()
	{
		isMiddleLerping = true;
		timeMiddleLerping = Time.time;
	}

	public void EndLerping()
	{
		isEndLerping = true;
		playedAudioLanded = false;
		timeEndedLerping = Time.time;
	}

	void FixedUpdate()
	{
		if (isStartLerping)
		{
			// Vector3.Lerp clamps its factor to 0..1, so a percentage above 1 still leaves the
			// object exactly on the middle waypoint.
			float timeSinceStarted = Time.time - timeStartedLerping;
			float percentageComplete = timeSinceStarted / timeTakenDuringStartLerp;

			transform.localPosition = Vector3.Lerp(startPosition.localPosition, middlePosition.localPosition, percentageComplete);

			if (percentageComplete >= 1.0f)
			{
				isStartLerping = false;
				// Starts the middle phase in this same step. Its block below then runs at once
				// with a percentage of 0.
				MiddleLerping();
			}
		}

		if (isMiddleLerping)
		{
			float timeSinceMiddle = Time.time - timeMiddleLerping;
			float percentageComplete = timeSinceMiddle / timeTakenDuringMiddleLerp;

			transform.localPosition = Vector3.Lerp(middlePosition.localPosition, endPosition.localPosition, percentageComplete);

			if (percentageComplete >= 1.0f)
			{
				isMiddleLerping = false;
				EndLerping();
			}
		}

		if (isEndLerping)
		{
			float timeSinceEnded = Time.time - timeEndedLerping;
			float percentageComplete = timeSinceEnded / timeTakenDuringEndLerp;

			// The return phase heads back to startPosition, so the object ends where it began.
			transform.localPosition = Vector3.Lerp(endPosition.localPosition, startPosition.localPosition, percentageComplete);

			if (percentageComplete >= 1.0f)
			{
				isEndLerping = false;
				// Runs only once, because the flag is cleared on the line above.
				playerControllerBeatEmUpDD.IsGrounded(true);
			}

			// At 70% of the return phase, for example 0.7 × 0.14 = 0.098 s into a jump's return,
			// the landing cue fires ahead of the actual touchdown.
			if (percentageComplete >= 0.7f && playedAudioLanded == false)
			{
				playedAudioLanded = true;
				switch (type)
				{
					case 0:
						AudioManager.Instance.JumpThump();
						break;
					case 1:
						AudioManager.Instance.EnemyDeadBounce();
						CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEDeadBounce);
						break;
					case 2:
						AudioManager.Instance.EnemyDeadBounce();
						CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
						break;
				}
			}

			// This is checked on every step of the return phase. It freezes the player's rigidbody
			// while movement is stopped or the player is dead.
			if (stopPlayerMovement == true || playerControllerBeatEmUpDD.isDead == true)
			{
				playerControllerBeatEmUpDD.playerRigidbody2D.bodyType = RigidbodyType2D.Static;
			}
		}
	}

	public void ZeroSpeed()
	{
		playerControllerBeatEmUpDD.ZeroSpeed();
	}

	public void ResetSpeed()
	{
		playerControllerBeatEmUpDD.ResetSpeed();
	}

	public void ResetSpeedHited()
	{
		playerControllerBeatEmUpDD.ResetSpeedHited();
	}

	public void ShakeCamera()
	{
		CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEDeadBounce);
	}

	public void IsGrounded()
	{
		playerControllerBeatEmUpDD.isGrounded = true;
	}

	public void IsNotGrounded()
	{
		playerControllerBeatEmUpDD.isGrounded = false;
	}

	public void JumpAndKnockBackForce()
	{
		// Always passes 2 to the controller, whatever sequence is running.
		playerControllerBeatEmUpDD.JumpAndKnockBackForce(2);
	}

}

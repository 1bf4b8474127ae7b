/*
 * Moves this transform's localPosition through a three-phase arc: start to middle, middle to end,
 * then back to start. StartLerping copies one of three transform and duration presets (0 jump, 1
 * dead, 2 kick) into the working fields. FixedUpdate then chains the phases by setting the next
 * flag as each one completes. On landing it plays a sound and camera shake, may make the owner's
 * body Kinematic, and finally restores grounding and clears hittedStrong.
 */
using UnityEngine;

public class BROEnemyHumanOneAnimator : MonoBehaviour {

	public BROEnemyMain broEnemyMain;

	private bool isStartLerping;
	private bool isMiddleLerping;
	private bool isEndLerping;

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

	private float timeTakenDuringStartLerp = 0.16f;
	private float timeTakenDuringMiddleLerp = 0.28f;
	private float timeTakenDuringEndLerp = 0.14f;

	private float timeTakenDuringStartLerpJump = 0.16f;
	private float timeTakenDuringMiddleLerpJump = 0.28f;
	private float timeTakenDuringEndLerpJump = 0.14f;

	private float timeTakenDuringStartLerpDead = 0.12f;
	private float timeTakenDuringMiddleLerpDead = 0.22f;
	private float timeTakenDuringEndLerpDead = 0.11f;

	private float timeTakenDuringStartLerpKick = 0.05f;
	private float timeTakenDuringMiddleLerpKick = 0.10f;
	private float timeTakenDuringEndLerpKick = 0.04f;

	private float timeStartedLerping;
	private float timeMiddleLerping;
	private float timeEndedLerping;

	private bool playedAudioLanded = false;

	public bool stopEnemyMovement = false;

	public int type;

	/// <summary>
	/// Any type other than 0 to 2 keeps the transforms and durations from the previous call. For
	/// the dead preset, the arc lasts 0.12 + 0.22 + 0.11 = 0.45 s.
	/// </summary>
	public void StartLerping(int type) {
		this.type = type;
		isStartLerping = true; // Start Lerping

		timeStartedLerping = Time.time;

		switch (type) {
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

	public void MiddleLerping() {
		isMiddleLerping = true; // Middle Lerping

		timeMiddleLerping = Time.time;
	}
		
	public void EndLerping() {
		isEndLerping = true; // End Lerping
		playedAudioLanded = false;

		timeEndedLerping = Time.time;
	}

	private void FixedUpdate() {
		if (isStartLerping) {
			float timeSinceStarted = Time.time - timeStartedLerping;
			// Vector3.Lerp clamps t to [0, 1], so overshooting the duration leaves the transform
			// exactly at the target.
			float percentageComplete = (timeSinceStarted)/timeTakenDuringStartLerp;
			transform.localPosition = Vector3.Lerp (startPosition.localPosition, middlePosition.localPosition, percentageComplete);

			if (percentageComplete >= 1) {
				// The middle phase is started here with Time.time, so its block below runs in the
				// same step at t = 0. The handoff therefore has no gap.
				isStartLerping = false;

				//middle lerping
				MiddleLerping();
			}
		}

		if (isMiddleLerping) {
			float timeSinceStarted = Time.time - timeMiddleLerping;
			float percentageComplete = (timeSinceStarted)/timeTakenDuringMiddleLerp;
			transform.localPosition = Vector3.Lerp (middlePosition.localPosition, endPosition.localPosition, percentageComplete);

			if (percentageComplete >= 1) {
				isMiddleLerping = false;

				//end lerping
				EndLerping();
			}
		}

		if (isEndLerping) {
			float timeSinceStarted = Time.time - timeEndedLerping;
			float percentageComplete = (timeSinceStarted)/timeTakenDuringEndLerp;
			// The end phase moves back to the start position, so the arc finishes where it began.
			transform.localPosition = Vector3.Lerp (endPosition.localPosition, startPosition.localPosition, percentageComplete);

			// Completing the end phase re-grounds the owner and clears hittedStrong.
			// BROEnemyHumanOne's Update then switches its body back to Dynamic.
			if (percentageComplete >= 1) {
				broEnemyMain.IsGrounded (true);
				isEndLerping = false;
				broEnemyMain.hittedStrong = false;
			}

			// At 70 % of the end phase the landing effects play once. playedAudioLanded is reset
			// only by EndLerping, so a later arc can play them again.
			if (percentageComplete >= 0.7f && !playedAudioLanded) {
				playedAudioLanded = true;
				
				switch (type) {
				case 0:
					AudioManager.Instance.JumpThump ();
					break;
				case 1:
					AudioManager.Instance.EnemyDeadBounce ();
					CameraFollowMain.Instance.ShakeCameraBullet (CameraFollowMain.ShakeAmountType.ShakeAmountBEDeadBounce);
					break;
				case 2:
					AudioManager.Instance.EnemyDeadBounce ();
					CameraFollowMain.Instance.ShakeCameraBullet (CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
					break;
				}

				// stopEnemyMovement is set by JumpAndKnockBackForce and Dead. Here it freezes the
				// body as Kinematic until the owner restores it.
				if (stopEnemyMovement) {
					broEnemyMain.rigidBody2D.bodyType = RigidbodyType2D.Kinematic;
				}
			}
		}
	}

	public void ZeroSpeed() {
		broEnemyMain.ZeroSpeed ();
	}

	public void ResetSpeed() {
		broEnemyMain.ResetSpeed ();
	}

	public void ShakeCamera() {
		CameraFollowMain.Instance.ShakeCameraBullet (CameraFollowMain.ShakeAmountType.ShakeAmountBEDeadBounce);
	}

	/// <summary>
	/// Unlike BROEnemyMain.IsGrounded(bool), these two set only the field and leave the animator's
	/// IsGrounded parameter unchanged.
	/// </summary>
	public void IsGrounded() {
		broEnemyMain.isGrounded = true;
	}

	public void IsNotGrounded() {
		broEnemyMain.isGrounded = false;
	}

	/// <summary>
	/// Plays the kick arc, type 2.
	/// </summary>
	public void JumpAndKnockBackForce() {
		broEnemyMain.JumpAndKnockBackForce (2);
	}
}

/*
 * Plays a two-phase knockback: it moves local position from start to middle, then from middle to
 * end. Unlike the animator it does not return to the start. StartLerping begins the sequence and
 * FixedUpdate chains the second phase when the first reaches 100%, for 0.16 + 0.28 = 0.44 s in
 * total.
 */
using UnityEngine;

public class PlayerControllerBeatEmUpDDKnockBack : MonoBehaviour
{

	private bool isStartLerping;
	private bool isMiddleLerping;

	public Transform startPosition;
	public Transform middlePosition;
	public Transform endPosition;

	private float timeTakenDuringStartLerp = .16f;
	private float timeTakenDuringMiddleLerp = .28f;

	private float timeStartedLerping;
	private float timeMiddleLerping;

	public void StartLerping()
	{
		isStartLerping = true;
		timeStartedLerping = Time.time;
	}

	public void MiddleLerping()
	{
		isMiddleLerping = true;
		timeMiddleLerping = Time.time;
	}

	void FixedUpdate()
	{
		if (isStartLerping)
		{
			float timeSinceStarted = Time.time - timeStartedLerping;
			float percentageComplete = timeSinceStarted / timeTakenDuringStartLerp;

			transform.localPosition = Vector3.Lerp(startPosition.localPosition, middlePosition.localPosition, percentageComplete);

			if (percentageComplete >= 1.0f)
			{
				isStartLerping = false;
				// Begins the second phase within the same step, so there is no frame where neither
				// phase is active.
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
				// The object stays at endPosition afterwards. Nothing here moves it back.
				isMiddleLerping = false;
			}
		}
	}

}

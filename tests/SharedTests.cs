// Issue 3: the shared gameplay classes (Timer, CameraFollowMain, FlashingObject, SpeechBubbleManager).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SharedTests
{
	/// <summary>
	/// Builds a fresh engine holding one Timer, whose round length is set in Build.Add's setup
	/// callback before Build.Activate. The Timer stays at zero until UnPause is called.
	/// </summary>
	static Timer NewTimer(int roundSeconds = 60)
	{
		Engine.Reset();
		Timer timer = Build.Add<Timer>(Build.Root("Timer"), t => t.totalTimeBeatYourScore = roundSeconds);
		Build.Activate();
		return timer;
	}

	[Fact]
	public void LevelStartsTheClockAndThePauseKeyStopsIt()
	{
		// P at frame 60 pauses and P at frame 110 resumes. After 59 steps the clock reads 1.0 to
		// 1.2 s, which fits 0.02 s a step.
		Host host = TestSetup.Start("BE", "Adventure", "60:P;110:P");
		host.Steps(59);
		float before = Timer.Instance.GetPlayedStoredTime();
		Assert.InRange(before, 1.0f, 1.2f);
		host.Steps(50);
		// While paused the time scale is 0 and the stored time grows by at most one step (0.021
		// s).
		Assert.Equal(0f, Time.timeScale);
		Assert.InRange(Timer.Instance.GetPlayedStoredTime() - before, 0f, 0.021f);
		// The steps reach frame 160, which gives 50 running frames after the resume at 110, so 50
		// × 0.02 = 1.0 s more and about 2 s in all, shown as 00:00:02.
		host.Steps(51);
		Assert.InRange(Timer.Instance.GetPlayedStoredTime() - before, 0.9f, 1.1f);
		Assert.Contains("time=00:00:02", host.Status());
	}

	[Fact]
	public void SurvivalLevelStartsTheClockToo()
	{
		// The Survival level shows the same 1.0 to 1.2 s after 60 steps as Adventure, so it also
		// unpauses the clock.
		TestSetup.Start("MS", "Survival").Steps(60);
		Assert.InRange(Timer.Instance.GetPlayedStoredTime(), 1.0f, 1.2f);
	}

	[Fact]
	public void ClockWaitsForALevelThenCountsAndFormats()
	{
		Timer timer = NewTimer();
		Engine.Step(10);
		Assert.Equal(0f, timer.GetPlayedStoredTime());

		timer.UnPause();
		// 65 steps × 0.02 s = 1.3 s, formatted as "00", "00", "01" with a milliseconds part of 299
		// or 300 depending on float rounding.
		Engine.Step(65);
		Assert.Equal(1.3f, timer.GetPlayedStoredTime(), 3);
		Assert.Equal("00", timer.GetStringHoursStored());
		Assert.Equal("00", timer.GetStringMinutesStored());
		Assert.Equal("01", timer.GetStringSecondsStored());
		Assert.InRange(int.Parse(timer.GetStringMiliSecondsStored()), 299, 300);

		// After Pause, 50 more steps leave the time at 1.3 s.
		timer.Pause();
		Engine.Step(50);
		Assert.Equal(1.3f, timer.GetPlayedStoredTime(), 3);
	}

	[Fact]
	public void GivenSecondsFormatAsHoursMinutesSeconds()
	{
		Timer timer = NewTimer();
		// 3725.5 s = 3600 (1 h) + 120 (2 min) + 5.5 s, and the seconds are truncated to "05". 3599
		// s gives 59 minutes rather than 60, and 36000 s gives "10" hours.
		Assert.Equal("01", timer.GetStringHoursStored(3725.5f));
		Assert.Equal("02", timer.GetStringMinutesStored(3725.5f));
		Assert.Equal("05", timer.GetStringSecondsStored(3725.5f));
		Assert.Equal(1, timer.GetIntHoursStored(3725.5f));
		Assert.Equal(2, timer.GetIntMinutesStored(3725.5f));
		Assert.Equal(59, timer.GetIntMinutesStored(3599f));
		Assert.Equal("10", timer.GetStringHoursStored(36000f));
	}

	[Fact]
	public void CountdownGoesBelowZeroAndResetsWithTheStoredTime()
	{
		// With a one-second round, the countdown reads 0 after 60 steps (1.2 s) and -1 after 115
		// steps (2.3 s), so it keeps going below zero.
		Timer timer = NewTimer(1);
		Assert.Equal(1, timer.currentTotalTimeBeatYourScore);
		timer.UnPause();
		Engine.Step(60);
		Assert.Equal(0, timer.currentTotalTimeBeatYourScore);
		Engine.Step(55);
		Assert.Equal(-1, timer.currentTotalTimeBeatYourScore);

		// ResetTimeStored zeroes the played time and puts the countdown back at the round length,
		// yet the clock keeps counting over the next five steps.
		timer.ResetTimeStored();
		Assert.Equal(0f, timer.GetPlayedStoredTime());
		Assert.Equal(1, timer.currentTotalTimeBeatYourScore);
		Engine.Step(5);
		Assert.True(timer.GetPlayedStoredTime() > 0);

		// After Reset the played time stays at 0 over the next five steps.
		timer.Reset();
		Engine.Step(5);
		Assert.Equal(0f, timer.GetPlayedStoredTime());
	}

	[Fact]
	public void CameraFollowsThePlayerAndAnExplosionShakesItThenItSettles()
	{
		// The right arrow is held from frame 120 to 150, after the shake has settled, so the
		// player moves only in the last part of the test.
		Host host = TestSetup.Start("BE", "Adventure", "120-150:RightArrow");
		host.Steps(60);
		Transform camera = CameraFollowMain.Instance.transform;
		Vector3 rest = camera.position;
		CameraFollowMain.Instance.ShakeCameraExplosion();
		float most = 0;
		for (int i = 0; i < 10; i++) { host.Step(); most = Mathf.Max(most, (camera.position - rest).magnitude); }
		// Each shaken position is also where the next follow step starts from, so it may drift past the amount.
		Assert.InRange(most, 0.05f, 1f);
		// At frame 110 the player has not moved yet, so the camera must come back within 0.01 of
		// its resting point.
		host.Steps(40);
		Assert.True((camera.position - rest).magnitude < 0.01f, "settled at " + camera.position + " not " + rest);

		// The steps run to frame 170, which covers the right-arrow run. The camera's x must match
		// the player's x to one decimal place.
		host.Steps(60);
		Vector3 player = PlayerManager.Instance.playersGO[0].transform.position;
		Assert.True(player.x > 2, "player " + player);
		Assert.Equal(player.x, camera.position.x, 1);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Puts the FlashingObject and the sprite on separate roots. The sprite is returned and the
	/// flasher comes back through the out parameter.
	/// </summary>
	static SpriteRenderer NewSprite(out FlashingObject flashing)
	{
		Engine.Reset();
		flashing = Build.Add<FlashingObject>(Build.Root("FlashingObject"));
		SpriteRenderer sprite = Build.Root("Enemy").AddComponent<SpriteRenderer>();
		Build.Activate();
		return sprite;
	}

	[Fact]
	public void FlashHidesTheSpriteAndBringsItBack()
	{
		FlashingObject flashing;
		SpriteRenderer sprite = NewSprite(out flashing);
		// Three flashes of 0.1 s hide the sprite at once. Over 40 steps it stays hidden for about
		// 3 × 0.1 s = 15 frames (12 to 18 allowed) and ends visible.
		flashing.MakeObjectFlashSprite(sprite, 3, 0.1f);
		Assert.False(sprite.enabled);
		int hiddenFrames = 0;
		for (int i = 0; i < 40; i++) { Engine.Step(); if (!sprite.enabled) hiddenFrames++; }
		Assert.InRange(hiddenFrames, 12, 18);
		Assert.True(sprite.enabled);
	}

	[Fact]
	public void TintedFlashRestoresTheColorAndIgnoresASecondRequest()
	{
		FlashingObject flashing;
		SpriteRenderer sprite = NewSprite(out flashing);
		sprite.color = Color.green;
		// The BE flash tints the sprite red at once while keeping it enabled. A second request
		// while this flash runs leaves red in place, and 30 steps later the original green is
		// back.
		flashing.MakeObjectFlashSpriteBE(sprite);
		Assert.Equal(Color.red, sprite.color);
		Assert.True(sprite.enabled);
		flashing.MakeObjectFlashSprite(sprite, 50, 0.1f, 4);
		Assert.Equal(Color.red, sprite.color);
		Engine.Step(30);
		Assert.Equal(Color.green, sprite.color);

		// A request after the first flash has ended takes effect at once, and the argument 5 gives
		// cyan.
		flashing.MakeObjectFlashSprite(sprite, 2, 0.1f, 5);
		Assert.Equal(Color.cyan, sprite.color);
	}

	/// <summary>A level with the example's speech bubble canvas (the prefab "CanvasSpeechBubble").</summary>
	static Host SpeechBubbleScene()
	{
		Host host = TestSetup.Start("BE", "Adventure");
		host.Steps(3);
		return host;
	}

	/// <summary>
	/// Returns the Text of every live TextSpeechBubble, or an empty array when none are shown.
	/// </summary>
	static Text[] Bubbles() { return Object.FindObjectsOfType<TextSpeechBubble>().Select(b => b.GetComponent<Text>()).ToArray(); }

	[Fact]
	public void SpeechBubbleShowsItsTextFloatsUpAndGoes()
	{
		Host host = SpeechBubbleScene();
		SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("+2 HP", new Vector3(1, 1, 0), false, 8);
		Text text = Assert.Single(Bubbles());
		Assert.Equal("+2 HP", text.text);
		Assert.Equal(8, text.fontSize);
		float y = text.transform.position.y;
		host.Steps(20);
		// 16 frames of 7 units on the world-space canvas (scale 0.01): about a unit over where it was shown.
		Assert.Equal(y + 1.12f, text.transform.position.y, 2);
		Assert.Equal(1f, text.transform.position.x, 3);
		// By frame 123 the bubble is gone, with no logged errors.
		host.Steps(100);
		Assert.Empty(Bubbles());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SpeechBubbleFormsQuipObjectAndDelayedOffset()
	{
		Host host = SpeechBubbleScene();
		// This overload gets no text, and the bubble's text must be one of the manager's
		// killSpeeches.
		SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer(Vector3.zero, true);
		Assert.Contains(Assert.Single(Bubbles()).text, SpeechBubbleManager.Instance.killSpeeches);
		host.Steps(110);

		GameObject player = PlayerManager.Instance.playersGO[0];
		// With a GameObject target, the bubble's parent sits at that object's position.
		SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("UNLOCKED WITCH", player, false, 5);
		Assert.Equal(player.transform.position, Assert.Single(Bubbles()).transform.parent.position);
		host.Steps(110);

		// With the trailing delay of 1 s there is no bubble after 45 steps (0.9 s) and one after
		// 55 steps (1.1 s). Its parent is placed 3 units above the player, per the 0, 3, 0 offset
		// arguments.
		SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("Level 2", player.transform, 0, 3, 0, false, 1f);
		host.Steps(45);
		Assert.Empty(Bubbles());
		host.Steps(10);
		Text level = Assert.Single(Bubbles());
		Assert.Equal("Level 2", level.text);
		Assert.Equal(player.transform.position + new Vector3(0, 3, 0), level.transform.parent.position);
	}
}

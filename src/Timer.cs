using UnityEngine;

/// <summary>
/// Persistent singleton clock of the current run. It adds scaled time while not paused (a level
/// unpauses it at Start, and deaths, menus and map changes pause it), so the stored time is the
/// play since the last reset. The beat-your-score countdown is the round length minus the stored
/// whole seconds, so it starts again with every reset and goes below 0 once the time is up.
/// </summary>
public class Timer : MonoBehaviour
{
	public static Timer Instance = null;

	/// <summary>
	/// Seconds a beat-your-score round lasts.
	/// </summary>
	public int totalTimeBeatYourScore = 60;
	[HideInInspector]
	public int currentTotalTimeBeatYourScore;

	float timeStored;
	bool isPaused = true;

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
		else if(Instance != this)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);

		currentTotalTimeBeatYourScore = totalTimeBeatYourScore;
	}

	void Update()
	{
		if(!isPaused)
		{
			timeStored += Time.deltaTime;
			currentTotalTimeBeatYourScore = totalTimeBeatYourScore - (int)timeStored;
		}
	}

	public void Pause()
	{
		isPaused = true;
	}

	public void UnPause()
	{
		isPaused = false;
	}

	/// <summary>
	/// Back to the state before a run: no stored time, full countdown, paused until a level starts.
	/// </summary>
	public void Reset()
	{
		ResetTimeStored();
		Pause();
	}

	public void ResetTimeStored()
	{
		timeStored = 0;
		currentTotalTimeBeatYourScore = totalTimeBeatYourScore;
	}

	/// <summary>
	/// Seconds played since the last reset. Callers add it to the total time in PlayerStatistics.
	/// </summary>
	public float GetPlayedStoredTime()
	{
		return timeStored;
	}

	//#####################
	//# RUNNING CLOCK
	//#####################
	public string GetStringHoursStored()
	{
		return GetStringHoursStored(timeStored);
	}

	public string GetStringMinutesStored()
	{
		return GetStringMinutesStored(timeStored);
	}

	public string GetStringSecondsStored()
	{
		return GetStringSecondsStored(timeStored);
	}

	public string GetStringMiliSecondsStored()
	{
		return ((int)(timeStored * 1000) % 1000).ToString("000");
	}

	//#####################
	//# A GIVEN NUMBER OF SECONDS
	//#####################
	/// <summary>
	/// Two digits at least, e.g. 3725.5 seconds gives "01", and "01" : "02" : "05" from the three.
	/// </summary>
	public string GetStringHoursStored(float time)
	{
		return GetIntHoursStored(time).ToString("00");
	}

	public string GetStringMinutesStored(float time)
	{
		return GetIntMinutesStored(time).ToString("00");
	}

	public string GetStringSecondsStored(float time)
	{
		return ((int)time % 60).ToString("00");
	}

	public int GetIntHoursStored(float time)
	{
		return (int)time / 3600;
	}

	/// <summary>
	/// Minutes past the whole hours, 0 to 59.
	/// </summary>
	public int GetIntMinutesStored(float time)
	{
		return (int)time / 60 % 60;
	}
}

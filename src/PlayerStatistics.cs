/*
 * Keeps per-game-mode player statistics in PlayerPrefs: a death count, accumulated play time and a
 * best kill count. Keys are built from GameManager.Instance.gameModeCartridge's string plus a
 * fixed suffix, so switching mode switches which totals are read and written. Every change is
 * saved at once, and a missing key reads as zero. The best score comes from
 * EnemyManagerr.Instance.enemiesKilledPerScene, so that manager must exist when
 * UpdatePersonalBestScore runs.
 */
using UnityEngine;

public class PlayerStatistics : MonoBehaviour
{
    public static PlayerStatistics Instance = null;
    //#####################
    //# METHODS TO RESET
    //#####################
	void Awake()
	{
		// The first instance becomes the shared Instance, and any later one destroys its own
		// GameObject, so one object serves all callers.
		if(Instance == null)
		{
			Instance = this;
		}
		else if(Instance != this)
		{
			Destroy(gameObject);
		}
		
		// Keeps the object alive across scene loads, so the counters stay reachable after a level
		// change.
		DontDestroyOnLoad(gameObject);
	}

    public void Reset()
    {
        // Writes zeros rather than deleting the keys, so afterwards HasKey is true and the getters
        // read 0 from storage; only the current game mode's three keys change.
        PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "PlayerDeaths", 0);
        PlayerPrefs.SetFloat(GameManager.Instance.gameModeCartridge.ToString() + "TotalTimePlayed", 0f);
        PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "PersonalBestScore", 0);
        
        PlayerPrefs.Save();
    }
    

    //#####################
    //# METHODS NUMBER PLAYER DEATHS
    //#####################

    //METHOD INCREASE NUMBER OF PLAYER DEATHS PER GAME TO SAVE
    public void IncreaseNumberDeaths()
    {
        // With no saved key the count starts at 1; otherwise it is read, incremented and written
        // back, so 4 becomes 5.
        if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "PlayerDeaths"))
        {
            PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "PlayerDeaths", (PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "PlayerDeaths")+1));
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "PlayerDeaths", 1);
            PlayerPrefs.Save();
        }
    }
    
    //METHOD GET NUMBER OF PLAYER DEATHS PER GAME FROM PLAYER PREFS
    public int GetNumberDeaths()
    {
        if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "PlayerDeaths"))
        {
            return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "PlayerDeaths");
        }
        else
        {
            return 0;
        }
    }
    
    //#####################
    //# METHODS TOTAL TIME PLAYED IN GAME
    //#####################
    //METHOD INCREASE TOTAL TIME PLAYED TO SAVE
    public void IncreaseTotalTimePlayed(float timePlayed)
    {
        // Adds the given amount to the stored float, and the first call stores timePlayed as is;
        // 30.5 followed by 12 gives 42.5, in whatever unit the caller passes.
        if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "TotalTimePlayed"))
        {
            PlayerPrefs.SetFloat(GameManager.Instance.gameModeCartridge.ToString() + "TotalTimePlayed", (PlayerPrefs.GetFloat(GameManager.Instance.gameModeCartridge.ToString() + "TotalTimePlayed")+timePlayed));
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetFloat(GameManager.Instance.gameModeCartridge.ToString() + "TotalTimePlayed", timePlayed);
            PlayerPrefs.Save();
        }
    }
    //METHOD GET TOTAL TIME PLAYED
    public float GetTotalTimePlayed()
    {
        if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "TotalTimePlayed"))
        {
            return PlayerPrefs.GetFloat(GameManager.Instance.gameModeCartridge.ToString() + "TotalTimePlayed");
        }
        else
        {
            return 0;
        }
    }
    
    public void UpdatePersonalBestScore()
    {
        if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "PersonalBestScore"))
        {
            // Only a strictly higher kill count replaces the best: with 12 stored, 15 writes 15,
            // while 9 or 12 leaves it alone.
            if(EnemyManagerr.Instance.enemiesKilledPerScene > PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "PersonalBestScore"))
            {
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "PersonalBestScore", EnemyManagerr.Instance.enemiesKilledPerScene);
                PlayerPrefs.Save();
            }
        }
        else
        {
            // With no key yet, the current count is stored whatever it is, even 0.
            PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "PersonalBestScore", EnemyManagerr.Instance.enemiesKilledPerScene);
            PlayerPrefs.Save();
        }
    }
    
    public int GetPersonalBestScore()
    {
        if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "PersonalBestScore"))
        {
            return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "PersonalBestScore");
        }
        else
        {
            return 0;
        }
    }
}

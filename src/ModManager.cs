/*
 * Keeps mod switches as a singleton that persists across scenes, with one PlayerPrefs key per
 * switch. Each getter returns the saved key when it exists and the field otherwise. Setters ignore
 * out-of-range values (0 or 1, or 8 to 100 for EnemyProbability) and save at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModManager : MonoBehaviour 
{
	public static ModManager Instance = null; 


	int modEnabled;
	int isInfiniteAmmo;
	int isImmortal;

	int enemyBossProbability=20;
	int enemyProbability=8;
	public int ModEnabled
	{
		get 
		{
			if (PlayerPrefs.HasKey ("ModEnabled")) {
				return PlayerPrefs.GetInt ("ModEnabled");
			}
			return this.modEnabled;
		}
		set 
		{ 
			if (value >= 0 && value <= 1) {

				this.modEnabled = value; 
				PlayerPrefs.SetInt ("ModEnabled",modEnabled);
				PlayerPrefs.Save (); 

			}
		}
	}

	public int EnemyProbability
	{
		get 
		{
			if (PlayerPrefs.HasKey ("EnemyProbability")) {
				return PlayerPrefs.GetInt ("EnemyProbability");
			}
			return this.enemyProbability;
		}
		set 
		{ 
			if (value >=8 && value <= 100) {

				this.enemyProbability = value; 
				PlayerPrefs.SetInt ("EnemyProbability",enemyProbability);
				PlayerPrefs.Save (); 

			}
		}
	}

	public int IsInfiniteAmmo
	{
		get 
		{
			if (PlayerPrefs.HasKey ("IsInfiniteAmmo")) {
				return PlayerPrefs.GetInt ("IsInfiniteAmmo");
			}
			return this.isInfiniteAmmo;
		}
		set 
		{ 
			if (value >= 0 && value <= 1) {

				this.isInfiniteAmmo = value; 
				PlayerPrefs.SetInt ("IsInfiniteAmmo",isInfiniteAmmo);
				PlayerPrefs.Save (); 

			}
		}
	}
	public int IsImmortal
	{
		get 
		{
			if (PlayerPrefs.HasKey ("IsImmortal")) {
				return PlayerPrefs.GetInt ("IsImmortal");
			}
			return this.isImmortal;
		}
		set 
		{ 
			if (value >= 0 && value <= 1) {

				this.isImmortal = value; 
				PlayerPrefs.SetInt ("IsImmortal",isImmortal);
				PlayerPrefs.Save (); 

			}
		}
	}

	void  Awake () {
		
		if (Instance == null)
			Instance = this;
		else if (Instance != this)
			Destroy (gameObject);
		
		DontDestroyOnLoad (gameObject);
		
	}

	void  Start ( ) {
	// After 3 or more played hours, this sets only the field. ModEnabled still returns the saved
	// value whenever its key exists.
	if (Timer.Instance.GetIntHoursStored ( PlayerStatistics.Instance.GetTotalTimePlayed ()) >= 3) {
			modEnabled = 1;
		}
	}
	

}

using UnityEngine;

/// <summary>
/// Class utilized for manager all the enemies of the game.
/// </summary>
public class EnemyManager : MonoBehaviour
{
	/// <summary>
	/// The instance allocated in memory for access from other classes.
	/// </summary>
	public static EnemyManager Instance = null;

	// Sprite Sheets
	public Sprite MSEnemyWorm, MSEnemyOctopus, MSEnemySkulls, MSEnemyGhostHuman,
		MSEnemyBossOne, MSEnemyAlienGround, MSEnemyBossTwoAlien, MSEnemyRobot, MSEnemyVertebralSkull, MSEnemyDogBeast,
		MSObstacleTrapSpike, GranadeLauncherExplosion, GBEnemyTurtle, GBEnemyMiniDragon, GBEnemyGhostForest,
		GBEnemyBossOne, GBEnemySpiderFly, GBEnemyAngel, GBEnemyFish, GBEnemyYellowCube, GBEnemyRedCube, GBMiniDragon;
	
	/// <summary>
	/// Defines the type of the enemy with support to KilledByManager.
	/// </summary>
	public enum EnemyType
	{
		Undefined, GEGranadeLauncherExplosion, MSTrapSpike, MSWorm, MSOctopus, MSSkulls, MSGhostHuman, MSGhostHumanSpecial,
		MSAlienGround, MSRobot, MSVertebralSkull, MSDogBeast, MSBossOne, MSBossTwo, GBEnemyTurtle, GBEnemyMiniDragon, 
		GBGhostForest, GBBossOne, GBSpiderFly, GBAngel, GBFish, GBYellowCube, GBRedCube, GBMiniDragon, HSPig
	}

	/// <summary>
	/// The type of the killed by.
	/// </summary>
	public EnemyType killedBy = EnemyType.MSWorm;

    /// <summary>
    /// Awake this instance.
    /// </summary>
	void Awake() 
	{
		// The first instance becomes the singleton and later copies destroy themselves;
		// DontDestroyOnLoad keeps the survivor across scenes.
		if (Instance == null)
		{
			Instance = this;
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Method utilized to return the Sprite of the enemy based on type.
	/// </summary>
	/// <returns>The killed by sprite.</returns>
	public Sprite GetKilledBySprite()
	{
		// Types with no case, such as Undefined, HSPig, MSGhostHumanSpecial and GBEnemyMiniDragon,
		// return null.
		Sprite sprite = null;

		switch (killedBy)
		{
		case EnemyType.MSWorm:
			sprite = MSEnemyWorm;
			break;

		case EnemyType.MSOctopus:
			sprite = MSEnemyOctopus;
			break;
					
		case EnemyType.MSSkulls:
			sprite = MSEnemySkulls;
			break;
	
		case EnemyType.MSGhostHuman:
			sprite = MSEnemyGhostHuman;
			break;

		case EnemyType.MSBossOne:
			sprite = MSEnemyBossOne;
			break;

		case EnemyType.MSAlienGround:
			sprite = MSEnemyAlienGround;
			break;

		case EnemyType.MSBossTwo:
			sprite = MSEnemyBossTwoAlien;
			break;

		case EnemyType.MSRobot:
			sprite = MSEnemyRobot;
			break;

		case EnemyType.MSVertebralSkull:
			sprite = MSEnemyVertebralSkull;
			break;

		case EnemyType.MSTrapSpike:
			sprite = MSObstacleTrapSpike;
			break;

		case EnemyType.GEGranadeLauncherExplosion:
			sprite = GranadeLauncherExplosion;
			break;

		case EnemyType.GBEnemyTurtle:
			sprite = GBEnemyTurtle;
			break;
			
		case EnemyType.GBEnemyMiniDragon:
			sprite = GBEnemyMiniDragon;
			break;
			
		case EnemyType.GBGhostForest:
			sprite = GBEnemyGhostForest;
			break;
			
		case EnemyType.MSDogBeast:
			sprite = MSEnemyDogBeast;
			break;
			
		case EnemyType.GBBossOne:
			sprite = GBEnemyBossOne;
			break;
			
		case EnemyType.GBSpiderFly:
			sprite = GBEnemySpiderFly;
			break;
			
		case EnemyType.GBAngel:
			sprite = GBEnemyAngel;
			break;
			
		case EnemyType.GBFish:
			sprite = GBEnemyFish;
			break;

		case EnemyType.GBYellowCube:
			sprite = GBEnemyYellowCube;
			break;

		case EnemyType.GBRedCube:
			sprite = GBEnemyRedCube;
			break;

		case EnemyType.GBMiniDragon:
			sprite = GBEnemyMiniDragon;
			break;
		}

		return sprite;
	}
}

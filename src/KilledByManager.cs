/*
 * Keeps one persistent instance that stores the current cause of death as a KilledBy value and
 * returns the matching sprite from Inspector-assigned sprites. Awake keeps the first instance as
 * Instance and destroys later ones. The kept object survives scene loads, so killedBy written in
 * one scene can be read in the next. GetKilledBySprite is a pure lookup on killedBy and changes no
 * state.
 */
using UnityEngine;

public class KilledByManager : MonoBehaviour
{
	public static KilledByManager Instance = null;

	/// <summary>
	/// Defaults to MSWorm, so reading the sprite before anything sets this gives the worm sprite.
	/// </summary>
	public KilledByManager.KilledBy killedBy = KilledByManager.KilledBy.MSWorm;

	public Sprite MSEnemyWorm;

	public Sprite MSEnemyOctopus;

	public Sprite MSEnemySkulls;

	public Sprite MSEnemyGhostHuman;

	public Sprite MSEnemyBossOne;

	public Sprite MSEnemyAlienGround;

	public Sprite MSEnemyBossTwoAlien;

	public Sprite MSEnemyRobot;

	public Sprite MSEnemyVertebralSkull;

	public Sprite MSEnemyDogBeast;

	public Sprite MSObstacleTrapSpike;

	public Sprite GranadeLauncherExplosion;

	public Sprite GBEnemyTurtle;

	public Sprite GBEnemyMiniDragon;

	public Sprite GBEnemyGhostForest;

	public Sprite GBEnemyBossOne;

	public Sprite GBEnemySpiderFly;

	public Sprite GBEnemyAngel;

	public Sprite GBEnemyFish;

	public Sprite GBEnemyYellowCube;

	public Sprite GBEnemyRedCube;

	public Sprite GBMiniDragon;

	public Sprite XTEnemyDevil;

	public Sprite HSExplosion;

	public Sprite USPig;

	public Sprite USChicken;

	public Sprite USEnemyHoneyComb;

	public Sprite USEnemyBee;

	public Sprite USDungeoneer;

	public Sprite USEnemyGhostCrown;

	public Sprite USEnemySlimeBlue;

	public Sprite BEEnemyFourFeet;

	public Sprite BEEnemyGreenBall;

	public Sprite BEEnemyHumanOne;

	public Sprite BEEnemyRobotOne;

	public Sprite BEEnemyBigEye;
	private void Awake()
	{
		// Only the first instance becomes Instance; a second copy arriving with a later scene
		// destroys its own GameObject.
		if (KilledByManager.Instance == null)
		{
			KilledByManager.Instance = this;
		}
		else
		{
			if (KilledByManager.Instance != this)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	/// <summary>
	/// Undefined, MSGhostHumanSpecial and Count have no case and return null, as does any case
	/// whose sprite field is unassigned. Both GBEnemyMiniDragon and GBMiniDragon return the
	/// GBEnemyMiniDragon sprite.
	/// </summary>
	public Sprite GetKilledBySprite()
	{
		Sprite result = null;
		switch (this.killedBy)
		{
		case KilledByManager.KilledBy.MSWorm:
			result = this.MSEnemyWorm;
			break;
		case KilledByManager.KilledBy.MSOctopus:
			result = this.MSEnemyOctopus;
			break;
		case KilledByManager.KilledBy.MSSkulls:
			result = this.MSEnemySkulls;
			break;
		case KilledByManager.KilledBy.MSGhostHuman:
			result = this.MSEnemyGhostHuman;
			break;
		case KilledByManager.KilledBy.MSBossOne:
			result = this.MSEnemyBossOne;
			break;
		case KilledByManager.KilledBy.MSAlienGround:
			result = this.MSEnemyAlienGround;
			break;
		case KilledByManager.KilledBy.MSBossTwo:
			result = this.MSEnemyBossTwoAlien;
			break;
		case KilledByManager.KilledBy.MSRobot:
			result = this.MSEnemyRobot;
			break;
		case KilledByManager.KilledBy.MSVertebralSkull:
			result = this.MSEnemyVertebralSkull;
			break;
		case KilledByManager.KilledBy.MSTrapSpike:
			result = this.MSObstacleTrapSpike;
			break;
		case KilledByManager.KilledBy.GEGranadeLauncherExplosion:
			result = this.GranadeLauncherExplosion;
			break;
		case KilledByManager.KilledBy.GBEnemyTurtle:
			result = this.GBEnemyTurtle;
			break;
		case KilledByManager.KilledBy.GBEnemyMiniDragon:
			result = this.GBEnemyMiniDragon;
			break;
		case KilledByManager.KilledBy.GBGhostForest:
			result = this.GBEnemyGhostForest;
			break;
		case KilledByManager.KilledBy.MSDogBeast:
			result = this.MSEnemyDogBeast;
			break;
		case KilledByManager.KilledBy.GBBossOne:
			result = this.GBEnemyBossOne;
			break;
		case KilledByManager.KilledBy.GBSpiderFly:
			result = this.GBEnemySpiderFly;
			break;
		case KilledByManager.KilledBy.GBAngel:
			result = this.GBEnemyAngel;
			break;
		case KilledByManager.KilledBy.GBFish:
			result = this.GBEnemyFish;
			break;
		case KilledByManager.KilledBy.GBYellowCube:
			result = this.GBEnemyYellowCube;
			break;
		case KilledByManager.KilledBy.GBRedCube:
			result = this.GBEnemyRedCube;
			break;
		case KilledByManager.KilledBy.GBMiniDragon:
			result = this.GBEnemyMiniDragon;
			break;
		case KilledByManager.KilledBy.HSExplosion:
			result = this.HSExplosion;
			break;
		case KilledByManager.KilledBy.USDungeoneer:
			result = this.USDungeoneer;
			break;
		case KilledByManager.KilledBy.XTEnemyDevil:
			result = this.XTEnemyDevil;
			break;
		case KilledByManager.KilledBy.USChicken:
			result = this.USChicken;
			break;
		case KilledByManager.KilledBy.USPig:
			result = this.USPig;
			break;
		case KilledByManager.KilledBy.USEnemyHoneyComb:
			result = this.USEnemyHoneyComb;
			break;
		case KilledByManager.KilledBy.USEnemyBee:
			result = this.USEnemyBee;
			break;
		case KilledByManager.KilledBy.USEnemyGhostCrown:
			result = this.USEnemyGhostCrown;
			break;
		case KilledByManager.KilledBy.USEnemySlimeBlue:
			result = this.USEnemySlimeBlue;
			break;
		case KilledByManager.KilledBy.BEEnemyFourFeet:
			result = this.BEEnemyFourFeet;
			break;
		case KilledByManager.KilledBy.BEEnemyGreenBall:
			result = this.BEEnemyGreenBall;
			break;
		case KilledByManager.KilledBy.BEEnemyHumanOne:
			result = this.BEEnemyHumanOne;
			break;
		case KilledByManager.KilledBy.BEEnemyRobotOne:
			result = this.BEEnemyRobotOne;
			break;
		case KilledByManager.KilledBy.BEEnemyBigEye:
			result = this.BEEnemyBigEye;
			break;
		}
		return result;
	}

    /// <summary>
    /// Values are implicit, counted from Undefined = 0 up to Count = 38, so Count equals the number
    /// of members before it. Unity stores enum fields such as KilledBy.killedBy as integers, so
    /// inserting or reordering members changes what saved values mean.
    /// </summary>
    public enum KilledBy
    {
        Undefined,
        GEGranadeLauncherExplosion,
        MSTrapSpike,
        MSWorm,
        MSOctopus,
        MSSkulls,
        MSGhostHuman,
        MSGhostHumanSpecial,
        MSAlienGround,
        MSRobot,
        MSVertebralSkull,
        MSDogBeast,
        MSBossOne,
        MSBossTwo,
        GBEnemyTurtle,
        GBEnemyMiniDragon,
        GBGhostForest,
        GBBossOne,
        GBSpiderFly,
        GBAngel,
        GBFish,
        GBYellowCube,
        GBRedCube,
        GBMiniDragon,
        HSExplosion,
        USDungeoneer,
        USPig,
        USChicken,
        XTEnemyDevil,
        USEnemyHoneyComb,
        USEnemyBee,
        USEnemyGhostCrown,
        USEnemySlimeBlue,
        BEEnemyFourFeet,
        BEEnemyGreenBall,
        BEEnemyHumanOne,
        BEEnemyRobotOne,
        BEEnemyBigEye,
        Count

    }
}

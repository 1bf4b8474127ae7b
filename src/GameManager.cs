using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Persistent singleton that holds the selected mode, character and gameplay flags across scene
/// loads, and sets global physics rules once at startup.
/// </summary>
public class GameManager : Photon.MonoBehaviour {

	public static GameManager Instance = null; 

	public enum GameModeType {
		MSAdventure,
		GBAdventure,
		USAdventure,
		XTAdventure,
		BEAdventure,
		USBeatYourScore,
		DTAdventure,
		FPAdventure,
		TPAdventure,
		BEBeatYourScore,
		BROBeatYourScore,
		Noob
	};
	public enum GameModeCartridge {
		MS,
		GB,
		US,
		XT,
		BE,
		DT,
		FP,
		TP,
		BRO
	};
	public bool isMobileVersion;

	public bool isInfiniteAmmo;
	public bool canSpawnBigEnemy=true;
	public float orthographicSizeMobile=4;

	public bool canAttackPlayer = true;

	public GameObject[] charactersMSTopDown;
	public GameObject[] charactersGBTopDown;
	public GameObject[] charactersUSTopDown;
	public GameObject[] charactersXTPlatform;
	public GameObject[] charactersBEBeatEmUP;
	public GameObject[] charactersDTTopDown;
	public GameObject[] charactersFPShooter;
	public GameObject[] charactersTPShooter;
	public GameObject[] charactersBROBeatEmUP;
	public GameObject currentPlayerGO;
	public Sprite spriteShapeCircularLiquid;
	public Sprite spriteShapeCircularOneColor;
	public Sprite spriteShapeCircularTwoColors;
	public Sprite spriteShapeElipseOneColor;
	public Sprite spriteShapeElipseThreeColors;

	public GameManager() { }

	public int characterType;
	public GameModeType  gameModeType;
	public GameModeCartridge gameModeCartridge;

	public bool offlineMode;

	public bool wasBindedPlayerAction;

	public bool playMainMenuMusic;

	public int hashCode;
	public bool isIntoAirplane;

	/// <summary>
	/// The first instance becomes Instance and any later copy destroys its own object, so scenes
	/// that also contain a GameManager keep the original.
	/// </summary>
	void Awake () {
		
		if (Instance == null)
			Instance = this;
		else if (Instance != this)
			Destroy (gameObject);
		
		// A copy destroyed just above also reaches this call, but it has no lasting effect because
		// the object is already scheduled for destruction.
		DontDestroyOnLoad (gameObject);
	}

void Update ( ) {

		// The Alpha2 key toggles StatusPadCharacter between 0 and 1. Any other stored value is
		// reset to 0 on the first press.
		if (Input.GetKeyDown(KeyCode.Alpha2)) {
			if(SettingsManager.Instance.StatusPadCharacter==0){
				SettingsManager.Instance.StatusPadCharacter = 1;
			}else{
				SettingsManager.Instance.StatusPadCharacter = 0;
			}
		}
	}

	void Start () {
		// Layer collision settings are global to the Physics2D engine and stay in effect across
		// scene loads. Because they are set once here, scenes cannot rely on these pairs colliding
		// unless they re-enable them.
		Physics2D.IgnoreLayerCollision (8,8); // player x - player - photon
		Physics2D.IgnoreLayerCollision (8,9); // player x - object - photon 

		Physics2D.IgnoreLayerCollision (15,8); // 15= raycast(não alcança player) - 8= player
		Physics2D.IgnoreLayerCollision (15,9); // 15= raycast(não alcança player) - 9= object - photon 
		Physics2D.IgnoreLayerCollision (15,10); //15= raycast -  10=enemy - photon 
		Physics2D.IgnoreLayerCollision (15,11);	//15= raycast -  11=weapon enemy>arma do inimigo - photon 
		Physics2D.IgnoreLayerCollision (15,12);	//15= raycast -  12=ammo object - photon 			

		Physics2D.IgnoreLayerCollision (15,14);	//15= raycast -  14= Xaray trataLayerColisao enemy
		Physics2D.IgnoreLayerCollision (9,9);	// 9=object x - 9=object
		Physics2D.IgnoreLayerCollision (9,14);	// 9=object x - 14= Xaray trataLayerColisao enemy
		Physics2D.IgnoreLayerCollision (14,14);	// 14= Xaray trataLayerColisao enemy
		Physics2D.IgnoreLayerCollision (10,10);	// 10=enemy - Enemy
		Physics2D.IgnoreLayerCollision (12,12);	//  12=ammo object - photon  : Um missel ignora o outro 

		Physics2D.IgnoreLayerCollision (11,12);	//  11=weapon enemy - 12=ammo object - photon 
		Physics2D.IgnoreLayerCollision (11,10);	//  11=weapon enemy - 10=enemy - photon
		Physics2D.IgnoreLayerCollision (11,8);	//  11=weapon enemy - 8=player - photon
		Physics2D.IgnoreLayerCollision (11,11);	//  11=weapon enemy - 11=weapon enemy - photon
		Physics2D.IgnoreLayerCollision (11,9);	//  11=weapon enemy - 9=object - photon 

		Physics2D.IgnoreLayerCollision(16,8); // 16 = enemy não mata - 8= player - photon
		Physics2D.IgnoreLayerCollision (16,9); // 16 = enemy não mata - 9= object - photon 
		Physics2D.IgnoreLayerCollision (16,10); // 16 = enemy não mata - 10=enemy - photon 
		Physics2D.IgnoreLayerCollision (16,11);	// 16 = enemy não mata -  11=weapon enemy>arma do inimigo - photon 
		Physics2D.IgnoreLayerCollision (16,12);	// 16 = enemy não mata -  12=ammo object - photon 			
		Physics2D.IgnoreLayerCollision (16,14);	// 16 = enemy não mata -  14= Xaray trataLayerColisao enemy


		Physics2D.IgnoreLayerCollision (19,9);	//19= Maxim enemy - 9=object - photon 
		Physics2D.IgnoreLayerCollision (19,10);	//19= Maxim enemy - 10=enemy - photon 
		Physics2D.IgnoreLayerCollision (19,11);//19= Maxim enemy - 11=weapon enemy - photon 
		Physics2D.IgnoreLayerCollision (19,12);//19= Maxim enemy - 12=ammo object - photon 
		Physics2D.IgnoreLayerCollision (19,14);//19= Maxim enemy -  14= Xaray trataLayerColisao enemy - photon 
		Physics2D.IgnoreLayerCollision (19,15);//19= Maxim enemy -  15= raycast- photon 
		Physics2D.IgnoreLayerCollision (19,16);//19= Maxim enemy -  16= enemy não mata - photon 
		Physics2D.IgnoreLayerCollision (19,21);//19= Maxim enemy -  21= collect ammo enemy - photon 

		Physics2D.IgnoreLayerCollision (22,8);//22= Carta Personagem - 8=player
		Physics2D.IgnoreLayerCollision (22,10);//22= Carta Personagem - 10= enemy
		Physics2D.IgnoreLayerCollision (22,11);//22= Carta Personagem - 11=weapon enemy
		Physics2D.IgnoreLayerCollision (22,12);//22= Carta Personagem - 12=ammo object - photon 
		Physics2D.IgnoreLayerCollision (22,14);//22= Carta Personagem - 14= Xaray trataLayerColisao enemy - photon 
		Physics2D.IgnoreLayerCollision (22,15);//22= Carta Personagem - 15= raycast- photon
		Physics2D.IgnoreLayerCollision (22,16);//22= Carta Personagem - 16= enemy não mata - photon

		//*****phisics 3d player x enemy

		Physics.IgnoreLayerCollision (9,9);//9=Obstacle :Ignorar colissão entra obstacle e obstacle
		Physics.IgnoreLayerCollision (8,8);//8=player :Ignorar colissão entra player e player
		Physics.IgnoreLayerCollision (8,9);//8=player :Ignorar colissão entra player e Obstacle

		Physics.IgnoreLayerCollision (9,23);//9=Obstacle :Ignorar colissão entra obstacle e player enemyCollider (já da trigger)
		Physics.IgnoreLayerCollision (23,23);//23 = player enemy  :Ignorar colissão entra player enemy e player enemy
		Physics.IgnoreLayerCollision (24,24);//24 = player ALLY  :Ignorar colissão entra player enemy e player enemy
		Physics.IgnoreLayerCollision (23,24);//23 = player enemy :Ignorar colissão entra player  enemy e player Ally
		Physics.IgnoreLayerCollision (8,24);//8 = player :Ignorar colissão entra player e player Ally
		Physics.IgnoreLayerCollision (11,8);//11 = weapon enemy :Ignorar colissão entra weapon e player
		Physics.IgnoreLayerCollision (11,9);//11 = weapon enemy :Ignorar colissão entra weapon e object
		Physics.IgnoreLayerCollision (11,11);//11 = weapon enemy :Ignorar colissão entra weapon e weapon
		Physics.IgnoreLayerCollision (11,23);//11 = weapon enemy :Ignorar colissão entra weapon e player enemy
		Physics.IgnoreLayerCollision (11,24);//11 = weapon enemy :Ignorar colissão entra weapon e player Ally



		// The value is drawn from the tick count since system start, so two clients started at the
		// same millisecond tick get the same hashCode.
		string tickCount = System.Environment.TickCount.ToString();
		this.hashCode = tickCount.GetHashCode();

		// This reads Instance rather than this. A duplicate being destroyed in Awake still runs
		// Start and applies the cartridge settings of the surviving instance.
		switch (Instance.gameModeCartridge) {

		

		case GameModeCartridge.MS:

			Physics.gravity = new Vector3(0, -9.81F, 0);
			break;


		case GameModeCartridge.GB:

			Physics.gravity = new Vector3(0, -9.81F, 0);
			break;
			
		case GameModeCartridge.US:

			Physics.gravity = new Vector3(0, -9.81F, 0);
			break;


		case GameModeCartridge.XT:

			Physics.gravity = new Vector3(0, -9.81F, 0);
			break;
			
		// BE uses about three times normal gravity and the lowest quality level. The quality
		// change persists after a switch to another cartridge, because no other case restores it.
		case GameModeCartridge.BE:
	
			Physics.gravity = new Vector3(0, -30, 0);
			QualitySettings.SetQualityLevel(0);
			break;

		case GameModeCartridge.DT:
			
			Physics.gravity = new Vector3(0, -9.81F, 0);
			break;

		case GameModeCartridge.FP:
			
			Physics.gravity = new Vector3(0, -9.81F, 0);
			break;

		case GameModeCartridge.TP:
			
			Physics.gravity = new Vector3(0, -9.81F, 0);
			break;


		case GameModeCartridge.BRO:
			
			Physics.gravity = new Vector3(0, -9.81F, 0);
			QualitySettings.SetQualityLevel(0);
			break;

		}
	}

	public void DeleteData () {

		PlayerLockedManager.Instance.Reset ();
		PlayerStatistics.Instance.Reset ();

		
	}

	/// <summary>
	/// This only restores time and sound. It does not change PauseManager.isPaused or hide the
	/// pause canvas, so PauseManager.UnPauseGame is the one that keeps that state consistent.
	/// </summary>
	public void UnPauseGame ()  
	{
		AudioManager.Instance.UnMute ();
		Time.timeScale = 1;
	}

}

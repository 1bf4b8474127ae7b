/*
 * Sets up each level scene when it loads and handles the level's end. Start turns off 2D
 * collisions between the player and enemy layers, starts the looped and ambient tracks, resumes
 * the Timer, schedules repeated sprite-shape passes, runs the unlock check and resets the
 * per-scene enemy counters. In the BE cartridge it resumes Photon messaging and places the
 * existing players; in the other cartridges a coroutine shows the level name instead.
 * ShowMessageLevelCompleted records the played time, then has every client play the completion
 * sound and spawn the completion canvas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : Photon.MonoBehaviour
{
	public static LevelManager Instance = null; 

	/// <summary>
	/// Each Awake overwrites Instance without a check, so the last LevelManager to wake is the one
	/// other code reaches.
	/// </summary>
	void Awake () {

			Instance = this;

	}

	/// <summary>
	/// Text written into the TextMessage object by ShowMessageCurrentLevel.
	/// </summary>
	public string currentLevelName;

	/// <summary>
	/// Cached by ShowMessageCurrentLevel. HideTextMessage reads it, and is only scheduled after it
	/// has been set.
	/// </summary>
	Text textMessage;

	public AudioClip soundTrack;
	public float soundTrackVolume = 1f;
	public AudioClip soundTrackBossFight;
	public AudioClip ambientSoundTrack;
	public float ambientSoundTrackVolume = 1f;
	/// <summary>
	/// Seconds the level name stays on screen. The delay before it appears is a fixed 2 seconds.
	/// </summary>
	public float showMessageCurrenteLevelWaitTime = 2;

	public int lightEffectStyle = 1;
	public string nextLevelName;

	/// <summary>
	/// Spawn positions for the BE branch of Start, indexed like PlayerManager.playersGO. It needs
	/// at least as many entries as that list has.
	/// </summary>
	public Vector3[] playerPos;

	void Start()
	{
		// The ignore flag defaults to true, so the player and enemy layers pass through each other
		// in 2D. LevelManagerSurvival.Start turns this pair back on.
		Physics2D.IgnoreLayerCollision (8, 10); //player  x enemy

		GameManager.Instance.canAttackPlayer = true;

		AudioManager.Instance.PlayLoopMusic(soundTrack, soundTrackVolume);
		AudioManager.Instance.PlayLoopAnbientMusic(ambientSoundTrack, ambientSoundTrackVolume);

		Timer.Instance.UnPause ();

		// Six delayed passes, from 0.5 to 10 seconds, reach tagged shapes that appear within that
		// window. Invoke runs on scaled time, so a pause with timeScale 0 delays them.
		Invoke ("SetAllSpriteShapes",0.5f);
		Invoke ("SetAllSpriteShapes",1);
		Invoke ("SetAllSpriteShapes",1.5f);
		Invoke ("SetAllSpriteShapes",3);
		Invoke ("SetAllSpriteShapes",5);
		Invoke ("SetAllSpriteShapes",10);

		CheckUnlockableCharacters ();

		// The kill count and the big-enemy permission start fresh with each level.
		EnemyManagerr.Instance.enemiesKilledPerScene=0;
		GameManager.Instance.canSpawnBigEnemy = true;


		if (GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.BE) {
			// Resumes incoming Photon messages and clears the peer's level-loading flag before the
			// players are moved.
			PhotonNetwork.isMessageQueueRunning = true;
			PhotonNetwork.networkingPeer.loadingLevelAndPausedNetwork = false;

			// Null slots are skipped but keep their index, so player i always goes to
			// playerPos[i]. For example, with players in slots 0 and 2, entries 0 and 2 are used.
			for (int i = 0; i < PlayerManager.Instance.playersGO.Count; i++) {
				
				if(PlayerManager.Instance.playersGO[i]!=null){
					PlayerManager.Instance.playersGO [i].GetComponent<CustomGravity> ().gravityScale = 6;
					PlayerManager.Instance.playersGO [i].GetComponent<Rigidbody> ().isKinematic = false;
					PlayerManager.Instance.playersGO [i].transform.position = playerPos[i];
				}
			}
		}else{
			StartCoroutine(ShowMessageCurrentLevel());
		}



	}

	/// <summary>
	/// Reads the active scene's name and, for GameManager's cartridge, may clear a character's lock
	/// flag. Only the US branch changes anything. On a listed scene, a flag equal to 1 is set to 0,
	/// and three of those scenes also show a 5-second bubble at currentPlayerGO. A flag already at
	/// 0 is left alone and no bubble is shown, so each message appears only on the first unlock.
	/// </summary>
	public void CheckUnlockableCharacters (){

		Scene scene = SceneManager.GetActiveScene();

		switch (GameManager.Instance.gameModeCartridge) {


		case GameManager.GameModeCartridge.MS:

			switch (scene.name) {



			case "USSceneLevelAdventure2_1":
				break;

			case "USSceneLevelAdventure3_1":
				break;

			case "USSceneLevelAdventure4_1":
				break;

			case "USSceneLevelAdventure5_1":
				break;

			case "USSceneLevelAdventure6_1":
				break;

			case "USSceneLevelAdventure7_1":
				break;

			case "USSceneLevelAdventure8_1":
				break;

			case "USSceneLevelAdventure9_1":
				break;

			case "USSceneLevelAdventure10_1":
				break;

			case "USSceneLevelAdventure11_1":
				break;

			case "USSceneLevelAdventure12_1":
				break;

			default:

				break;
			}


			break;


		case GameManager.GameModeCartridge.GB:

			switch (scene.name) {



			case "USSceneLevelAdventure2_1":
				break;

			case "USSceneLevelAdventure3_1":
				break;

			case "USSceneLevelAdventure4_1":
				break;

			case "USSceneLevelAdventure5_1":
				break;

			case "USSceneLevelAdventure6_1":
				break;

			case "USSceneLevelAdventure7_1":
				break;

			case "USSceneLevelAdventure8_1":
				break;

			case "USSceneLevelAdventure9_1":
				break;

			case "USSceneLevelAdventure10_1":
				break;

			case "USSceneLevelAdventure11_1":
				break;

			case "USSceneLevelAdventure12_1":
				break;

			default:

				break;
			}

			break;

			case GameManager.GameModeCartridge.US:


			switch (scene.name) {



			case "USSceneLevelAdventure1_2":

				if (PlayerLockedManager.Instance.StatusCharacterLocked02 == 1) {
					PlayerLockedManager.Instance.StatusCharacterLocked02 = 0;
					SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("UNLOCKED JESTER", GameManager.Instance.currentPlayerGO,true,5);
				}
				break;

			case "USSceneLevelAdventure2_1":

				if (PlayerLockedManager.Instance.StatusCharacterLocked03 == 1) {
					PlayerLockedManager.Instance.StatusCharacterLocked03 = 0;
					SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("UNLOCKED WITCH",GameManager.Instance.currentPlayerGO,true,5);
				}
				break;

			case "USSceneLevelAdventure2_2":

				if (PlayerLockedManager.Instance.StatusCharacterLocked04 == 1) {

					PlayerLockedManager.Instance.StatusCharacterLocked04 = 0;
					SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer("UNLOCKED WARRIOR",GameManager.Instance.currentPlayerGO,true,5);
				}
				break;

			// From this scene on, unlocks are silent: the flag is cleared but no bubble is shown.
			case "USSceneLevelAdventure5_1":

				if (PlayerLockedManager.Instance.StatusCharacterLocked05 == 1) {
					PlayerLockedManager.Instance.StatusCharacterLocked05 = 0;
				}
				break;

			case "USSceneLevelAdventure6_1":

				if (PlayerLockedManager.Instance.StatusCharacterLocked06 == 1) {

					PlayerLockedManager.Instance.StatusCharacterLocked06 = 0;
				}
				break;

			case "USSceneLevelAdventure7_1":

				if (PlayerLockedManager.Instance.StatusCharacterLocked07 == 1) {

					PlayerLockedManager.Instance.StatusCharacterLocked07 = 0;
				}
				break;

			case "USSceneLevelAdventure8_1":

				if (PlayerLockedManager.Instance.StatusCharacterLocked08 == 1) {
					PlayerLockedManager.Instance.StatusCharacterLocked08 = 0;
				}
				break;

			case "USSceneLevelAdventure9_1":

				if (PlayerLockedManager.Instance.StatusCharacterLocked09 == 1) {
					PlayerLockedManager.Instance.StatusCharacterLocked09 = 0;
				}
				break;

			case "USSceneLevelAdventure10_1":

				if (PlayerLockedManager.Instance.StatusCharacterLocked10 == 1) {
					PlayerLockedManager.Instance.StatusCharacterLocked10 = 0;
				}
				break;

			case "USSceneLevelAdventure11_1":

				if (PlayerLockedManager.Instance.StatusCharacterLocked11 == 1) {
					PlayerLockedManager.Instance.StatusCharacterLocked11 = 0;
				}
				break;

			case "USSceneLevelAdventure12_1":

				if (PlayerLockedManager.Instance.StatusCharacterLocked12 == 1) {
					PlayerLockedManager.Instance.StatusCharacterLocked12 = 0;
				}
				break;

			default:

				break;
			}

			break;

		case GameManager.GameModeCartridge.XT:

			switch (scene.name) {



			case "USSceneLevelAdventure2_1":
				break;

			case "USSceneLevelAdventure3_1":
				break;

			case "USSceneLevelAdventure4_1":
				break;

			case "USSceneLevelAdventure5_1":
				break;

			case "USSceneLevelAdventure6_1":
				break;

			case "USSceneLevelAdventure7_1":
				break;

			case "USSceneLevelAdventure8_1":
				break;

			case "USSceneLevelAdventure9_1":
				break;

			case "USSceneLevelAdventure10_1":
				break;

			case "USSceneLevelAdventure11_1":
				break;

			case "USSceneLevelAdventure12_1":
				break;

			default:

				break;
			}

			break;

		case GameManager.GameModeCartridge.BE:


			switch (scene.name) {




			case "USSceneLevelAdventure2_1":
				break;

			case "USSceneLevelAdventure3_1":
				break;

			case "USSceneLevelAdventure4_1":
				break;

			case "USSceneLevelAdventure5_1":
				break;

			case "USSceneLevelAdventure6_1":
				break;

			case "USSceneLevelAdventure7_1":
				break;

			case "USSceneLevelAdventure8_1":
				break;

			case "USSceneLevelAdventure9_1":
				break;

			case "USSceneLevelAdventure10_1":
				break;

			case "USSceneLevelAdventure11_1":
				break;

			case "USSceneLevelAdventure12_1":
				break;

			default:
				break;
			}

			break;

		default:
			break;
		}
	}


	/// <summary>
	/// Finds every object tagged SpriteShape and calls SetSpriteShape on those with a
	/// GeneralSpriteShape component. Tagged objects without that component are skipped, and an
	/// empty result does nothing.
	/// </summary>
	public void SetAllSpriteShapes ()
	{
			
		GameObject[] spriteShapes = GameObject.FindGameObjectsWithTag ("SpriteShape");

		for (int i = 0; i < spriteShapes.Length; i++) {

			if (spriteShapes [i].GetComponent<GeneralSpriteShape> () != null) {
				spriteShapes [i].GetComponent<GeneralSpriteShape> ().SetSpriteShape ();
			}



		}
	}

	/// <summary>
	/// Waits 2 seconds of scaled time, then writes currentLevelName into the TextMessage object and
	/// schedules HideTextMessage. If that object is missing, no text is set and no hide is
	/// scheduled.
	/// </summary>
	IEnumerator ShowMessageCurrentLevel() {
		yield return new WaitForSeconds(2);

		if (GameObject.Find ("TextMessage") != null) {
			textMessage = GameObject.Find("TextMessage").GetComponent<Text>();
			textMessage.text = currentLevelName;
			Invoke ("HideTextMessage", showMessageCurrenteLevelWaitTime);
		}

				if (Random.Range (0, 6) == 0) {

			switch (GameManager.Instance.gameModeCartridge) {
		
			case GameManager.GameModeCartridge.US:
				break;

			default:
					break;
				}
				}




	}

	/// <summary>
	/// Empties the text and leaves the object itself active.
	/// </summary>
	void HideTextMessage() {
		textMessage.text = string.Empty;		
	}

	/// <summary>
	/// Adds the Timer's stored time to the statistics on the calling client only. It then runs
	/// PunShowMessageLevelCompleted on every client, or calls it directly when Photon is offline.
	/// </summary>
	public void ShowMessageLevelCompleted () {

		PlayerStatistics.Instance.IncreaseTotalTimePlayed (Timer.Instance.GetPlayedStoredTime());

		if (PhotonNetwork.offlineMode) {
			PunShowMessageLevelCompleted ();
		}else{
			photonView.RPC ("PunShowMessageLevelCompleted", PhotonTargets.All);
		}
	}

	[PunRPC]
	public void PunShowMessageLevelCompleted () {
		AudioManager.Instance.LevelCompleted ();
		Instantiate(Resources.Load("MSCanvasLevelCompleted"),Vector2.zero,Quaternion.identity);
	}

	public void OnMasterClientSwitched ( PhotonPlayer player ) {
		InRoomChatGUI chatGUI = GetComponent<InRoomChatGUI>();
		
		if ( chatGUI != null && player.isLocal ) {
		}
	}

	public void PlaySoundTrack() {
		AudioManager.Instance.PlayLoopMusic(soundTrack,soundTrackVolume);

	}
	/// <summary>
	/// Swaps the looped music to the boss track at the same volume. PlaySoundTrack switches it
	/// back.
	/// </summary>
	public void PlaySoundTrackBossFight() {
		AudioManager.Instance.PlayLoopMusic(soundTrackBossFight,soundTrackVolume);	
	}
}

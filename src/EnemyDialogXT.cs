using System.Collections;
using UnityEngine;

public class EnemyDialogXT : MonoBehaviour {
	
	private EnemyMainXT enemyMainXT;
	private EnemySpottedPlayerXT enemySpottedPlayerXT;
	private bool playingVoice;
	
	void Start ()
	{
		enemyMainXT = GetComponent<EnemyMainXT> ();
		enemySpottedPlayerXT = GetComponent<EnemySpottedPlayerXT> ();	
	}
	
	/// <summary>
	/// Runs on every client, the master or not, with the components that Start fetched there.
	/// </summary>
	void Update ()
	{
		if (enemySpottedPlayerXT.spottedPlayer) {
			enemyMainXT.dialogImage.enabled = true;
			// The playingVoice flag spaces the voice line at least 5 s apart while a player stays
			// spotted.
			if (!playingVoice) {
				StartCoroutine (PlayVoice ());
			}
		} else {
			enemyMainXT.dialogImage.enabled = false;
		}
	}

	IEnumerator PlayVoice ()
	{
		playingVoice = true;
		AudioManager.Instance.XTHuh ();
		yield return new WaitForSeconds (5f);
		playingVoice = false;
	}

}

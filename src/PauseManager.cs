/*
 * Toggles pause from input, muting the audio and freezing time while paused.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{

	public static PauseManager Instance = null; 

	public bool isPaused;
	public GameObject canvasHUDPauseMenuManager;

	void  Awake ( ) {
		Instance = this;

		canvasHUDPauseMenuManager.SetActive(false);

	}

	void Start () {
	

	}

	void  Update ( ) {
		// The menu button or P toggles the pause together with its canvas. Alpha1 toggles the
		// pause without the canvas, and PauseGame also leaves the canvas hidden.
		if ( InControl.InputManager.ActiveDevice.MenuWasPressed  || Input.GetKeyDown(KeyCode.P)) {
			isPaused = !isPaused;
			
			if ( isPaused ) {
				AudioManager.Instance.Mute ();
				canvasHUDPauseMenuManager.SetActive(true);
				Time.timeScale = 0;
			}else{
				AudioManager.Instance.UnMute ();
				canvasHUDPauseMenuManager.SetActive(false);
				Time.timeScale = 1;
			}
		}

		if (Input.GetKeyDown(KeyCode.Alpha1)) {
			isPaused = !isPaused;
			
			if ( isPaused ) {
				AudioManager.Instance.Mute ();
				Time.timeScale = 0;
			}else{
				AudioManager.Instance.UnMute ();
				Time.timeScale = 1;
			}
		}

	}

	public void PauseGame () {
		isPaused = true;
		AudioManager.Instance.Mute ();
		Time.timeScale = 0;
	}
	
	public void UnPauseGame ()  
	{
		isPaused = false;
		AudioManager.Instance.UnMute ();
		canvasHUDPauseMenuManager.SetActive(false);
		Time.timeScale = 1;
	}
}

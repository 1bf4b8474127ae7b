/*
 * Toggles an in-game pause menu and acts on whichever menu button has focus. Each toggle flips
 * isPaused, shows or hides canvasMenu to match, and sets Time.timeScale to 0 while paused or 1
 * otherwise. OnClick dispatches on the focused button's btnIndex to continue, return to the main
 * menu or quit. The main-menu path resets the pickup singleton, adds the timer's stored time to
 * player statistics, leaves any Photon session and loads the menu scene of the current cartridge.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the last instance to wake owns this reference.
    /// </summary>
    public static PauseMenuManager Instance;

    public bool isPaused;

    public GameObject canvasMenu;

    public bool canPause = true;

    public MenuManagerButton focusedButton;
    public Transform focusedButtonImage;

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        canvasMenu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // A step of 2000 units per frame means the highlight lands on the focused button in a
        // single frame whenever it is within that distance.
        focusedButtonImage.position = Vector3.MoveTowards(focusedButtonImage.position, focusedButton.transform.position, 2000);

        if (GameManager.Instance.isMobileVersion && PauseMenuManager.Instance != null)
        {
            // On the mobile build the Pause input closes the application instead of opening the
            // menu.
            if (CFInput.GetButton("Pause"))
            {
                Debug.Log("Pause");
                Application.Quit();
            }
        }
    }

    private void MoveFocusTo(MenuManagerButton newFocusedButton)
    {
        // A null target is ignored, so focus stays on the current button.
        if (newFocusedButton != null)
        {
            focusedButton = newFocusedButton;
        }
    }

    public void OnClick()
    {
        AudioManager.Instance.BtnClick();

        // Index 0 continues, 1 goes to the main menu and 2 quits; any other index only plays the
        // click sound.
        switch (focusedButton.btnIndex)
        {
            case 0:
                BtnContinue();
                break;
            case 1:
                BtnMainMenu();
                break;
            case 2:
                BtnQuit();
                break;
        }
    }


    public void BtnContinue()
    {
        isPaused = !isPaused;
        canvasMenu.SetActive(isPaused);
        Time.timeScale = isPaused ? 0 : 1;
    }

    public void BtnMainMenu()
    {
        PickupItemManager.Instance.Reset();

        // The stored played time must be read before ResetTimeStored below clears it.
        PlayerStatistics.Instance.IncreaseTotalTimePlayed(Timer.Instance.GetPlayedStoredTime());

        Timer.Instance.ResetTimeStored();
        Timer.Instance.Pause();

        // This is a toggle, not a clear: called from the open menu, with isPaused true, it hides
        // the menu and restores timeScale 1 before the new scene loads.
        isPaused = !isPaused;
        canvasMenu.SetActive(isPaused);
        Time.timeScale = isPaused ? 0 : 1;

        if (PhotonNetwork.connected)
        {
            // Every object tagged Player is destroyed through Photon before the room, lobby and
            // connection are left, in that order.
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

            foreach (GameObject player in players)
            {
                PhotonNetwork.Destroy(player);
            }

            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LeaveLobby();
            PhotonNetwork.Disconnect();
        }

        // Only these four cartridges have a menu scene here; for any other value no scene is
        // loaded.
        switch (GameManager.Instance.gameModeCartridge)
        {
            case GameManager.GameModeCartridge.MS:
                GameManager.Instance.playMainMenuMusic = true;
                SceneManager.LoadScene("MSSceneMainMenu");
                break;
            case GameManager.GameModeCartridge.GB:
                GameManager.Instance.playMainMenuMusic = true;
                SceneManager.LoadScene("GBSceneMainMenu");
                break;
            case GameManager.GameModeCartridge.US:
                GameManager.Instance.playMainMenuMusic = true;
                SceneManager.LoadScene("USSceneMainMenu");
                break;
            case GameManager.GameModeCartridge.XT:
                GameManager.Instance.playMainMenuMusic = true;
                SceneManager.LoadScene("XTSceneMainMenu");
                break;
        }
    }

    public void BtnQuit()
    {
        Application.Quit();
    }

    public void ShowHideMenu()
    {
        isPaused = !isPaused;
        canvasMenu.SetActive(isPaused);
        Time.timeScale = isPaused ? 0 : 1;
    }

}

/*
 * Persists a lock status for twelve character slots in PlayerPrefs and shows a temporary unlock
 * banner on screen. Each StatusCharacterLockedNN property reads its stored key when one exists and
 * otherwise a private default; slot 01 defaults to 0 and the other eleven to 1. Each setter
 * accepts only 0 or 1 and saves at once, and Reset writes the defaults back through those setters.
 * The three coroutines wait, play a sound through AudioManager, put a given sprite on a named
 * scene Image, and after a fixed hold swap in the transparent sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerLockedManager : MonoBehaviour
{
    /// <summary>
    /// Awake keeps the first instance here and destroys the game objects of later copies.
    /// </summary>
    public static PlayerLockedManager Instance = null;

    /// <summary>
    /// These defaults are read only while the matching PlayerPrefs key is absent; once a value has
    /// been saved under the key, the getter no longer reads the field.
    /// </summary>
    private int statusCharacterLocked01 = 0;
    private int statusCharacterLocked02 = 1;
    private int statusCharacterLocked03 = 1;
    private int statusCharacterLocked04 = 1;
    private int statusCharacterLocked05 = 1;
    private int statusCharacterLocked06 = 1;
    private int statusCharacterLocked07 = 1;
    private int statusCharacterLocked08 = 1;
    private int statusCharacterLocked09 = 1;
    private int statusCharacterLocked10 = 1;
    private int statusCharacterLocked11 = 1;
    private int statusCharacterLocked12 = 1;

    /// <summary>
    /// Put back onto a banner Image when a coroutine's display time ends.
    /// </summary>
    public Sprite imageCharacterUnlockedInGameTransparent;
    public Sprite imageCharacterUnlockedInGame01, imageCharacterUnlockedInGame02, imageCharacterUnlockedInGame03, imageCharacterUnlockedInGame04, imageCharacterUnlockedInGame05, imageCharacterUnlockedInGame06, imageCharacterUnlockedInGame07, imageCharacterUnlockedInGame08, imageCharacterUnlockedInGame09, imageCharacterUnlockedInGame10, imageCharacterUnlockedInGame11, imageCharacterUnlockedInGame12;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // Destroy is deferred to the end of the frame, so the duplicate still reaches
            // DontDestroyOnLoad below.
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public void Reset()
    {
        // Goes through the properties, so all twelve keys are written and saved, and afterwards
        // every getter reads the stored default instead of the field; it acts on Instance, which
        // need not be this object.
        Instance.StatusCharacterLocked01 = 0;
        Instance.StatusCharacterLocked02 = 1;
        Instance.StatusCharacterLocked03 = 1;
        Instance.StatusCharacterLocked04 = 1;
        Instance.StatusCharacterLocked05 = 1;
        Instance.StatusCharacterLocked06 = 1;
        Instance.StatusCharacterLocked07 = 1;
        Instance.StatusCharacterLocked08 = 1;
        Instance.StatusCharacterLocked09 = 1;
        Instance.StatusCharacterLocked10 = 1;
        Instance.StatusCharacterLocked11 = 1;
        Instance.StatusCharacterLocked12 = 1;
    }

    /// <summary>
    /// Example: with no key saved this returns 0; after it is set to 1 it returns 1 from
    /// PlayerPrefs, also in later sessions.
    /// </summary>
    public int StatusCharacterLocked01
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked01"))
            {
                // The stored value is returned as is with no 0 or 1 check, so any int written
                // under this key elsewhere passes straight through.
                return PlayerPrefs.GetInt("StatusCharacterLocked01");
            }
            else
            {
                return statusCharacterLocked01;
            }
        }
        set
        {
            // Values outside 0 and 1, such as 2 or -1, change neither the field nor the stored
            // key; the call is ignored without an error.
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked01 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked01", statusCharacterLocked01);
                // Save runs on every accepted write, so setting all twelve slots, as Reset does,
                // performs twelve saves.
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }
    /// <summary>
    /// Same read-through and 0-or-1 write as slot 01, under key StatusCharacterLocked02; with no
    /// key saved it returns 1.
    /// </summary>
    public int StatusCharacterLocked02
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked02"))
            {
                return PlayerPrefs.GetInt("StatusCharacterLocked02");
            }
            else
            {
                return statusCharacterLocked02;
            }
        }
        set
        {
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked02 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked02", statusCharacterLocked02);
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Slot 03 uses key StatusCharacterLocked03 and returns its default of 1 until that key exists.
    /// </summary>
    public int StatusCharacterLocked03
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked03"))
            {
                return PlayerPrefs.GetInt("StatusCharacterLocked03");
            }
            else
            {
                return statusCharacterLocked03;
            }
        }
        set
        {
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked03 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked03", statusCharacterLocked03);
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Slot 04, key StatusCharacterLocked04: setting 0 stores 0, and a later Reset stores 1 again.
    /// </summary>
    public int StatusCharacterLocked04
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked04"))
            {
                return PlayerPrefs.GetInt("StatusCharacterLocked04");
            }
            else
            {
                return statusCharacterLocked04;
            }
        }
        set
        {
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked04 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked04", statusCharacterLocked04);
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Slot 05, key StatusCharacterLocked05: a rejected value such as 5 leaves whatever was saved
    /// before.
    /// </summary>
    public int StatusCharacterLocked05
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked05"))
            {
                return PlayerPrefs.GetInt("StatusCharacterLocked05");
            }
            else
            {
                return statusCharacterLocked05;
            }
        }
        set
        {
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked05 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked05", statusCharacterLocked05);
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Slot 06, key StatusCharacterLocked06, default 1 when the key is absent.
    /// </summary>
    public int StatusCharacterLocked06
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked06"))
            {
                return PlayerPrefs.GetInt("StatusCharacterLocked06");
            }
            else
            {
                return statusCharacterLocked06;
            }
        }
        set
        {
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked06 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked06", statusCharacterLocked06);
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Slot 07, key StatusCharacterLocked07: assigning the value it already holds still rewrites
    /// and saves the key.
    /// </summary>
    public int StatusCharacterLocked07
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked07"))
            {
                return PlayerPrefs.GetInt("StatusCharacterLocked07");
            }
            else
            {
                return statusCharacterLocked07;
            }
        }
        set
        {
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked07 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked07", statusCharacterLocked07);
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Slot 08, key StatusCharacterLocked08, default 1; the getter never writes, so reading alone
    /// does not create the key.
    /// </summary>
    public int StatusCharacterLocked08
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked08"))
            {
                return PlayerPrefs.GetInt("StatusCharacterLocked08");
            }
            else
            {
                return statusCharacterLocked08;
            }
        }
        set
        {
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked08 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked08", statusCharacterLocked08);
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Slot 09, key StatusCharacterLocked09, same 0-or-1 rule and immediate save.
    /// </summary>
    public int StatusCharacterLocked09
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked09"))
            {
                return PlayerPrefs.GetInt("StatusCharacterLocked09");
            }
            else
            {
                return statusCharacterLocked09;
            }
        }
        set
        {
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked09 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked09", statusCharacterLocked09);
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Slot 10, key StatusCharacterLocked10, default 1 when the key is absent.
    /// </summary>
    public int StatusCharacterLocked10
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked10"))
            {
                return PlayerPrefs.GetInt("StatusCharacterLocked10");
            }
            else
            {
                return statusCharacterLocked10;
            }
        }
        set
        {
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked10 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked10", statusCharacterLocked10);
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Slot 11, key StatusCharacterLocked11: after Reset the key exists and holds 1.
    /// </summary>
    public int StatusCharacterLocked11
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked11"))
            {
                return PlayerPrefs.GetInt("StatusCharacterLocked11");
            }
            else
            {
                return statusCharacterLocked11;
            }
        }
        set
        {
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked11 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked11", statusCharacterLocked11);
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Slot 12, key StatusCharacterLocked12, the last slot, with the same default of 1 and the same
    /// write rules.
    /// </summary>
    public int StatusCharacterLocked12
    {
        get
        {
            if (PlayerPrefs.HasKey("StatusCharacterLocked12"))
            {
                return PlayerPrefs.GetInt("StatusCharacterLocked12");
            }
            else
            {
                return statusCharacterLocked12;
            }
        }
        set
        {
            if (value >= 0 && value <= 1)
            {
                statusCharacterLocked12 = value;
                PlayerPrefs.SetInt("StatusCharacterLocked12", statusCharacterLocked12);
                PlayerPrefs.Save();
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Must be started with StartCoroutine; if no object named CharacterUnlockedInGame exists when
    /// it starts, it ends at once with no sound and no sprite change.
    /// </summary>
    public IEnumerator ShowImageCharacterUnlocked(Sprite imageCharacterUnlocked, int timeToWait)
    {
        if (GameObject.Find("CharacterUnlockedInGame") != null)
        {
            // WaitForSeconds uses scaled time, so while the pause menu holds Time.timeScale at 0
            // this wait does not advance.
            yield return new WaitForSeconds(timeToWait);
            AudioManager.Instance.Tada();
            // The object is looked up again after the wait, so it must still exist then; if a
            // scene load removed it, Find returns null and GetComponent throws.
            GameObject.Find("CharacterUnlockedInGame").GetComponent<Image>().sprite = imageCharacterUnlocked;
            // The banner stays for 5 seconds here, against 10 in the game-over and round-finished
            // variants.
            yield return new WaitForSeconds(5);
            GameObject.Find("CharacterUnlockedInGame").GetComponent<Image>().sprite = imageCharacterUnlockedInGameTransparent;
        }
    }

    /// <summary>
    /// Same sequence as ShowImageCharacterUnlocked on the game-over banner, holding the sprite for
    /// 10 seconds.
    /// </summary>
    public IEnumerator ShowImageCharacterUnlockedGameOver(Sprite imageCharacterUnlocked, int timeToWait)
    {
        // The guard checks the game over banner, the one whose sprite is set.
        if (GameObject.Find("CharacterUnlockedInGameGameOverPC") != null)
        {
            yield return new WaitForSeconds(timeToWait);
            AudioManager.Instance.Tada();
            GameObject.Find("CharacterUnlockedInGameGameOverPC").GetComponent<Image>().sprite = imageCharacterUnlocked;
            yield return new WaitForSeconds(10);
            GameObject.Find("CharacterUnlockedInGameGameOverPC").GetComponent<Image>().sprite = imageCharacterUnlockedInGameTransparent;
        }
    }

    /// <summary>
    /// Same sequence on the round-finished banner; with timeToWait 2 the sprite appears after 2
    /// seconds and clears 10 seconds later, 12 in all.
    /// </summary>
    public IEnumerator ShowImageCharacterUnlockedRoundFinished(Sprite imageCharacterUnlocked, int timeToWait)
    {
        // The guard checks the round-finished banner, the one whose sprite is set.
        if (GameObject.Find("CharacterUnlockedInGameRoundFinished") != null)
        {
            yield return new WaitForSeconds(timeToWait);
            AudioManager.Instance.Tada();
            GameObject.Find("CharacterUnlockedInGameRoundFinished").GetComponent<Image>().sprite = imageCharacterUnlocked;
            yield return new WaitForSeconds(10);
            GameObject.Find("CharacterUnlockedInGameRoundFinished").GetComponent<Image>().sprite = imageCharacterUnlockedInGameTransparent;
        }
    }
}

/*
 * Stores player options in PlayerPrefs, each under a key made of
 * GameManager.Instance.gameModeCartridge's string followed by the option name, so every game mode
 * keeps its own set. Every property getter returns the saved value when its key exists and
 * otherwise the matching private field. Every setter checks or clamps the value, stores it in the
 * field, writes the key and calls PlayerPrefs.Save at once. The three volume setters also set the
 * matching AudioManager source volume. GameManager.Instance must therefore exist before any
 * property is read or written, and AudioManager.Instance must exist before a volume is set.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first instance in Awake and null until then; callers reach every property
    /// through it.
    /// </summary>
    public static SettingsManager Instance = null;
    /// <summary>
    /// These fields hold the defaults returned before anything is saved, and each setter overwrites
    /// its field. The fields are not keyed by game mode. Once a value is set in one mode, a mode
    /// with no saved key reads that value instead of the default for the rest of the session.
    /// </summary>
    private int hasTraps = 0;
    private int showCharacterSelectText = 0;
    /// <summary>
    /// Volumes are percentages from 0 to 100; the setters turn them into an AudioSource volume by
    /// multiplying by 0.01, so this default of 20 becomes 0.2.
    /// </summary>
    private int musicSourceVolume = 20; 
    private int soundSourceVolume = 100;
    private int ambientSourceVolume = 80;
    /// <summary>
    /// Default difficulty 1, inside the 0 to 2 range the setter accepts.
    /// </summary>
    private int difficultyLevels = 1;
    private int statusPadCharacter = 1;
    private int statusPadBoss = 1;
    private int statusEnemyCounter = 1;
    private int statusMiniMap = 1;
    private int statusTimer = 1;
    /// <summary>
    /// Default 100, inside the 0 to 200 range its setter clamps to.
    /// </summary>
    private int cameraShake = 100;
    /// <summary>
    /// Float defaults: the setters accept 3 to 6 for this size and 0.10 to 150 for crosshair speed,
    /// both inclusive.
    /// </summary>
    private float orthographicSizeAdventurePC = 4f;
    private float crossHairSpeed = 100f;
    private int explosionLight = 1;
    private int lightEffectStyle = 1;
    /// <summary>
    /// Default 3, the top of the 0 to 3 range its setter accepts.
    /// </summary>
    private int deleteData = 3;
    /// <summary>
    /// Full screen is kept as 0 or 1 and starts at 1.
    /// </summary>
    private int fullScreen = 1;
    
	void Awake()
	{
		// The first instance claims Instance, and a later one destroys its GameObject; the
		// survivor persists across scene loads through DontDestroyOnLoad, so its fields outlive
		// level changes.
		if(Instance == null)
		{
			Instance = this;
		}
		else if(Instance != this)
		{
			Destroy(gameObject);
		}
		
		DontDestroyOnLoad(gameObject);
	}



    /// <summary>
    /// Every value goes through its setter, so it is saved; the three volumes are also pushed to the
    /// AudioManager sources.
    /// </summary>
    public void Reset()
    {
        // Only these eight options are restored. StatusPadCharacter, StatusPadBoss,
        // StatusEnemyCounter, StatusMiniMap, StatusTimer, FullScreen, ExplosionLight, HasTraps,
        // ShowCharacterSelectText and DeleteData keep their saved values, and every write goes to
        // the current game mode's keys.
        AmbientSourceVolume = 80;
        MusicSourceVolume = 20;
        SoundSourceVolume = 100;
        CameraShake = 100;
        OrthographicSizeAdventurePC = 4f;
        CrossHairSpeed = 100f;
        DifficultyLevels = 1;
        LightEffectStyle = 1;
    }

    //#######################
    //# AMBIENT MUSIC THEME
    //#######################
    public int MusicSourceVolume
    {
        get 
        {
            // The current mode's saved key wins over the field, so a value written in an earlier
            // session is returned even before this session sets anything.
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "MusicSourceVolume"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "MusicSourceVolume");
            } 
            else
            {
                return musicSourceVolume;
            }
        }
        set 
        { 
            // Out-of-range input is clamped: -5 stores 0 through this branch, and 150 stores 100
            // through the next one. Exactly 0 or 100 passes both a clamping branch and the range
            // branch below, which writes the same number twice with the same result.
            if(value <= 0)
            {
                musicSourceVolume = 0;
                AudioManager.Instance.musicSource.volume = musicSourceVolume * 0.01f;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "MusicSourceVolume", musicSourceVolume);
                PlayerPrefs.Save();
            }
            
            if(value >= 100)
            {
                musicSourceVolume = 100;
                AudioManager.Instance.musicSource.volume = musicSourceVolume * 0.01f;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "MusicSourceVolume", musicSourceVolume);
                PlayerPrefs.Save();
            } 
            
            // In-range values are stored as given; 35 sets the music source to 0.35 and saves 35.
            if(value >= 0 && value <= 100)
            {
                musicSourceVolume = value;
                AudioManager.Instance.musicSource.volume = musicSourceVolume * 0.01f;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "MusicSourceVolume", musicSourceVolume);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //#######################
    //# SOUND THEME
    //#######################
    public int SoundSourceVolume
    {
        get 
        {
            // Same lookup as the music volume, but with its own key, so the two volumes are saved
            // independently.
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "SoundSourceVolume"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "SoundSourceVolume");
            } 
            else
            {
                return soundSourceVolume;
            }
        }
        set 
        { 
            // Uses the same 0 to 100 clamp as the music volume but drives AudioManager's sound
            // source; 250 leaves that source at 1.0 and saves 100.
            if(value <= 0)
            {
                soundSourceVolume = 0;
                AudioManager.Instance.soundSource.volume = soundSourceVolume * 0.01f;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "SoundSourceVolume", soundSourceVolume);
                PlayerPrefs.Save();
            }
            
            if(value >= 100)
            {
                soundSourceVolume = 100;
                AudioManager.Instance.soundSource.volume = soundSourceVolume * 0.01f;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "SoundSourceVolume", soundSourceVolume);
                PlayerPrefs.Save();
            } 
            
            if(value >= 0 && value <= 100)
            {
                soundSourceVolume = value;
                AudioManager.Instance.soundSource.volume = soundSourceVolume * 0.01f;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "SoundSourceVolume", soundSourceVolume);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //#######################
    //# SOUND AMBIENT THEME
    //#######################
    public int AmbientSourceVolume
    {
        get 
        {
            // With no saved key this returns the field, 80 until a setter runs.
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "AmbientSourceVolume"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "AmbientSourceVolume");
            } 
            else
            {
                return ambientSourceVolume;
            }
        }
        set 
        { 
            // Uses the same clamping for the ambient source; -10 sets it to 0 and saves 0.
            if(value <= 0)
            {
                ambientSourceVolume = 0;
                AudioManager.Instance.ambientSource.volume = ambientSourceVolume * 0.01f;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "AmbientSourceVolume", ambientSourceVolume);
                PlayerPrefs.Save();
            }
            
            if(value >= 100)
            {
                ambientSourceVolume = 100;
                AudioManager.Instance.ambientSource.volume = ambientSourceVolume * 0.01f;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "AmbientSourceVolume", ambientSourceVolume);
                PlayerPrefs.Save();
            } 
            
            if(value >= 0 && value <= 100)
            {
                ambientSourceVolume = value;
                AudioManager.Instance.ambientSource.volume = ambientSourceVolume * 0.01f;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "AmbientSourceVolume", ambientSourceVolume);
                PlayerPrefs.Save();
            } 
            
        }
    }
     
    //####################
    //# STATUS DISPLAY CHARACTER
    //####################
    public int StatusPadCharacter
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "StatusPadCharacter"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "StatusPadCharacter");
            } 
            else
            {
                return statusPadCharacter;
            }
        }
        set 
        { 
            
            // Accepts only 0 or 1, and any other value is ignored with no write, so the field and
            // the saved key keep their previous value.
            if(value >= 0 && value <= 1)
            {
                statusPadCharacter = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "StatusPadCharacter", statusPadCharacter);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //####################
    //# STATUS DISPLAY BOSS
    //####################
    public int StatusPadBoss
    {
        get 
        {
            // Reads the current mode's key, so a mode switch can change the result without any
            // setter call.
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "StatusPadBoss"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "StatusPadBoss");
            } 
            else
            {
                return statusPadBoss;
            }
        }
        set 
        { 
            
            // Follows the same 0-or-1 rule as the character pad; 2 changes nothing.
            if(value >= 0 && value <= 1)
            {
                statusPadBoss = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "StatusPadBoss", statusPadBoss);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //####################
    //# STATUS COUNTER
    //####################
    public int StatusEnemyCounter
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "StatusEnemyCounter"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "StatusEnemyCounter");
            } 
            else
            {
                return statusEnemyCounter;
            }
        }
        set 
        { 
            
            // Out-of-range values leave both the field and the saved key untouched.
            if(value >= 0 && value <= 1)
            {
                statusEnemyCounter = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "StatusEnemyCounter", statusEnemyCounter);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //####################
    //# STATUS MINIMAP
    //####################
    public int StatusMiniMap
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "StatusMiniMap"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "StatusMiniMap");
            } 
            else
            {
                return statusMiniMap;
            }
        }
        set 
        { 
            
            // Like the other on/off options, out-of-range values are dropped silently rather than
            // clamped, unlike the volume and camera shake setters.
            if(value >= 0 && value <= 1)
            {
                statusMiniMap = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "StatusMiniMap", statusMiniMap);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //####################
    //# STATUS TIMER
    //####################
    public int StatusTimer
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "StatusTimer"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "StatusTimer");
            } 
            else
            {
                return statusTimer;
            }
        }
        set 
        { 
            
            // Only 0 or 1 is saved; 1 is written and -1 is ignored.
            if(value >= 0 && value <= 1)
            {
                statusTimer = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "StatusTimer", statusTimer);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //####################
    //# CAMERA SHAKE
    //####################
    public int CameraShake
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "CameraShake"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "CameraShake");
            } 
            else
            {
                return cameraShake;
            }
        }
        set 
        { 
            // Clamped to 0 to 200 rather than 0 to 100: 300 saves 200, -20 saves 0 and 120 is
            // saved as is. No audio or camera object is touched here; the number is only stored.
            if(value <= 0)
            {
                cameraShake = 0;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "CameraShake", cameraShake);
                PlayerPrefs.Save();
            }
            
            if(value >= 200)
            {
                cameraShake = 200;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "CameraShake", cameraShake);
                PlayerPrefs.Save();
            } 
            
            if(value >= 0 && value <= 200)
            {
                cameraShake = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "CameraShake", cameraShake);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //####################
    //# FULL SCREEN
    //####################
    public int FullScreen
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "FullScreen"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "FullScreen");
            } 
            else
            {
                return fullScreen;
            }
        }
        set 
        { 
            // Values outside 0 to 1 wrap instead of clamping: 2 stores 0 and -1 stores 1, so
            // stepping one past either end lands on the other end.
            if(value > 1)
            {
                fullScreen = 0;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "FullScreen", fullScreen);
                PlayerPrefs.Save();
            }
            
            if(value < 0)
            {
                fullScreen = 1;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "FullScreen", fullScreen);
                PlayerPrefs.Save();
            } 
            
            // 0 and 1 are stored as given; this setter only saves the number and does not change
            // the screen mode itself.
            if(value >= 0 && value <= 1)
            {
                fullScreen = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "FullScreen", fullScreen);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //#######################
    //#ORTHOGRAPHIC SIZE ADVENTURE PC
    //#######################
    public float OrthographicSizeAdventurePC
    {
        get 
        {
            // A float option, read with GetFloat to match the SetFloat in the setter below.
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "OrthographicSizeAdventurePC"))
            {
                return PlayerPrefs.GetFloat(GameManager.Instance.gameModeCartridge.ToString() + "OrthographicSizeAdventurePC");
            } 
            else
            {
                return orthographicSizeAdventurePC;
            }
        }
        set 
        { 
            
            // Accepted only between 3 and 6 inclusive; 2.5 or 7 is ignored rather than clamped, so
            // the previous size stays.
            if(value >= 3f && value <= 6f)
            {
                orthographicSizeAdventurePC = value;
                PlayerPrefs.SetFloat(GameManager.Instance.gameModeCartridge.ToString() + "OrthographicSizeAdventurePC", orthographicSizeAdventurePC);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //#######################
    //#CROSSHAIR MUMBLE SPEED PC
    //#######################
    public float CrossHairSpeed
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "CrossHairSpeed"))
            {
                return PlayerPrefs.GetFloat(GameManager.Instance.gameModeCartridge.ToString() + "CrossHairSpeed");
            } 
            else
            {
                return crossHairSpeed;
            }
        }
        set 
        { 
            
            // The range is 0.10 to 150 inclusive, so 0 is rejected and this setter can never save
            // a speed of zero.
            if(value >= 0.10f && value <= 150f)
            {
                crossHairSpeed = value;
                PlayerPrefs.SetFloat(GameManager.Instance.gameModeCartridge.ToString() + "CrossHairSpeed", crossHairSpeed);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //#######################
    //#STATUS EXPLOSION LIGHT
    //#######################
    public int ExplosionLight
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "ExplosionLight"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "ExplosionLight");
            } 
            else
            {
                return explosionLight;
            }
        }
        set 
        { 
            
            // Stored as 0 or 1; other values are ignored.
            if(value >= 0 && value <= 1)
            {
                explosionLight = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "ExplosionLight", explosionLight);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    
    //#######################
    //#STATUS HAS TRAPS
    //#######################
    public int HasTraps
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "HasTraps"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "HasTraps");
            } 
            else
            {
                // Reads 0 from the field until 1 or 0 is saved for the current mode.
                return hasTraps;
            }
        }
        set 
        { 
            
            if(value >= 0 && value <= 1)
            {
                hasTraps = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "HasTraps", hasTraps);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //#######################
    //#DIFICULTY LEVELS
    //#######################
    public int DifficultyLevels
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "DifficultyLevels"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "DifficultyLevels");
            } 
            else
            {
                return difficultyLevels;
            }
        }
        set 
        { 
            
            // Three levels are accepted, 0, 1 and 2; 3 or -1 is ignored. Reset writes 1 through
            // here.
            if(value >= 0 && value <= 2)
            {
                difficultyLevels = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "DifficultyLevels", difficultyLevels);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    
    //#######################
    //#LIGHT EFFECT STYLE
    //#######################
    public int LightEffectStyle
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "LightEffectStyle"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "LightEffectStyle");
            } 
            else
            {
                return lightEffectStyle;
            }
        }
        set 
        { 
            
            // Only 0 or 1 is accepted; Reset writes 1 through this setter.
            if(value >= 0 && value <= 1)
            {
                lightEffectStyle = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "LightEffectStyle", lightEffectStyle);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    
    //#######################
    //#STATUS SHOW CHARACTER SELECT TEXT
    //#######################
    public int ShowCharacterSelectText
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "ShowCharacterSelectText"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "ShowCharacterSelectText");
            } 
            else
            {
                // Falls back to the field's default of 0 until a value is saved.
                return showCharacterSelectText;
            }
        }
        set 
        { 
            
            if(value >= 0 && value <= 1)
            {
                showCharacterSelectText = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "ShowCharacterSelectText", showCharacterSelectText);
                PlayerPrefs.Save();
            } 
            
        }
    }
    
    //#######################
    //#DELETE PLAYER PREFS OPTIONS MENU
    //#######################
    public int DeleteData
    {
        get 
        {
            if(PlayerPrefs.HasKey(GameManager.Instance.gameModeCartridge.ToString() + "DeleteData"))
            {
                return PlayerPrefs.GetInt(GameManager.Instance.gameModeCartridge.ToString() + "DeleteData");
            } 
            else
            {
                // With no saved key this reads 3 from the field.
                return deleteData;
            }
        }
        set 
        { 
            
            // Accepts 0 through 3; the number is only stored, and this setter deletes nothing.
            if(value >= 0 && value <= 3)
            {
                deleteData = value;
                PlayerPrefs.SetInt(GameManager.Instance.gameModeCartridge.ToString() + "DeleteData", deleteData);
                PlayerPrefs.Save();
            } 
            
        }
    }
}

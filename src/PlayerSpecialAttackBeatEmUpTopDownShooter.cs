/*
 * Base for a player's special attack. On the owning client only, each frame it refills a cooldown
 * timer, then once charged ends dashing and shows the indicator. It refreshes the HUD sliders
 * every 0.8 s and calls the subclass's Attack with the controller's facing angle when the
 * special-attack action is pressed. CanAttack is left for subclasses to check, since Update calls
 * Attack without it.
 */
using UnityEngine;
using UnityEngine.UI;


//http://answers.unity3d.com/questions/1004610/how-to-collect-all-objects-under-a-common-tag-tow.html

public abstract class PlayerSpecialAttackBeatEmUpTopDownShooter : Photon.MonoBehaviour
{
    public PlayerControllerBeatEmUpTopDownShooter playerControllerBeatEmUpTopDownShooter;

    public float shootingRate = 0.4f;

    [HideInInspector]
    public float shootCooldown;

    [HideInInspector]
    public bool isAtacking;

    float elapsedTimeToShow;

    bool playedSound;

    public bool CanAttack
    {
        // True once the cooldown has filled; 0.4 s after shootCooldown is zero at the default
        // rate.
        get { return shootCooldown >= shootingRate; }
    }

    public abstract void Attack(float angleToShoot);  
    
    // Update is called once per frame
    void Update()
    {   
        //if this client's player doesn't do the update, we won't be sending
        //the shooting raycasts with photon later on.
        if(!photonView.isMine)
            return;

        // Once past the rate the timer stops growing. From then on dashing is cleared every frame,
        // and the indicator is switched on only once per charge by the playedSound flag.
        if(shootCooldown <= shootingRate)
        {
            shootCooldown += Time.deltaTime;
            playedSound = false;
            playerControllerBeatEmUpTopDownShooter.imageSpecialAttack.enabled = false;
        }
        else
        {
            playerControllerBeatEmUpTopDownShooter.isDashing = false;
            
            if(playedSound == false)
            {
                playedSound = true;

                playerControllerBeatEmUpTopDownShooter.imageSpecialAttack.enabled = true;
            }
        }

        elapsedTimeToShow += Time.deltaTime;

        // HUD refresh runs at most every 0.8 s.
        if(elapsedTimeToShow >= 0.8f)
        {
            elapsedTimeToShow = 0f;

            DrawScoreHUD();
        }

        if (playerControllerBeatEmUpTopDownShooter.playerActions != null && PauseMenuManager.Instance != null)
            if (!PauseMenuManager.Instance.isPaused && playerControllerBeatEmUpTopDownShooter.playerActions.SpecialAttack.WasPressed && !playerControllerBeatEmUpTopDownShooter.isDead)
            {
                Attack(playerControllerBeatEmUpTopDownShooter.angleToShoot);
            }                  
    }

    void DrawScoreHUD()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");    
        // Status pad off hides all four sliders and level labels; these lookups fail if any of
        // those objects is missing.
        if(SettingsManager.Instance.StatusPadCharacter == 0)
        {
            for(int i = 0; i < 4; i++)
            {
                GameObject.Find("SpecialAttackSlider"+i).transform.localScale = new Vector3(0f, 0f, 0f);
                GameObject.Find("HudLevelLabel"+i).GetComponent<Text>().text = string.Empty;
            }
        }
        else
        {
            // Each shown slider gets this player's cooldown values.
            for(int i = 0; i < players.Length; i++)
            {
                if(GameObject.Find("SpecialAttackSlider"+i) != null)
                {
                    GameObject.Find("SpecialAttackSlider"+i).transform.localScale = new Vector3(1f, 1f, 1f);    
                    GameObject.Find("SpecialAttackSlider"+i).GetComponent<Slider>().maxValue = shootingRate;
                    GameObject.Find("SpecialAttackSlider"+i).GetComponent<Slider>().value = shootCooldown;    
                }
            }
        }

        // Hides the slots above the player count; with 2 players, slots 2 and 3 are hidden.
        for(int i = players.Length; i < 4; i++)
        {
            if(GameObject.Find("SpecialAttackSlider"+i) != null)
                GameObject.Find("SpecialAttackSlider"+i).transform.localScale = new Vector3(0f, 0f, 0f);

            if(GameObject.Find("HudSpecialLabel"+i) != null)
                GameObject.Find("HudSpecialLabel"+i).GetComponent<Text>().text = string.Empty;
        }    
    }

    public Color32 ToColor(int HexVal)
    {
        // Takes the three low bytes as RGB; 0x336699 gives 51, 102, 153, and alpha is always 255.
        byte R = (byte)((HexVal >> 16) & 0xFF);
        byte G = (byte)((HexVal >> 8) & 0xFF);
        byte B = (byte)((HexVal) & 0xFF);
        return new Color32(R, G, B, 255);
    }
}

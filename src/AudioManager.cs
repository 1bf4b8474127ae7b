/*
 * Plays all game audio from one persistent singleton. Each named method picks a clip or clip array
 * with a fixed volume and passes it to PlaySingle, RandomizeSfx or RandomizeSfxNoPitch, which play
 * overlapping one-shots on soundSource. Music and ambient tracks instead replace the clip on
 * musicSource or ambientSource. Every playing method multiplies its volume by the matching
 * SettingsManager volume times 0.01, so SettingsManager.Instance must exist before any sound
 * plays. The button and item-pickup sounds also need GameManager.Instance for the cartridge mode.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    // Singleton instance.
    public static AudioManager Instance = null;

    /// <summary>
    /// Every effect plays here as a one-shot. RandomizeSfx changes this source's pitch, and that
    /// pitch stays set for later PlaySingle and RandomizeSfxNoPitch calls.
    /// </summary>
    public AudioSource soundSource;
    /// <summary>
    /// Holds one track at a time: both music methods stop it, swap its clip and loop flag, and set
    /// its volume directly.
    /// </summary>
    public AudioSource musicSource;
    public AudioSource ambientSource;
    private float originalSoundSourceVolume;
    /// <summary>
    /// Volumes saved by Mute and written back by UnMute; both start at 0 until Mute has run once.
    /// </summary>
    private float originalMusicSourceVolume;
    private float originalAmbientSourceVolume;

    /// <summary>
    /// Arrays are picked from at random, so each one that gets played needs at least one clip;
    /// single clips go through PlaySingle instead.
    /// </summary>
    public AudioClip[] bulletRevolver;
    public AudioClip[] bulletBazooka;
    public AudioClip[] bulletBazookaExplosion;
    public AudioClip[] bulletBazookaMoving;
    public AudioClip[] bulletMachinegun;
    public AudioClip[] bulletMachinegunTwo;
    public AudioClip[] bulletBouncingBall;
    public AudioClip[] bulletGranadeLauncher;
    public AudioClip[] bulletArrowBow;
    public AudioClip[] bulletEnemyBoss01Rocket;
    public AudioClip[] bulletEnemyBossAlienWeapon;
    public AudioClip[] bulletEnemyGhostHumanWeapon;
    public AudioClip[] bulletHSLaserOne;
    public AudioClip pickupRevolver;
    public AudioClip pickupAxe;
    public AudioClip[] axeHitted;
    public AudioClip[] axeSwosh;
    public AudioClip pickupMachineGun;
    public AudioClip pickupBazooka;
    public AudioClip pickupBouncingBall;
    public AudioClip btnClick;
    public AudioClip btnClickBE;
    public AudioClip btnHover;
    public AudioClip btnHoverBE;
    public AudioClip playerDead;
    public AudioClip cutScene;
    public AudioClip[] playerHitted;
    public AudioClip[] bulletRicochet;
    public AudioClip[] explosion;
    public AudioClip[] jumpOne;
    public AudioClip[] jumpTwo;
    public AudioClip levelCompleted;
    public AudioClip pickupFirstAid;
    public AudioClip pickupAmmo;
    public AudioClip pickupItem;
    public AudioClip pickupItemBE;
    public AudioClip[] enemyGhostForestDead;
    public AudioClip[] enemyShovelEyeDead;
    public AudioClip[] enemyMushRoomDead;
    public AudioClip[] metal;
    public AudioClip[] enemyLaugh;
    public AudioClip[] effectSpawn;
    public AudioClip[] effectSpawnBoom;
    public AudioClip[] dingDing;
    public AudioClip[] gameOver;
    public AudioClip[] xtBlood;
    public AudioClip[] xtFootStepGround;
    public AudioClip[] xtSlidingStones;
    public AudioClip[] xtNinjaScreaming;
    public AudioClip[] xtHuh;
    public AudioClip[] noAmmo;
    public AudioClip[] tada;
    public AudioClip[] punchMetal;
    public AudioClip[] punchSlime;
    public AudioClip[] punchOne;
    public AudioClip[] punchTwo;
    public AudioClip[] enemyFourFeetDead;
    public AudioClip[] enemyHumanOneDead;
    public AudioClip[] enemyBigEyeDead;
    public AudioClip[] enemyBigEyeShoot;
    public AudioClip[] enemyRobotOneDead;
    public AudioClip enemyDeadBounce;
    public AudioClip[] jumpBreathOne;
    public AudioClip textGoGo;
    public AudioClip[] bombFuse;
    public AudioClip[] jumpThump;
    public AudioClip[] glitch;
    public AudioClip[] slashGreenBallLoadingBE;
    public AudioClip[] slashGreenBallRunningBE;

    /// <summary>
    /// Random.Range with floats includes both ends, so RandomizeSfx picks any pitch from 0.85 to
    /// 1.15; a pitch of 1.1 plays the clip 10% higher and faster.
    /// </summary>
    public float lowPitchRange = 0.85f;
    public float highPitchRange = 1.15f; // can change pitch

    /// <summary>
    /// Keeps the first instance and destroys the GameObject of any later copy, so scenes that each
    /// place an AudioManager still share one; DontDestroyOnLoad carries the kept one across scene
    /// loads.
    /// </summary>
    private void Awake()
    {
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
    /// Each wrapper fixes a volume multiplier for one sound, which is later scaled by the sound
    /// setting: 0.15 with a setting of 80 plays at 0.15 × 80 × 0.01 = 0.12.
    /// </summary>
    public void BulletRevolver()
    {
        RandomizeSfx(bulletRevolver, 0.15f);
    }

    public void BulletHSLaserOne()
    {
        RandomizeSfx(bulletHSLaserOne, 0.15f);
    }

    public void BulletArrowBow()
    {
        RandomizeSfx(bulletArrowBow, 0.4f);
    }

    public void BulletBazooka()
    {
        RandomizeSfx(bulletBazooka, 0.15f);
    }

    public void BulletBazookaExplosion()
    {
        RandomizeSfx(bulletBazookaExplosion, 0.15f);
    }

    public void BulletBazookaMoving()
    {
        RandomizeSfx(bulletBazookaMoving, 0.15f);
    }

    public void BulletMachineGun()
    {
        RandomizeSfx(bulletMachinegun, 0.2f);
    }

    public void BulletMachineGunTwo()
    {
        RandomizeSfx(bulletMachinegunTwo, 0.2f);
    }

    public void BulletBouncingBall()
    {
        RandomizeSfx(bulletBouncingBall, 0.2f);
    }

    public void BulletGranadeLauncher()
    {
        RandomizeSfx(bulletGranadeLauncher, 0.25f);
    }

    public void BulletEnemyBoss01Rocket()
    {
        RandomizeSfx(bulletEnemyBoss01Rocket, 0.2f);
    }

    public void BulletEnemyBossAlienWeapon()
    {
        RandomizeSfx(bulletEnemyBossAlienWeapon, 0.1f);
    }

    public void BulletEnemyGhostHumanWeapon()
    {
        RandomizeSfx(bulletEnemyGhostHumanWeapon, 0.1f);
    }

    public void PickupRevolver()
    {
        PlaySingle(pickupRevolver, 0.25f);
    }

    public void PickupAxe()
    {
        PlaySingle(pickupAxe, 0.25f);
    }

    public void AxeHitted()
    {
        RandomizeSfx(axeHitted, 0.1f);
    }

    public void AxeSwosh()
    {
        RandomizeSfx(axeSwosh, 1.3f);
    }

    public void PickupMachineGun()
    {
        PlaySingle(pickupMachineGun, 0.25f);
    }

    public void PickupBazooka()
    {
        PlaySingle(pickupBazooka, 0.25f);
    }

    public void PickupBouncingBall()
    {
        PlaySingle(pickupBouncingBall, 0.25f);
    }

    public void BtnClick()
    {
        // The click depends on GameManager's cartridge mode; a mode with no case here plays
        // nothing, because the switch has no default.
        switch (GameManager.Instance.gameModeCartridge)
        {
            case GameManager.GameModeCartridge.BE:
                // BE uses its own clip at 2, twenty times the 0.1 that the other listed modes
                // share.
                PlaySingle(btnClickBE, 2f);
                break;
            case GameManager.GameModeCartridge.US:
                PlaySingle(btnClick, 0.1f);
                break;
            case GameManager.GameModeCartridge.GB:
                PlaySingle(btnClick, 0.1f);
                break;
            case GameManager.GameModeCartridge.MS:
                PlaySingle(btnClick, 0.1f);
                break;
        }
    }

    public void BtnHover()
    {
        switch (GameManager.Instance.gameModeCartridge)
        {
            case GameManager.GameModeCartridge.BE:
                PlaySingle(btnClickBE, 0.2f);
                break;
            case GameManager.GameModeCartridge.US:
                PlaySingle(btnHover, 0.1f);
                break;
            case GameManager.GameModeCartridge.GB:
                PlaySingle(btnHover, 0.1f);
                break;
            case GameManager.GameModeCartridge.MS:
                PlaySingle(btnHover, 0.1f);
                break;
        }
    }

    public void PlayerDead()
    {
        PlaySingle(playerDead, 0.25f);
    }

    public void PickupFirstAid()
    {
        PlaySingle(pickupFirstAid, 0.15f);
    }

    public void PickupAmmo()
    {
        PlaySingle(pickupAmmo, 0.15f);
    }

    public void PickupItem()
    {
        switch (GameManager.Instance.gameModeCartridge)
        {
            case GameManager.GameModeCartridge.BE:
                // BE uses pickupItemBE at 1; the other listed modes share pickupItem at 0.15.
                PlaySingle(pickupItemBE, 1f);
                break;
            case GameManager.GameModeCartridge.US:
                PlaySingle(pickupItem, 0.15f);
                break;
            case GameManager.GameModeCartridge.GB:
                PlaySingle(pickupItem, 0.15f);
                break;
            case GameManager.GameModeCartridge.MS:
                PlaySingle(pickupItem, 0.15f);
                break;
        }
        
    }

    public void CutScene()
    {
        PlaySingle(cutScene, 1f);
    }

    public void PlayerHitted()
    {
        RandomizeSfx(playerHitted, 0.25f);
    }

    public void BulletRicochet()
    {
        RandomizeSfx(bulletRicochet, 0.08f);
    }

    public void EnemyLaugh()
    {
        RandomizeSfx(enemyLaugh, 0.1f);
    }

    public void Explosion()
    {
        RandomizeSfx(explosion, 0.08f);
    }

    public void EnemyGhostForestDead()
    {
        RandomizeSfx(enemyGhostForestDead, 0.2f);
    }

    public void EnemyShovelEyeDead()
    {
        RandomizeSfx(enemyShovelEyeDead, 0.2f);
    }

    public void EnemyMushRoomDead()
    {
        RandomizeSfx(enemyMushRoomDead, 0.2f);
    }

    public void Metal()
    {
        RandomizeSfx(metal, 0.15f);
    }

    public void JumpOne()
    {
        RandomizeSfx(jumpOne, 0.7f);
    }

    public void JumpTwo()
    {
        RandomizeSfx(jumpTwo, 0.7f);
    }

    public void LevelCompleted()
    {
        PlaySingle(levelCompleted, 0.15f);
    }

    public void EffectSpawn() {
        RandomizeSfx(effectSpawn, 0.8f);
    }

    public void EffectSpawnBoom()
    {
        RandomizeSfx(effectSpawnBoom, 1f);
    }

    public void DingDing()
    {
        RandomizeSfx(dingDing, 1f);
    }

    public void NoAmmo()
    {
        RandomizeSfx(noAmmo, 2f);
    }

    public void Tada()
    {
        // The no-pitch path sets no pitch, so tada plays at whatever pitch the last RandomizeSfx
        // left on soundSource.
        RandomizeSfxNoPitch(tada, 0.2f);
    }

    public void PunchMetal()
    {
        RandomizeSfx(punchMetal, 0.2f);
    }

    public void PunchSlime()
    {
        RandomizeSfx(punchSlime, 30f);
    }

    public void PunchOne()
    {
        RandomizeSfx(punchOne, 0.3f);
    }

    public void PunchTwo()
    {
        RandomizeSfx(punchTwo, 2f);
    }

    public void JumpBreathOne()
    {
        RandomizeSfx(jumpBreathOne, 0.35f);
    }

    public void JumpThump()
    {
        RandomizeSfx(jumpThump, 1.5f);
    }

    public void TextGoGo()
    {
        PlaySingle(textGoGo, 1f);
    }

    public void BombFuse()
    {
        RandomizeSfx(bombFuse, 0.2f);
    }

    // enemies

    public void EnemyFourFeetDead()
    {
        RandomizeSfx(enemyFourFeetDead, 1f);
    }

    public void EnemyHumanOneDead()
    {
        RandomizeSfx(enemyHumanOneDead, 1f);
    }

    public void EnemyRobotOneDead()
    {
        RandomizeSfx(enemyRobotOneDead, 1f);
    }

    public void EnemyBigEyeDead()
    {
        RandomizeSfx(enemyBigEyeDead, 15f);
    }

    public void EnemyBigEyeShoot()
    {
        RandomizeSfx(enemyBigEyeShoot, 1f);
    }

    public void EnemyDeadBounce()
    {
        PlaySingle(enemyDeadBounce, 0.5f);
    }

    // big JUICE

    public void GameOver()
    {
        RandomizeSfx(gameOver, 0.3f);
    }

    public void XTBlood()
    {
        RandomizeSfx(xtBlood, 0.8f);
    }

    public void XTFootStepGround()
    {
        RandomizeSfx(xtFootStepGround, 5f);
    }

    /// <summary>
    /// Same clips as XTFootStepGround, played at 2 instead of 5, so the two differ only in loudness
    /// and random pick.
    /// </summary>
    public void BEFootStepGround()
    {
        RandomizeSfx(xtFootStepGround, 2f);
    }

    public void XTSlidingStones()
    {
        RandomizeSfx(xtSlidingStones, 1f);
    }

    /// <summary>
    /// Same clips as XTSlidingStones, played at 5 rather than 1.
    /// </summary>
    public void USSlidingStones()
    {
        RandomizeSfx(xtSlidingStones, 5f);
    }

    public void XTNinjaScreaming()
    {
        RandomizeSfx(xtNinjaScreaming, 0.8f);
    }

    public void XTHuh()
    {
        RandomizeSfx(xtHuh, 1f);
    }

    public void Glitch()
    {
        RandomizeSfx(glitch, 0.3f);
    }

    public void SlashGreenBallRunning()
    {
        RandomizeSfx(slashGreenBallRunningBE, 1f);
    }

    public void SlashGreenBallLoading()
    {
        RandomizeSfx(slashGreenBallLoadingBE, 1f);
    }

    /// <summary>
    /// PlayOneShot layers the clip over anything soundSource is already playing instead of
    /// replacing its clip, so rapid shots overlap; no pitch is set here.
    /// </summary>
    public void PlaySingle(AudioClip clip, float volume)
    {
        soundSource.PlayOneShot(clip, volume * SettingsManager.Instance.SoundSourceVolume * 0.01f);
    }

    public void RandomizeSfxNoPitch(AudioClip[] clips, float volume)
    {
        // Integer Random.Range excludes the upper bound, so the index runs from 0 to Length − 1;
        // for an empty array it returns 0 and clips[0] throws.
        int randomIndex = Random.Range(0, clips.Length);

        soundSource.PlayOneShot(clips[randomIndex], volume * SettingsManager.Instance.SoundSourceVolume * 0.01f);
    }

    public void RandomizeSfx(AudioClip[] clips, float volume)
    {
        int randomIndex = Random.Range(0, clips.Length);
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        // Pitch is set before PlayOneShot so that this clip uses it. It then stays on the shared
        // source for every later one-shot until the next call here.
        soundSource.pitch = randomPitch;
        soundSource.PlayOneShot(clips[randomIndex], volume * SettingsManager.Instance.SoundSourceVolume * 0.01f);
    }

    /// <summary>
    /// Stopping first makes the new clip start from its beginning; with loop off it plays through
    /// once and musicSource then falls silent.
    /// </summary>
    public void PlaySingleMusic(AudioClip clip, float volume) // toca só uma vez
    {
        musicSource.Stop();
        musicSource.loop = false;
        musicSource.clip = clip;
        // The music volume is written onto the source itself, so a new track also replaces the
        // zero volume left by Mute.
        musicSource.volume = volume * SettingsManager.Instance.MusicSourceVolume * 0.01f;
        musicSource.Play();
    }

    /// <summary>
    /// Same steps as PlaySingleMusic with loop on, so the clip repeats until another music call
    /// replaces it.
    /// </summary>
    public void PlayLoopMusic(AudioClip clip, float volume)
    {
        musicSource.Stop();
        musicSource.loop = true;
        musicSource.clip = clip;
        musicSource.volume = volume * SettingsManager.Instance.MusicSourceVolume * 0.01f;
        musicSource.Play();
    }

    /// <summary>
    /// Mirrors the music pair on ambientSource, scaled by the ambient setting instead of the music
    /// one.
    /// </summary>
    public void PlaySingleAmbientMusic(AudioClip clip, float volume) // toca só uma vez
    {
        ambientSource.Stop();
        ambientSource.loop = false;
        ambientSource.clip = clip;
        ambientSource.volume = volume * SettingsManager.Instance.AmbientSourceVolume * 0.01f;
        ambientSource.Play();
    }

    public void PlayLoopAnbientMusic(AudioClip clip, float volume)
    {
        ambientSource.Stop();
        ambientSource.loop = true;
        ambientSource.clip = clip;
        ambientSource.volume = volume * SettingsManager.Instance.AmbientSourceVolume * 0.01f;
        ambientSource.Play();
    }

    /// <summary>
    /// Leaves the clip and loop flag in place; only playback stops.
    /// </summary>
    public void StopLoopAnbientMusic()
    {
        ambientSource.Stop();
    }

    /// <summary>
    /// Only music and ambient are silenced; soundSource effects stay audible. Pair each call with
    /// one UnMute: two Mute calls in a row save the zeros, and UnMute then restores silence.
    /// </summary>
    public void Mute()
    {
        originalMusicSourceVolume = musicSource.volume;
        originalAmbientSourceVolume = ambientSource.volume;

        Instance.musicSource.volume = 0f;
        Instance.ambientSource.volume = 0f;
    }

    /// <summary>
    /// Before any Mute the saved volumes are 0, so an early UnMute silences both sources.
    /// </summary>
    public void UnMute()
    {
        Instance.musicSource.volume = originalMusicSourceVolume;
        Instance.ambientSource.volume = originalAmbientSourceVolume;
    }
}

using UnityEngine;

/// <summary>
/// Music and sound effects. The three switches are GameCenter's (soundMusicOn, soundEffectOn,
/// soundBulletOn, saved to prefs); each Play call does nothing while its switch is off. Without an
/// audio device the result is kept as state: nowMusic is the background music playing (null when
/// the music is off) and lastSound the last effect played.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioClip lobbyBGM;
    public AudioClip gameBGM;
    public AudioClip warningSound;
    public AudioClip rageSound;

    public AudioClip nowMusic;
    public AudioClip lastSound;

    private AudioClip selectedMusic;

    private static SoundManager instance;

    public static SoundManager getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayLobbyBGM()
    {
        playMusic(lobbyBGM);
    }

    public void PlayGameBGM()
    {
        playMusic(gameBGM);
    }

    public void PlayWarningSound()
    {
        playEffect(warningSound);
    }

    public void PlayRageSound()
    {
        playEffect(rageSound);
    }

    public void PlayFishDeadSoundEffect(AudioClip clip)
    {
        playEffect(clip);
    }

    /// <summary>
    /// Firing has its own switch, apart from the other effects.
    /// </summary>
    public void PlayFireSound(AudioClip clip)
    {
        if (GameCenter.soundBulletOn)
        {
            lastSound = clip;
        }
    }

    /// <summary>
    /// Switching the music back on resumes the scene's music.
    /// </summary>
    public void SoundMusicSwitch(bool on)
    {
        GameCenter.SetSoundMusic(on);
        nowMusic = on ? selectedMusic : null;
    }

    public void SoundEffectSwitch(bool on)
    {
        GameCenter.SetSoundEffect(on);
    }

    public void SoundBulletSwitch(bool on)
    {
        GameCenter.SetSoundBullet(on);
    }

    private void playMusic(AudioClip clip)
    {
        selectedMusic = clip;
        nowMusic = GameCenter.soundMusicOn ? clip : null;
    }

    private void playEffect(AudioClip clip)
    {
        if (GameCenter.soundEffectOn)
        {
            lastSound = clip;
        }
    }
}

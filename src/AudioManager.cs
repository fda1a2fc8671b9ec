using UnityEngine;

/// <summary>
/// Music and sound effects. Stand-in: there is no audio device here, so it logs what it would
/// play. The player's switches in GameSet (PlayerPrefs "BGM" and "SoundEffect", 0 = off) are
/// honoured.
/// </summary>
public class AudioManager
{
    private static AudioManager instance;
    private string music = string.Empty;

    /// <summary>
    /// The source of the interface's voices and effects (such as the guide's lines).
    /// </summary>
    public AudioSource uiEffect = new GameObject("uiEffect").AddComponent<AudioSource>();

    public static AudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AudioManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Plays name as the background music; an empty name plays the last music again.
    /// </summary>
    public void Play(string name, bool once)
    {
        if (!string.IsNullOrEmpty(name))
        {
            music = name;
        }
        if (PlayerPrefs.GetInt("BGM", 1) != 0)
        {
            Debug.Log("AudioManager: music " + music + (once ? " (once)" : string.Empty));
        }
    }

    public void Stop()
    {
        Debug.Log("AudioManager: music stopped");
    }

    public void PlayEffect(string name, bool loop)
    {
        if (PlayerPrefs.GetInt("SoundEffect", 1) != 0)
        {
            Debug.Log("AudioManager: effect " + name);
        }
    }

    public void PauseEffectAudio(string name)
    {
        Debug.Log("AudioManager: effect " + name + " paused");
    }
}

/*
 * Keeps one music player across scene loads and switches its AudioSource between menu, game,
 * desert and survival tracks. Each Start method swaps the clip only when it differs and plays only
 * when nothing is playing, so repeated calls leave a running track untouched.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {

    AudioSource audioSource;
    static MusicPlayer instance = null;

    public AudioClip menuMusic;
    public AudioClip menuMusicChristmas;
    public AudioClip gameMusic;
    public AudioClip desertGameMusic;
    public AudioClip survivalMusic;

    public static MusicPlayer Instance
    {
        get { return MusicPlayer.instance; }
    }

    void Awake()
    {
        // A later copy destroys its whole GameObject and leaves the existing instance in place.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }

        DontDestroyOnLoad(this.gameObject);

        audioSource = GetComponent<AudioSource>();
    }

    public void StartMenuMusic()
    {
        AudioClip newClip = menuMusic;
        DisableByDateRange eventObj = GetComponentInChildren<DisableByDateRange>();
        // The alternative menu clip is used while a child DisableByDateRange reports its range as
        // active.
        if (eventObj != null && eventObj.IsDateRangeActive())
        {
            newClip = menuMusicChristmas;
        }

        // The AudioSource must start with a clip assigned, because Equals is called on it.
        if (!audioSource.clip.Equals(newClip))
        {
            audioSource.Stop();
            audioSource.clip = newClip;
        }

        // Playback starts only when stopped, so a track that is already playing keeps its
        // position.
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }

    }


    public void StartMusic()
    {
        if (!audioSource.clip.Equals(gameMusic))
        {
            audioSource.Stop();
            audioSource.clip = gameMusic;
        }

        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }

    }

    public void StartDesertMusic()
    {
        if (!audioSource.clip.Equals(desertGameMusic))
        {
            audioSource.Stop();
            audioSource.clip = desertGameMusic;
        }

        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }

    }

    public void StopMusic()
    {
        audioSource.Stop();
    }
    public void StartSurvivalMusic()
    {
        if (!audioSource.clip.Equals(survivalMusic))
        {
            audioSource.Stop();
            audioSource.clip = survivalMusic;
        }

        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }

    }
}

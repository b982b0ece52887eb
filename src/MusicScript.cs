using UnityEngine;

/// <summary>
/// Level music, one per level scene: plays the level clip from the start and swaps to the mission
/// clip and back on its own AudioSource.
/// </summary>
public class MusicScript : MonoBehaviour
{
    public static MusicScript instance;

    public AudioClip levelAudioClip;
    public AudioClip missionAudioClip;
    AudioSource aSource;

    void Awake()
    {
        instance = this;
        aSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        StartLevelMusic();
    }

    public void StartMissionMusic()
    {
        PlayClip(missionAudioClip);
    }

    public void StartLevelMusic()
    {
        PlayClip(levelAudioClip);
    }

    void PlayClip(AudioClip clip)
    {
        // A clip already playing keeps going instead of starting over.
        if (aSource.clip == clip && aSource.isPlaying)
            return;
        // CMusic is scaled by 0.1, as for the menu music.
        aSource.volume = 0.1f * MyGameSaver.CMusic;
        aSource.clip = clip;
        aSource.loop = true;
        aSource.Play();
    }
}

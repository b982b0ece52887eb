/*
 * Gives the car one shared skid sound and adds a WheelEffects component to each direct child.
 * PlayAudio must keep being called while skidding. Each call sets a request flag, and a 0.1 s
 * coroutine loop restarts while requests arrive and stops the sound once a window passes without
 * one.
 */
using UnityEngine;
using System.Collections;
public class WheelCollidersScript : MonoBehaviour
{

    private AudioSource m_AudioSource;
    bool playingAudio;
    bool playRequested = false;
    // Use this for initialization
    void Start()
    {
        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource.volume = 0.5f;
        m_AudioSource.playOnAwake = false;
        m_AudioSource.clip = Resources.Load<AudioClip>("SkidClip");

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.AddComponent<UnityStandardAssets.Vehicles.Car.WheelEffects>();
        }
    }
    public void PlayAudio()
    {
        playRequested = true;

        if (!playingAudio)
        {
            m_AudioSource.Play();
            playingAudio = true;
            StartCoroutine("StartPlayAudio");
        }
    }


    public void StopAudio()
    {
        if (playingAudio)
        {
            m_AudioSource.Stop();
            playingAudio = false;
        }

    }
    public IEnumerator StartPlayAudio()
    {
        // The flag is cleared before waiting, so only calls made during this 0.1 s window keep the
        // sound going.
        playRequested = false;
        yield return new WaitForSeconds(.1f);
        if (playRequested)
        StartCoroutine("StartPlayAudio");
        else
        StopAudio();
    }

}

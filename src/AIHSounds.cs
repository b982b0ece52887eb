/*
 * Plays an armed enemy's sounds on its AudioSource. Damage cries are limited to one per second per
 * enemy. The static startDetectSound lets only one detect cry play among all enemies for 10
 * seconds, and ownDetectSound records which instance holds it.
 */
using UnityEngine;
using System.Collections;

public class AIHSounds : MonoBehaviour
{
    public AudioClip moveSound;
    public AudioClip[] damageSound;
    public AudioClip[] detectSound;
    public AudioClip[] dieSound;
    public AudioClip attackSound;

    AudioSource a;
    bool startDamageSound;
    bool ownDetectSound;
    public static bool startDetectSound = false;

    void OnEnable()
    {
        a = gameObject.GetComponent<AudioSource>();

    }

    /// <summary>
    /// An enemy disabled or destroyed during its detect cry's 10 seconds frees the cry for the others.
    /// </summary>
    void OnDisable()
    {
        if (ownDetectSound)
            startDetectSound = ownDetectSound = false;
    }

    public void MoveSound()
    {

    }

    public void DamageSound()
    {
        if (!startDamageSound)
            StartCoroutine("StartDamageSound");
    }
    public void DieSound()
    {
        // Whatever the source is playing is stopped first.
        a.Stop();
        // Random.Range with int bounds excludes the upper bound, so any index of dieSound can be
        // chosen.
        int i = Random.Range(0, dieSound.Length);
        // Linear rolloff fades to silence at maxDistance (50). A spatial blend of 0.25 keeps the
        // cry mostly 2D.
        a.rolloffMode = AudioRolloffMode.Linear;
        a.spatialBlend = 0.25f;
        a.maxDistance = 50f;
        a.PlayOneShot(dieSound[i] );

    }
    public void AttackSound()
    {
        a.PlayOneShot(attackSound);
    }

    public void DetectSound()
    {
        if (!startDetectSound)
            StartCoroutine("StartDetectSound");
    }
    public IEnumerator StartDamageSound()
    {
        startDamageSound = true;
        int i = Random.Range(0, damageSound.Length);
        a.PlayOneShot(damageSound[i]);
        // While the flag stays set for the second, DamageSound calls are dropped.
        yield return new WaitForSeconds(1);
        startDamageSound = false;
    }

    public IEnumerator StartDetectSound()
    {
        startDetectSound = ownDetectSound = true;
        int i = Random.Range(0, detectSound.Length);
        // Plays on its own object so the sound is independent of this enemy's AudioSource; the
        // object is destroyed after the 10 seconds.
        AudioSource aa = new GameObject().AddComponent<AudioSource>();
        Destroy(aa.gameObject, 10);
        aa.transform.position = gameObject.transform.position;
        aa.rolloffMode = AudioRolloffMode.Linear;
        aa.spatialBlend = 0.25f;
        aa.maxDistance = 50f;
        aa.PlayOneShot(detectSound[i]);
        yield return new WaitForSeconds(10);
        startDetectSound = ownDetectSound = false;
    }
}

/*
 * Plays an enemy's sounds on its AudioSource. Start plays moveSound as the source's clip, and the
 * other methods play one-shot clips over it.
 */
using UnityEngine;

public class AISounds : MonoBehaviour
{

    public AudioClip moveSound;
    public AudioClip damageSound;
    public AudioClip dieSound;
    public AudioClip attackSound;
    AudioSource a;

    void Start()
    {
        a = gameObject.GetComponent<AudioSource>();

        a.clip = moveSound;
        a.Play();
    }

    public void MoveSound()
    {
        a.PlayOneShot(moveSound);
    }

    public void DamageSound()
    {
        a.PlayOneShot(damageSound);
    }
    public void DieSound()
    {
        a.PlayOneShot(dieSound);
    }
    public void AttackSound()
    {
        a.PlayOneShot(attackSound);
    }

}

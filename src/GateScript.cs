/*
 * Slides a gate along its parent's local x axis while a TruckBody-tagged collider is inside the
 * trigger, and slides it back after the collider leaves, with a matching sound. OnEnable detaches
 * the trigger from the moving parent. cLenght tracks how far the gate has opened, capped at about
 * |x|.
 */
using UnityEngine;

public class GateScript : MonoBehaviour
{
    /// <summary>
    /// x is the travel distance, of which only the magnitude is used; the sign of speed sets the
    /// direction.
    /// </summary>
    public float x = 10.0f;
    public float speed = 10.0f;
    bool onTrigger, open;

    /// <summary>
    /// The distance opened, running from 0 up to about |x|. The last step can overshoot slightly.
    /// </summary>
    float cLenght;
    AudioSource asource;
    Transform gTransform;
    public void OnEnable()
    {
        asource = GetComponent<AudioSource>();
        gTransform = gameObject.transform.parent;
        // Detaching keeps the trigger volume in place while gTransform moves.
        transform.parent = null;
    }

    public void Update()
    {
        // onTrigger becomes true on the first entry and is never reset, so movement is gated only
        // by open.
        if (onTrigger)
        {
            if (open)
            {
                if (cLenght < Mathf.Abs(x))
                {
                    // With speed 10 and deltaTime 0.02, each frame moves 0.2, so an x of 10 takes
                    // about 50 frames to open.
                    cLenght += Time.deltaTime * Mathf.Abs(speed);
                    gTransform.Translate(speed * Time.deltaTime, 0, 0);
                }
            }
            else
            {
                if (cLenght > 0)
                {
                    cLenght -= Time.deltaTime * Mathf.Abs(speed);
                    gTransform.Translate(-speed * Time.deltaTime, 0, 0);
                }
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("TruckBody"))
        {
            OpenGate();
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("TruckBody"))
        {

            CloseGate();
        }
    }

    void OpenGate()
    {
        onTrigger = true;
        open = true;
        if (asource.isPlaying)
        {
            // Pausing then playing resumes from the current position. Pitch -1 on close plays the
            // sound backwards; opening always plays it forwards.
            asource.Pause();
        }
        asource.pitch = 1;
        asource.Play();
    }

    public void CloseGate()
    {
        open = false;
        if (asource.isPlaying)
        {
            asource.Pause();
            // If the clip has already finished, pitch is left as it was, so Play uses the last
            // pitch set (1 after an open).
            asource.pitch = -1;
        }
        asource.Play();
    }
}

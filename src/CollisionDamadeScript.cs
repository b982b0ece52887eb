/*
 * Handles the player car's collisions. It brackets contact with enemies, deals fixed damage to
 * barrels, and plays a hit sound scaled by impact speed. GetCollisionDamage reports the current
 * ramming damage. A static instance is set in Awake, and collisionDamage is the multiplier that
 * upgrades change.
 */
using UnityEngine;
using System.Collections;
public class CollisionDamadeScript : MonoBehaviour {
    
    public static CollisionDamadeScript collisionDamadeScript;

    [Range(0, 3)]
    public float collisionDamage = 1f;
    Rigidbody playerRigid;
    Transform playerRigidTransform;

    AudioSource aSource;
    public AudioClip carHitSound;
    bool startPlaySound;
    float damageVolume = 2f;

    void Awake()
    {
        collisionDamadeScript = this;
    }

    public void Start()
    {
        playerRigid = GetComponent<Rigidbody>();
        playerRigidTransform = playerRigid.transform;
        GameObject go = new GameObject();
        // The sound source is a child at the car's origin, so it moves with the car.
        go.transform.parent = playerRigidTransform;
        go.transform.localPosition = Vector3.zero;
        aSource = go.AddComponent<AudioSource>();
        aSource.playOnAwake = false;
        aSource.clip = carHitSound;
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            // True is sent on contact here and false on exit, so the enemy is told when contact
            // starts and ends.
            collision.gameObject.SendMessage("GetCollisinDamage", true);
            foreach (ContactPoint contact in collision.contacts)
            {
                Debug.Log(contact.otherCollider.contactOffset);
            }
        }
        if (collision.gameObject.CompareTag("Bochka"))
        {
            // Hitting a barrel always deals 50, whatever the speed.
            collision.gameObject.SendMessage("GetDamage", 50);
        }
        HitSound(collision.relativeVelocity.magnitude);    
    }

    public void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {            
            collision.gameObject.SendMessage("GetCollisinDamage", false);
        }
    }

    public int GetCollisionDamage()
    {
        // Only forward or backward speed in the car's local frame counts, not sideways sliding,
        // and the absolute value is taken so that reversing counts too.
        float playerSpeed = Mathf.Abs(playerRigidTransform.InverseTransformDirection(playerRigid.velocity).z);
        // Below 3 units/s the ram deals nothing. At 10 units/s with collisionDamage 1.5 it returns
        // 15.
        if (playerSpeed > 3)
        {
            return (int)(playerSpeed * collisionDamage);
        }
        else
        return 0;
    }

    public void HitSound(float dVolume)
    {

        if (!startPlaySound)
        {
            if (dVolume < 0) dVolume = -dVolume;
            // Impact speed is clamped to 2..20 and divided by 20, so volume ranges from 0.1 to 1;
            // a hit at 12 plays at 0.6.
            if (dVolume < damageVolume) dVolume = damageVolume;
            if (dVolume > 20) dVolume = 20;

            aSource.volume = dVolume / 20;
            StartCoroutine("StartPlaySound");
        }
    }

    public IEnumerator StartPlaySound()
    {
        // Each hit blocks new hit sounds for 0.35 s.
        startPlaySound = true;
        aSource.Play();
        yield return new WaitForSeconds(.35f);
        startPlaySound = false;
    }
}

/*
 * Plays a hit sound whenever the trailer collides. While a mission has switched damage on, it also
 * turns the player car's speed into cargo damage on that mission. The static instance set in Awake
 * is what SetPricepDamage(MissionBase) writes to, and the bool overload can only switch damage
 * off.
 */
using UnityEngine;
using System.Collections;
public class CarPricep : MonoBehaviour
{

    static bool pricepDamage = false;
    MissionBase target;

    public static CarPricep carPricep;

    AudioSource aSource;
    bool startPlaySound;
    float damageVolume;
    GameObject thisGameObject;


    void Awake()
    {
        carPricep = this;
    }

    public void Start()
    {
        damageVolume = MyGameManager.instance.pricepHitVolume;
        // The audio source is placed on a new object at the scene root, not under the trailer.
        GameObject go = new GameObject();
        aSource = go.AddComponent<AudioSource>();
        aSource.playOnAwake = false;
        aSource.clip = MyGameManager.instance.pricepHitAudioClip;
        thisGameObject = gameObject;
    }

    public static void SetPricepDamage(bool damageOn)
    {
        if (!damageOn)
            pricepDamage = false;
    }
    public static void SetPricepDamage(MissionBase m)
    {
        pricepDamage = true;
        carPricep.target = m;
    }

    void OnCollisionEnter()
    {
        // Speed is divided by 5 and truncated. At speed 37, x is 7, so the sound gets 14 and the
        // cargo takes 7 damage; below speed 5 both are 0.
        int x = (int)(PlayerCar.rccCarController.speed/5);
        HitSound(x*2); 
        if (pricepDamage)
        {
            target.SetCargoDamage(x);
        }
    }

    public void HitSound(float dVolume)
    {
        if (!startPlaySound)
        {
            dVolume = Mathf.Abs(dVolume);
            dVolume = Mathf.Clamp(dVolume, 2, 20);
            // The input is clamped to 2..20 and then scaled, so an input of 14 plays at 0.7 ×
            // pricepHitVolume.
            aSource.volume = dVolume / 20 * damageVolume;
            // StartCoroutine cannot run on an inactive object, hence the check. The startPlaySound
            // flag keeps hits at least 0.35 s apart.
            if (thisGameObject.activeInHierarchy)
            StartCoroutine("StartPlaySound");
        }
    }
    public IEnumerator StartPlaySound()
    {
        startPlaySound = true;
        aSource.Play();
        yield return new WaitForSeconds(0.35f);
        startPlaySound = false;
    }


}

/*
 * On trigger contact, sends this damage as a "GetDamage" message to colliders tagged Enemy or
 * Bochka and ignores everything else.
 */
using UnityEngine;

public class FireBulletScript : MonoBehaviour
{
    public int damage = 2;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Enemy")
            other.SendMessage("GetDamage", damage);
        if (other.gameObject.tag == "Bochka")
            other.SendMessage("GetDamage", damage);
    }
}

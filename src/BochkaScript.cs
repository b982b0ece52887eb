/*
 * This is a destructible object that loses health through GetDamage. When health reaches zero it
 * explodes exactly once: it disables its colliders, swaps its model for the particle object, and
 * damages Player-, Enemy- and Bochka-tagged colliders within damageRadius, with the damage falling
 * off by distance. Other barrels are hit through SendMessage("GetDamage"), so one explosion can
 * set off its neighbours. The object is destroyed three seconds after exploding.
 */
using UnityEngine;
public class BochkaScript : MonoBehaviour
{
    public GameObject booParticle;
    public GameObject booModel;
    bool isBoo;
    public int health = 10;

    [Range(1, 25)]
    public float damageRadius = 10f;
    [Range(10, 150)]
    public int minAiDamage = 25;
    [Range(10, 150)]
    public int maxAiDamage = 125;
    [Range(1, 100)]
    public int minPlayerDamage = 10;
    [Range(1, 100)]
    public int maxPlayerDamage = 50;

    public void GetDamage(int d)
    {
        health -= d;
        if (health <= 0)
        {
            // isBoo blocks a second explosion if more damage arrives during the three seconds
            // before destruction.
            if (!isBoo)
            MakeBoo();
        }
    }

    void MakeBoo()
    {
        isBoo = true;
        //boxcollider
        if (transform.gameObject.GetComponent<BoxCollider>())
        {
            transform.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        //capsulecollider
        if (transform.gameObject.GetComponent<CapsuleCollider>())
        {
            transform.gameObject.GetComponent<CapsuleCollider>().enabled = false;
        }

        booModel.SetActive(false);
        booParticle.SetActive(true);
        Collider[] cols = Physics.OverlapSphere(transform.position, damageRadius);
        foreach (Collider col in cols)
        {
            if (col.CompareTag("Player"))
            {
                float distance = Vector3.Distance(transform.position, col.transform.position);
                // Damage falls linearly from the maximum at the centre. With the defaults, (50 -
                // 10) / 10 = 4 per unit, so a player 5 units away takes 50 - 20 = 30. Distance is
                // measured to the collider's transform, not to its surface.
                float stepDam = (maxPlayerDamage - minPlayerDamage) / (damageRadius);
                float damage = (maxPlayerDamage - (stepDam * distance));
                FindObjectOfType<PlayerHealth>().ApplyDamage((int)damage);
            }
            if (col.CompareTag("Enemy")||col.CompareTag("Bochka"))
            {
                float distance = Vector3.Distance(transform.position, col.transform.position);
                float stepDam = (maxAiDamage - minAiDamage) / (damageRadius);
                // The same falloff applies to AI targets. With the defaults, (125 - 25) / 10 = 10
                // per unit, so an enemy 3 units away receives 95.
                int damage = (int)(maxAiDamage - (stepDam * distance));
                col.SendMessage("GetDamage", damage);
            }
        }
        Destroy(gameObject, 3f);
    }
}

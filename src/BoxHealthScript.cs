/*
 * This is a health pickup. When the truck body enters it, it adds addHealth once, frees its first
 * child to show for three seconds and destroys itself.
 */
using UnityEngine;
public class BoxHealthScript : MonoBehaviour {

    bool canTake = true;

    [Range(0, 100)]
    public int addHealth = 20;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("TruckBody") && canTake)
        {
            TakeHealth();
        }
    }

    void TakeHealth()
    {
        // canTake blocks a second grant if another trigger event arrives before the destroy takes
        // effect.
        canTake = false;
        FindObjectOfType<PlayerHealth>().AddHealth(addHealth);
        GameObject go = transform.GetChild(0).gameObject;
        go.transform.parent = null;
        go.SetActive(true);
        Destroy(go, 3f);
        Destroy(gameObject);
    }


}

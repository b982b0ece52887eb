/*
 * This is an ammo pickup. When the truck body enters it and the selected car has a weapon, it adds
 * addBullets to the weapon once and then removes itself.
 */
using UnityEngine;
public class BoxAmmoScript : MonoBehaviour {

    bool canTake = true;

    [Range(0, 100)]
    public int addBullets = 20;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("TruckBody") && canTake && MyGameSaver.GetSelectedCar(MyGameSaver.PlayerCCar).cu[0] >= 0)
        {
            TakeAmmo();
        }
    }

    void TakeAmmo()
    {
        canTake = false;
        FindObjectOfType<WeaponController>().AddAmmo(addBullets);
        GameObject go = transform.GetChild(0).gameObject;
        // The child is unparented first so that it survives Destroy(gameObject); it is then
        // removed on its own after three seconds.
        go.transform.parent = null;
        go.SetActive(true);
        Destroy(go, 3f);
        Destroy(gameObject);
    }


}

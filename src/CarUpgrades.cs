using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Applies the selected car's saved upgrades: shows fitted parts and scales health, ramming damage,
/// top speed and torque from balance data.
/// </summary>
public class CarUpgrades : MonoBehaviour
{

    public List<GameObject> weaponList;

    public List<GameObject> armorList;
    public List<GameObject> bumperList;

    public List<GameObject> engineList;

    public void MyStart()
    {
        MyGameBalance myGameBalance = FindObjectOfType<MyGameBalance>();
        PlayerHealth playerHealth = FindObjectOfType<PlayerHealth>();
        CollisionDamadeScript collisionDamadeScript = FindObjectOfType<CollisionDamadeScript>();
        //weapon
        int id = MyGameSaver.PlayerCCar;
        CarInfo cc = MyGameSaver.GetSelectedCar(id);
        // Slot 4 is read as the spikes level; a negative slot means nothing fitted.
        int whash = cc.cu[0];
        int ehash = cc.cu[1];
        int ahash = cc.cu[2];
        int bhash = cc.cu[3];
        int shash = cc.cu[4];
        MyGameBalance.CarBalance carBalanse = myGameBalance.GetCarBalance(id);
        // Health and collision damage start from the car's base values, so the multipliers below
        // apply to those.
        playerHealth.health = carBalanse.startHealth;
        collisionDamadeScript.collisionDamage = carBalanse.startCollisionDamage;
        if (whash >= 0)
        {
            weaponList[whash].SetActive(true);
        }
        else
        {
            MyGameMenu.SetBullets(0);
        }
        //engine
        if (ehash >= 0)
        {
            engineList[0].SetActive(true);
        }
        if (ehash >= 1)
        {
            engineList[1].SetActive(true);
        }
        if (ehash >= 2)
        {
            engineList[2].SetActive(true);
        }

        //armor cabine
        if (ahash >= 0)
        {
            armorList[ahash].SetActive(true);
        }
        //armor bumper
        if (bhash >= 0)
        {
            bumperList[bhash].SetActive(true);
        }
        //get upgrated health
        playerHealth.health = (int)(playerHealth.health * myGameBalance.armorUpgrade.armor[ahash + 1]);
        playerHealth.health = (int)(playerHealth.health * myGameBalance.bumperUpgrade.armor[bhash + 1]);
        //spikes
        collisionDamadeScript.collisionDamage *= myGameBalance.spikesUpgrade.collisionDamage[shash + 1];
        //engine
        if (ehash >= 0)
        {
            RCC_CarControllerV3 thisRCC = GetComponentInParent<RCC_CarControllerV3>();
            // Each level adds another 10% of the current value; e.g. ehash 1 on maxspeed 200 adds
            // 40, giving 240.
            thisRCC.maxspeed += ((thisRCC.maxspeed / 10f) * (ehash + 1));
            thisRCC.engineTorque += ((thisRCC.engineTorque / 10f) * (ehash + 1));
        }
        playerHealth.MyStart();
    }

    /// <summary>
    /// Stops the weapon mount being cloned again on repeat calls; the ammo and damage bonuses above
    /// still apply every call.
    /// </summary>
    bool upgradeAmunition = false;

    public void UpgradeAmunition(WeaponController wController)
    {
        MyGameBalance myGameBalance = FindObjectOfType<MyGameBalance>();
        int id = MyGameSaver.PlayerCCar;
        int whash = MyGameSaver.GetSelectedCar(id).cu[0];
        int level = MyGameSaver.LoadWeaponUpgrade(id,whash);
        if (level >= 0)
        {
            // Levels are cumulative: 0 adds wL1PlusAmmo percent of bullets (50 bullets at 20 gives
            // 60), 1 also adds wL2PlusDamage percent of damage.
            wController.bullets += (int)(wController.bullets * (myGameBalance.wL1PlusAmmo / 100f));
        }
        if (level >= 1)
        {
            wController.damage += (int)(wController.damage * (myGameBalance.wL2PlusDamage / 100f));
        }
        if (upgradeAmunition) return;
        if (level >= 2)
        {
            // The weapon is lifted out, keeping its world pose, while the mount resets to
            // identity, then put back; the mount is cloned and the clone mirrored with a 180
            // degree Z turn and Y scale -1.
            GameObject mGO = wController.gameObject.transform.parent.gameObject;
            wController.gameObject.transform.parent = mGO.transform.parent;
            mGO.transform.localPosition = Vector3.zero;
            mGO.transform.localRotation = Quaternion.identity;
            mGO.transform.localScale = Vector3.one;
            wController.gameObject.transform.parent = mGO.transform;
            GameObject go = Instantiate(mGO, mGO.transform.position, mGO.transform.rotation);
            go.transform.parent = mGO.transform.parent;
            go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            go.transform.localScale = new Vector3(1, -1, 1);
        }
        upgradeAmunition = true;
    }
}

/*
 * Applies the selected car's saved upgrade levels to the player truck. MyStart reads cu[0..4] as
 * weapon, engine, cabin armor, bumper and spikes, and activates the matching model pieces. It sets
 * base health and collision damage from the car's balance entry, then multiplies them by the
 * armor, bumper and spikes tables, and raises top speed and torque for engine levels. It calls
 * playerHealth.MyStart last. UpgradeAmunition is a separate entry point that boosts a given weapon
 * controller.
 */
using System.Collections.Generic;
using UnityEngine;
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
        int weapon = cc.cu[0];
        int engine = cc.cu[1];
        int armor = cc.cu[2];
        int bumper = cc.cu[3];
        int spikes = cc.cu[4];
        MyGameBalance.CarBalance carBalanse = myGameBalance.GetCarBalance(id);
        // Health and collision damage are reset to the car's base values before the multipliers
        // below are applied.
        playerHealth.health = carBalanse.startHealth;
        collisionDamadeScript.collisionDamage = carBalanse.startCollisionDamage;
        if (weapon >= 0)
        {
            weaponList[weapon].SetActive(true);
        }
        else
        {
            // A negative weapon index means the car has no weapon, so zero bullets are shown.
            MyGameMenu.SetBullets(0);
        }
        //engine
        if (engine >= 0)
        {
            engineList[0].SetActive(true);
        }
        if (engine >= 1)
        {
            engineList[1].SetActive(true);
        }
        if (engine >= 2)
        {
            engineList[2].SetActive(true);
        }

        //armor cabine
        if (armor >= 0)
        {
            armorList[armor].SetActive(true);
        }
        //armor bumper
        if (bumper >= 0)
        {
            bumperList[bumper].SetActive(true);
        }
        //get upgrated health
        playerHealth.health = (int)(playerHealth.health * myGameBalance.armorUpgrade.armor[armor + 1]);
        playerHealth.health = (int)(playerHealth.health * myGameBalance.bumperUpgrade.armor[bumper + 1]);
        //spikes
        collisionDamadeScript.collisionDamage *= myGameBalance.spikesUpgrade.collisionDamage[spikes + 1];
        //engine
        if (engine >= 0)
        {
            RCC_CarControllerV3 thisRCC = GetComponentInParent<RCC_CarControllerV3>();
            // Each level adds another 10% of the current value; e.g. engine 1 on maxspeed 200 adds
            // 40, giving 240.
            thisRCC.maxspeed += ((thisRCC.maxspeed / 10f) * (engine + 1));
            thisRCC.engineTorque += ((thisRCC.engineTorque / 10f) * (engine + 1));
        }
        // This is called last so that PlayerHealth starts from the fully upgraded health.
        playerHealth.MyStart();
    }

    bool upgradeAmunition = false;

    public void UpgradeAmunition(WeaponController wController)
    {
        MyGameBalance myGameBalance = FindObjectOfType<MyGameBalance>();
        int id = MyGameSaver.PlayerCCar;
        int weapon = MyGameSaver.GetSelectedCar(id).cu[0];
        int level = MyGameSaver.LoadWeaponUpgrade(id,weapon);
        if (level >= 0)
        {
            // Levels are cumulative. Level 0 or higher adds wL1PlusAmmo percent of bullets, so 200
            // bullets at 25 becomes 250.
            wController.bullets += (int)(wController.bullets * (myGameBalance.wL1PlusAmmo / 100f));
        }
        if (level >= 1)
        {
            wController.damage += (int)(wController.damage * (myGameBalance.wL2PlusDamage / 100f));
        }
        // The ammo and damage boosts above apply on every call, but this flag limits the gun
        // duplication below to the first call.
        if (upgradeAmunition) return;
        if (level >= 2)
        {
            // While the gun is moved out, its holder is reset to an identity pose under its own
            // parent; the gun is then reattached and the holder is cloned. The copy gets a 180° Z
            // rotation and a Y scale of -1, which together mirror it along local X.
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

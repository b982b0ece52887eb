/*
 * Doubles a weapon model when its saved upgrade level is 2 or higher. Start derives the car and
 * weapon indexes from ancestor names, and Set2W adds a mirrored copy.
 */
using System;
using UnityEngine;

public class Garage2Weapons : MonoBehaviour
{
    public void Start()
    {
        // Does nothing unless the great-grandparent's name contains "car".
        if (!gameObject.transform.parent.parent.parent.gameObject.name.Contains("car")) return;

        // Names map to zero-based indexes: "car3" gives 2 and a parent named "W2" gives 1.
        int i = int.Parse(gameObject.transform.parent.parent.parent.gameObject.name.Replace("car", string.Empty)) - 1;
        int w = int.Parse(gameObject.transform.parent.gameObject.name.Replace("W", string.Empty)) - 1;
        int uw = MyGameSaver.LoadWeaponUpgrade(i, w);
        if (uw >= 2)
        {
            Set2W();
        }
    }

    /// <summary>
    /// Temporarily lifts this object out of its parent so the parent's local transform can be reset
    /// to identity, then puts it back. The component is disabled before Instantiate, so the clone's
    /// copy never runs Start and never duplicates again. The clone is turned 180° about z, flipped
    /// on y and parented under this object. Destroy(this) removes only the component.
    /// </summary>
    public void Set2W()
    {
        GameObject g = gameObject.transform.parent.gameObject;
        gameObject.transform.parent = g.transform.parent;
        g.transform.localPosition = Vector3.zero;
        g.transform.localRotation = Quaternion.identity;
        g.transform.localScale = Vector3.one;
        gameObject.transform.parent = g.transform;
        this.enabled = false;
        GameObject go = Instantiate(g, g.transform.position, g.transform.rotation);
        go.transform.parent = g.transform.parent;
        go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
        go.transform.localScale = new Vector3(1, -1, 1);
        go.transform.parent = transform;

        Destroy(this);
    }
}

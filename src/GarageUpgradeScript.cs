/*
 * Switches which upgrade model is shown on a car in the garage. upgradesList[t] holds the level
 * objects for upgrade type t. On the first SetUpgredeLevel call, SetUpgradesList appends the car's
 * CarUpgrades lists to slots 0-3. A preview shows one level with the glow shader and remembers it
 * in go, so the next call restores the diffuse shader and hides it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GarageUpgradeScript : MonoBehaviour
{

    /// <summary>
    /// The object currently previewed, or null when there is none.
    /// </summary>
    GameObject go;
    Shader diffuseShader;
    Shader glowShader;

    public List<UpgradesType> upgradesList;

    public void OnEnable()
    {
        diffuseShader = Shader.Find("Mobile/Diffuse");
        glowShader = Shader.Find("MK/MKGlow/Mobile/Diffuse");
    }

    public void SetUpgredeLevel(int t, int l)
    {
        // Ending any preview first keeps a glowing preview from staying visible after the real
        // level is chosen.
        DisablePreviewUpgrade();
        if (!setUpgradesList) SetUpgradesList();
        foreach (GameObject u in upgradesList[t].upgLevel)
        {
            if (u)
                u.SetActive(false);
        }
        // A negative l leaves every level hidden. Null entries are skipped.
        if (l >= 0)
            if (upgradesList[t].upgLevel[l])
                upgradesList[t].upgLevel[l].SetActive(true);
    }

    /// <summary>
    /// This path does not fill upgradesList, so SetUpgredeLevel must already have run. Unlike that
    /// method, it has no negative check, so l must be a valid index.
    /// </summary>
    public void SetUpgredeLevelPreview(int t, int l)
    {
        DisablePreviewUpgrade();
        foreach (GameObject u in upgradesList[t].upgLevel)
        {
            if (u)
                u.SetActive(false);
        }

        go = upgradesList[t].upgLevel[l];
        PreviewUpgrade(go, true);
    }

    void PreviewUpgrade(GameObject cgo, bool p)
    {
        Renderer[] rr = cgo.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rr)
        {
            foreach (Material m in r.materials)
            {
                if (p)
                    m.shader = glowShader;
                else
                    m.shader = diffuseShader;
            }
        }
        // The flag also toggles the object, so ending a preview hides it.
        cgo.SetActive(p);
    }

    public void DisablePreviewUpgrade()
    {
        if (go)
        {
            PreviewUpgrade(go, false);
            go = null;
        }
    }

    [Serializable]
    public struct UpgradesType
    {
        public List<GameObject> upgLevel;
    }

    /// <summary>
    /// Guards SetUpgradesList so its lists are appended only once; a second run would add duplicate
    /// entries.
    /// </summary>
    bool setUpgradesList;

    public void SetUpgradesList()
    {
        setUpgradesList = true;
        // Requires a CarUpgrades component in the children and at least four entries in
        // upgradesList.
        CarUpgrades c = gameObject.GetComponentInChildren<CarUpgrades>();

        foreach (GameObject g in c.weaponList)
        {
            upgradesList[0].upgLevel.Add(g);
        }

        foreach (GameObject g in c.engineList)
        {
            upgradesList[1].upgLevel.Add(g);
        }

        foreach (GameObject g in c.armorList)
        {
            upgradesList[2].upgLevel.Add(g);
        }

        foreach (GameObject g in c.bumperList)
        {
            upgradesList[3].upgLevel.Add(g);
        }
    }
}

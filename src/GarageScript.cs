/*
 * Holds garage prices, upgrade definitions and their localized text. Awake fetches the strings
 * through GameLocalization.GetCL and packs the numbered inspector fields into arrays. The getters
 * take a category cu: 0 means weapons, and 1-4 select upgradesObjList[cu - 1]. They rely on Awake
 * having run first.
 */
using System;
using UnityEngine;

public class GarageScript : MonoBehaviour
{
    [Header("Price")]
    public int car1Price = 100;
    public int car2Price = 100;
    public int car3Price = 100;
    public int car4Price = 100;
    public int car5Price = 100;
    [HideInInspector]
    public int[] carPrice;

    [Header("Weapons")]
    public int[] weaponPrice;

    [Header("Upgrades")]
    public UpgrObj uEngine;
    public UpgrObj uArmor;
    public UpgrObj uBumper;
    public UpgrObj uSpikes;
    [HideInInspector]
    public UpgrObj[] upgradesObjList;

    [Header("Weapon Description")]
    public int wDescription1id = 70;
    public int wDescription2id = 71;
    public int wDescription3id = 72;
    public int wDescription4id = 73;
    public int wDescription5id = 74;

    [HideInInspector]
    public string[] wDescription;

    [Header("WeaponsUpgr")]
    public UpgrObj uW1;
    public UpgrObj uW2;
    public UpgrObj uW3;
    public UpgrObj uW4;
    public UpgrObj uW5;
    [HideInInspector]
    public UpgrObj[] upgradesWList;

    [Header("CarUpgradeBar")]
    public float procentPerLevel = 10;

    public CarUpgradeBar car1UpgradeBar;
    public CarUpgradeBar car2UpgradeBar;
    public CarUpgradeBar car3UpgradeBar;
    public CarUpgradeBar car4UpgradeBar;
    public CarUpgradeBar car5UpgradeBar;
    [HideInInspector]
    public CarUpgradeBar[] carUpgradeBar;

    [Header("PlayerStart")]
    public int playerStartMoney = 10000;

    [HideInInspector]
    public string selectTextCar = "Select Car";
    [HideInInspector]
    public string carUpgrText = "Upgrade Car";
    [HideInInspector]
    public string upgrText = "Upgrade";
    [HideInInspector]
    public string titleWeapons = "Weapons";

    void Awake()
    {
        // The strings are fetched once here in the current language. A later language change is
        // not reflected until Awake runs again.
        titleWeapons = GameLocalization.GetCL(63);
        selectTextCar = GameLocalization.GetCL(62);
        carUpgrText = GameLocalization.GetCL(17);
        upgrText = GameLocalization.GetCL(16);

        
        wDescription = new string[5] { GameLocalization.GetCL(wDescription1id), GameLocalization.GetCL(wDescription2id), GameLocalization.GetCL(wDescription3id), GameLocalization.GetCL(wDescription4id), GameLocalization.GetCL(wDescription5id) };
        // Cgl localizes each object in place and returns it, so these arrays hold the inspector
        // instances themselves.
        upgradesObjList = new UpgrObj[] { uEngine.Cgl(), uArmor.Cgl(), uBumper.Cgl(), uSpikes.Cgl() };
        carPrice = new int[5] { car1Price, car2Price, car3Price, car4Price, car5Price };

        upgradesWList = new UpgrObj[] { uW1.Cgl(), uW2.Cgl(), uW3.Cgl(), uW4.Cgl(), uW5.Cgl() };
        // Index i is the bar for car i + 1.
        carUpgradeBar = new CarUpgradeBar[] { car1UpgradeBar, car2UpgradeBar, car3UpgradeBar, car4UpgradeBar, car5UpgradeBar };
    }

    [Serializable]
    public class UpgrObj
    {
        [HideInInspector]
        public string upgradeName = string.Empty;
        public int upgradeNameId = 80;

        public UpgrItem L1;
        public UpgrItem L2;
        public UpgrItem L3;

        /// <summary>
        /// Returns this so the call can sit inline in Awake's array initializers.
        /// </summary>
        public UpgrObj Cgl()
        {
            upgradeName = GameLocalization.GetCL(upgradeNameId);
            L1.Cgl();
            L2.Cgl();
            L3.Cgl();

            return this;
        }

        /// <summary>
        /// 0 gives L1 and 1 gives L2. Any other value, negative or above 2, gives L3.
        /// </summary>
        public UpgrItem GetUItem(int aa)
        {
            if (aa == 0)
                return L1;
            else if (aa == 1)
                return L2;
            else
                return L3;
        }
    }

    [Serializable]
    public class UpgrItem
    {
        [Space(5)]
        public int uLevelPrice = 5;
        public int uLevelNameId = 87;
        [HideInInspector]
        public string uLevelName = "Item name";
        public int uLevelDescriptionId = 91;
        [HideInInspector]
        public string uLevelDescription = "Item Description";

        public void Cgl()
        {
            uLevelName = GameLocalization.GetCL(uLevelNameId);
            uLevelDescription = GameLocalization.GetCL(uLevelDescriptionId);
        }
    }

    [Serializable]
    public class CarUpgradeBar
    {
        /// <summary>
        /// Range limits these to 0-1 in the inspector only; code can still assign other values.
        /// </summary>
        [Range(0, 1)]
        public float speedPB = 0.25f;
        [Range(0, 1)]
        public float deadlinessPB = 0.25f;
        [Range(0, 1)]
        public float protectionPB = 0.25f;
    }

    /// <summary>
    /// For example, cu 2 with cl 0 returns armor's L1 price, and cu 0 with cl 3 returns
    /// weaponPrice[3].
    /// </summary>
    public int GetUPrice(int cu, int cl)
    {
        if (cu != 0)
        {
            return upgradesObjList[cu - 1].GetUItem(cl).uLevelPrice;
        }
        else
        {
            return weaponPrice[cl];
        }
    }

    public string GetTitles(int cu)
    {
        if (cu != 0)
        {
            return upgradesObjList[cu - 1].upgradeName;
        }
        else
        {
            return titleWeapons;
        }
    }

    /// <summary>
    /// Returns name, level name and description. For weapons, cl picks the weapon, and both level
    /// strings are empty.
    /// </summary>
    public string[] GetText(int cu, int cl)
    {
        string upgradeName;
        string uLevelName;
        string uLevelDescription;

        if (cu != 0)
        {
            // Converts the one-based category into an array index.
            cu--;
            upgradeName = upgradesObjList[cu].upgradeName;
            uLevelName = upgradesObjList[cu].GetUItem(cl).uLevelName;
            uLevelDescription = upgradesObjList[cu].GetUItem(cl).uLevelDescription;
        }
        else
        {
            upgradeName = upgradesWList[cl].upgradeName;
            uLevelName = string.Empty;
            uLevelDescription = string.Empty;
        }

        return new string[] { upgradeName, uLevelName, uLevelDescription };
    }

    /// <summary>
    /// Levels are shifted by one: cl 0 reads L2 and cl 1 reads L3. cl 2 also reads L3, because
    /// GetUItem sends every value above 1 to L3.
    /// </summary>
    public string[] GetWText(int cw, int cl)
    {
        string upgradeName = upgradesWList[cw].upgradeName;
        string uLevelName = upgradesWList[cw].GetUItem(cl + 1).uLevelName;
        string uLevelDescription = upgradesWList[cw].GetUItem(cl + 1).uLevelDescription;

        return new string[] { upgradeName, uLevelName, uLevelDescription };
    }
}

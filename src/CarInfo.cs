using System;

[Serializable]
public class CarInfo {//class to save

    public bool hasCar;

    /// <summary>
    /// CarUpgrades also reads index 4 as the spikes level.
    /// </summary>
    public int[] cu = new int[10];//0 - weapon//1 -  engine//2 - armor cabine//3 - bumper
    }

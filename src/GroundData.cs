/*
 * GroundData extends GroundBase with a plot's name, unlock cost, planted flower, plant time, type,
 * and its open, owned and ripe flags.
 */
using UnityEngine;

[System.Serializable]
public class GroundBase
{
    public string groundBase;
}
[System.Serializable]
public class GroundData : GroundBase
{
    public string groundName;
    public float unlockCoin;
    public FlowerData flowerData;
    public int plantTime;
    public GroundType groundType;
    public bool isOpen;
    public bool isHave;
    public bool isRipe;

    public GroundData()
    {
        groundName = "";
        unlockCoin = 0;
        // A new plot starts with an empty FlowerData rather than null, so the flower's fields can
        // be read before anything is planted.
        flowerData = new FlowerData();
        groundType = GroundType.土地;
        plantTime = 0;
        isOpen = false;
        isHave = false;
        isRipe = false;
    }
}

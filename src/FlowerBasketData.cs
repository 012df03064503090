/*
 * FlowerBasketData pairs a flower with a held count and a cell id. FlowerBasketCellData records a
 * cell's level, count and maximum level.
 */
using System;
using UnityEngine;

public class FlowerBasketCellData
{
    public int level;
    public int cellNum;
    public int MaxLevel;
}


[Serializable]
public class FlowerBasketData
{
    public FlowerData flowerData;
    public int flowerNum;
    public int cellId;

    public FlowerBasketData()
    {
        flowerNum = 0;
    }

    public FlowerBasketData(FlowerData flowerData, int flowerNum = 0)
    {
        this.flowerData = flowerData;
        this.flowerNum = flowerNum;
    }
}

/*
 * Describes one flower kind: its id, name, sprite path, level, growing environment and times,
 * season, price, spawn amount range, how it is obtained, and its state. It is serializable so it
 * can be part of saved data. GetSp asks GameTool for the sprite by id and path.
 */
using System;
using UnityEngine;

[Serializable]
public class FlowerData
{
    public int id;
    public string name;
    public string spPath;
    /// <summary>
    /// AchievementManager orders its flower list by this value, highest first, using the enum's
    /// underlying number.
    /// </summary>
    public FlowerLevel flowerLevel;
    public string flowerYu;
    public FlowerSpawnEnvironment flowerSpawnEnvironment;
    public int spawnTime;
    public int rightSpawnTime;
    public Season season;
    public int flowerPrice;
    public int MinSpawnFlowerNum;
    public int MaxSpawnFlowerNum;
    public GetFlowerMethod getFlowerMethod;
    public int seekId;
    public int flowerShuId;
    public FlowerState flowerState;
    public string flowerColor;

    /// <summary>
    /// Leaves every field at its default. GroundData uses this constructor for an empty plot's
    /// flower.
    /// </summary>
    public FlowerData()
    {
        
    }

    /// <summary>
    /// This constructor leaves seekId, flowerShuId and flowerColor at their defaults.
    /// </summary>
    public FlowerData(int id,string flowerName, string flowerSpritePath, FlowerLevel flowerLevel,string flowerYu,FlowerSpawnEnvironment flowerSpawnEnvironment, int spawnTime, int rightSpawnTime,Season season, int flowerPrice,int MinSpawnFlowerNum,int MaxSpawnFlowerNum, GetFlowerMethod getFlowerMethod, FlowerState flowerState)
    {
        this.id = id;
        name = flowerName;
        spPath = flowerSpritePath;
        this.flowerLevel = flowerLevel;
        this.flowerYu = flowerYu;
        this.flowerSpawnEnvironment = flowerSpawnEnvironment;
        this.spawnTime = spawnTime;
        this.rightSpawnTime = rightSpawnTime;
        this.season = season;
        this.flowerPrice = flowerPrice;
        this.MinSpawnFlowerNum = MinSpawnFlowerNum;
        this.MaxSpawnFlowerNum = MaxSpawnFlowerNum;
        this.getFlowerMethod = getFlowerMethod;
        this.flowerState = flowerState;
    }

    public Sprite GetSp()
    {
        return GameTool.Instance.GetFlowerSp(id, spPath);
    }
}

/*
 * Describes a seek entry linked to a flower by flowerId, with buy and sell prices and an isBuy
 * flag.
 */
using UnityEngine;

[System.Serializable]
public class SeekData
{
    public int id;
    public int flowerId;
    public string name;
    public string spPath;
    public int isBuy;//0表示没买过，只有在图鉴显示，不能买卖，1表示买过，可以买卖
    public int buyPrice;
    public int sellPrice;

    public Sprite GetSp()
    {
        // Looks up the flower by flowerId in GameTool's catalogue and uses that flower's sprite
        // path, so this entry's own spPath plays no part in the sprite.
        return GameTool.Instance.GetFlowerSp(flowerId,  GameTool.Instance.FlowerGroup.GetFlower(flowerId).spPath);
    }

    public SeekData()
    {
        
    }
    public SeekData(int id ,int flowerId,string name, string spPath, int isBuy, int buyPrice, int sellPrice)
    {
        this.id = id;
        this.flowerId = flowerId;
        this.name = name;
        this.spPath = spPath;
        this.isBuy = isBuy;
        this.buyPrice = buyPrice;
        this.sellPrice = sellPrice;
    }
}

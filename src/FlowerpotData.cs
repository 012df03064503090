/*
 * Records a flower pot's id, ownership, open state, flower and flower count.
 */
using UnityEngine;

public class FlowerpotData
{
    public int id;
    public bool isHave;
    public FlowerData flowerData;
    public int flowerNum;
    public bool isOpen;
}

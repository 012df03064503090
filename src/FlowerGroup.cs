/*
 * Holds the list of flower kinds and looks one up by id, either as data passed through Helper.Copy
 * or as its sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowerGroup
{
    public List<FlowerData> flowerList;

    public Sprite GetFlowerSp(int id)
    {
        return GetFlower(id).GetSp();
    }

    public FlowerData GetFlower(int id)
    {
        for (var i = 0; i < flowerList.Count; i++)
        {
            if (id == flowerList[i].id)
            {
                // The first entry with this id is returned through Helper.Copy. With no match, a
                // message is logged and null is returned.
                return Helper.Copy(flowerList[i]);
            }
        }
        Debug.Log("Flower don't live");
        return null;
    }
}

/*
 * Describes a travel item with its price, type and count. Its sprite is the first in the Travel
 * folder whose name contains spPath, or null.
 */
using UnityEngine;

public class TravelItemData
{
    public int id;
    public string name;
    public string describe;
    public int price;
    public string spPath;
    public TravelItemType type;
    public int ItemNum;

    public Sprite GetSp()
    {
        Sprite[] sps = Resources.LoadAll<Sprite>("Sprites/Travel");
        for (int i = 0; i < sps.Length; i++)
        {
            if (sps[i].name.Contains(spPath))
            {
                return sps[i];
            }
        }
        return null;
    }
}

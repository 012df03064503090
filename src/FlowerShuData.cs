/*
 * Describes a bouquet: its id, name, sprite path, sale price, three colours, recipe and
 * description. Its type is fixed to the bouquet state and exposed read-only.
 */
using System;
using UnityEngine;

[Serializable]
public class FlowerShuData
{
    public int id;
    public string name;
    public string spPath;
    public FlowerState Type => type;

    public int sellPrice;
    public string firstColor;
    public string secondColor;
    public string thirdColor;
    public string recipe;
    public string describe;

    FlowerState type = FlowerState.花束;

    public FlowerShuData()
    {
        
    }

    public Sprite GetSp()
    {
        // Loads the whole bouquet sprite set on every call and returns the first sprite whose name
        // contains spPath, or null. Because this is a substring test, the order of the set decides
        // which sprite wins when several names match.
        Sprite[] sps = Resources.LoadAll<Sprite>("Sprites/FlowerShu/花束");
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

/*
 * Describes a furniture item and finds its large and small sprites in separate folders.
 */
using UnityEngine;

public class FurnitureData
{
    public int id;
    public string spPath;
    public FurniturePos pos;
    public FurnitureStyle style;
    public FurnitureType type;
    public string name;
    public int sellPrice;
    public int level;

    public Sprite GetSp()
    {
        // Both lookups match on name rather than spPath, and return the first sprite whose name
        // contains it, or null.
        Sprite[] sps = Resources.LoadAll<Sprite>("Sprites/Furniture");
        for (int i = 0; i < sps.Length; i++)
        {
            if (sps[i].name.Contains(name))
            {
                return sps[i];
            }
        }
        return null;
    }

    public Sprite GetLittleSp()
    {
        Sprite[] sps = Resources.LoadAll<Sprite>("Sprites/LittleFurniture");
        for (int i = 0; i < sps.Length; i++)
        {
            if (sps[i].name.Contains(name))
            {
                return sps[i];
            }
        }

        return null;
    }
}

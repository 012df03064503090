/*
 * Describes a home item and returns the first sprite in the Home folder whose name contains
 * spPath, or null.
 */
using UnityEngine;

public class HomeData
{
    public int id;
    public string name;
    public string describe;
    public int sellPrice;
    public string spPath;
    public int level;

    public Sprite GetSp()
    {
        Sprite[] sps = Resources.LoadAll<Sprite>("Sprites/Home");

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

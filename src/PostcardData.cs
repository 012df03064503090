/*
 * Describes a postcard and whether it has been collected; AchievementManager sets isGet when one
 * is found.
 */
using UnityEngine;

public class PostcardData
{
    public int id;
    public string name;
    public string spName;
    public bool isGet;

    public Sprite GetSp()
    {
        // The large and small sprites come from separate folders. Each is the first sprite whose
        // name contains spName, or null.
        Sprite[] sps = Resources.LoadAll<Sprite>("Sprites/Postaced");
        for (int i = 0; i < sps.Length; i++)
        {
            if (sps[i].name.Contains(spName))
            {
                return sps[i];
            }
        }
        return null;
    }
    public Sprite GetLittleSp()
    {
        Sprite[] sps = Resources.LoadAll<Sprite>("Sprites/LittlePostaced");
        for (int i = 0; i < sps.Length; i++)
        {
            if (sps[i].name.Contains(spName))
            {
                return sps[i];
            }
        }

        return null;
    }
}

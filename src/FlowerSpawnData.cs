/*
 * Names three sprite stages and an animation for a small flower, and finds each sprite by a
 * substring match in a resource folder.
 */
using System;
using UnityEngine;

public class FlowerSpawnData
{
    public int id;
    public string spth1;
    public string sp2th;
    public string sp3th;
    public string aniName;

    public Sprite GetSp(string path)
    {
        // Returns the first sprite in the folder whose name contains path, or null if none does.
        Sprite[] sps = Resources.LoadAll<Sprite>("Sprites/LittleFlower/小花");
        for (int i = 0; i < sps.Length; i++)
        {
            if (sps[i].name.Contains(path))
            {
                return sps[i];
            }
        }
        return null;
    }

    public Sprite GetSp1()
    {
        return GetSp(spth1);
    }

    public Sprite GetSp2()
    {
        return GetSp(sp2th);
    }

    public Sprite GetSp3()
    {
        return GetSp(sp3th);
    }

    public Sprite GetAlternativeSp3()
    {
        // Searches a second folder first, comparing trimmed names. If nothing there matches, it
        // falls back to the usual third-stage sprite.
        Sprite[] sps = Resources.LoadAll<Sprite>("Sprites/LittleFlower2");
        for (int i = 0; i < sps.Length; i++)
        {
            if (sps[i].name.Trim().Contains(sp3th.Trim()))
            {
                return sps[i];
            }
        }
        return GetSp3();
    }
}

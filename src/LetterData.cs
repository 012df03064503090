/*
 * Holds one letter and its reply, the item and count it asks for, its reward, and progress flags.
 */
using System;
using UnityEngine;

public class LetterData
{
    public int id;
    public NpcType npc;
    public int needId;
    public string title;
    public string content;
    public string needItemId;
    public int itemNum;
    public int replyId;
    public string replyTitle;
    public string replyContent;
    public string reward;
    public int rewardNum;
    public string back;
    public bool complete;
    public bool isReply;
    public bool isFirst;

    public Sprite GetSp()
    {
        // Finds the sender's portrait among the Npc sprites by the trimmed NPC enum name,
        // returning the first match or null.
        Sprite[] sps = Resources.LoadAll<Sprite>("Sprites/Npc");
        foreach (var sp in sps)
        {
            if (sp.name.Contains(npc.ToString().Trim()))
            {
                return sp;
            }
        }
        return null;
    }
}

/*
 * Serializable row linking an NPC and a story to their trigger and end conditions, plus a required
 * item, flower, level and reward.
 */
using System;
using UnityEngine;

[Serializable]
public class StoryChuFaData
{
    public int id;
    public int npcId;
    public string storyName;
    public string triggerType;
    public int teskId;
    public string triggerNpc;
    public int triggerNum;
    public int flowerId;
    public int storyId;
    public int level;
    public string takeItem;
    public string endTriggerType;
    public int endTeskId;
    public string endNpc;
    public int rewardId;
    public int rewardNum;
}

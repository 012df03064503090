/*
 * Holds one achievement's text, its reward kind and amount, and its earned and claimed flags.
 */
using UnityEngine;

public class AchievementData
{
    public int id;
    public string name;
    public string content;
    public RewardType reward;
    public int rewardNum;
    public bool isHave;
    public bool isGetReward;
}

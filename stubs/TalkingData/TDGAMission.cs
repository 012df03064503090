// Stand-in for the TalkingData analytics SDK: a mission is recorded in the log.
using UnityEngine;

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        Debug.Log("[TalkingData] mission begin: " + missionId);
    }
}

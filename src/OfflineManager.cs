/*
 * Saves when the player leaves and, on return, reports the elapsed offline seconds through an
 * EventCenter broadcast.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OfflineManager : Singleton<OfflineManager>
{
    //手机break前执行，退出前保存时间
    void OnApplicationPause(bool pauseStatus)
    {
        // A pause outside the first run saves the time and broadcasts e_offline. A resume, or a
        // pause during the first run, goes to OfflineTime.
        if (pauseStatus && !PlayerData.isFirst)
        {
            PlayerData.SaveLastOnLineTime();
            EventCenter.Broadcast("e_offline");
        }
        else
        {
            OfflineTime();
        }
    }

    //离线时间
    public void OfflineTime()
    {
       if (!String.IsNullOrEmpty(PlayerData.lastOnLineTime))
        {
            DateTime dateTime = DateTime.Parse(PlayerData.lastOnLineTime);
            DateTime endTime = Helper.GetUtcTime();
            // Capped at maxSec: three hours away gives 10800 s, which is sent as 7200.
            double timeSpan = (endTime - dateTime).TotalSeconds >= maxSec ? maxSec : (endTime - dateTime).TotalSeconds;
            EventCenter.Broadcast("e_onLine", timeSpan);
        } 
    }

    //游戏结束保存时间
    private void OnDestroy()
    {
        PlayerData.SaveLastOnLineTime();
    }

    private double maxSec = 7200d;
}

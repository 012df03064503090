/*
 * Event name strings used as keys when registering and raising listeners through EventCenter. Each
 * constant is only a key, so listeners and senders must use the same constant to meet.
 */
using UnityEngine;

// 消息事件
public static class EventType
{
    public const string E_SHOW_TIP = "e_show_tip";                          // 显示提示
    public const string E_INITDATA = "e_initData";                          // 初始化好数据
    public const string E_FLOWER_DES = "e_flower_des";                      // 显示花朵描述信息
    public const string E_UNLOCK_GROUND = "e_unlock_ground";                // 解锁土地
    public const string E_UPDATE_COIN = "e_update_coin";                    // 刷新总币

    public const string E_SCREEN = "e_screen";                              // 缩放屏幕

    public const string E_Offline = "e_offline";                          // 离线

    public const string E_UpLevel = "e_upLevel";

    /// <summary>
    /// TravelPanel listens to E_OnLine with a double argument and to E_Offline with none.
    /// </summary>
    public const string E_OnLine = "e_onLine";

    public const string E_ChangeSeason = "e_changeSeason";
}


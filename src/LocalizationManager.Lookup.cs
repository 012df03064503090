using UnityEngine;
using System.Collections.Generic;

public partial class LocalizationManager {

    /// <summary>
    /// The language file answers first, then the built-in table. A null key gives an empty string
    /// and a key neither holds is returned as is, so a missing entry shows the key itself.
    /// </summary>
    public string GetValue(string key)
    {
        string result;
        if (key == null)
        {
            result = "";
        }
        else if (dic.ContainsKey(key))
        {
            result = dic[key];
        }
        else if (ChineseSimple.ContainsKey(key))
        {
            result = ChineseSimple[key];
        }
        else
        {
            result = key;
        }
        return result;
    }

    private Dictionary<string, string> ChineseSimple = new Dictionary<string, string>
    {
        { "CLICK_FOR_BACK", "双击退出!"},
        { "ONLINE_WARNING_TITLE", "在线游戏警告!"},
        { "OFFLINE_WARNING_TITLE", "离线游戏警告!"},
        { "ERROR_TITLE", "错误!"},
        { "YES","是"},
        { "NO","否"},
        { "YOU_ARE_PLAYING_IN_OFFLINE_MODE_ALL_RECORDS_ARE_SAVED_ONLY_ON_THIS_DEVICE","您正在以离线模式玩游戏, 所有记录都只保存在此设备中!"},
        { "This_mode_requires_access_to_the_Wi_Fi_network","这种模式需要连接到 Wi-Fi 网络!"},
        { "YOU_NEED_TO_BE_AN_AUTHORIZED","您需要是授权用户!"},
        { "CONNECTION_ERROR","连接出错!"},
        { "THE_PROGRAM_WILL_BE_CLOSED","程序将被关闭!"},
        { "LOADING","正在加载..."},
        { "CONNECTING","正在连接..."},

        { "PutDown","卸下"},
    
    };
}

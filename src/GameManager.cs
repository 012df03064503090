/*
 * Runs the startup sequence once: it loads player data and tables, loads or creates the saved
 * game, then notifies listeners, the UI and offline handling in that order.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public static GameData gameData;
    public bool isInited;

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        isInited = false;
        Application.targetFrameRate = 60;
        PlayerData.Load();
        GameTool.Instance.InitData();
        if (!PlayerData.isFirst)
        {
            Helper.Load();
        }
        else
        {
            gameData = new GameData();
        }

        // Sent only after gameData exists, because listeners such as ShopManager read their lists
        // from it.
        EventCenter.Broadcast("e_initData");
        Singleton<UIManager>.Instance.Init();
        Singleton<OfflineManager>.Instance.OfflineTime();
        isInited = true;
    }
}

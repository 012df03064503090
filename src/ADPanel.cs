/*
 * Shows a reward-ad panel whose offer depends on which screen is open. ChangeContent activates one
 * content block and stores the matching reward handler in backCall, and OnBtn plays a rewarded
 * video whose callback runs that handler. The home offer, a travel return, is rate-limited by
 * CheckTime through a PlayerPrefs entry holding a time and a count.
 */
using System;
using UnityEngine;

public class ADPanel : BasePanel
{
    private readonly string ground = "AdGround";
    private readonly string shop = "AdShop";
    private readonly string travel = "AdTravel";

    /// <summary>
    /// Set only in ChangeContent, so OnEnter must run before OnBtn is used.
    /// </summary>
    private System.Action backCall;
    public GameObject contentGround;
    public GameObject contentShop;
    public GameObject contentHome;
    private int groundNum;
    private int shopNum;

    private int travelNum;

    public override void OnEnter()
    {
        base.OnEnter();
        ChangeContent();
    }

    /// <summary>
    /// Checks run in priority order: the ground screen wins over the shop screen, and home is the
    /// fallback when neither panel is open.
    /// </summary>
    public void ChangeContent()
    {
        HideAll();
        if (Singleton<UIManager>.Instance.ContainsPanel(PanelName.GroundUIManager))
        {
            contentGround.SetActive(true);
            backCall = AdGround;
            return;
        }

        if (Singleton<UIManager>.Instance.ContainsPanel(PanelName.ShopPanel))
        {
            contentShop.SetActive(true);
            backCall = AdShop;
            return;
        }

        contentHome.SetActive(true);
        backCall = AdMain;
    }

    private void AdMain()
    {
        if (CheckTime(travel))
        {
            Singleton<TravelManager>.Instance.travelPanel.TravelBack();
            Hide();
            TDGAMission.OnBegin("Travel");
        }
        else
        {
            Singleton<UIManager>.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("LowAd"));
        }
    }

    /// <summary>
    /// Gives a tip instead when the shop speed-up is already on, so it is not started a second
    /// time.
    /// </summary>
    private void AdShop()
    {
        if (PlayerData.shoperUpSpeed)
        {
            Singleton<UIManager>.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("UpSpeed"));
            return;
        }

        Singleton<ShopManager>.Instance.OpenUpSpeed();
        Hide();
        TDGAMission.OnBegin("Shoper");
    }


    private void AdGround()
    {
        if (PlayerData.upSpeed)
        {
            Singleton<UIManager>.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("UpSpeed"));
            return;
        }

        Singleton<GroundManager>.Instance.groundUIManager.UpSpeed();
        Hide();
        TDGAMission.OnBegin("Ground");
    }


    /// <summary>
    /// The stored value has the form "time_count". In the window the count rises by one per granted
    /// call and the first time is kept: from 0, calls raise it to 1, 2 and 3, and the next call,
    /// finding 3, returns false. A missing key or an expired window writes a fresh timestamp and
    /// grants the reward.
    /// </summary>
    private bool CheckTime(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            var parts = PlayerPrefs.GetString(key).Split('_');
            var savedTime = parts[0];
            travelNum = int.Parse(parts[1].Trim());
            // Days counts whole days, so 1 day 23 hours gives 1 and does not reset; only 2 or more
            // days do.
            if ((Helper.GetUtcTime() - DateTime.Parse(savedTime)).Days > 1) //比较上次保存的时间和现在的时间间隔
            {
                travelNum = 0;
                PlayerPrefs.SetString(key, Helper.GetUtcTimeString() + string.Format("_{0}", groundNum));
                return true;
            }

            if (travelNum < 3)
            {
                travelNum++;
                PlayerPrefs.SetString(key, savedTime + string.Format("_{0}", travelNum));
                return true;
            }

            return false;
        }

        travelNum = 0;
        PlayerPrefs.SetString(key, Helper.GetUtcTimeString() + string.Format("_{0}", groundNum));
        return true;
    }

    public void OnBtn()
    {
        AdmobInterface.instance.ShowRewardVideo(delegate() { backCall(); });
    }

    private void HideAll()
    {
        if (contentGround.activeSelf)
        {
            contentGround.SetActive(false);
        }

        if (contentShop.activeSelf)
        {
            contentShop.SetActive(false);
        }

        if (contentHome.activeSelf)
        {
            contentHome.SetActive(false);
        }
    }

    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }

    /// <summary>
    /// Over the shop or ground screen the panel always opens; from home it opens only when
    /// PlayerData.toTravel is set, otherwise a tip is shown.
    /// </summary>
    public void Show()
    {
        if (Singleton<UIManager>.Instance.ContainsPanel(PanelName.ShopPanel) ||
            Singleton<UIManager>.Instance.ContainsPanel(PanelName.GroundUIManager))
        {
            Singleton<UIManager>.Instance.ShowPanel(panelName);
            return;
        }

        if (!PlayerData.toTravel)
        {
            Singleton<UIManager>.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("AdHomeLowHat"));
            return;
        }

        Singleton<UIManager>.Instance.ShowPanel(panelName);
    }
}

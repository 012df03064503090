/*
 * Filter popup for the market. It shows the filter group that matches MarketManager.marketType and
 * lets one ScreenBtn be selected. The chosen filter is stored as a pending action plus its
 * argument instead of being applied right away. OnEnterBtn resets MarketManager's data, runs the
 * pending action, and then repages and redraws MarketPanel. OnReset does the same without a
 * filter.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScreenPanel : BasePanel
{

    public GameObject seek;
    public GameObject Furniturek;
    public GameObject Travel;
    public GameObject SellSeek;
    public ScreenBtn currentScreenBtn;
    public GameObject[] allObj;
    /// <summary>
    /// Set together with content by the string filter setters below.
    /// </summary>
    public Action<string> pendingFilter;
    /// <summary>
    /// Set together with isDown by SellSeekSortForPrice; it runs only when no string filter is
    /// pending.
    /// </summary>
    public Action<bool> pendingPriceSort;
    public Button enterBtn;
    private string color;
    private string content;
    private bool isDown;
    public override void Init()
    {
        base.Init();
    }
    
    //设置当前选择的按钮
    public void SetCurrentScreenBtn(ScreenBtn screenBtn)
    {
        // Picking any button enables confirm. The previous pick is hidden first, so only one
        // button shows as selected.
        enterBtn.interactable = true;
        if (currentScreenBtn != null)
        {
            currentScreenBtn.Hide();
        }
        currentScreenBtn = screenBtn;
    }

    //隐藏
    public void Hide()
    {
        // Clearing currentScreenBtn here means the next opening starts with nothing selected.
        if (currentScreenBtn != null)
        {
            currentScreenBtn.Hide();
            currentScreenBtn = null;
        }
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }


    public override void OnEnter()
    {
        base.OnEnter();
        // Drops any filter staged on an earlier opening that closed without confirming, and keeps
        // confirm disabled until SetCurrentScreenBtn runs.
        pendingFilter = null;
        pendingPriceSort = null;
        enterBtn.interactable = false;
        Show();
    }

    //重置
    public void OnReset()
    {
        // Undoes filtering: the data is reset, the market goes back to page 1, the cells are
        // redrawn and the popup closes.
        Singleton<MarketManager>.Instance.ResetData();
        Singleton<MarketManager>.Instance.marketPanel.InitPage();
        Singleton<MarketManager>.Instance.marketPanel.InitCell();
        Hide();
    }
    
    private void Show()
    {
        HideAllObj();
        // The default branch covers SellSeek and every other type, PanelExpand included, so they
        // all share the SellSeek group.
        switch (Singleton<MarketManager>.Instance.marketType)
        {
            case MarketType.Seek:
                seek.SetActive(true);
                break;
            case MarketType.Furniture:
                Furniturek.SetActive(true);
                break;
            case MarketType.Travel:
                Travel.SetActive(true);
                break;
            default:
                SellSeek.SetActive(true);
                break;
        }
    }


    public override void OnExit()
    {
        base.OnExit();
        enterBtn.interactable = false;
        HideAllObj();

    }

    public void SorForColor(string color)
    {
        // The colour is kept in content, and the MarketManager call is deferred to OnEnterBtn.
        // Every setter overwrites content and pendingFilter, so only the last choice made before
        // confirming counts.
        content = color;
        pendingFilter = ApplyColorSort;
    }

    public void ApplyColorSort(string color)
    {
        Singleton<MarketManager>.Instance.SortForColor(color);
    }

    public void SortForSeason(string season)
    {
        content = season;
        pendingFilter = ApplySeasonSort;
    }

    public void ApplySeasonSort(string season)
    {
        // Text that is not one of the four season names matches no case, so the lists stay as
        // ResetData left them. The travel, level and sell switches below behave the same way.
        switch (season)
        {
            case "春":
                Singleton<MarketManager>.Instance.SortForSeason(Season.春);
                break;
            case "夏":
                Singleton<MarketManager>.Instance.SortForSeason(Season.夏);
                break;
            case "秋":
                Singleton<MarketManager>.Instance.SortForSeason(Season.秋);
                break;
            case "冬":
                Singleton<MarketManager>.Instance.SortForSeason(Season.冬);
                break;
        }
    }

    public void TravelSort(string content)
    {
        this.content = content;
        pendingFilter = ApplyTravelSort;
    }

    private void ApplyTravelSort(string content)
    {
        switch (content)
        {
            case "食物":
                Singleton<MarketManager>.Instance.SortTravelItemForType(TravelItemType.食物);
                break;
            case "衣饰":
                Singleton<MarketManager>.Instance.SortTravelItemForType(TravelItemType.衣饰);
                break;
            case "幸运物":
                Singleton<MarketManager>.Instance.SortTravelItemForType(TravelItemType.幸运物);
                break;
            case "花盒":
                Singleton<MarketManager>.Instance.SortTravelItemForType(TravelItemType.花盒);
                break;
        }
    }

    public void SeekSortForLevel(string level)
    {
        pendingFilter = ApplySeekLevelSort;
        content = level;
    }

    private void ApplySeekLevelSort(string level)
    {
        switch (level)
        {
            case "普通":
                Singleton<MarketManager>.Instance.SortForLevel(FlowerLevel.普通);
                break;
            case "稀有":
                Singleton<MarketManager>.Instance.SortForLevel(FlowerLevel.稀有);
                break;
            case "奇珍":
                Singleton<MarketManager>.Instance.SortForLevel(FlowerLevel.奇珍);
                break;
            case "传说":
                Singleton<MarketManager>.Instance.SortForLevel(FlowerLevel.传说);
                break;
        }
    }

    public void SellSeekSortForSeason(string season)
    {
        pendingFilter = ApplySellSeekSeasonSort;
        content = season;
    }

    private void ApplySellSeekSeasonSort(string season)
    {
        switch (season)
        {
            case "春":
                Singleton<MarketManager>.Instance.SeekSortForSeason(Season.春);
                break;
            case "夏":
                Singleton<MarketManager>.Instance.SeekSortForSeason(Season.夏);
                break;
            case "秋":
                Singleton<MarketManager>.Instance.SeekSortForSeason(Season.秋);
                break;
            case "冬":
                Singleton<MarketManager>.Instance.SeekSortForSeason(Season.冬);
                break;
        }
    }

    public void SellSeekSortForLevel(string level)
    {
        pendingFilter = ApplySellSeekLevelSort;
        content = level;
    }

    private void ApplySellSeekLevelSort(string level)
    {
        switch (level)
        {
            case "普通":
                Singleton<MarketManager>.Instance.SellSeekSortForLevel(FlowerLevel.普通);
                break;
            case "稀有":
                Singleton<MarketManager>.Instance.SellSeekSortForLevel(FlowerLevel.稀有);
                break;
            case "奇珍":
                Singleton<MarketManager>.Instance.SellSeekSortForLevel(FlowerLevel.奇珍);
                break;
            case "传说":
                Singleton<MarketManager>.Instance.SellSeekSortForLevel(FlowerLevel.传说);
                break;
        }
    }

    public void SellSeekSortForPrice(bool isDown)
    {
        this.isDown = isDown;
        pendingPriceSort = ApplySellSeekPriceSort;
    }

    private void ApplySellSeekPriceSort(bool isDown)
    {
        Singleton<MarketManager>.Instance.SellSeekSortForPrice(isDown);
    }
    //隐藏所有物体
    private void HideAllObj()
    {
        for (int i = 0; i < allObj.Length; i++)
        {
            if (allObj[i].activeSelf)
            {
                allObj[i].SetActive(false);
            }
        }
    }

    //进入按钮
    public void OnEnterBtn()
    {
        // ResetData runs before the staged action, as in OnReset, so each confirmed filter starts
        // from the same reset state.
        Singleton<MarketManager>.Instance.ResetData();
        // A string filter takes precedence over a staged price sort, and whichever action runs is
        // then cleared.
        if (pendingFilter != null)
        {
            pendingFilter(content);
            pendingFilter = null;
        }
        else if (pendingPriceSort != null)
        {
            pendingPriceSort(isDown);
            pendingPriceSort = null;
        }

        // InitPage comes before InitCell so the cells are filled from page 1 of the filtered list.
        Singleton<MarketManager>.Instance.marketPanel.InitPage();
        Singleton<MarketManager>.Instance.marketPanel.InitCell();
        Hide();
    }
}

/*
 * Pages the stored flowers or bouquets into a grid of cells, twelve per page, and picks the
 * collection from the state of the pot selected in the shop UI. Entering the panel resets to page
 * one, fills the cells, sets the page buttons and shows the matching tab graphics. Next and last
 * change the page and refill the cells.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PutawayPanel : BasePanel
{
    public PutawayCell[] putawayCells;//上架列表
    public int currentPage = 1;
    private Dictionary<int, FlowerBasketData> flowerList;
    public GameObject nextBtn;
    public GameObject lastBtn;
    private int maxPage;
    public GameObject flowerHide;
    public GameObject flowerShow;

    //花束相关
    public GameObject flowerShuHide;
    public GameObject flowerShuShow;

    //初始化格子
    private void InitPutawayCell()
    {
        // Any state other than bouquet falls back to the flower collection.
        switch (Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.flowerState)
        {
            case FlowerState.花朵:
                flowerList = GameManager.gameData.flowerList;
                break;
            case FlowerState.花束:
                flowerList = GameManager.gameData.flowerShu;
                break;
            default:
                flowerList = GameManager.gameData.flowerList;
                break;
        }

        for (int i = 0; i < putawayCells.Length; i++)
        {
            // There are twelve slots per page, so on page 2 cell 0 maps to slot 12 and cell 3 maps
            // to slot 15.
            int slot = i + (currentPage - 1) * 12;
            // Slots below Count are looked up by key, so the collection is treated as keyed by
            // slot numbers starting at 0; every other cell gets null and shows as empty.
            if (slot < flowerList.Count)
            {
                putawayCells[i].Init(flowerList[slot], slot);
            }
            else
            {
                putawayCells[i].Init(null, slot);
            }
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        currentPage = 1;
        InitPutawayCell();
        // The page count is fixed at nine and is set before ShowNextOrLast reads it.
        maxPage = 9;
        ShowNextOrLast();
        if (Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.flowerState == FlowerState.花朵)
        {
            ShowFlower();
        }
        else
        {
            ShowFlowerShu();
        }
    }

    /// <summary>
    /// Shows the flower tab as active and the bouquet tab as inactive; the activeSelf checks skip
    /// calls that would change nothing.
    /// </summary>
    private void ShowFlower()
    {
        if (!flowerShow.activeSelf)
        {
            flowerShow.SetActive(true);
        }

        if (flowerHide.activeSelf)
        {
            flowerHide.SetActive(false);
        }

        if (!flowerShuHide.activeSelf)
        {
            flowerShuHide.SetActive(true);
        }

        if (flowerShuShow.activeSelf)
        {
            flowerShuShow.SetActive(false);
        }
    }


    /// <summary>
    /// Mirrors ShowFlower, with the bouquet tab active and the flower tab inactive.
    /// </summary>
    private void ShowFlowerShu()
    {
        if (flowerShow.activeSelf)
        {
            flowerShow.SetActive(false);
        }

        if (!flowerHide.activeSelf)
        {
            flowerHide.SetActive(true);
        }

        if (flowerShuHide.activeSelf)
        {
            flowerShuHide.SetActive(false);
        }

        if (!flowerShuShow.activeSelf)
        {
            flowerShuShow.SetActive(true);
        }
    }

    //下一页按钮
    public void OnNext()
    {
        // This method has no bound check; it relies on ShowNextOrLast hiding the next button from
        // page 9 on.
        currentPage++;
        InitPutawayCell();
        ShowNextOrLast();
    }

    //上一页按钮
    public void OnLast()
    {
        // Likewise relies on the last button being hidden on page one.
        currentPage--;
        InitPutawayCell();
        ShowNextOrLast();
    }

    //显示下一页和上一页
    public void ShowNextOrLast()
    {
        //当只有一页页时
        if (maxPage <= 1)
        {
            if (lastBtn.activeSelf)
            {
                lastBtn.SetActive(false);
            }

            if (nextBtn.activeSelf)
            {
                nextBtn.SetActive(false);   
            }

            return;
        }

        //当为第一页是
        if (currentPage == 1)
        {
            // On the first of several pages, for example page 1 of 9, only the next button is
            // shown.
            lastBtn.SetActive(false);
            nextBtn.SetActive(true);
            return;
        }

        //最后一页
        if (currentPage >= maxPage)
        {
            // From page 9 on, only the last button is shown.
            nextBtn.SetActive(false);
            lastBtn.SetActive(true);
            return;
        }

        if (!lastBtn.activeSelf)
        {
            lastBtn.SetActive(true);
        }

        if (!nextBtn.activeSelf)
        {
            nextBtn.SetActive(true);
        }
    }

    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }
}

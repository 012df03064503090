/*
 * Drives the paged market window. It has a buy view, whose category is held in
 * MarketManager.marketType, and a sell view that lists the player's seeds. The category handlers
 * share one order: set marketType, reset CurrentPage to 1, recompute maxPage, show or hide the
 * page arrows, then fill the cells with InitCell. ScreenPanel and SellPanel call InitPage and
 * InitCell back after they reorder or rebuild MarketManager's lists. A page holds five entries.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MarketPanel : BasePanel
{
    public GameObject sellHide;
    public GameObject buyHide;
    public GameObject sellShow;
    public GameObject buyShow;
    public GameObject nextBtn;
    public GameObject lastBtn;
    public GameObject togle;
    public GameObject choiceBtn;
    /// <summary>
    /// Page count for the current list, set by ChangeMaxPage; it is 0 when the list is empty.
    /// </summary>
    private int maxPage = 0;
    /// <summary>
    /// One-based page on show; cell i displays list index i + (CurrentPage - 1) * 5.
    /// </summary>
    private int CurrentPage = 0;
    public MarkCell[] Cells;
    /// <summary>
    /// The cell whose sell button was pressed, set through SetCell. SellPanel reads its seed data
    /// from here and places the coin popup at its button.
    /// </summary>
    public MarkCell currentMarkCell;
    public SellPanel sellPanel;
    public Toggle seekToggle;
    public Toggle homeToggle;
    public Toggle travelToggle;
    public Toggle furnitureToggle;

    public override void Init()
    {
        base.Init();
        ChangeMaxPage();
        NextAndLastShow();
    }

    public override void OnEnter()
    {
        // Each opening resets MarketManager's data and starts on page 1 of the seed buy list. If
        // seekList is empty, the sell button is left unclickable until ChangeSellState turns it
        // back on.
        base.OnEnter();
        Singleton<MarketManager>.Instance.ResetData();
        seekToggle.isOn = true;
        OnSeek();
        if (Singleton<FlowerBasketManager>.Instance.seekList.Count <= 0)
        {
            sellHide.GetComponent<Button>().interactable = false;
        }
    }

    public void ChangeSellState(bool show)
    {
        // Writes interactable only when it differs from show.
        if (sellHide.GetComponent<Button>().interactable != show)
        {
            sellHide.GetComponent<Button>().interactable = show;
        }
    }

    //出售按钮
    public void OnSell()
    {
        //条件判断
        if (Singleton<FlowerBasketManager>.Instance.Check(FlowerState.种子))
        {
            // When the basket check for seeds passes, the sell and buy tabs swap, marketType
            // becomes SellSeek, and the category toggles are hidden while selling.
            sellHide.SetActive(false);
            buyHide.SetActive(true);
            sellShow.SetActive(true);
            buyShow.SetActive(false);
            Singleton<MarketManager>.Instance.marketType = MarketType.SellSeek;
            // The sell list is rebuilt and the page reset before ChangeMaxPage, so that
            // NextAndLastShow compares page 1 with the new count.
            Singleton<MarketManager>.Instance.ResetSellSeek();
            CurrentPage = 1;
            ChangeMaxPage();
            NextAndLastShow();
            InitCell();
            togle.SetActive(false);
        }
        else
        {
            // With no seeds, only a localized LowSeek tip appears and the view stays as it was.
            Singleton<UIManager>.Instance.ShowTip(
                LocalizationManager.GetInstance.GetValue("LowSeek"));
        }
    }
	
    //购买按钮
    public void OnBuy()
    {

        // Coming back from the sell list starts the seeds on page one.
        CurrentPage = 1;
        // The tabs swap back and marketType is forced to Seek. Leaving the sell view therefore
        // lands on the seed list, whichever category was open before.
        sellHide.SetActive(true);
        buyHide.SetActive(false);
        sellShow.SetActive(false);
        buyShow.SetActive(true);
        Singleton<MarketManager>.Instance.marketType = MarketType.Seek;
        ChangeMaxPage();
        NextAndLastShow();
        InitCell();
        togle.SetActive(true);
    }

    /// <summary>
    /// maxPage is the entry count divided by five, rounded up. For example, 12 entries give 12 / 5
    /// + 1 = 3 pages, 10 entries give exactly 2, and 0 entries give 0. A marketType not listed here
    /// leaves maxPage unchanged.
    /// </summary>
    private void ChangeMaxPage()
    {
        switch (Singleton<MarketManager>.Instance.marketType)
        {
            case MarketType.Seek:
                maxPage = Singleton<MarketManager>.Instance.m_SeekDataList.Count % 5 == 0
                    ? Singleton<MarketManager>.Instance.m_SeekDataList.Count / 5
                    : Singleton<MarketManager>.Instance.m_SeekDataList.Count / 5 + 1;
                break;
            case MarketType.Furniture:
                maxPage = Singleton<MarketManager>.Instance.m_FurnitureDataList.Count % 5 == 0
                    ? Singleton<MarketManager>.Instance.m_FurnitureDataList.Count / 5
                    : Singleton<MarketManager>.Instance.m_FurnitureDataList.Count / 5 + 1;
                break;
            case MarketType.Travel:
                maxPage = Singleton<MarketManager>.Instance.m_TravelItemDataList.Count % 5 == 0
                    ? Singleton<MarketManager>.Instance.m_TravelItemDataList.Count / 5
                    : Singleton<MarketManager>.Instance.m_TravelItemDataList.Count / 5 + 1;
                break;
            case MarketType.PanelExpand:
                maxPage = Singleton<MarketManager>.Instance.m_HomeDataList.Count % 5 == 0
                    ? Singleton<MarketManager>.Instance.m_HomeDataList.Count / 5
                    : Singleton<MarketManager>.Instance.m_HomeDataList.Count / 5 + 1;
                break;
            case MarketType.SellSeek:
                maxPage = Singleton<MarketManager>.Instance.m_FlowerBasketDataList.Count % 5 == 0
                    ? Singleton<MarketManager>.Instance.m_FlowerBasketDataList.Count / 5
                    : Singleton<MarketManager>.Instance.m_FlowerBasketDataList.Count / 5 + 1;
                break;
        }
    }
    
    //下页按钮
    public void OnNext()
    {
        // There is no bound check here; the page stays in range only because NextAndLastShow hides
        // the next arrow on the last page.
        CurrentPage++;
        NextAndLastShow();
        InitCell();
    }

    //种子按钮
    public void OnSeek()
    {
        CurrentPage = 1;
        ChangeMaxPage();
        NextAndLastShow();
        // OnBuy switches marketType to Seek and recomputes the pages, arrows and cells for it.
        OnBuy();
        choiceBtn.SetActive(true);
    }

    //家具按钮
    public void OnFurniture()
    {
        Singleton<MarketManager>.Instance.marketType = MarketType.Furniture;
        CurrentPage = 1;
        ChangeMaxPage();
        NextAndLastShow();
        InitCell();
        choiceBtn.SetActive(false);
    }

    //招募按钮
    public void OnHome()
    {
        Singleton<MarketManager>.Instance.marketType = MarketType.PanelExpand;
        CurrentPage = 1;
        ChangeMaxPage();
        NextAndLastShow();
        InitCell();
        choiceBtn.SetActive(false);
    }

    //特产按钮
    public void OnTrval()
    {
        Singleton<MarketManager>.Instance.marketType = MarketType.Travel;
        CurrentPage = 1;
        ChangeMaxPage();
        NextAndLastShow();
        InitCell();
        choiceBtn.SetActive(true);
    }

    /// <summary>
    /// Fills every cell from all five lists at the same offset, whatever the marketType. A list
    /// that has run out gives a null, and the cell's Init runs only after all five are set. For
    /// example, page 2 with i = 3 reads index 8, which is taken only when the list holds at least 9
    /// entries.
    /// </summary>
    public void InitCell()
    {
        for (int i = 0; i < Cells.Length; i++)
        {
            if (i + (CurrentPage - 1) * 5 + 1 <= Singleton<MarketManager>.Instance.m_SeekDataList.Count)
            {
                Cells[i]._seekData =
                    Singleton<MarketManager>.Instance.m_SeekDataList[i + (CurrentPage - 1) * 5];
            }
            else
            {
                Cells[i]._seekData = null;
            }

            if (i + (CurrentPage - 1) * 5 + 1 <= Singleton<MarketManager>.Instance.m_FurnitureDataList.Count)
            {
                Cells[i]._furnitureData =
                    Singleton<MarketManager>.Instance.m_FurnitureDataList[i + (CurrentPage - 1) * 5];
            }
            else
            {
                Cells[i]._furnitureData = null;
            }

            if (i + (CurrentPage - 1) * 5 + 1 <= Singleton<MarketManager>.Instance.m_HomeDataList.Count)
            {
                Cells[i]._homeData =
                    Singleton<MarketManager>.Instance.m_HomeDataList[i + (CurrentPage - 1) * 5];
            }
            else
            {
                Cells[i]._homeData = null;
            }

            if (i + (CurrentPage - 1) * 5 + 1 <= Singleton<MarketManager>.Instance.m_TravelItemDataList.Count)
            {
                Cells[i]._travelItemData =
                    Singleton<MarketManager>.Instance.m_TravelItemDataList[i + (CurrentPage - 1) * 5];
            }
            else
            {
                Cells[i]._travelItemData = null;
            }

            if (i + (CurrentPage - 1) * 5 + 1 <= Singleton<MarketManager>.Instance.m_FlowerBasketDataList.Count)
            {
                Cells[i]._sellSeekData = Singleton<MarketManager>.Instance.m_FlowerBasketDataList[i + (CurrentPage - 1) * 5];
            }
            else
            {
                Cells[i]._sellSeekData = null;
            }
            Cells[i].Init(this);
        }
    }
    
    //上页按钮
    public void OnLast()
    {
        // Same as OnNext: the back arrow is hidden on page 1, which keeps the page from dropping
        // below 1.
        CurrentPage--;
        NextAndLastShow();
        InitCell();
    }

    /// <summary>
    /// With one page or none, both arrows are hidden. Otherwise page 1 hides only the back arrow,
    /// the last page hides only the next arrow, and the pages between show both. For example,
    /// maxPage 3 with CurrentPage 2 shows both arrows.
    /// </summary>
    private void NextAndLastShow()
    {
        if (maxPage <= 1)
        {
            lastBtn.SetActive(false);
            nextBtn.SetActive(false);
            return;
        }
        if (CurrentPage <= 1)
        {
            lastBtn.SetActive(false);
            if (nextBtn.activeSelf==false)
            {
                nextBtn.SetActive(true);
            }
        }
        else if (CurrentPage >= maxPage)
        {
            nextBtn.SetActive(false);
            if (lastBtn.activeSelf == false)
            {
                lastBtn.SetActive(true);
            }
        }
        else
        {
            if (nextBtn.activeSelf == false)
            {
                nextBtn.SetActive(true);
            }

            if (lastBtn.activeSelf == false)
            {
                lastBtn.SetActive(true);
            }
        }
    }
    
    //筛选按钮
    public void OnChoiceBtn()
    {
        // Opens the filter panel, which reads marketType to choose which filter group to show.
        Singleton<UIManager>.Instance.ShowPanel(PanelName.ScreenPanel);
    }
    
    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }

    public void SetCell(MarkCell markCell)
    {
        currentMarkCell = markCell;
    }

    //初始化页码
    public void InitPage()
    {
        // Resets to page 1 and the arrows without redrawing the cells, so callers follow this with
        // InitCell.
        CurrentPage = 1;
        ChangeMaxPage();
        NextAndLastShow();
    }
}

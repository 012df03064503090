/*
 * Panel that combines three flowers into a bouquet. A paged grid of FlowerShuCell shows the basket
 * nine entries per page, and three MergeCell slots hold the chosen flowers. Each pick fills the
 * first free field among flowerData1 to flowerData3, and FlowerShuCellList records the source cell
 * under slot key 0 to 2, so clearing a slot can return the flower to that cell. The make button is
 * enabled only when all three are set. OnMark asks GameTool for the result, consumes one flower
 * per recorded cell, records the recipe, clears the slots and saves.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class FlowerShuMakePanel : BasePanel
{
    /// <summary>
    /// 合成按钮
    /// </summary>
    public Button markBtn;
    /// <summary>
    /// 数据引用
    /// </summary>
    FlowerData flowerData1, flowerData2, flowerData3;
    /// <summary>
    /// 合成成功页面引用
    /// </summary>
    public SuccessMarkPanel markSuccess;
    /// <summary>
    /// 篮子里的花格子数组
    /// </summary>
    public FlowerShuCell[] FlowerShuCellArray;
    /// <summary>
    /// 当前页
    /// </summary>
    int currentPage = 1;
    /// <summary>
    /// 总页
    /// </summary>
    int maxPage;
    /// <summary>
    /// 上一页按钮引用
    /// </summary>
    public GameObject lastBtn;
    /// <summary>
    /// 下一页按钮引用
    /// </summary>
    public GameObject nextBtn;
    /// <summary>
    /// 花朵准备格子引用
    /// </summary>
    public MergeCell[] MergeCellArray;
    /// <summary>
    /// 当前使用的花束格子
    /// </summary>
    public Dictionary<int, FlowerShuCell> FlowerShuCellList = new Dictionary<int, FlowerShuCell>();
    /// <summary>
    /// 制作查看面板引用
    /// </summary>
    [SerializeField]
    MarkWayPanel _markWayPanel;

    /// <summary>
    /// Copy of the manager's bouquet entries with null values filtered out, rebuilt at the start of
    /// every InitCell.
    /// </summary>
    Dictionary<int, FlowerBasketData> m_flowerShuDic;

    public override void Init()
    {
        base.Init();
        // Save data may lack the unlocked-recipe list, so an empty one is created before OnMark or
        // MarkWayPanel read it.
        if(GameManager.gameData.openFlowerShuWay == null)
        {
            GameManager.gameData.openFlowerShuWay = new List<FlowerShuData>();
        }
    }

    /// <summary>
    /// Clears all three merge slots, then asks UIManager to show the panel.
    /// </summary>
    public void Show()
    {
        if (PlayerData.level >= 3)//如果已经解锁
        {
            for (int i = 0; i < MergeCellArray.Length; i++)
            {
                MergeCellArray[i].ChangeContent(null, i,this);
            }
        }
        else
        {
            for(int i = 0; i < MergeCellArray.Length; i++)
            {
                MergeCellArray[i].ChangeContent(null, i,this);
            }
        }
        Singleton<UIManager>.Instance.ShowPanel(panelName);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // The make button starts disabled on entry, because OnExit has already emptied the slots.
        if (markBtn.interactable)
        {
            markBtn.interactable = false;
        }
        // Paging restarts at page 1; ChangeMax has to run before NextAndLastShow, which reads
        // maxPage.
        currentPage = 1;
        ChangeMax();
        InitCell();
        NextAndLastShow();
    }

    /// <summary>
    /// 初始化格子
    /// </summary>
    public void InitCell()
    {
        ChangeFlowerBasket();
        for (int i = 0; i < FlowerShuCellArray.Length; i++)
        {
            // Nine cells per page: on page 2, cell 0 maps to basket index 9 and cell 8 to index
            // 17.
            int slot = i + (currentPage - 1) * 9;
            if (slot <= Singleton<FlowerBasketManager>.Instance.flowerList.Count - 1)
            {
                FlowerShuCellArray[i].Init(this, Singleton<FlowerBasketManager>.Instance.flowerList[slot], slot);
            }
            else
            {
                // Positions past the end of flowerList get null data and show as empty.
                FlowerShuCellArray[i].Init(this, null, i);
            }
        }
    }

    /// <summary>
    /// 把花束数据添加到花朵数据
    /// </summary>
    public void ChangeFlowerBasket()
    {
        m_flowerShuDic = Singleton<FlowerBasketManager>.Instance.flowerShuList
            .Where(a => a.Value != null)
            .ToDictionary(c => c.Key, c => c.Value);
    }

    /// <summary>
    /// 下一页按钮
    /// </summary>
    public void OnNext()
    {
        // Nothing here clamps the page; only NextAndLastShow hiding the next button on the last
        // page keeps it in range.
        currentPage++;
        NextAndLastShow();
        InitCell();
    }

    /// <summary>
    /// 上一页按钮
    /// </summary>
    public void OnLast()
    {
        currentPage--;
        NextAndLastShow();
        InitCell();
    }

    /// <summary>
    /// 改变最大页数
    /// </summary>
    void ChangeMax()
    {
        // Page count is cellNum divided by nine, rounded up: 20 gives 2 with a remainder of 2, so
        // 3 pages, while 18 gives exactly 2.
        maxPage = PlayerData.cellNum % 9 == 0 ? PlayerData.cellNum / 9 : PlayerData.cellNum / 9 + 1;
    }

    /// <summary>
    /// 改变按钮显示
    /// </summary>
    void NextAndLastShow()
    {
        // With one page or fewer, both arrow buttons are hidden.
        if (maxPage <= 1)
        {
            lastBtn.SetActive(false);
            nextBtn.SetActive(false);
            return;
        }
        if (currentPage <= 1)
        {
            lastBtn.SetActive(false);
            if (!nextBtn.activeSelf)
            {
                nextBtn.SetActive(true);
            }
        }
        else if (currentPage >= maxPage)
        {
            nextBtn.SetActive(false);
            if (!lastBtn.activeSelf)
            {
                lastBtn.SetActive(true);
            }
        }
        else
        {
            if (!nextBtn.activeSelf)
            {
                nextBtn.SetActive(true);
            }
            if (!lastBtn.activeSelf)
            {
                lastBtn.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 添加花
    /// </summary>
    /// <param name="flowerData"></param>
    /// <returns></returns>
    public bool AddFlower(FlowerData flowerData, FlowerShuCell flowerShuCell)
    {
        // Slots fill in order 0, 1, 2 at the first null; after slot 1 of a full set is cleared,
        // the next pick lands in slot 1. Dictionary.Add throws on an existing key, so a slot's
        // data field and its key must be cleared together, as RemoveMergeFlower and ResetFlowerShu
        // do.
        if (flowerData1 == null)
        {
            OnChangeFirstFlower(flowerData);
            FlowerShuCellList.Add(0, flowerShuCell);
            return true;
        }
        if (flowerData2 == null)
        {
            OnChangeSecondFlower(flowerData);
            FlowerShuCellList.Add(1, flowerShuCell);
            return true;
        }
        if (flowerData3 == null)
        {
            OnChangeThirdFlower(flowerData);
            FlowerShuCellList.Add(2, flowerShuCell);
            return true;
        }
        // All three slots are taken; the cell keeps its count.
        return false;
    }

    /// <summary>
    /// 切换第二朵花
    /// </summary>
    /// <param name="flowerData"></param>
    void OnChangeSecondFlower(FlowerData flowerData)
    {
        flowerData2 = flowerData;
        ShowMark();
        MergeCellArray[1].ChangeContent(flowerData2, 1, this);
    }

    /// <summary>
    /// 切换第三朵花
    /// </summary>
    /// <param name="flowerData"></param>
    void OnChangeThirdFlower(FlowerData flowerData)
    {
        flowerData3 = flowerData;
        ShowMark();
        MergeCellArray[2].ChangeContent(flowerData3, 2, this);
    }

    /// <summary>
    /// 切换第一朵花
    /// </summary>
    /// <param name="flowerData"></param>
    void OnChangeFirstFlower(FlowerData flowerData)
    {
        flowerData1 = flowerData;
        ShowMark();
        MergeCellArray[0].ChangeContent(flowerData1, 0, this);
    }

    /// <summary>
    /// 弹出合成
    /// </summary>
    void ShowMark()
    {
        // Called after every slot change, so the button tracks whether all three flowers are
        // present.
        if (flowerData1 != null && flowerData2 != null && flowerData3 != null)
        {
            if (!markBtn.interactable)
            {
                markBtn.interactable = true;
            }
        }
        else
        {
            if (markBtn.interactable)
            {
                markBtn.interactable = false;
            }
        }
    }

    /// <summary>
    /// 合成
    /// </summary>
    public void OnMark()
    {
        // The three flowers are passed in slot order.
        FlowerShuData flowerShuData = GameTool.Instance.MarkFlowerShu(flowerData1, flowerData2, flowerData3);
        foreach (var a in FlowerShuCellList)
        {
            // Each recorded cell removes one flower from the basket, so two slots picked from the
            // same cell remove two of that flower.
            a.Value.RemoveFlower();
        }
        Add(flowerShuData);
        // Reset must come after the removal loop, because it clears FlowerShuCellList.
        Reset();

        markSuccess.Show(flowerShuData,this);
        markBtn.interactable = false;
        Helper.Save();
    }
    void Add(FlowerShuData flowerShuData)
    {
        // A linear scan by id keeps each recipe in openFlowerShuWay only once.
        for(int i = 0; i < GameManager.gameData.openFlowerShuWay.Count; i++)
        {
            if (GameManager.gameData.openFlowerShuWay[i].id == flowerShuData.id)
            {
                return;
            }
        }
        GameManager.gameData.openFlowerShuWay.Add(flowerShuData);
    }

    public override void OnExit()
    {
        base.OnExit();
        // Picked flowers are dropped without touching the basket; the cells' counts are rebuilt
        // from the basket on the next OnEnter.
        Reset();
    }

    /// <summary>
    /// 清空合成数据
    /// </summary>
    public void Reset()
    {
        ResetFlowerShu();
        for(int i = 0; i < MergeCellArray.Length; i++)
        {
            MergeCellArray[i].ChangeContent(null, i,this);
        }
    }
    /// <summary>
    /// Any id other than 0 or 1 is treated as slot 2. The flower goes back to its source cell with
    /// AddOne before the key is removed.
    /// </summary>
    public void RemoveMergeFlower(int id)
    {
        if(id == 0)
        {
            flowerData1 = null;
            FlowerShuCellList[0].AddOne();
            FlowerShuCellList.Remove(0);
        }else if (id == 1)
        {
            flowerData2 = null;
            FlowerShuCellList[1].AddOne();
            FlowerShuCellList.Remove(1);
        }else
        {
            flowerData3 = null;
            FlowerShuCellList[2].AddOne();
            FlowerShuCellList.Remove(2);
        }
        ShowMark();
    }

    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }

    void ResetFlowerShu()
    {
        flowerData1 = null;
        flowerData2 = null;
        flowerData3 = null;

        FlowerShuCellList.Clear();
    }

    public void ShowMarkWay()
    {
        _markWayPanel.Show();
    }
}

/*
 * Pop-up that lists unlocked bouquet recipes from GameManager.gameData.openFlowerShuWay, four per
 * page, through MarkWayCell instances. Show refuses to open and shows a tip when the list is
 * empty. Otherwise it pops up at page 1 and works out the page count before it sets the buttons
 * and fills the cells.
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(SimplePop))]
public class MarkWayPanel : MonoBehaviour
{
    /// <summary>
    /// 下一页按钮
    /// </summary>
    public GameObject nextBtn;
    /// <summary>
    /// 上一页按钮
    /// </summary>
    public GameObject lastBtn;
    /// <summary>
    /// 当前页
    /// </summary>
    int currentPage;
    /// <summary>
    /// 最大页数
    /// </summary>
    int maxPage;

    public MarkWayCell[] markCells; 

    public void Show()
    {
        // An empty list never opens the pop-up, so maxPage is at least 1 while the pop-up is
        // shown.
        if (GameManager.gameData.openFlowerShuWay.Count <= 0)
        {
            Singleton<UIManager>.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("LowMakeWay"));
            return;
        }
        GetComponent<SimplePop>().PopUp();
        currentPage = 1;
        ChangeMax();
        NextAndLastShow();
        InitCell();
    }

    void InitCell()
    {
        for (int i = 0; i < markCells.Length; i++)
        {
            // Four per page: on page 3, cell 1 maps to index 9.
            int id = i+(currentPage - 1) * 4;
            if (id < GameManager.gameData.openFlowerShuWay.Count)
            {
                markCells[i].Init(GameManager.gameData.openFlowerShuWay[id]);
            }
            else
            {
                markCells[i].Init(null);
            }
        }
    }

    public void Hide()
    {
        GetComponent<SimplePop>().PopHide();
    }

    public void OnNext()
    {
        currentPage++;
        NextAndLastShow();
        InitCell();
    }

    public void OnLast()
    {
        currentPage--;
        NextAndLastShow();
        InitCell();
    }
    void ChangeMax()
    {
        // Recipe count divided by four, rounded up: 9 recipes give 2 with a remainder of 1, so 3
        // pages.
        maxPage = GameManager.gameData.openFlowerShuWay.Count % 4 == 0 ? GameManager.gameData.openFlowerShuWay.Count / 4 : GameManager.gameData.openFlowerShuWay.Count / 4 + 1;
    }
    void NextAndLastShow()
    {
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
}

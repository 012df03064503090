/*
 * Pops up a page of travel items of the type TravelManager has selected, and fills a fixed set of
 * cells from it. A cell with no item for its slot is given null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(SimplePop))]
public class TravelChoicePanel : MonoBehaviour
{
    public TravelCell[] TravelCells;
    int currentPage = 1;
    int maxPage=1;
    public TravelPanel _travelPanel;
    public void Show()
    {
        GetComponent<SimplePop>().PopUp();
        InitCell();
    }

    private void InitCell()
    {
        List<TravelItemData> list =GameManager.gameData.TravelItemDataList.Where(a => a.type == Singleton<TravelManager>.Instance.currentTravelItemType).ToList();
        for (int i = 0; i < TravelCells.Length; i++)
        {
            // Pages step by four items. With currentPage 2, cell i takes item i+4, and a cell
            // whose index goes past the last item gets null.
            if ((i + (currentPage -1) *4) <= list.Count - 1)
            {
                TravelCells[i].Init(list[i+(currentPage-1)*4],this);
            }
            else
            {
                TravelCells[i].Init(null, this);
            }
        }
    }

    public void Hide()
    {
        GetComponent<SimplePop>().PopHide();
    }
}

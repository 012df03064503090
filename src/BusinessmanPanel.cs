/*
 * Fills the BusinessmanCell slots with unlocked merchant offers, five per page, each time the
 * panel is entered.
 */
using UnityEngine;
using UnityEngine.UI;
public class BusinessmanPanel : BasePanel
{
    public BusinessmanCell[] BaseCellArray;

    public void Show()
    {
        Singleton<UIManager>.Instance.ShowPanel(panelName);
    }

    private int currentPage = 1, maxPage = 1;

    public override void OnEnter()
    {
        base.OnEnter();
        InitCell();
    }

    void InitCell()
    {
        for (int i = 0; i < BaseCellArray.Length; i++)
        {
            // With currentPage at 1, the ids run from 0 upward. An id past the unlocked list
            // passes null, and BusinessmanCell hides itself for null.
            int id = i + (currentPage - 1) * 5;
            if (id < Singleton<BusinessmanManager>.Instance.m_BusinessDataList.Count)
            {
                BaseCellArray[id].Init(Singleton<BusinessmanManager>.Instance.m_BusinessDataList[id]);
            }
            else
            {
                BaseCellArray[id].Init(null);
            }
        }
    }

    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }
}

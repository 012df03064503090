/*
 * Holds the merchant offer list and its unlocked subset. Awake subscribes InitData to the
 * e_initData event. InitData takes GameTool's default offers on a first run or when the save has
 * none, and the saved list otherwise. Either way, gameData.BusinessDataList and the local field
 * refer to the same list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BusinessmanManager : Singleton<BusinessmanManager>
{
    List<BusinessData> BusinessDataList;
    public BusinessmanPanel businessmanPanel;
    public List<BusinessData> m_BusinessDataList;

    protected override void Awake()
    {
        base.Awake();
        EventCenter.AddListener("e_initData", InitData);
    }

    void InitData()
    {
        if (PlayerData.isFirst)
        {
            BusinessDataList = GameManager.gameData.BusinessDataList = GameTool.Instance.BusinessDatas;
        }
        else
        {
            if (GameManager.gameData.BusinessDataList == null)
            {
                BusinessDataList = GameManager.gameData.BusinessDataList = GameTool.Instance.BusinessDatas;
            }
            else
            {
                BusinessDataList = GameManager.gameData.BusinessDataList;
            }
        }

        // The entry with id 2044 is marked unlocked on every load.
        for (int i = 0; i < BusinessDataList.Count; i++)
        {
            if (BusinessDataList[i].id == 2044)
            {
                BusinessDataList[i].isUnLock = true;
            }
        }
        // m_BusinessDataList is a new list of the entries unlocked at this moment. Offers unlocked
        // later appear in it only after InitData runs again.
        m_BusinessDataList = BusinessDataList.Where(a => a.isUnLock).ToList();
    }
}

/*
 * Holds the travel item inventory and the lists of open and closed travel grounds. These lists are
 * the same objects held by GameManager.gameData, so changes land in the saved data. They are bound
 * when the e_initData event fires: fresh lists on a first run, the saved ones otherwise. Add
 * stacks items up to 99 per entry, Remove lowers a count and drops used-up entries, and
 * TravelGetPostcardId draws a random postcard from a closed ground.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class TravelManager : Singleton<TravelManager>
{
    public TravelItemType currentTravelItemType;

    public TravelPanel travelPanel;

    public List<TravelItemData> TravelItemDataList;

    public List<TravelGroundData> openTravelGroundDataList;

    public List<TravelGroundData> closeTravelGroundDataList;

    protected override void Awake()
    {
        base.Awake();
        EventCenter.AddListener("e_initData", InitData);
    }

    private void InitData()
    {
        if (PlayerData.isFirst) {
            // On a first run no ground is open, and the closed list starts as a copy of every
            // ground in GameTool's list.
            TravelItemDataList = GameManager.gameData.TravelItemDataList = new List<TravelItemData>();

            openTravelGroundDataList = GameManager.gameData.openTravelGroundData = new List<TravelGroundData>();
            closeTravelGroundDataList = GameManager.gameData.closeTravelGroundData = new List<TravelGroundData>(GameTool.Instance.TravelGroundDataList);
        }
        else 
        {
            TravelItemDataList = GameManager.gameData.TravelItemDataList;

            openTravelGroundDataList = GameManager.gameData.openTravelGroundData;
            closeTravelGroundDataList = GameManager.gameData.closeTravelGroundData;
        }
        
    }

    public void Add(TravelItemData travelItemData)
    {
        // Example: entries of the same id at 95 and 10 receive 8. The first fills to 99 and leaves
        // 4, the second takes those 4 and reaches 14, and nothing new is added.
        for (int i = 0; i < TravelItemDataList.Count; i++)
        {
            if (TravelItemDataList[i].id == travelItemData.id && TravelItemDataList[i].ItemNum < 99)
            {
                if (TravelItemDataList[i].ItemNum + travelItemData.ItemNum > 99) {
                    travelItemData.ItemNum = TravelItemDataList[i].ItemNum + travelItemData.ItemNum - 99;
                    TravelItemDataList[i].ItemNum = 99;
                }
                else
                {
                    TravelItemDataList[i].ItemNum += travelItemData.ItemNum;
                    travelItemData.ItemNum = 0;
                }
            }
        }
        // Any remainder left after every matching entry becomes a new entry through Helper.Copy.
        if (travelItemData.ItemNum > 0)
        {
            TravelItemDataList.Add(Helper.Copy(travelItemData));
        }
    }

    public void Remove(TravelItemData travelItemData,int num)
    {
        // The entry passed in is changed directly. It leaves the list once its count reaches zero
        // or less.
        travelItemData.ItemNum -= num;
        if (travelItemData.ItemNum <= 0)
        {
            TravelItemDataList.Remove(travelItemData);
        }
    }

    public int TravelGetPostcardId(TravelGroundType type)
    {
        int postcardId = 0;
        // Every matching ground is visited, so with several of one type the last pick wins. With
        // no match the result stays 0.
        foreach (var item in closeTravelGroundDataList)
        {
            if (item.type == type)
            {
                int index = UnityEngine.Random.Range(0, item.PostcardIdList.Count);
                postcardId = GameTool.Instance.GetPostcard(item.PostcardIdList[index]).id;
            }
        }
        return postcardId;
    }
}

/*
 * Keeps filtered and sorted views of the market catalogue for the buy and sell screens. On
 * "e_initData", InitData takes a copy of GameTool.Instance.MarkData and builds the seed,
 * furniture, home and travel lists from it. Each filter helper first rebuilds its list from
 * market, so filters replace each other rather than stacking, and then sorts by id. The sell side
 * is taken from FlowerBasketManager.seekList. m_sellSeekDataList is kept parallel to
 * m_FlowerBasketDataList: same count and order, with entry i being the seed of basket entry i's
 * flower.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MarketManager : Singleton<MarketManager>
{
    [HideInInspector]
    public MarketData market;

    /// <summary>
    /// 品种列表
    /// </summary>
    [HideInInspector]
    public List<HomeData> m_HomeDataList; 

    /// <summary>
    /// 种子列表
    /// </summary>
    [HideInInspector]
    public List<SeekData> m_SeekDataList;

    /// <summary>
    /// 花篮列表
    /// </summary>
    [HideInInspector]
    public List<FlowerBasketData> m_FlowerBasketDataList;   

    /// <summary>
    /// 家具列表
    /// </summary>
    [HideInInspector]
    public List<FurnitureData> m_FurnitureDataList;

    /// <summary>
    /// 出行物品数据
    /// </summary>
    [HideInInspector]
    public List<TravelItemData> m_TravelItemDataList;

    [HideInInspector]
    public List<SeekData> m_sellSeekDataList;


    [HideInInspector]
    public MarketType marketType;

    public MarketPanel marketPanel;
    protected override void Awake()
    {
        base.Awake();
        EventCenter.AddListener("e_initData", InitData);
    }

    void InitData()
    {
        market = Helper.Copy(GameTool.Instance.MarkData);
        m_SeekDataList = new List<SeekData>(market.seekList);
        // Furniture keeps every level up to the player's, while homes keep only the player's exact
        // level. At level 3, level-2 furniture stays but a level-2 home is dropped.
        m_FurnitureDataList = new List<FurnitureData>(market.furnitureList).Where(a=>a.level<=PlayerData.level).ToList();
        m_HomeDataList = new List<HomeData>(market.HomeList).Where(a=>a.level == PlayerData.level).ToList();
        m_TravelItemDataList = new List<TravelItemData>(market.travelItemDataList);
    }

    public void ResetData()
    {
        market = GameTool.Instance.MarkData;
        m_SeekDataList = new List<SeekData>(market.seekList);
        m_FurnitureDataList = new List<FurnitureData>(market.furnitureList).Where(a => a.level <= PlayerData.level).ToList();
        m_HomeDataList = new List<HomeData>(market.HomeList).Where(a => a.level == PlayerData.level).ToList();
        m_TravelItemDataList = new List<TravelItemData>(market.travelItemDataList);
        ResetSellSeek();
    }

    public void ResetSellSeek()
    {
        // Only entries with both a Value and a flowerData are kept, in seekList's own order.
        m_FlowerBasketDataList = Singleton<FlowerBasketManager>.Instance.seekList.Where(a => a.Value != null &&a.Value.flowerData !=null).Select(a => a.Value).ToList();
        List<FlowerData> flowerList = m_FlowerBasketDataList.Select(a => a.flowerData).ToList();
        if (m_sellSeekDataList == null)
        {
            m_sellSeekDataList = new List<SeekData>();
        }
        // The list is refilled in place from the basket flowers, which keeps it index-aligned with
        // m_FlowerBasketDataList.
        m_sellSeekDataList.Clear();
        foreach (var item in flowerList)
        {
            m_sellSeekDataList.Add(GameTool.Instance.GetSeek(item.seekId));
        }
        
    }

    /// <summary>
    /// 按季节排序
    /// </summary>
    /// <param name="season"></param>
    public void SortForSeason (Season season)
    {

        // The lambda reads m_SeekDataList after SeekSort has reset it to the full catalogue.
        SeekSort(() =>
        {
            return m_SeekDataList.Where(y => GameTool.Instance.FlowerGroup.GetFlower(y.flowerId).season == season).ToList();
        });
    }

    public void SeekSortForSeason (Season season)
    {
        SellSeekSort(() =>
        {
            return m_FlowerBasketDataList.Where(y => GameTool.Instance.FlowerGroup.GetFlower(y.flowerData.id).season == season).ToList();
        });
    }

    public void SellSeekSortForLevel(FlowerLevel level)
    {
        SellSeekSort(() =>
        {
            return m_FlowerBasketDataList.Where(y=>GameTool.Instance.FlowerGroup.GetFlower(y.flowerData.id).flowerLevel==level).ToList();
        });
    }

    public void SellSeekSortForPrice(bool isDown)
    {
        ResetSellSeek();
        if (isDown)
        {
            // A true isDown sorts by seed sellPrice ascending, so prices 5, 2, 8 become 2, 5, 8;
            // false gives 8, 5, 2.
            m_FlowerBasketDataList.Sort((a, b) => 
                       GameTool.Instance.GetSeek(a.flowerData.seekId).sellPrice.CompareTo(GameTool.Instance.GetSeek(b.flowerData.seekId).sellPrice));
        }
        else
        {
            m_FlowerBasketDataList.Sort((a, b) =>
                       GameTool.Instance.GetSeek(b.flowerData.seekId).sellPrice.CompareTo(GameTool.Instance.GetSeek(a.flowerData.seekId).sellPrice));
        }
        // The seed list is rebuilt after sorting, so it follows the new price order entry for
        // entry.
        if (m_sellSeekDataList == null)
        {
            m_sellSeekDataList = new List<SeekData>();
        }
        m_sellSeekDataList.Clear();
        foreach (var item in m_FlowerBasketDataList.Select(a=>a.flowerData))
        {
            m_sellSeekDataList.Add(GameTool.Instance.GetSeek(item.seekId));
        }
    }

    public void SortForLevel(FlowerLevel level)
    {

        SeekSort(() =>
        {
            // This filter starts from market.seekList directly, which gives the same list SeekSort
            // has just set.
            return new List<SeekData>(market.seekList).Where(
                        y => GameTool.Instance.FlowerGroup.GetFlower(y.flowerId).flowerLevel == level).ToList();
        });
    }

    public void SortForColor(string color)
    {
        SeekSort(() =>
        {
            return m_SeekDataList.Where(y => GameTool.Instance.FlowerGroup.GetFlower(y.flowerId).flowerColor.Contains(color)).ToList();
        });
    }

    /// <summary>
    /// Sorts the current list ascending by price without resetting it, so it orders whatever the
    /// last filter left.
    /// </summary>
    public void SortForPrice()
    {
        m_SeekDataList.Sort((a, b) => a.sellPrice.CompareTo(b.sellPrice));
    }

    /// <summary>
    /// The first assignment gives the lambda the full catalogue. The lambda's result then replaces
    /// it and is sorted by id ascending, so every seed filter ends in id order.
    /// </summary>
    void SeekSort(Func<List<SeekData>> action)
    {
        m_SeekDataList = new List<SeekData>(market.seekList);
        m_SeekDataList = action.Invoke();
        m_SeekDataList.Sort((a, b) => a.id.CompareTo(b.id));
    }

    void SellSeekSort(Func<List<FlowerBasketData>> action)
    {
        // The basket list is restored before the filter runs, and the parallel seed list is
        // rebuilt afterwards.
        ResetSellSeek();
        m_FlowerBasketDataList = action.Invoke();
        m_FlowerBasketDataList.Sort((a, b) => a.flowerData.id.CompareTo(b.flowerData.id));
        print(m_FlowerBasketDataList.Count);
        if (m_sellSeekDataList == null)
        {
            m_sellSeekDataList = new List<SeekData>();
        }
        m_sellSeekDataList.Clear();
        foreach (var item in m_FlowerBasketDataList.Select(a => a.flowerData))
        {
            m_sellSeekDataList.Add(GameTool.Instance.GetSeek(item.seekId));
        }
    }

    public void SortFurnitureForPos(FurniturePos pos)
    {
        // FurnitureSort takes an Action, so each lambda assigns m_FurnitureDataList itself,
        // filtering the list that has just been reset.
        FurnitureSort(() =>
        {
            m_FurnitureDataList = m_FurnitureDataList.Where(
                        f => f.pos == pos).ToList();
        });
    }
    public void SortFurnitureDataForStyle(FurnitureStyle style)
    {

        FurnitureSort(() =>
        {
            m_FurnitureDataList = m_FurnitureDataList.Where(
                        f => f.style == style).ToList();
        });
    }

    public void SortFurnitureDataForType(FurnitureType type)
    {
        FurnitureSort(() =>
        {
            m_FurnitureDataList = m_FurnitureDataList.Where(
                        f => f.type == type).ToList();
        });
    }

    /// <summary>
    /// Resets to the furniture of the player's level and below, as at initialisation, before the
    /// filter runs.
    /// </summary>
    void FurnitureSort(Action action)
    {
        m_FurnitureDataList = new List<FurnitureData>(market.furnitureList).Where(a => a.level <= PlayerData.level).ToList();
        action();
        m_FurnitureDataList.Sort((a, b) => a.id.CompareTo(b.id));
    }

    void TravelItemSort(Func<List<TravelItemData>> action)
    {
        // Same reset, filter and id sort as SeekSort. The type filter below reads
        // market.travelItemDataList directly.
        m_TravelItemDataList = new List<TravelItemData>(market.travelItemDataList);
        m_TravelItemDataList = action();
        m_TravelItemDataList.Sort((a, b) => a.id.CompareTo(b.id));
    }

    public void SortTravelItemForType(TravelItemType type)
    {
        TravelItemSort(() =>
        {
            return new List<TravelItemData>(market.travelItemDataList).Where(
                        t => t.type == type).ToList();
        });
    }
}

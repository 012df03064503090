/*
 * Gathers the saved game state in one serializable object. It holds flower basket and
 * bouquet-material dictionaries keyed by int, greenhouse plots and pots, collection lists, travel
 * state, achievements, orders, letters and NPCs. AchievementManager reads the achievement and
 * postcard lists here and, on a first run, assigns them together with the NPC list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    #region 花篮数据
    public Dictionary<int, FlowerBasketData> flowerList;
    #endregion

    #region 花束花材数据
    public Dictionary<int, FlowerBasketData> seekList;
    public Dictionary<int, FlowerBasketData> flowerShu;
    #endregion

    #region 温室的数据
    public List<GroundData> groundDataList;
    public List<FlowerpotData> flowerpotList;
    //花束空间数据
    public List<FlowerpotData> flowerpotShuList;
    #endregion

    #region 图鉴的数据
    public List<FlowerData> flowerDataList;
    public List<FlowerShuData> openFlowerShuWay;
    #endregion

    #region 旅行数据
    public List<TravelItemData> TravelItemDataList;
    /// <summary>
    /// On a first run this becomes the same list object as GameTool's postcard list.
    /// </summary>
    public List<PostcardData> openPostcardData;
    public List<TravelGroundData> openTravelGroundData;
    public List<TravelGroundData> closeTravelGroundData;
    public TravelEndData travelEndData;

    #endregion

    #region 成就图鉴数据
    public List<AchievementData> achievementDataList;
    #endregion

    #region 订单数据
    public List<BusinessData> BusinessDataList;
    #endregion

    #region 信件数据
    public List<LetterDataStruct> openLetterDataLst;
    #endregion

    #region NPC数据
    public List<NpcData> npcDataList;
    #endregion
}

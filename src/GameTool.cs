/*
 * Keeps the game's configuration tables in one lazily created GameTool instance and answers
 * lookups against them. InitData fills every list from Resources through Helper.LoadTable; until
 * it runs, the lists are null and the lookups throw NullReferenceException. Most lookups are
 * linear scans for the first entry with a matching id. Flower-related queries switch on
 * FlowerData.flowerState and turn to the seed record, the flower itself or the bouquet record.
 * Several results also depend on static counters in PlayerData. DictTool adds a lookup that yields
 * default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public static class DictTool
{
    /// <summary>
    /// Returns default(Tvalue) for a missing key (null for references, 0 for int), so a missing key
    /// and a stored default look the same. A null dict throws NullReferenceException, and a null
    /// key throws ArgumentNullException.
    /// </summary>
    public static Tvalue Getvalue<Tkey,Tvalue>(this Dictionary<Tkey,Tvalue> dict,Tkey key)
    {
        Tvalue tvalue;
        dict.TryGetValue(key,out tvalue);
        return tvalue;
    }
}
public class GameTool 

{
    private static GameTool instance;

    /// <summary>
    /// Created on first read. The setter can replace the instance; setting null makes the next read
    /// build a fresh one with no tables loaded.
    /// </summary>
    public static GameTool Instance
    {
        get { 
                if(instance==null) {
                    instance=new GameTool();
                }
                return instance;
        }
        set { instance = value; }
    }
/// <summary>
/// 花的数据
/// </summary>
/// <value></value>
    public FlowerGroup FlowerGroup {get=>flowerGroup ;
        private set => flowerGroup = value; }

        private FlowerGroup flowerGroup;



        #region 初始化数据

public List<SeekData> SeekDatas {get=>seekDatas ;
        private set => seekDatas = value; }

        private List<SeekData> seekDatas;

         /// <summary>
         /// GetFlowerShu reads this list, while MarkFlowerShu reads flowerShuDataList, which is
         /// loaded from the same asset by a separate call.
         /// </summary>
         public List<FlowerShuData> FlowerShus {get=>flowerShus ;
        private set => flowerShus = value; }

        private List<FlowerShuData> flowerShus;

         public List<ShopBuyData> ShopBuyDatas {get=>shopBuyDatas ;
        private set => shopBuyDatas = value; }

        private List<ShopBuyData> shopBuyDatas;

        
        public MarketData MarkData {get=> markData;
        private set => markData = value; }
        private MarketData markData;

        /// <summary>
        /// Wraps the field FlowerSpawnDataList, which GetFlowerSpawn reads directly.
        /// </summary>
        public List<FlowerSpawnData> FlowerSpawnDatas {get=>FlowerSpawnDataList ;
        private set => FlowerSpawnDataList = value; }
        private   List<FlowerSpawnData> FlowerSpawnDataList ;
        public List<FlowerShuData> FlowerShuDataList {get=> flowerShuDataList;
        private set => flowerShuDataList = value; }

        private List<FlowerShuData> flowerShuDataList;

        private List<FurnitureData> FurnitureDataList;

        // 旅游数据
        public List<TravelData> TravelDataList;

        public List<TravelTimeData> TravelTimeDataList;

        public List<TravelGroundData> TravelGroundDataList;

        public List<PostcardData> PostcardDataList;
        // 成就数据
        public List<AchievementData> allAchievementDataList;
        // 地皮数据
        public List<BuyGroundData> BuyGroundDataList;
    public List<ChangeGroundData> ChangeGroundDataList;
        // 岗位数据
        public List<BusinessData> BusinessDatas;
        // 信件数据
        public List<LetterData> LetterDataList;



    /// <summary>
    /// seekDatas must load before markData.seekList, which filters it. Calling InitData again
    /// replaces every list.
    /// </summary>
    public void InitData(){
        // 花数据
        flowerGroup=new FlowerGroup();
        flowerGroup.flowerList=Helper.LoadTable<List<FlowerData>>("DataAssets/FlowerData");
        // 种子配置数据
        seekDatas=Helper.LoadTable<List<SeekData>>("DataAssets/SeekData");
        // 花生成地数据
        FlowerSpawnDataList=Helper.LoadTable<List<FlowerSpawnData>>("DataAssets/FlowerSpawnData");
        // 商店数据
        shopBuyDatas=new List<ShopBuyData>{
            new ShopBuyData {  flowerpotShuNum=6,FlowerpotNum=8,level=1,MaxSpawnGuestTime=30,MinSpawnGuestTime=20,sellFlowerTime=10,sellPer=0.4f}
        };
        // 花束数据
        flowerShus=Helper.LoadTable<List<FlowerShuData>>("DataAssets/FlowerShuData");
        // 商店的种子，家具，花盆数据
        markData=new MarketData();
        // The filter makes a new list, so the market seed list is separate from seekDatas; the
        // items in it are shared.
        markData.seekList=seekDatas.Where(a=>a.isBuy==1).ToList();
        markData.furnitureList=Helper.LoadTable<List<FurnitureData>>("DataAssets/FurnitureData");
        markData.HomeList=Helper.LoadTable<List<HomeData>>("DataAssets/HomeData");
        // 商店旅游数据
        markData.travelItemDataList=Helper.LoadTable<List<TravelItemData>>("DataAssets/TravelData");
        // 花束数据
        flowerShuDataList=Helper.LoadTable<List<FlowerShuData>>("DataAssets/FlowerShuData");
        // 家具数据
        FurnitureDataList=Helper.LoadTable<List<FurnitureData>>("DataAssets/FurnitureData");
        // 旅游数据
         TravelDataList=Helper.LoadTable<List<TravelData>>("DataAssets/TravelData2");
        // 旅游地皮数据
        TravelGroundDataList=Helper.LoadTable<List<TravelGroundData>>("DataAssets/TravelGroundData");

        // Asset and field names differ here: TravelTimeDataList comes from TravelItemData,
        // TravelDataList from TravelData2, and markData.travelItemDataList from TravelData.
        TravelTimeDataList=Helper.LoadTable<List<TravelTimeData>>("DataAssets/TravelItemData");
        // 成就数据
        allAchievementDataList=Helper.LoadTable<List<AchievementData>>("DataAssets/AchievementData");
        // 明信片数据
        PostcardDataList=Helper.LoadTable<List<PostcardData>>("DataAssets/PostcardData");
        // 地皮数据
        BuyGroundDataList=Helper.LoadTable<List<BuyGroundData>>("DataAssets/BuyGroundData");
        // 翻新数据
        ChangeGroundDataList=Helper.LoadTable<List<ChangeGroundData>>("DataAssets/ChangeGroundData");
        // 岗位数据
        BusinessDatas=Helper.LoadTable<List<BusinessData>>("DataAssets/BusinessData");
        // 信件数据
        LetterDataList=Helper.LoadTable<List<LetterData>>("DataAssets/LetterData");
        // npc数据
        npcDataList=Helper.LoadTable<List<NpcData>>("DataAssets/NpcData");
    }
    #endregion

    /// <summary>
    /// 得到对应id的种子数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public SeekData GetSeek(int id)
    {
        // Returns whatever Helper.Copy gives for the first seed whose id matches, or null when
        // none does.
        for (int i = 0; i < seekDatas.Count; i++)
        {
            if(seekDatas[i].id==id){
                return Helper.Copy(seekDatas[i]);
            }
            
        }
        return null;
    }
    public FlowerShuData GetFlowerShu(int id)
    {
        for (int i = 0; i < flowerShus.Count; i++)
        {
            if(flowerShus[i].id==id){
                return Helper.Copy(flowerShus[i]);
            }
            
        }
        return null;
    }

    /// <summary>
    /// Compares the ToString results, so 3 and "3" count as equal; a null argument throws
    /// NullReferenceException.
    /// </summary>
    public bool Equip(object a,object b)
    {
        if(a.ToString().Equals(b.ToString()))
        return true;
        return false;
    }

    // 根据种子或者是花的对象返回一个花的数据
    public FlowerData GetFlower(FlowerData flower)
    {
        // A seed resolves through its seekId to the seed record, then through that record's
        // flowerId to the flower. An unknown seekId makes GetSeek return null and the .flowerId
        // access throw. Any other state, such as 花束, gives null.
        switch (flower.flowerState)
        {
            case FlowerState.种子:
                return flowerGroup.GetFlower(GetSeek(flower.seekId).flowerId);
             case FlowerState.花朵:
                return flower;
            default:
                break;
        }
            return null;
    }
       // 根据id返回一个花的数据
    public FlowerData GetFlower(int id)
    {
        return flowerGroup.GetFlower(id);
    }
    /// <summary>
    /// 根据id得到对应的PostcardData的对象
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PostcardData GetPostcard(int id)
    {
        // Unlike GetSeek, returns the stored entry itself.
        for (int i = 0; i < PostcardDataList.Count; i++)
        {
            if(PostcardDataList[i].id.Equals(id)){
                return PostcardDataList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 得到售价
    /// </summary>
    /// <param name="flower"></param>
    /// <returns></returns>
    public int GetSellPrice(FlowerData flower)
    {
        // A seed takes its seed record's sellPrice, a 花朵 its own flowerPrice and a 花束 its bouquet
        // record's sellPrice. Any other state gives 0. An unknown seekId or flowerShuId throws
        // NullReferenceException.
        switch (flower.flowerState)
        {
            case FlowerState.种子:
                 return GetSeek(flower.seekId).sellPrice ;
             case FlowerState.花朵:
                return flower.flowerPrice;

            case FlowerState.花束:
                return GetFlowerShu(flower.flowerShuId).sellPrice ;
            default:
                break;
        }
        return 0;
    }

    public Sprite GetSp(FlowerData flower)
    {
         // The default branch treats any unlisted state as a seed.
         switch (flower.flowerState)
        {
            case FlowerState.种子:
                return GetSeek(flower.seekId).GetSp();
             case FlowerState.花朵:
                return flower.GetSp();
                
                case FlowerState.花束:
                return GetFlowerShu(flower.flowerShuId).GetSp();


            default:
           
            return GetSeek(flower.seekId).GetSp();
                
        }
    }



        /// <summary>
        /// Uses the same dispatch as GetSp, with unlisted states also resolved as seeds.
        /// </summary>
        public string GetName(FlowerData flower)
        {
            switch (flower.flowerState)
            {
                case FlowerState.种子:
                    return GetSeek(flower.seekId).name;
                 case FlowerState.花朵:
                    return flower.name;
                    
                    case FlowerState.花束:
                    return GetFlowerShu(flower.flowerShuId).name;


                default:
                return GetSeek(flower.seekId).name;
                    
            }
        }

        #region 花篮相关
        //传入一个仓库的数据，返回有几个格子有东西了
        public int CheckNum(Dictionary<int,FlowerBasketData> flowerBasketDatas){
            // Reads keys 0 to Count - 1, so the keys must run consecutively from 0. Keys {0,1,2}
            // holding x, null and y give 2; keys {1,2} throw KeyNotFoundException when key 0 is
            // read.
            int filledCount=0;
            for (int i = 0; i < flowerBasketDatas.Count; i++)
            {
                if(flowerBasketDatas[i]!=null)filledCount++;
            }
            return filledCount;
        }
        
        

        #endregion

        #region 资源相关



        public Sprite GetFlowerSp(int id ,string path)
        {
            // The path argument is used as the sprite name inside flowerPath, not as a folder.
            return LoadSprite(flowerPath,path,id);
        }

        string flowerPath="Sprites/Flower";
        private Sprite LoadSprite(string path,string  spName,int id)
        {

            // Loads every sprite under the folder on each call and returns the first, in array
            // order, whose name equals spName or the id text; id 12 matches a sprite named "12".
            var sps=Resources.LoadAll<Sprite>(path);
            for (int i = 0; i < sps.Length; i++)
            {
                // Returns the first sprite named either the name or the id text.
                if(sps[i].name == spName || sps[i].name == id.ToString())
                return sps[i];
            }
            return null;
        }

        #endregion

        #region 匹配对应数据数据

        /// <summary>
        /// 得到花的生成地数据
        /// </summary>
        /// <param name="flowerData"></param>
        /// <returns></returns>
        public FlowerSpawnData GetFlowerSpawn(FlowerData flowerData)
        {
            // Seeds are resolved to their flower first, and the spawn entry whose id equals that
            // flower's id is returned. For a state that GetFlower maps to null, flower.id throws
            // NullReferenceException.
            var flower=GetFlower(flowerData);
            for (int i = 0; i < FlowerSpawnDataList.Count; i++)
            {
                if(FlowerSpawnDataList[i].id==flower.id)
                return FlowerSpawnDataList[i];
            }
            return null;
        }

            /// <summary>
            /// The choice runs in three steps. First comes the first bouquet whose first, second
            /// and third colours are found in the matching flower's flowerColor, so table order
            /// decides ties. Next comes the last entry, if flower 1's name equals its firstColor
            /// and flower 2's name equals its secondColor. Otherwise three mutually different
            /// flowerLevels give index 2, and anything else, such as two equal levels, gives the
            /// second-to-last entry. The fallbacks need at least three entries.
            /// </summary>
            public FlowerShuData MarkFlowerShu(FlowerData flowerData1,FlowerData flowerData2,FlowerData flowerData3){
                for (int i = 0; i < flowerShuDataList.Count; i++)
                {
                    if(flowerData1.flowerColor.Contains(flowerShuDataList[i].firstColor)&&flowerData2.flowerColor.Contains(flowerShuDataList[i].secondColor)&&flowerData3.flowerColor.Contains(flowerShuDataList[i].thirdColor)){
                        return flowerShuDataList[i];
                    }
                }
                if(flowerData1.name.Equals(flowerShuDataList[flowerShuDataList.Count-1].firstColor)&&flowerData2.name.Equals(flowerShuDataList[flowerShuDataList.Count-1].secondColor)){
                    return flowerShuDataList[flowerShuDataList.Count-1];
                }
                if(flowerData1.flowerLevel!=flowerData2.flowerLevel&&flowerData2.flowerLevel!=flowerData3.flowerLevel&&flowerData1.flowerLevel!=flowerData3.flowerLevel){
                    return  flowerShuDataList[2];
                }
                return flowerShuDataList[flowerShuDataList.Count-2];
            }
     
            

        #endregion

        public void GetAchievement()
        {
            
        }

        #region 地皮相关

        /// <summary>
        /// Looks up the price of the next plot, whose id is buyGroundNum + 1: with 2 plots bought
        /// it reads id 3. Gives 0 when the table has no such id.
        /// </summary>
        public int GetBuyGroundCoin()
        {
            for (int i = 0; i < BuyGroundDataList.Count; i++)
            {
                if(BuyGroundDataList[i].id==PlayerData.buyGroundNum+1)
                    return BuyGroundDataList[i].price;
            }
            return 0;
        }
        /// <summary>
        /// 得到翻新地皮需要的金币
        /// </summary>
        /// <returns></returns>
        public int GetChangeGroundCoin()
        {
            // Counts beyond the table fall back to the last entry's price; an empty list throws
            // ArgumentOutOfRangeException.
            foreach(var a in ChangeGroundDataList)
            {
                if(a.num==PlayerData.changeGroundNum)
                return a.price;
            }
            return ChangeGroundDataList[ChangeGroundDataList.Count-1].price;
        }
        #endregion

        #region 花相关

        /// <summary>
        /// 得到指定花的品质的框
        /// </summary>
        /// <param name="flowerLevel"></param>
        /// <returns></returns>
        public Sprite GetKuang(FlowerLevel flowerLevel)
        {
            // Loads the sprites under Sprites/Flower/框 and returns the first whose name contains
            // the level's enum name as a substring.
            var sp=Resources.LoadAll<Sprite>(flowerPath+"/框");
            foreach(var a in sp)
            {
                if(a.name.Contains(flowerLevel.ToString()))
                return a;
            }
            return null;
        }

        #endregion

        #region npcDialog相关
        public List<NpcData> npcDataList;
        /// <summary>
        /// 得到指定id的NpcData
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public NpcData GetNpcData(int id)
        {
            // Uses id as a list position rather than matching the id field: id 2 gives the third
            // entry, whatever its id. An out-of-range value throws ArgumentOutOfRangeException.
            return npcDataList[id];
        }
        /// <summary>
        /// 得到当前npc的NpcData
        /// </summary>
        /// <returns></returns>
        public NpcData GetFirstNpcData()
        {
            // Matches the id field against PlayerData.currentNpcId and gives null when no entry
            // matches.
            foreach(var a in npcDataList)
            {
                if(a.id==PlayerData.currentNpcId)
                return a;
            }
            return null;
        }

        #endregion
}

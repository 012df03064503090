/// <summary>
/// Shared game settings: data asset paths and key names as constants, plus mutable static tuning
/// values and starting defaults. GameState holds the current mode and starts at Jia.
/// </summary>
public enum GameState
{
    Jia,Kong,TravelMap
}

public static class GameConfig
{
    public const string FlowerDataPath = "DataAssets/FlowerData";
    public const string SeekDataPath = "DataAssets/SeekData";
    public const string FlowerSpawnDataPath = "DataAssets/FlowerSpawnData";
    public const string FurnitureDataPath = "DataAssets/FurnitureData";
    public const string HomeDataPath = "DataAssets/HomeData";
    public const string TravelDataPath = "DataAssets/TravelData";
    public const string FlowerShuDataPath = "DataAssets/FlowerShuData";
    public const string TravelDataPath2= "DataAssets/TravelData2";
    public const string TravelDataPathFirst = "first";
    public const string TravelGroundDataPath = "DataAssets/TravelGroundData";
    public const string TravelItemDataPath = "DataAssets/TravelItemData";
    public const string AchievementDataPath = "DataAssets/AchievementData";
    public const string PostcardDataPath = "DataAssets/PostcardData";
    public const string BuyGroundDataPath = "DataAssets/BuyGroundData";
    public const string ChangeGroundDataPath = "DataAssets/ChangeGroundData";
    public const string BusinessDataPath = "DataAssets/BusinessData";
    public const string LetterDataPath = "DataAssets/LetterData";
    public const string npcDataPath = "DataAssets/NpcData";
    public const string Ground = "ground";

    public static GameState GameState = GameState.Jia;
    /// <summary>
    /// These are static fields, not constants, so they can change at runtime; PlayerData.Load uses
    /// startCellNum, startShopLevel, startLevel and changeSeasonTime as defaults when no save
    /// exists.
    /// </summary>
    public static int SpawnScale = 1;//游戏速度
    public static int maxFlowerNum = 999;//花篮花朵最大数量
    /// <summary>
    /// Besides seeding cellNum, this limits which cells are shown, because a Cell whose id is above
    /// PlayerData.cellNum hides itself.
    /// </summary>
    public static int startCellNum = 99;//花篮空格子
    public static int upSpeedCoin = 1;//加速消耗金币
    public static int UpSpeedTime = 180;//花朵成长加速时间
    public static int changeGroundCoin = 1;//地面改变金币消耗
    public static int startShopLevel = 1;//最开始的商店等级
    public static int startLevel = 2;//最开始的体验
    public static int maxFlowerpotNum = 10;//最大花盆栽种数量
    public static int changeSeasonTime = 3600;//季节改变时间

    /// <summary>
    /// StartCoin and StartSpCoin are turned into strings to serve as defaults for PlayerData's
    /// text-stored balances, and StartSeason is the default current season.
    /// </summary>
    public const int StartCoin = 500;
    public const int StartSpCoin = 2;
    public const Season StartSeason = Season.春;

    public const string Key = "flower";//有多个按键时的K
    public const string FileName = "Save";
}

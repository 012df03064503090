/// <summary>
/// Shared enums, plus one interface and one struct, used across the game. Most carry
/// [System.Serializable], and several give their members explicit numbers.
/// </summary>
[System.Serializable]
public enum AccountType //LoginType
{
    ANONYMOUS = 0,
    REGISTERED = 1,
    SINA_WEIBO = 2,
    QQ = 3,
    QQ_WEIBO = 4,
    ND91 = 5,
    WEIXIN = 6,
    /// <summary>
    /// Values 7 to 10 are unassigned; the numbered types start at 11.
    /// </summary>
    TYPE1 = 11,
    TYPE2 = 12,
    TYPE3 = 13,
    TYPE4 = 14,
    TYPE5 = 15,
    TYPE6 = 16,
    TYPE7 = 17,
    TYPE8 = 18,
    TYPE9 = 19,
    TYPE10 = 20,
}

[System.Serializable]
public enum ArchieveType
{
    花 = 0,
    客人 = 1,
    明信片 = 2
}

[System.Serializable]
public enum AstarType
{
    Walk,
    Stop
}

/// <summary>
/// BasketType and FlowerState use the same names and values; PutdownPanel maps FlowerState.花朵 and
/// 花束 to the matching basket.
/// </summary>
[System.Serializable]
public enum BasketType
{
    种子 = 0,
    花朵 = 1,
    花束 = 2
}


[System.Serializable]
public enum FlowerSpawnEnvironment
{
    陆生 = 0,
    水生 = 1
}

/// <summary>
/// The values 0 to 3 line up with rows 0 to 3 of TravelTimeDataList, which TravelPanel reads as
/// common, rare, strange and legend.
/// </summary>
[System.Serializable]
public enum FlowerLevel
{
    普通 = 0,
    稀有 = 1,
    奇珍 = 2,
    传说 = 3
}

[System.Serializable]
public enum FlowerState
{
    种子 = 0,
    花朵 = 1,
    花束 = 2
}

[System.Serializable]
public enum FurnitureStyle
{
    Normal = 0,
    Special = 1
}

[System.Serializable]
public enum FurniturePos
{
    上层 = 0,
    下层 = 1
}

[System.Serializable]
public enum FurnitureType
{
    Big,
    Little
}
[System.Serializable]
public enum Gender
{
    UNKNOW = 0, // 未定义性别
    MALE = 1,   // 男
    FEMALE = 2  // 女
}

[System.Serializable]
public enum GetFlowerMethod
{
    商店 = 0,
    NPC = 1,
    旅行 = 2
}

[System.Serializable]
public enum GroundType
{
    土地 = 0,
    水田 = 1,
}

/// <summary>
/// Adds a settable HeapIndex to an IComparable item, so a heap can store each item's position
/// alongside its ordering.
/// </summary>
public interface IHeapItem<T> : System.IComparable<T>
{
    int HeapIndex { get; set; }
}

public struct LetterDataStruct
{
    public LetterType _letterType;
    public LetterData LetterData;
    public FlowerData FlowerData;
}

[System.Serializable]
public enum LetterType
{
    Normal = 0,
    reply = 1,
}

[System.Serializable]
public enum MarketType
{
    Seek = 0,//种子
    Furniture = 1,//家具
    Travel = 2,//旅行
    PanelExpand = 3,
    SellSeek = 4//出售种子
}

[System.Serializable]
public enum NpcType
{
    路人兔 = 0,
    路人熊 = 1,
    方便面 = 2,
    路人狗 = 3,
    鹿小姐 = 4,
    狼警察 = 5,
    牛仔大叔 = 6,
    神秘商人 = 7,
    清扫羊驼 = 8,
    派 = 9,
    鹦鹉厨师 = 10,
    流浪者 = 11
}
[System.Serializable]
public enum Face
{
    无 = 0,//无
    惊讶 = 1,//嘴,眼睛
    疑惑 = 2,//眼睛，嘴
    开心 = 3,//眼睛,嘴，脸红
    失落 = 4,//眼睛，脸红
    苦恼 = 5,//眼睛，嘴
    害羞 = 6,//脸红
    窘迫 = 7,//嘴，脸红
    生气 = 8,//嘴
    感动 = 9,//眼睛，脸红，冒汗
    紧张 = 10//眼睛
}

[System.Serializable]
public enum NpcUnLockType
{
    无,
    等级,
    旅行,
    剧情
}

[System.Serializable]
public enum TravelTimeType//旅行时间类型
{
    一分钟 = 0,
    五分钟 = 1,
    半小时 = 2,
    两小时 = 3
}

/// <summary>
/// In TravelPanel, the three 花种 values move chance from common seeds to that rarity and use that
/// rarity's time row. Each of the four towns adds 10 to its own postcard chance.
/// </summary>
[System.Serializable]
public enum AddPerType//加成类型
{
    无,
    稀有花种,
    奇珍花种,
    传说花种,
    照影镇,
    痕波镇,
    雁歌镇,
    寒鹜镇,
    剧情
}

[System.Serializable]
public enum TravelPanelOpenType
{
    首次旅行,//首次旅行，为新手引导服务
    第二次旅行,//第二次旅行，为新手引导服务
    解锁旅行功能,//解锁旅行功能
    普通旅行//普通旅行
}

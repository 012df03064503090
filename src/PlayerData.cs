/*
 * Static holder for player progress and settings, mirrored to PlayerPrefs under the constants of
 * the Key region. Load must run before the fields are read: it fills them from their keys and
 * falls back to GameConfig start values or literal defaults when a key is missing. Save writes
 * most fields back at once, while each narrower Save or Change method writes one area after the
 * field has been updated. Coin balances are kept as a double plus a separate unit, and ChangeCoin
 * and ChangeSpCoin check, normalise, persist and broadcast any change to them.
 */
using System;
using UnityEngine;
/// <summary>
/// 玩家数据
/// </summary>
public static class PlayerData
{
    #region Key
    /// <summary>
    /// These key strings are the save format; renaming one makes Load fall back to its default for
    /// that value.
    /// </summary>
    const string currentSeasonKey = "currentSeation";
    const string coinKey = "coin";
    const string coinUnitKey = "coinUnit";
    const string spCoinKey = "spCoin";
    const string spCoinUnitKey = "spCoinUnit";
    const string firstKey = "first";
    const string cellKey = "cell";
    const string shopLevelKey = "shopLevel";
    const string LevelKey = "level";
    const string startTravelTimeKey = "startTrvelTime";
    const string musicKey = "music";
    const string audioKey = "autio";
    const string lastOnLineTimeKey = "lastOnLineTime";
    const string seasonTimeKey = "seasonTime";
    const string toTravelKey = "toTravelKey";
    const string changeGroundNumKey = "changeGroundNum";
    const string buyGroundNumKey = "buyGroundNum";
    const string upSpeedKey = "upSpeed";
    const string upSpeedTimerKey = "upSpeedTimer";
    const string nextShoperSpawnTimeKey = "nextShoperSpawnTime";
    const string lastshoperSpawnTimeKey = "lastshoperSpawnTime";
    const string shoperSpawnKey = "shoperSpawn";
    const string shoperUpSpeedKey = "shoperUpSpeed";
    const string achievementNewKey = "achievementNew";
    #endregion

    #region 属性
    public static Season currentSeason;//当前季节
    public static int cellNum;//花篮单元格
    public static bool isFirst;//第一次游玩
    public static int shopLevel;//当前商店等级
    public static double coin;//金币
    public static int coinUnit;//金币单元
    public static double spCoin;//限定货币
    public static int spCoinUnit;//限定货币单元
    public static int level;//玩家权限等级
    public static int startTravelTime;//开始旅游的时间
    public static float music;//音乐音量
    public static float audio;//音效音量
    public static string lastOnLineTime;//上次在线时间
    public static int seasonTime;//季节时间
    public static bool toTravel;//正在旅游
    public static int changeGroundNum;//地面更改次数
    public static int buyGroundNum;//买地次数
    public static bool upSpeed;//花蓝加速
    public static int upSpeedTimer;//花篮加速倒计时

    public static string lastShoperSpawnTime;//上次刷新商人时间
    public static int nextShoperSpawnTime;//下次刷新商人时间
    public static bool shoperSpawn;//现在是否有商人
    public static bool shoperUpSpeed;//商人加速
    public static bool achievementNew;//有新的成就
    public static int currentNpcId;
    #endregion

    #region 主要存储与读取
    public static void Save()
    {
        // PlayerPrefs has no double setter, so both balances are written as text and parsed back
        // in Load.
        PlayerPrefs.SetString(coinKey, coin.ToString());
        PlayerPrefs.SetString(spCoinKey, spCoin.ToString());
        PlayerPrefs.SetInt(currentSeasonKey, (int)currentSeason);
        PlayerPrefs.SetInt(coinUnitKey, coinUnit);
        PlayerPrefs.SetInt(spCoinUnitKey, spCoinUnit);
        // The flag is stored inverted: true is written as 0, and Load treats 0, including a
        // missing key, as true, so a fresh install counts as a first play.
        PlayerPrefs.SetInt(firstKey, isFirst ? 0 : 1);
        PlayerPrefs.SetInt(cellKey, cellNum);
        PlayerPrefs.SetInt(shopLevelKey, shopLevel);
        PlayerPrefs.SetInt(LevelKey, level);
        PlayerPrefs.SetInt(startTravelTimeKey, startTravelTime);
        PlayerPrefs.SetFloat(musicKey, music);
        PlayerPrefs.SetFloat(audioKey, audio);
        PlayerPrefs.SetInt(seasonTimeKey, seasonTime);
        PlayerPrefs.SetInt(toTravelKey, toTravel?1:0);
        PlayerPrefs.SetInt(changeGroundNumKey, changeGroundNum);
        PlayerPrefs.SetInt(buyGroundNumKey, buyGroundNum);
        PlayerPrefs.SetInt(upSpeedKey,upSpeed?1:0);
        PlayerPrefs.SetInt(upSpeedTimerKey, upSpeedTimer);
        PlayerPrefs.SetInt(nextShoperSpawnTimeKey, nextShoperSpawnTime);
        PlayerPrefs.SetString(lastshoperSpawnTimeKey, lastShoperSpawnTime);
        PlayerPrefs.SetInt(shoperSpawnKey, shoperSpawn?1:0);
        PlayerPrefs.SetInt(achievementNewKey, achievementNew ? 1 : 0);
    }

    public static void Load()
    {
        //第一次游玩数据读取
        coin = Double.Parse(PlayerPrefs.GetString(coinKey, GameConfig.StartCoin.ToString()));
        coinUnit = PlayerPrefs.GetInt(coinUnitKey, 0);
        spCoin = Double.Parse(PlayerPrefs.GetString(spCoinKey, GameConfig.StartSpCoin.ToString()));
        spCoinUnit = PlayerPrefs.GetInt(spCoinUnitKey, 0);
        currentSeason = (Season)PlayerPrefs.GetInt(currentSeasonKey, (int)GameConfig.StartSeason);
        isFirst = PlayerPrefs.GetInt(firstKey, 0) == 0;
        cellNum = PlayerPrefs.GetInt(cellKey, GameConfig.startCellNum);
        shopLevel = PlayerPrefs.GetInt(shopLevelKey, GameConfig.startShopLevel);
        level = PlayerPrefs.GetInt(LevelKey, GameConfig.startLevel);
        startTravelTime= PlayerPrefs.GetInt(startTravelTimeKey, 0);
        music = PlayerPrefs.GetFloat(musicKey, 1);
        audio = PlayerPrefs.GetFloat(audioKey, 1);
        seasonTime = PlayerPrefs.GetInt(seasonTimeKey, GameConfig.changeSeasonTime);
        toTravel = PlayerPrefs.GetInt(toTravelKey, 0) != 0;
        changeGroundNum = PlayerPrefs.GetInt(changeGroundNumKey, 1);
        buyGroundNum = PlayerPrefs.GetInt(buyGroundNumKey, 0);
        upSpeed = PlayerPrefs.GetInt(upSpeedKey, 0) != 0;
        // With no explicit default, PlayerPrefs returns 0 for a missing int key, so no speed-up
        // countdown is pending on a fresh save.
        upSpeedTimer = PlayerPrefs.GetInt(upSpeedTimerKey);
        // lastOnLineTime is read here but written only by SaveLastOnLineTime, not by Save.
        lastOnLineTime = PlayerPrefs.GetString(lastOnLineTimeKey);
        lastShoperSpawnTime = PlayerPrefs.GetString(lastshoperSpawnTimeKey);
        nextShoperSpawnTime= PlayerPrefs.GetInt(nextShoperSpawnTimeKey,0);
        shoperSpawn = PlayerPrefs.GetInt(shoperSpawnKey, 0) != 0;
        achievementNew = PlayerPrefs.GetInt(achievementNewKey, 0) != 0;
    }
    #endregion

    #region 金币管理
    public static void SaveCoin()
    {
        PlayerPrefs.SetString(coinKey, coin.ToString());
        PlayerPrefs.SetString(spCoinKey, spCoin.ToString());
        PlayerPrefs.SetInt(coinUnitKey, coinUnit);
        PlayerPrefs.SetInt(spCoinUnitKey, spCoinUnit);
        // Listeners receive e_update_coin only after the new values are in PlayerPrefs, and
        // Helper.Save runs after that.
        EventCenter.Broadcast("e_update_coin");
        Helper.Save();
    }

    /// <summary>
    /// 改变金币
    /// </summary>
    /// <param name="isAdd">true为添加.false为减少,为减少时会判断是否允许</param>
    public static bool ChangeCoin(int coinNum, bool isAdd = true)
    {
        // The int amount is converted to the same value-and-unit pair form as the balance, so
        // Helper compares and combines matching pairs.
        double num = coinNum;
        int unit = 0;
        Helper.FixUnit(ref num, ref unit);
        if (isAdd)
        {
            Helper.AddValue(ref coin, ref coinUnit, num, unit);
            // Only gains of regular coin play the GetMoney sound; ChangeSpCoin adds silently.
            SoundManager.Instance.PlayAudio(SoundType.GetMoney);
        }
        else
        {
            // If the balance is smaller than the amount, the method returns false before anything
            // is changed, saved or broadcast.
            if (Helper.IsSmaller(coin, coinUnit, num, unit))
            {
                return false;
            }
            Helper.MinusValue(coin, coinUnit, num, unit, out coin, out coinUnit);
        }
        // The balance is normalised again after the arithmetic and before SaveCoin persists and
        // broadcasts it.
        Helper.FixUnit(ref coin, ref coinUnit);
        SaveCoin();
        return true;
    }

    /// <summary>
    /// Uses the same check, normalisation and save path as ChangeCoin, applied to spCoin and
    /// spCoinUnit.
    /// </summary>
    public static bool ChangeSpCoin(int coinNum, bool isAdd = true)
    {
        double num = coinNum;
        int unit = 0;
        Helper.FixUnit(ref num, ref unit);
        if (isAdd)
        {
            Helper.AddValue(ref spCoin, ref spCoinUnit, num, unit);
        }
        else
        {
            if (Helper.IsSmaller(spCoin, spCoinUnit, num, unit))
            {
                return false;
            }
            Helper.MinusValue(spCoin, spCoinUnit, num, unit, out spCoin, out spCoinUnit);
        }
        Helper.FixUnit(ref spCoin, ref spCoinUnit);
        SaveCoin();
        return true;
    }
    #endregion

    #region 音量管理
    public static void SaveMusic(float musicValue)
    {
        // The field is set before SoundManager is notified, since ChangeMusicVolume receives no
        // value.
        music = musicValue;
        PlayerPrefs.SetFloat(musicKey,music);
        SoundManager.Instance.ChangeMusicVolume();
    }
    public static void SaveAudio(float audioValue)
    {
        audio = audioValue;
        PlayerPrefs.SetFloat(audioKey, audio);
        SoundManager.Instance.ChangeAudioVolume();
    }
    #endregion

    #region 上次在线时间
    public static void SaveLastOnLineTime()
    {
        // Stores the current UTC time from Helper in both the field and PlayerPrefs.
        lastOnLineTime = Helper.GetUtcTimeString();
        PlayerPrefs.SetString(lastOnLineTimeKey, lastOnLineTime);
    }
    #endregion

    #region time
    public static void SaveSeason()
    {
        // Advances one season and wraps: going past index 3 returns to 春, so 3 becomes 4 and then
        // 春.
        currentSeason = currentSeason+1;
        if ((int)currentSeason>3)
        {
            currentSeason = Season.春;
        }
        // Season music switches only once GameManager reports isInited; the new season is saved
        // either way.
        if (GameManager.Instance.isInited)
        {
            switch (currentSeason)
            {
                case Season.春:
                    SoundManager.Instance.PlayMusic(SoundType.Spring,true);
                    break;
                case Season.夏:
                    SoundManager.Instance.PlayMusic(SoundType.Summer, true);
                    break;
                case Season.秋:
                    SoundManager.Instance.PlayMusic(SoundType.Autumn, true);
                    break;
                case Season.冬:
                    SoundManager.Instance.PlayMusic(SoundType.winter, true);
                    break;
                default:
                    break;
            }
        }
        PlayerPrefs.SetInt(currentSeasonKey, (int)currentSeason);
    }
    public static void SaveChangeSeasonTime()
    {
        // Writes whatever seasonTime currently holds, so the caller updates the field first.
        PlayerPrefs.SetInt(seasonTimeKey, seasonTime);
    }
    #endregion

    #region 去旅游
    /// <summary>
    /// Marks a trip as started and records the given start time, writing both at once.
    /// </summary>
    public static void SaveToTravel(int timer)
    {
        toTravel = true;
        PlayerPrefs.SetInt(toTravelKey, toTravel ? 1 : 0);
        startTravelTime = timer;
        PlayerPrefs.SetInt(startTravelTimeKey, startTravelTime);
    }

    public static void ChangeTravelTime()
    {
        // Persists only the current startTravelTime and leaves toTravel as it is.
        PlayerPrefs.SetInt(startTravelTimeKey, startTravelTime);
    }
    #endregion

    #region Upspeed
    public static void ChangeUpSpeedTimer()
    {
        // Like ChangeTravelTime, these two write the field's current value, so set upSpeedTimer or
        // upSpeed before calling.
        PlayerPrefs.SetInt(upSpeedTimerKey, upSpeedTimer);
    }
    public static void SaveUpspeed()
    {
        PlayerPrefs.SetInt(upSpeedKey, upSpeed ? 1 : 0);
    }
    #endregion

    /// <summary>
    /// 改变玩家权限等级
    /// </summary>
    public static void ChangeLevel(int level)
    {
        // Stores one more than the argument, clamped to 0–5: ChangeLevel(2) sets level 3,
        // ChangeLevel(5) stays at 5, and ChangeLevel(-5) gives 0.
        PlayerData.level = Mathf.Clamp(level + 1, 0, 5);
        EventCenter.Broadcast("e_upLevel");
        // The full Save runs after the e_upLevel broadcast, so listeners see the new level in
        // memory before it is written.
        Save();
    }
}

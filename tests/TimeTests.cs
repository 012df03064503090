/*
 * Checks the clock-driven parts of the game: the season countdown and its wrap, the travelling
 * merchant's daily visit, and progress for time spent away. Time away is applied after a pause,
 * through Game.Away or on a later start. Prefs and AgoUtc prepare saved state before a Game is
 * built. Prefs points PERSISTENT_DATA_PATH at a new folder so PlayerPrefs set in its callback land
 * there. AgoUtc gives a past UTC time in the format lastOnLineTime holds. Tests that reuse the
 * folder of a finished game set the same variable again before writing PlayerPrefs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Time jobs: seasons, the travelling merchant, offline progress.</summary>
public class TimeTests
{
    /// <summary>A save folder whose PlayerPrefs hold the given values before the game starts.</summary>
    static string Prefs(Action set)
    {
        var folder = Directory.CreateTempSubdirectory("flowershop").FullName;
        // The variable is set before the callback runs, so the callback's PlayerPrefs writes go
        // into this folder.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        set();
        return folder;
    }

    static string AgoUtc(int seconds)
    {
        // For 600 this gives the UTC time ten minutes ago as yyyy-MM-dd HH:mm:ss, with no time
        // zone marker.
        return DateTime.UtcNow.AddSeconds(-seconds).ToString("yyyy-MM-dd HH:mm:ss");
    }

    [Fact]
    public void TheSeasonCountsDownTipsAt300AndWinterWrapsToSpring()
    {
        // Starts in season 3, which the test shows to be winter through its tip, with 303 s left.
        var folder = Prefs(() => { PlayerPrefs.SetInt("seasonTime", 303); PlayerPrefs.SetInt("currentSeation", 3); });
        using (var game = new Game(folder))
        {
            // After 4 s of play the count has dropped by only one second, to 302. Two more seconds
            // bring it to 300, where the winter tip appears.
            game.Run("wait 4");
            Assert.Equal(302, PlayerPrefs.GetInt("seasonTime"));
            game.Run("wait 2");
            Assert.Equal(LocalizationManager.GetInstance.GetValue("WinterTip"), game.Text("GetTip/content"));
            // 300 s later winter has ended, with the spring sprite and music and a fresh season
            // count. The 3598–3600 range allows for ticks since the change.
            game.Run("call GetTip Hide", "wait 300");
            Assert.Equal(Season.春, PlayerData.currentSeason);
            Assert.Equal("Spring", game.Get<Image>("seasonImage").sprite.name);
            Assert.Equal("Spring", game.Get<AudioSource>("SoundManager/musicAS").clip.name);
            Assert.InRange(PlayerData.seasonTime, 3598, 3600);
        }
    }

    [Fact]
    public void AContinuedGameCountsTheSeasonDownOnceASecond()
    {
        string folder;
        using (var game = Game.Started()) folder = game.Folder;
        using (var game = new Game(folder))
        {
            // Once start-up has settled, ten seconds of play take exactly ten off seasonTime.
            game.Run("wait 3");
            int left = PlayerData.seasonTime;
            game.Run("wait 10");
            Assert.Equal(left - 10, PlayerData.seasonTime);
        }
    }

    [Fact]
    public void TheMerchantComesAtTheScheduledHourAndSellsForSpecialCoins()
    {
        string folder;
        using (var game = Game.Started()) folder = game.Folder;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        // The visit was due an hour ago and the last one was yesterday, so the merchant comes on
        // this start.
        PlayerPrefs.SetInt("nextShoperSpawnTime", DateTime.Now.Hour - 1);
        PlayerPrefs.SetString("lastshoperSpawnTime", DateTime.Now.Date.AddDays(-1).ToString());
        using (var game = new Game(folder))
        {
            game.Run("wait 1");
            var shoper = game.Get<Image>("shoper");
            Assert.True(shoper.enabled);
            // After 6 s the image is fully opaque and today's date is stored as the last visit.
            game.Run("wait 5");
            Assert.True(shoper.enabled);
            Assert.Equal(1f, shoper.color.a, 3);
            Assert.Equal(DateTime.Now.Date.ToString(), PlayerData.lastShoperSpawnTime);
            // The single offer costs 2 special coins. Buying it takes them from 2 to 0 and adds
            // seed 2044. A second buy opens the low-special-money panel, and the seed count stays
            // 1.
            var offer = game.Run("call BusinessmanPanel Show", "show BusinessmanCell0");
            Assert.Contains("雪莲种子", offer);
            Assert.Contains("2", offer);
            Assert.False(game.Find("BusinessmanCell1").activeSelf);
            game.Run("call BusinessmanCell0 OnBuy", "wait 0.5");
            Assert.Contains("spCoinText: 0", game.Run("show UIManager"));
            Assert.Equal(2044, FlowerBasketManager.Instance.seekList[0].flowerData.seekId);
            game.Run("call BusinessmanCell0 OnBuy");
            Assert.True(UIManager.Instance.ContainsPanel(PanelName.LittleSpMoneyPanel));
            Assert.Equal(1, FlowerBasketManager.Instance.seekList[0].flowerNum);
            // The hour of play runs at 10 frames a second.
            Application.targetFrameRate = 10;
            // The merchant stays about an hour: still shown at 3596.5 s and gone by 3606.5 s, with
            // the next hour drawn between 8 and 20.
            game.Run("call LittleSpMoney Hide", "wait 3590");
            Assert.True(shoper.enabled);
            game.Run("wait 10");
            Assert.False(shoper.enabled);
            Assert.InRange(PlayerData.nextShoperSpawnTime, 8, 20);
        }
    }

    [Fact]
    public void OutsideItsHourTheMerchantIsNotShown()
    {
        string folder;
        using (var game = Game.Started()) folder = game.Folder;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        // The visit hour is two hours ahead and a visit already happened today, so the image
        // forced on below is switched off within a second.
        PlayerPrefs.SetInt("nextShoperSpawnTime", DateTime.Now.Hour + 2);
        PlayerPrefs.SetString("lastshoperSpawnTime", DateTime.Now.Date.ToString());
        using (var game = new Game(folder))
        {
            game.Get<Image>("shoper").enabled = true;
            game.Run("wait 1");
            Assert.False(game.Get<Image>("shoper").enabled);
        }
        // Within its hour, but the same day as a visit, the merchant does not come again.
        PlayerPrefs.SetInt("nextShoperSpawnTime", DateTime.Now.Hour - 1);
        PlayerPrefs.SetInt("shoperSpawn", 1);
        using (var game = new Game(folder))
        {
            game.Run("wait 1");
            Assert.False(game.Get<Image>("shoper").enabled);
        }
    }

    [Fact]
    public void TimeAwayGrowsPlotsRunsTheSeasonAndSellsOneItemEvery120Seconds()
    {
        using (var game = Game.WithOpenPlot())
        {
            // Buys the item in market cell 3, plants it on plot 0, then stocks ten flowers in pot
            // 0.
            game.Run("call UIManager ShowMarkPanel", "call MarkCell3 OnBtn", "call MarketPanel Hide");
            game.Run("call UIManager SHowGroundPanel", "tap ground0", "tap Cell0", "call FlowerDes Plant", "call UIManager ShowMain");
            FlowerBasketManager.Instance.AddBasket(BasketType.花朵, GameTool.Instance.GetFlower(1001), 10);
            game.Run("call UIManager ShowShop", "tap Flowerpot0", "tap PutawayCell0", "call UIManager ShowMain", "wait 0.5");
            int season = PlayerData.seasonTime;
            // While the game is paused, seasonTime does not move.
            game.Run("pause", "wait 5");
            Assert.Equal(season, PlayerData.seasonTime);
            // Backdating lastOnLineTime by 600 s and resuming applies ten minutes away. The plot
            // ripens, seasonTime drops by 600, and 600 / 120 = 5 sales leave 5 of the 10 flowers.
            PlayerData.lastOnLineTime = AgoUtc(600);
            game.Run("resume");
            Assert.True(GroundManager.Instance.groundDataArray[0].isRipe);
            Assert.Equal(season - 600, PlayerData.seasonTime);
            Assert.Equal(5, ShopManager.Instance.flowerpotList[0].flowerNum);
            Assert.Contains("coinText: 400", game.Run("show UIManager"));
        }
    }

    [Fact]
    public void TimeAwayThatEmptiesThePotsPaysEverySaleAndStillBringsTheRestUpToDate()
    {
        using (var game = Game.Started())
        {
            FlowerBasketManager.Instance.AddBasket(BasketType.花朵, GameTool.Instance.GetFlower(1001), 1);
            game.Run("call UIManager ShowShop", "tap Flowerpot0", "tap PutawayCell0", "call UIManager ShowMain", "wait 0.5");
            int season = PlayerData.seasonTime;
            // One flower is stocked and the game is away for 600 s. The single sale empties the
            // shop (500 + 10 = 510), and the full 600 s is still taken off seasonTime.
            game.Away(600);
            Assert.Equal(0, ShopManager.Instance.FlowerNum);
            Assert.Contains("coinText: 510", game.Run("show UIManager"));
            Assert.Equal(season - 600, PlayerData.seasonTime);
        }
    }

    [Fact]
    public void ALaterStartAppliesTheTimeAway()
    {
        string folder;
        using (var game = Game.WithOpenPlot())
        {
            folder = game.Folder;
            // Plants the seed bought from market cell 0 before the first game ends.
            game.Run("call UIManager ShowMarkPanel", "call MarkCell0 OnBtn", "call MarketPanel Hide");
            game.Run("call UIManager SHowGroundPanel", "tap ground0", "tap Cell0", "call FlowerDes Plant", "wait 0.5");
        }
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        int season = PlayerPrefs.GetInt("seasonTime");
        // Backdates the last online time by five hours before the second start.
        PlayerPrefs.SetString("lastOnLineTime", AgoUtc(5 * 3600));
        using (var game = new Game(folder))
        {
            // The plot is ripe right after start. After 1.5 s more the season is autumn with a
            // fresh count of 3599–3600.
            game.Run("wait 0.1");
            Assert.True(GroundManager.Instance.groundDataArray[0].isRipe);
            game.Run("wait 1.5");
            Assert.Equal(Season.秋, PlayerData.currentSeason);
            Assert.InRange(PlayerData.seasonTime, 3599, 3600);
        }
    }

    [Fact]
    public void TimeAwayShortensATripOrEndsIt()
    {
        using (var game = Game.Started())
        {
            game.Run("call UIManager ShowMarkPanel", "call MarketPanel OnTrval");
            // Buys market cells 0, 1, 1, 2 and 3, five items. Then it taps each of five travel
            // choices and its use button before setting off on map 1.
            foreach (int i in new[] { 0, 1, 1, 2, 3 }) game.Run("call MarkCell" + i + " OnBtn");
            game.Run("call MarketPanel Hide", "call TravelPanel Show");
            for (int i = 0; i < 5; i++) game.Run("tap TravelChoiceCell" + i, "tap TravelCell0/icon/useBtn", "wait 0.3");
            game.Run("call TravelPanel OnChoiceGroundBtn", "call TravelPanel OnMap1", "call TravelPanel OnGoBtn");
            int left = PlayerData.startTravelTime;
            // Sixty seconds away take about 60 off startTravelTime, within ±1 s, and the running
            // trip keeps the travel button disabled. 7200 s away end the trip, showing the end
            // panel and enabling the button.
            game.Away(60);
            game.Run("wait 0.5");
            Assert.InRange(PlayerData.startTravelTime, left - 61, left - 59);
            Assert.False(game.Get<Button>("TravelPanel/travelBtn").interactable);
            game.Away(7200);
            game.Run("wait 0.5");
            Assert.True(game.Find("TravelEndPanel").activeSelf);
            Assert.True(game.Get<Button>("TravelPanel/travelBtn").interactable);
        }
    }

    [Fact]
    public void ASpeedUpRunsAtDoubleSpeedAfterEachReturnAndSettlesOnceItRanOutAway()
    {
        using (var game = Game.WithOpenPlot())
        {
            // Starts the speed-up and lets it run for 10 s.
            game.Run("call GroundFlower AddSupeed", "call UpSeedPanel OnYes", "wait 10");
            // After each of two short absences the spawn scale is still 2. Then 600 s away runs
            // the speed-up out, and the scale, flag, timer and icon are all reset.
            game.Away(5);
            game.Away(5);
            Assert.Equal(2, GameConfig.SpawnScale);
            game.Away(600);
            game.Run("wait 2");
            Assert.Equal(1, GameConfig.SpawnScale);
            Assert.False(PlayerData.upSpeed);
            Assert.Equal(0, PlayerData.upSpeedTimer);
            Assert.False(game.Find("GroundUIManager/upseedIcon").activeSelf);
        }
    }
}

/*
 * Drives the greenhouse through the player's command runner and checks PlayerData, GroundManager,
 * the basket managers and scene objects after each step. Every test starts from Game.Started or
 * Game.WithOpenPlot, so the save folder is new, the tutorial is done and, with WithOpenPlot,
 * ground0 is already bought. The coin checks expect 500 at the start and 400 once that first plot
 * is paid for. BuySeed fills the planting bag through the market, and the tests then tap ground0
 * and Cell0 to pick that seed. Dispose also asserts that no engine error was logged, so a test
 * with no final assertion still fails if its steps raise one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Greenhouse jobs: buy a plot, plant, grow and harvest, speed up, remove, convert.</summary>
public class GreenhouseTests
{
    /// <summary>
    /// The cell number picks a market row by index. Cell 0 gives the seed shown as 玫瑰种子, which
    /// grows on plain land. Cell 2 gives one that ground0 only takes once it is converted to paddy.
    /// Closing the market before the wait leaves the greenhouse screen in front for the taps that
    /// follow.
    /// </summary>
    static void BuySeed(Game game, int cell)
    {
        game.Run("call UIManager ShowMarkPanel", "call MarkCell" + cell + " OnBtn", "call MarketPanel Hide", "wait 0.5");
    }

    [Fact]
    public void TappingALockedPlotOffersTheNextPlotsPriceAndBuyingOpensIt()
    {
        using (var game = Game.Started())
        {
            // Tapping a locked plot opens BuyGround. The text returned by "show" is searched, so
            // the price need only appear somewhere in the panel's dump.
            var shown = game.Run("call UIManager SHowGroundPanel", "tap ground0", "show BuyGround");
            Assert.Contains("coin: 100", shown);
            game.Run("call BuyGround OnBuy", "wait 0.5");
            // The first plot costs 100, so the 500 starting coins drop to 400.
            Assert.Contains("coinText: 400", game.Run("show UIManager"));
            Assert.Equal(1, PlayerData.buyGroundNum);
            Assert.False(game.Find("ground0/lockImage").activeSelf);
            // Buying is expected to put a child named SaoDi(Clone) under the plot, found by that
            // exact name.
            Assert.NotNull(game.Find("ground0").transform.Find("SaoDi(Clone)"));
            // Dragging the handle onto the next locked plot opens BuyGround for it, and the second
            // plot's price is 200.
            Assert.Contains("coin: 200", game.Run("drag ChanZi ground1", "show BuyGround"));
            // Dropped over empty space, the handle goes back as it was.
            var chanzi = game.Get<ChanZi>("ChanZi");
            // A PointerEventData with no EventSystem is enough to call the handle's drag callbacks
            // directly, outside the command runner.
            var drop = new UnityEngine.EventSystems.PointerEventData(null);
            chanzi.OnBeginDrag(drop);
            chanzi.OnEndDrag(drop);
            Assert.Equal(Vector3.one, chanzi.transform.localScale);
            Assert.True(chanzi.GetComponent<Image>().raycastTarget);
        }
    }

    [Fact]
    public void BuyingAPlotShortOfCoinsOpensTheLowCoinPanelAndChangesNothing()
    {
        using (var game = Game.Started())
        {
            // Taking 450 from the 500 starting coins leaves 50, short of the 100 the first plot
            // costs.
            PlayerData.ChangeCoin(450, false);
            game.Run("call UIManager SHowGroundPanel", "tap ground0", "call BuyGround OnBuy", "wait 0.5");
            Assert.True(UIManager.Instance.ContainsPanel(PanelName.LittleMoneyPanel));
            Assert.Equal(0, PlayerData.buyGroundNum);
            Assert.True(game.Find("ground0/lockImage").activeSelf);
            // The coin text still reads 50, so a failed purchase charges nothing.
            Assert.Contains("coinText: 50", game.Run("show UIManager"));
        }
    }

    [Fact]
    public void APlantedSeedGrowsRipensAndIsHarvestedIntoTheBasket()
    {
        using (var game = Game.WithOpenPlot())
        {
            BuySeed(game, 0);
            // Cell0 is the first cell of the planting bag, which holds the one seed just bought.
            var card = game.Run("tap ground0", "tap Cell0", "show FlowerDes");
            Assert.Contains("玫瑰种子", card);
            game.Run("call FlowerDes Plant");
            // The same entry object is read again after growth and harvest, so these checks expect
            // it to be updated in place.
            var plot = GroundManager.Instance.groundDataArray[0];
            Assert.True(plot.isHave);
            // Planting uses up the only seed, which leaves the first seed cell null.
            Assert.Null(FlowerBasketManager.Instance.seekList[0]);
            Assert.Contains(AchievementManager.Instance.unGetRewardDataList, a => a.id == 30026);
            Assert.True(game.Find("ground0/Stage1").activeSelf);
            // The waits of 31 and then 30 more seconds place each check just past a stage change:
            // Stage2 is shown first, then ripeness and the Bush object.
            game.Run("wait 31");
            Assert.True(game.Find("ground0/Stage2").activeSelf);
            game.Run("wait 30");
            Assert.True(plot.isRipe);
            Assert.True(game.Find("ground0/Bush").activeSelf);
            var harvest = game.Run("tap ground0", "show GroundFlower");
            // The harvest panel is expected to show a yield of 4, the amount that then reaches the
            // flower basket.
            Assert.Contains("4", harvest);
            game.Run("call GroundFlower GetHarvest");
            Assert.Equal(4, FlowerBasketManager.Instance.flowerList[0].flowerNum);
            Assert.False(plot.isHave);
            // After the first harvest of flower 1001 its PlayerPrefs counter is 1, and the
            // new-handbook message waits in the GetTip queue.
            Assert.Equal(1, PlayerPrefs.GetInt("Flower_1001"));
            var tip = game.Get<GetTip>("GetTip");
            Assert.Contains(LocalizationManager.GetInstance.GetValue("NewIlluhandbookFlower"), tip.queue);
        }
    }

    [Fact]
    public void AFlowerWhoseLookIsTheLastStageObjectRipensIntoIt()
    {
        using (var game = Game.WithOpenPlot())
        {
            // The spawn data of flower 1017 gets its look name set to "Tree" before planting, so
            // the last stage is the plot's Tree object.
            GameTool.Instance.GetFlowerSpawn(GameTool.Instance.GetFlower(1017)).aniName = "Tree";
            // The seed is built from flower 1017, given seed id 2017 and put straight into the
            // bag. The market is bypassed.
            var seed = GameTool.Instance.GetFlower(1017);
            seed.seekId = 2017;
            FlowerBasketManager.Instance.AddBasket(BasketType.种子, seed, 1);
            game.Run("tap ground0", "tap Cell0", "call FlowerDes Plant");
            // While it grows, the gan object shows and the Tree image stays disabled. After 61
            // seconds the Tree object is active.
            Assert.True(game.Find("ground0/gan").activeSelf);
            Assert.False(game.Get<Image>("ground0/Tree").enabled);
            game.Run("wait 61");
            Assert.True(game.Find("ground0/Tree").activeSelf);
        }
    }

    [Fact]
    public void The50thPlantingAndAFlowersFirstRepeatPlantingGrantTheirAchievements()
    {
        using (var game = Game.WithOpenPlot())
        {
            // Setting the planting counter to 49 makes this planting the 50th, and the counter
            // then reads 50.
            PlayerPrefs.SetInt("GroundNum", 49);
            BuySeed(game, 0);
            game.Run("tap ground0", "tap Cell0", "call FlowerDes Plant");
            // The comparison is over the whole list, so it fixes the order and also shows that no
            // other reward is waiting.
            Assert.Equal(new[] { 30027, 30031 }, AchievementManager.Instance.unGetRewardDataList.Select(a => a.id));
            Assert.Equal(50, PlayerPrefs.GetInt("GroundNum"));
        }
    }

    [Fact]
    public void ASeedOfTheWrongGroundIsNotPlanted()
    {
        using (var game = Game.WithOpenPlot())
        {
            BuySeed(game, 2);
            game.Run("tap ground0", "tap Cell0", "call FlowerDes Plant", "wait 0.5");
            Assert.False(GroundManager.Instance.groundDataArray[0].isHave);
            // The rejected seed stays in the bag with its count of 1, and the ErrorGround tip
            // explains why.
            Assert.Equal(1, FlowerBasketManager.Instance.seekList[0].flowerNum);
            Assert.Equal(LocalizationManager.GetInstance.GetValue("ErrorGround"), game.Text("LittleTipPanel/content"));
        }
    }

    [Fact]
    public void AFullBasketKeepsTheCropAndAWateringAdYieldsAQuarterMore()
    {
        using (var game = Game.WithOpenPlot())
        {
            BuySeed(game, 0);
            game.Run("tap ground0", "tap Cell0", "call FlowerDes Plant", "wait 61");
            // cellNum is set to 0 to make the basket count as full, then restored before the
            // watering ad. The harvest can only land once cellNum is restored.
            int cells = PlayerData.cellNum;
            PlayerData.cellNum = 0;
            game.Run("tap ground0", "call GroundFlower GetHarvest");
            Assert.True(GroundManager.Instance.groundDataArray[0].isHave);
            Assert.Equal(LocalizationManager.GetInstance.GetValue("LowBasketSpace"), game.Text("LittleTipPanel/content"));
            PlayerData.cellNum = cells;
            // Watering through the ad adds a quarter to the yield of 4: 4 × 1.25 = 5 flowers,
            // which arrive after the 1.5-second ad wait.
            game.Run("call LittleTipPanel Hide", "call GroundFlower WaterAdsForHarvest");
            // Nothing is harvested before the video is watched.
            Assert.Null(FlowerBasketManager.Instance.flowerList[0]);
            Assert.True(GroundManager.Instance.groundDataArray[0].isHave);
            game.Run("wait 1.5");
            Assert.False(GroundManager.Instance.groundDataArray[0].isHave);
            Assert.Equal(5, FlowerBasketManager.Instance.flowerList[0].flowerNum);
        }
    }

    [Fact]
    public void ASpeedUpCostsASpecialCoinAndDoublesGrowthFor180Seconds()
    {
        using (var game = Game.WithOpenPlot())
        {
            BuySeed(game, 3);
            game.Run("tap ground0", "tap Cell0", "call FlowerDes Plant", "tap ground0");
            game.Run("call GroundFlower AddSupeed", "call UpSeedPanel OnYes", "wait 10");
            // A speed-up costs one special coin. The other test expects 2 special coins at the
            // start, so one is left.
            Assert.Equal(1, (int)PlayerData.spCoin);
            Assert.True(PlayerData.upSpeed);
            // InRange allows a little timing slack around the expected plant time.
            Assert.InRange(GroundManager.Instance.groundDataArray[0].plantTime, 99, 101);
            Assert.False(game.Get<Button>("GroundFlower/upSpeed").interactable);
            // The timer counts down from 180 seconds. After 10 seconds it reads 02:50.
            Assert.Equal("02:50", game.Text("GroundUIManager/timerText"));
            // Another 171 seconds takes the total past 180, so the speed-up ends and the growth
            // scale returns to 1.
            game.Run("wait 171");
            Assert.False(PlayerData.upSpeed);
            Assert.Equal(1, GameConfig.SpawnScale);
            Assert.True(game.Get<Button>("GroundFlower/upSpeed").interactable);
            // A speed-up bought while one runs starts the time again at double speed.
            PlayerData.ChangeSpCoin(1);
            game.Run("call GroundFlower AddSupeed", "call UpSeedPanel OnYes", "call GroundFlower AddSupeed", "call UpSeedPanel OnYes");
            // Two speed-ups in a row leave the scale at 2, not 4. The running timer goes back to
            // the full UpSpeedTime.
            Assert.Equal(2, GameConfig.SpawnScale);
            Assert.Equal(GameConfig.UpSpeedTime, PlayerData.upSpeedTimer);
        }
    }

    [Fact]
    public void WithoutASpecialCoinTheSpeedUpOffersAnAdThatGivesThree()
    {
        using (var game = Game.WithOpenPlot())
        {
            // Both starting special coins are taken away, so the speed-up has nothing to spend and
            // offers the low special-coin panel instead.
            PlayerData.ChangeSpCoin(2, false);
            game.Run("call GroundFlower AddSupeed", "call UpSeedPanel OnYes");
            Assert.True(UIManager.Instance.ContainsPanel(PanelName.LittleSpMoneyPanel));
            Assert.False(PlayerData.upSpeed);
            game.Run("call LittleSpMoney WhateAdsForUpSpeed", "wait 1.5");
            // The ad grants three special coins and closes its panel. No speed-up is bought by it.
            Assert.Equal(3, (int)PlayerData.spCoin);
            Assert.False(UIManager.Instance.ContainsPanel(PanelName.LittleSpMoneyPanel));
        }
    }

    [Fact]
    public void ASecondTapOnAGrowingPlotLeavesOneGrowthBar()
    {
        using (var game = Game.WithOpenPlot())
        {
            BuySeed(game, 0);
            game.Run("tap ground0", "tap Cell0", "call FlowerDes Plant", "tap ground0", "tap ground0", "wait 1", "call GroundFlower Hide");
            // The value is read after the panel is hidden and read again five seconds later. The
            // test expects it not to have moved.
            var bar = game.Get<Slider>("GroundFlower/slider").value;
            game.Run("wait 5");
            Assert.Equal(bar, game.Get<Slider>("GroundFlower/slider").value);
        }
    }

    [Fact]
    public void ThePlantingBagsTabsStartOnPageOne()
    {
        using (var game = Game.WithOpenPlot())
        {
            // Moving to page 2 and then switching tabs must put the page back to 1 of 9. The back
            // arrow is hidden and the next arrow shown.
            game.Run("tap ground0", "call FlowerBasketSpPanel OnNext", "call FlowerBasketSpPanel OnFlower");
            Assert.Equal("1/9", game.Text("FlowerBasketSpPanel/pageText"));
            Assert.False(game.Find("FlowerBasketSpPanel/lastBtn").activeSelf);
            Assert.True(game.Find("FlowerBasketSpPanel/nextBtn").activeSelf);
        }
    }

    [Fact]
    public void RemovingAPlantEmptiesThePlot()
    {
        using (var game = Game.WithOpenPlot())
        {
            BuySeed(game, 0);
            game.Run("tap ground0", "tap Cell0", "call FlowerDes Plant", "wait 5", "tap ground0");
            // OnRemove asks first and RemoveFlower carries out the removal. The plot's stage
            // object and the panel are then hidden.
            game.Run("call GroundFlower OnRemove", "call GroundFlower RemoveFlower", "wait 2");
            Assert.False(GroundManager.Instance.groundDataArray[0].isHave);
            Assert.False(game.Find("ground0/Stage1").activeSelf);
            Assert.False(game.Find("GroundFlower").activeSelf);
        }
    }

    [Fact]
    public void ConvertingAPlotTurnsLandIntoPaddyForItsPrice()
    {
        using (var game = Game.WithOpenPlot())
        {
            var shown = game.Run("tap ground0", "call FlowerBasketSpPanel ShowGaiZao", "show FlowerBasketSpPanel");
            // Converting the plot costs 50 coins, so the 400 left after buying the plot becomes
            // 350.
            Assert.Contains("changroundCoin: 50", shown);
            game.Run("call FlowerBasketSpPanel OnYes", "wait 0.5");
            Assert.Equal(GroundType.水田, GroundManager.Instance.groundDataArray[0].groundType);
            Assert.Equal(2, PlayerData.changeGroundNum);
            Assert.Contains("coinText: 350", game.Run("show UIManager"));
            // The cell 2 seed that plain land rejects can be planted once the plot is paddy.
            BuySeed(game, 2);
            game.Run("tap ground0", "tap Cell0", "call FlowerDes Plant");
            Assert.True(GroundManager.Instance.groundDataArray[0].isHave);
            // Taking 300 of the 350 coins leaves 50. The steps after it make no assertion, so they
            // count only through Dispose's check for engine errors.
            PlayerData.ChangeCoin(300, false);
            game.Run("tap ground0", "call GroundFlower Hide", "wait 0.5");
        }
    }

    [Fact]
    public void ConvertingShortOfCoinsOpensTheLowCoinPanel()
    {
        using (var game = Game.WithOpenPlot())
        {
            // Taking 380 of the 400 coins leaves 20, short of the 50 a conversion costs.
            PlayerData.ChangeCoin(380, false);
            game.Run("tap ground0", "call FlowerBasketSpPanel ShowGaiZao", "call FlowerBasketSpPanel OnYes");
            Assert.True(UIManager.Instance.ContainsPanel(PanelName.LittleMoneyPanel));
            Assert.Equal(GroundType.土地, GroundManager.Instance.groundDataArray[0].groundType);
            // The bag's plot change is paid in special coins.
            game.Run("call LittleMoney Hide", "call FlowerBasketPanel OnYes", "wait 0.5");
            Assert.Equal(GroundType.水田, GroundManager.Instance.groundDataArray[0].groundType);
            Assert.Contains("coinText: 20", game.Run("show UIManager"));
            Assert.Equal(1, (int)PlayerData.spCoin);
        }
    }
}

/*
 * Tests the basket panel, the basket manager's sorting and tidying, and the market's buy, sell and
 * filter lists. Results are read from FlowerBasketManager and MarketManager as well as from UI
 * text. AddSeeds puts seed stacks straight into the basket and skips the market and its prices.
 * Stacks turns the seed list into (seed id, count) pairs, so order checks compare the basket cell
 * by cell. Each test starts from Game.Started, whose coin checks expect 500 coins, and reads
 * market rows through MarkCell objects whose index is the row on the current page.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Basket and market jobs: the bag, buying, filters and selling seeds.</summary>
public class MarketTests
{
    /// <summary>
    /// The seed id is mapped to its flower. The flower returned is then stamped with that seed id
    /// before it is added, so the stack is recorded as that seed.
    /// </summary>
    static void AddSeeds(int seekId, int num)
    {
        var seed = GameTool.Instance.GetFlower(GameTool.Instance.GetSeek(seekId).flowerId);
        seed.seekId = seekId;
        FlowerBasketManager.Instance.AddBasket(BasketType.种子, seed, num);
    }

    [Fact]
    public void TheBagShowsSeedsFlowersAndBouquetsNineCellsAPage()
    {
        using (var game = Game.Started())
        {
            // The bag gets three kinds: seeds, flowers and a bouquet made only from a bouquet id.
            // Each tab's description panel is then checked.
            AddSeeds(2003, 2);
            FlowerBasketManager.Instance.AddBasket(BasketType.花朵, GameTool.Instance.GetFlower(1006), 3);
            FlowerBasketManager.Instance.AddBasket(BasketType.花束, new FlowerData { flowerShuId = 3002 }, 1);
            var seeds = game.Run("call FlowerBasketPanel Show", "tap FlowerBasketCell0", "show FlowerDes_2");
            Assert.Contains("text1Content: 夏", seeds);
            Assert.Contains("text2Content: 2 ~ 3", seeds);
            Assert.Equal("2", game.Text("FlowerBasketCell0/itemNum"));
            var flowers = game.Run("call FlowerBasketPanel OnFlower", "tap FlowerBasketCell0", "show FlowerDes_2");
            Assert.Contains("text1Content: 传说", flowers);
            Assert.Contains("text2Content: 刹那", flowers);
            var bouquets = game.Run("call FlowerBasketPanel OnHuaShu", "tap FlowerBasketCell0", "show FlowerDes_2");
            Assert.Contains("text1Content: 红X黄X紫", bouquets);
            Assert.Contains("flowerName: 春日花束", bouquets);
            game.Run("call FlowerBasketPanel OnSeek", "call FlowerBasketPanel OnNext");
            // Paging shows "2/11" on the seeds tab, and page 2's first cell has an empty count
            // because these few stacks fill only page one.
            Assert.Equal("2/11", game.Text("FlowerBasketPanel/pageText"));
            Assert.Equal("", game.Text("FlowerBasketCell0/itemNum"));
            game.Run("call FlowerBasketPanel OnLast");
            Assert.Equal("1/11", game.Text("FlowerBasketPanel/pageText"));
            Assert.False(game.Find("FlowerBasketPanel/lastBtn").activeSelf);
            // Left on page 2, the bag opens again on page 1 with its page text and arrows.
            game.Run("call FlowerBasketPanel OnNext", "call FlowerBasketPanel Hide", "call FlowerBasketPanel Show");
            Assert.Equal("1/11", game.Text("FlowerBasketPanel/pageText"));
            Assert.False(game.Find("FlowerBasketPanel/lastBtn").activeSelf);
            Assert.Equal("2", game.Text("FlowerBasketCell0/itemNum"));
        }
    }

    static (int, int)[] Stacks()
    {
        // The ?. skips null cells, and the filter also drops cells whose flowerData is null, such
        // as those emptied by a tidy. The pairs follow the order in which the list's Values are
        // returned.
        return FlowerBasketManager.Instance.seekList.Values.Where(c => c?.flowerData != null).Select(c => (c.flowerData.seekId, c.flowerNum)).ToArray();
    }

    [Fact]
    public void SortingMovesEachCountWithItsFlowerAndResetMergesEqualStacksFromTheFirstCell()
    {
        using (var game = Game.Started())
        {
            AddSeeds(2002, 4);
            AddSeeds(2001, 2);
            AddSeeds(2006, 1);
            var bag = FlowerBasketManager.Instance.seekList;
            // Cell 5 gets a second stack of seed 2001 with count 3, on a copy of cell 1's flower
            // data. Two separate stacks of one seed are now in the bag.
            bag[5] = new FlowerBasketData(Helper.Copy(bag[1].flowerData), 3) { cellId = 5 };
            // Equal growing times go by id; the level sort needs more than one pass.
            game.Run("call FlowerBasketPanel Show", "call FlowerBasketManager SortForSpawnTime");
            // After the growing-time sort, the first stack of 2001 moves ahead of 2002. The later
            // stack of 2001 stays last.
            Assert.Equal(new[] { (2001, 2), (2002, 4), (2006, 1), (2001, 3) }, Stacks());
            game.Run("call FlowerBasketManager SortForLevel");
            Assert.Equal(new[] { (2006, 1), (2001, 2), (2002, 4), (2001, 3) }, Stacks());
            game.Run("call FlowerBasketPanel Reset");
            // Reset merges the stacks of 2001 into one of 5 and packs the stacks forward, so the
            // third cell ends up with no flower data. The merged stack is second, which is why
            // FlowerBasketCell1 shows 5.
            Assert.Equal(new[] { (2006, 1), (2001, 5), (2002, 4) }, Stacks());
            Assert.Null(bag[3].flowerData);
            Assert.Equal("5", game.Text("FlowerBasketCell1/itemNum"));
            // The tidied bag's empty cells are passed over.
            game.Run("call FlowerBasketManager SortForSpawnTime");
            // A sort after the tidy still gives three stacks in growing-time order, with the
            // emptied cells left out.
            Assert.Equal(new[] { (2001, 5), (2002, 4), (2006, 1) }, Stacks());
        }
    }

    [Fact]
    public void BuyingASeedTakesItsPriceAndPutsItInTheBag()
    {
        using (var game = Game.Started())
        {
            // The first seed row is priced at 20, and the next arrow shows that the seed list has
            // more than one page.
            var shown = game.Run("call UIManager ShowMarkPanel", "show MarkCell0");
            Assert.Contains("priceText: 20", shown);
            Assert.True(game.Find("MarketPanel/nextBtn").activeSelf);
            game.Run("call MarkCell0 OnBtn", "wait 0.1");
            // 500 − 20 = 480, and the bought seed 2001 is the first stack in the bag with a count
            // of 1.
            Assert.Contains("coinText: 480", game.Run("show UIManager"));
            Assert.Equal((2001, 1), (FlowerBasketManager.Instance.seekList[0].flowerData.seekId, FlowerBasketManager.Instance.seekList[0].flowerNum));
        }
    }

    [Fact]
    public void FurnitureTravelItemsAndAnExpansionAreBoughtFromTheirTabs()
    {
        using (var game = Game.Started())
        {
            // The first furniture row takes the coins from 500 to 400. Its second text is hidden,
            // and the furniture tab has no third row showing.
            game.Run("call UIManager ShowMarkPanel", "call MarketPanel OnFurniture", "call MarkCell0 OnBtn");
            Assert.False(game.Get<MarkCell>("MarkCell0").text2Content.gameObject.activeInHierarchy);
            Assert.Contains("coinText: 400", game.Run("show UIManager"));
            Assert.False(game.Find("MarkCell2").activeSelf);
            game.Run("call MarketPanel OnTrval", "call MarkCell0 OnBtn");
            // The travel item bought becomes the only entry in TravelManager's list, and its id is
            // 7001.
            Assert.Equal(7001, TravelManager.Instance.TravelItemDataList.Single().id);
            var home = game.Run("call MarketPanel OnHome", "show MarkCell0");
            Assert.Contains("扩建二层", home);
            game.Run("call MarkCell0 OnBtn", "wait 0.1");
            // Buying the row labelled 扩建二层 sets the level to 3. It shows Level3 and its decor,
            // hides Level2, and changes the row's label to 扩建三层.
            Assert.Equal(3, PlayerData.level);
            Assert.True(game.Find("Level3").activeSelf);
            Assert.False(game.Find("Level2").activeSelf);
            Assert.True(game.Find("Level3Decor").activeSelf);
            Assert.Contains("扩建三层", game.Run("show MarkCell0"));
            Assert.Contains("coinText: 180", game.Run("show UIManager"));
        }
    }

    [Fact]
    public void BuyingShortOfCoinsOrIntoAFullBagBuysNothingAndKeepsTheCoins()
    {
        using (var game = Game.Started())
        {
            // 500 − 490 leaves 10, below the 20 of the first seed.
            PlayerData.ChangeCoin(490, false);
            game.Run("call UIManager ShowMarkPanel", "call MarkCell0 OnBtn");
            Assert.True(UIManager.Instance.ContainsPanel(PanelName.LittleMoneyPanel));
            Assert.Null(FlowerBasketManager.Instance.seekList[0]);
            Assert.False(game.Get<Button>("MarkCell0/enterBtn").interactable);
            // The true flag adds the 490 back, which restores 500.
            PlayerData.ChangeCoin(490, true);
            // Each of the cellNum cells gets a full stack of seed 2006, so there is no room left
            // for any other seed.
            for (int i = 0; i < PlayerData.cellNum; i++) AddSeeds(2006, GameConfig.maxFlowerNum);
            var shown = game.Run("call LittleMoney Hide", "call MarkCell0 OnBtn", "wait 0.1", "show UIManager", "show LittleTipPanel");
            // With a full bag the coins stay at 500, the LowSpace tip shows and no stack of 2001
            // is added.
            Assert.Contains("coinText: 500", shown);
            Assert.Contains(LocalizationManager.GetInstance.GetValue("LowSpace"), shown);
            Assert.DoesNotContain(FlowerBasketManager.Instance.seekList.Values, c => c.flowerData.seekId == 2001);
        }
    }

    [Fact]
    public void AFilterLeavesOnlyMatchingRowsAndResetShowsThemAll()
    {
        using (var game = Game.Started())
        {
            game.Run("call UIManager ShowMarkPanel", "call MarketPanel OnChoiceBtn");
            Assert.True(game.Find("ScreenPanel/seek").activeSelf);
            game.Run("call ScreenPanel SortForSeason 夏", "call ScreenPanel OnEnterBtn");
            // The summer filter leaves three seeds, so the fourth row's cell is hidden.
            Assert.Equal(new[] { 2002, 2003, 2005 }, MarketManager.Instance.m_SeekDataList.Select(s => s.id));
            Assert.False(game.Find("MarkCell3").activeSelf);
            game.Run("call MarketPanel OnChoiceBtn", "call ScreenPanel SeekSortForLevel 稀有", "call ScreenPanel OnEnterBtn");
            // Seed 2004 was not among the summer seeds, so the rarity filter does not keep the
            // season filter that came before it.
            Assert.Equal(new[] { 2003, 2004 }, MarketManager.Instance.m_SeekDataList.Select(s => s.id));
            game.Run("call MarketPanel OnChoiceBtn", "call ScreenPanel SorForColor 白", "call ScreenPanel OnEnterBtn");
            Assert.Equal(new[] { 2003, 2006 }, MarketManager.Instance.m_SeekDataList.Select(s => s.id));
            game.Run("call MarketPanel OnTrval", "call MarketPanel OnChoiceBtn");
            // On the travel tab the filter panel shows only its Travel group.
            Assert.Equal(new[] { "Travel" }, game.Get<ScreenPanel>("ScreenPanel").allObj.Where(g => g.activeSelf).Select(g => g.name));
            game.Run("call ScreenPanel TravelSort 食物", "call ScreenPanel OnEnterBtn");
            Assert.Equal(new[] { 7001, 7005 }, MarketManager.Instance.m_TravelItemDataList.Select(s => s.id));
            game.Run("call MarketPanel OnChoiceBtn", "call ScreenPanel OnReset");
            // Reset brings back all 5 travel items and all 7 seeds.
            Assert.Equal(5, MarketManager.Instance.m_TravelItemDataList.Count);
            Assert.Equal(7, MarketManager.Instance.m_SeekDataList.Count);
            // A row hidden by a filter that leaves nothing shows again for the expansion.
            game.Run("call MarketPanel OnSeek", "call MarketPanel OnChoiceBtn", "call ScreenPanel SorForColor 黑", "call ScreenPanel OnEnterBtn");
            Assert.False(game.Find("MarkCell0").activeSelf);
            Assert.Contains("扩建二层", game.Run("call MarketPanel OnHome", "show MarkCell0"));
            Assert.True(game.Find("MarkCell0").activeSelf);
        }
    }

    [Fact]
    public void TheSellListFiltersBySeasonLevelAndPrice()
    {
        using (var game = Game.Started())
        {
            // The seeds go in as 2006, 2001, 2002, one each. The price sort below returns a
            // different order.
            AddSeeds(2006, 1);
            AddSeeds(2001, 1);
            AddSeeds(2002, 1);
            game.Run("call UIManager ShowMarkPanel", "call MarketPanel OnSell", "call MarketPanel OnChoiceBtn");
            Assert.True(game.Find("ScreenPanel/SellSeek").activeSelf);
            game.Run("call ScreenPanel SellSeekSortForSeason 春", "call ScreenPanel OnEnterBtn");
            Assert.Equal(new[] { 2001 }, MarketManager.Instance.m_FlowerBasketDataList.Select(s => s.flowerData.seekId));
            game.Run("call MarketPanel OnChoiceBtn", "call ScreenPanel SellSeekSortForLevel 传说", "call ScreenPanel OnEnterBtn");
            Assert.Equal(new[] { 2006 }, MarketManager.Instance.m_FlowerBasketDataList.Select(s => s.flowerData.seekId));
            game.Run("call MarketPanel OnChoiceBtn", "call ScreenPanel SellSeekSortForPrice true", "call ScreenPanel OnEnterBtn");
            // All three come back, so the price sort does not keep the legend filter. The true
            // argument sorts them as 2001, 2002, 2006.
            Assert.Equal(new[] { 2001, 2002, 2006 }, MarketManager.Instance.m_FlowerBasketDataList.Select(s => s.flowerData.seekId));
        }
    }

    [Fact]
    public void SellingSeedsPaysPriceTimesAmountAndTheLastSeedReturnsToBuying()
    {
        using (var game = Game.Started())
        {
            AddSeeds(2004, 3);
            game.Run("call UIManager ShowMarkPanel", "call MarketPanel OnSell");
            // Selling needs no coins.
            PlayerData.ChangeCoin(500, false);
            Assert.True(game.Get<Button>("MarkCell0/enterBtn").interactable);
            PlayerData.ChangeCoin(500);
            game.Run("call MarkCell0 OnBtn");
            Assert.Equal("1", game.Text("SellPanel/showText"));
            // Three presses from 1 stop at 3, the size of the stack.
            game.Run("call SellPanel Add", "call SellPanel Add", "call SellPanel Add");
            Assert.Equal("3", game.Text("SellPanel/showText"));
            // Selling 2 of seed 2004 pays 50 (2 × 25), so the coins go to 550 and 1 seed is left.
            game.Run("call SellPanel Reduce", "call SellPanel OnEnterBtn", "wait 0.5");
            Assert.Contains("coinText: 550", game.Run("show UIManager"));
            Assert.Equal(1, FlowerBasketManager.Instance.seekList[0].flowerNum);
            // A tidied bag's empty cells hold no seed.
            game.Run("call FlowerBasketPanel Reset", "call MarkCell0 OnBtn", "call SellPanel OnEnterBtn", "wait 0.5");
            // Selling the last seed empties its cell and sends the market back to buying with the
            // sell tab covered. Asking to sell again shows the LowSeek tip.
            Assert.Null(FlowerBasketManager.Instance.seekList[0]);
            Assert.Equal(MarketType.Seek, MarketManager.Instance.marketType);
            Assert.True(game.Find("MarketPanel/sellHide").activeSelf);
            Assert.Contains(LocalizationManager.GetInstance.GetValue("LowSeek"), game.Run("call MarketPanel OnSell", "show LittleTipPanel"));
        }
    }

    [Fact]
    public void SellingAWholeStackDropsItsRowAndSixKindsPageFromTheFirstPress()
    {
        using (var game = Game.Started())
        {
            game.Run("call UIManager ShowMarkPanel");
            // The bag gets six kinds: two of 2001 and one each of the rest. The next arrow on the
            // sell list shows that they take more than one page from the first view.
            AddSeeds(2001, 2);
            foreach (var id in new[] { 2002, 2003, 2004, 2005, 2006 }) AddSeeds(id, 1);
            game.Run("call MarketPanel OnSell");
            Assert.True(game.Find("MarketPanel/nextBtn").activeSelf);
            // Back to buying from the sell list's second page, the seeds start on page one.
            Assert.Contains("玫瑰种子", game.Run("call MarketPanel OnNext", "call MarketPanel OnBuy", "show MarkCell0"));
            game.Run("call MarketPanel OnSell");
            game.Run("call MarkCell0 OnBtn", "call SellPanel Add", "call SellPanel OnEnterBtn", "wait 0.5");
            // Pressing the first row gives an amount of 1, and Add makes it 2. Two seeds of 2001
            // at 10 each take the coins from 500 to 520.
            Assert.Contains("coinText: 520", game.Run("show UIManager"));
            // The sold-out row for 2001 is gone, so the list begins at 2002, and the first row
            // shows that seed's count of 1.
            Assert.Equal(new[] { 2002, 2003, 2004, 2005, 2006 }, MarketManager.Instance.m_FlowerBasketDataList.Select(c => c.flowerData.seekId));
            Assert.Equal("1", game.Text("MarkCell0/seekNum"));
        }
    }
}

/*
 * Drives a started game through scripted taps, calls and waits, and checks the shop's state after
 * each step. It covers stocking and emptying flowerpots from the flower bag, customers who buy by
 * bubble tap or at the counter, level-ups, and making and placing bouquets. WithFlowers sets up a
 * game with one flower stack, OnlyGuest finds the single customer, and every test wraps its game
 * in using so it is disposed at the end. Customer tests depend on the game's timing, so each wait
 * is sized to land before or after an arrival, a sale or an exit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Shop jobs: stocking pots, customers buying, making bouquets.</summary>
public class ShopTests
{
    static Game WithFlowers(int id, int num)
    {
        // The game starts before the stack is added, so the stack sits where the tests read it as
        // flowerList[0] and PutawayCell0.
        var game = Game.Started();
        FlowerBasketManager.Instance.AddBasket(BasketType.花朵, GameTool.Instance.GetFlower(id), num);
        return game;
    }

    static Guest OnlyGuest()
    {
        // Gives null when no Guest is active, which the tests use to show that no customer has
        // come yet. With several customers only one would come back, so callers use it only where
        // at most one is expected.
        return Object.FindObjectOfType<Guest>();
    }

    [Fact]
    public void APotTakesUpToTenOfAStackAndTakingItDownPutsThemBack()
    {
        using (var game = WithFlowers(1001, 12))
        {
            game.Run("call UIManager ShowShop", "tap Flowerpot0");
            Assert.True(UIManager.Instance.ContainsPanel(PanelName.PutawayPanel));
            // The pot takes ten of the stack of 12, so it shows 10 and 12 − 10 = 2 stay in the
            // bag. FlowerNum counts stocked pots, not flowers, hence 1.
            game.Run("tap PutawayCell0", "wait 0.5");
            Assert.Equal("10", game.Text("Flowerpot0/numText"));
            Assert.True(game.Find("Flowerpot0/Bush").activeSelf);
            Assert.Equal(2, FlowerBasketManager.Instance.flowerList[0].flowerNum);
            Assert.Equal(1, ShopManager.Instance.FlowerNum);
            // Tapping a stocked pot opens the take-down card instead of the putaway panel, and Run
            // returns the card's text.
            var card = game.Run("tap Flowerpot0", "show PutdownPanel");
            Assert.Contains("numText: 10", card);
            game.Run("call PutdownPanel OnDown", "wait 0.5");
            // All ten go back to the same stack, 2 + 10 = 12, and the pot's count label hides.
            Assert.Equal(12, FlowerBasketManager.Instance.flowerList[0].flowerNum);
            Assert.False(game.Find("Flowerpot0/numText").activeSelf);
            Assert.Equal(0, ShopManager.Instance.FlowerNum);
            // An empty cell of the tidied bag stocks nothing.
            game.Run("call FlowerBasketPanel OnFlower", "call FlowerBasketPanel Reset", "tap Flowerpot1", "tap PutawayCell1");
            Assert.Equal(0, ShopManager.Instance.FlowerNum);
            Assert.False(game.Find("Flowerpot1/numText").activeSelf);
            // Cell 0 of the tidied bag still holds the 12 flowers, so pot 1 takes 10 of them and
            // leaves 2.
            game.Run("tap PutawayCell0");
            Assert.Equal(1, ShopManager.Instance.FlowerNum);
            // A full bag whose stack of the pot's flower is full too refuses them, and they stay in
            // their pot.
            while (FlowerBasketManager.Instance.AddBasket(BasketType.花朵, GameTool.Instance.GetFlower(1002), GameConfig.maxFlowerNum)) { }
            // Tops the stack up from 2 to 2 + (maxFlowerNum − 2) = maxFlowerNum, which leaves the
            // ten in pot 1 nowhere to go.
            FlowerBasketManager.Instance.AddBasket(BasketType.花朵, GameTool.Instance.GetFlower(1001), GameConfig.maxFlowerNum - 2);
            // Any tip left from earlier steps is hidden first, so the content read below comes
            // from the failed take-down.
            game.Run("call LittleTipPanel Hide", "wait 0.5", "tap Flowerpot1", "call PutdownPanel OnDown", "wait 0.5");
            Assert.Equal(LocalizationManager.GetInstance.GetValue("LowSpace"), game.Text("LittleTipPanel/content"));
            Assert.Equal("10", game.Text("Flowerpot1/numText"));
            Assert.Equal(1, ShopManager.Instance.FlowerNum);
        }
    }

    [Fact]
    public void AnEmptyBagLeavesTheShopTipAndBouquetPotsTakeOneBouquet()
    {
        using (var game = Game.Started())
        {
            // The empty cells of a tidied bag hold no flower.
            game.Run("call FlowerBasketPanel OnFlower", "call FlowerBasketPanel Reset", "call UIManager ShowShop", "tap Flowerpot0");
            Assert.Equal(LocalizationManager.GetInstance.GetValue("ShopLowFlower"), game.Text("LittleTipPanel/content"));
            // Calling ShowFlower directly also stops at the tip.
            game.Run("call Flowerpot0 ShowFlower");
            Assert.False(UIManager.Instance.ContainsPanel(PanelName.PutawayPanel));
            game.Run("call LittleTipPanel Hide", "wait 0.5");
            // Bouquets go into their own list and are identified by flowerShuId rather than by a
            // flower id.
            FlowerBasketManager.Instance.AddBasket(BasketType.花束, new FlowerData { flowerShuId = 3001 }, 2);
            // A bouquet pot takes a single bouquet from the stack of 2, leaving 1.
            game.Run("tap FlowerpotShu0", "tap PutawayCell0", "wait 0.5");
            Assert.Equal("1", game.Text("FlowerpotShu0/numText"));
            Assert.Equal(1, FlowerBasketManager.Instance.flowerShuList[0].flowerNum);
        }
    }

    [Fact]
    public void TheDecorationsOfLevelsThreeToFiveShowFromThoseLevels()
    {
        using (var game = Game.Started())
        {
            Assert.False(game.Find("Level3Decor").activeSelf);
            PlayerData.ChangeLevel(3);
            // The short wait lets the level change reach the decorations before they are read.
            game.Run("wait 0.1");
            Assert.True(game.Find("Level4Decor").activeSelf);
            Assert.False(game.Find("Level5Decor").activeSelf);
        }
    }

    [Fact]
    public void ACustomerTappedOnTheBubblePaysForTheFlowerAndWalksOut()
    {
        using (var game = WithFlowers(1001, 10))
        {
            // Ten flowers go into pot 0 so that customers have something to buy.
            game.Run("call UIManager ShowShop", "tap Flowerpot0", "tap PutawayCell0", "wait 0.5");
            // No customer exists 5.5 s in, but one does by 7.5 s. The bubble is looked up 4 s
            // after that.
            game.Run("wait 5");
            Assert.Null(OnlyGuest());
            game.Run("wait 2");
            var guest = OnlyGuest();
            Assert.NotNull(guest);
            game.Run("wait 4");
            var bubble = guest.GetComponentsInChildren<GuestSp>().Single();
            game.Run("tap " + guest.name + "/" + bubble.name, "wait 0.5");
            // Tapping the bubble sells one flower: the 500 starting coins become 510 and the pot
            // drops from 10 to 9.
            Assert.Contains("coinText: 510", game.Run("show UIManager"));
            Assert.Equal("9", game.Text("Flowerpot0/numText"));
            game.Run("wait 4");
            // Within 4 s the customer has left and been deactivated, and guestNum is back to 0.
            Assert.False(guest.gameObject.activeInHierarchy);
            Assert.Equal(0, ShopManager.Instance.guestNum);
        }
    }

    [Fact]
    public void ACustomerNotTappedPaysAtTheCounterWithTheCat()
    {
        using (var game = WithFlowers(1001, 1))
        {
            // One flower is stocked and the customer is left untapped. By 11 s the customer is in
            // the shop.
            game.Run("call UIManager ShowShop", "tap Flowerpot0", "tap PutawayCell0", "wait 11");
            var guest = OnlyGuest();
            game.Run("wait 10");
            // At 21 s the cat is selling but has not paid yet, so the coins are still 500.
            Assert.True(game.Get<CatMove>("CatMove").isSell);
            Assert.Contains("coinText: 500", game.Run("show UIManager"));
            game.Run("wait 10");
            Assert.False(game.Get<CatMove>("CatMove").isSell);
            // Ten seconds later the sale is done: 500 + 10 = 510, the single flower is gone and no
            // pot is stocked.
            Assert.Contains("coinText: 510", game.Run("show UIManager"));
            Assert.False(game.Find("Flowerpot0/numText").activeSelf);
            Assert.Equal(0, ShopManager.Instance.FlowerNum);
            game.Run("wait 8");
            Assert.False(guest.gameObject.activeInHierarchy);
        }
    }

    static void TapBubble(Game game)
    {
        var guest = OnlyGuest();
        game.Run("tap " + guest.name + "/" + guest.GetComponentsInChildren<GuestSp>().Single().name);
    }

    [Fact]
    public void ACustomerBackFromThePoolToAnEmptyShopWantsNothingStockedDuringItsWalkIn()
    {
        using (var game = WithFlowers(1001, 2))
        {
            // Two flowers are stocked. The first customer buys one through its bubble, which
            // leaves one.
            game.Run("call UIManager ShowShop", "tap Flowerpot0", "tap PutawayCell0", "wait 0.5", "wait 12");
            TapBubble(game);
            // The customer present 29 s later buys the last flower, so no pot is stocked.
            game.Run("wait 29");
            var guest = OnlyGuest();
            TapBubble(game);
            Assert.Equal(0, ShopManager.Instance.FlowerNum);
            game.Run("wait 16");
            // With nothing stocked, the same customer is still in the shop 16 s later.
            Assert.Same(guest, OnlyGuest());
            FlowerBasketManager.Instance.AddBasket(BasketType.花朵, GameTool.Instance.GetFlower(1001), 1);
            // Restocking one flower makes that customer leave within 10 s without buying, so the
            // pot stays stocked and FlowerNum is 1.
            game.Run("tap Flowerpot0", "tap PutawayCell0", "wait 10");
            Assert.False(guest.gameObject.activeInHierarchy);
            Assert.Equal(1, ShopManager.Instance.FlowerNum);
        }
    }

    [Fact]
    public void WithNothingStockedCustomersWalkInAndStraightOut()
    {
        using (var game = Game.Started())
        {
            // With no pot stocked, the first customer arrives by 11 s without a bubble, is gone 8
            // s later and pays nothing.
            game.Run("call UIManager ShowShop", "wait 11");
            var guest = OnlyGuest();
            Assert.False(guest.GetComponentsInChildren<GuestSp>().Any());
            game.Run("wait 8");
            Assert.False(guest.gameObject.activeInHierarchy);
            Assert.Contains("coinText: 500", game.Run("show UIManager"));
        }
    }

    [Fact]
    public void ALevelUpSendsOutOnlyTheCustomersStillInTheShopAndKeepsCustomersComing()
    {
        using (var game = WithFlowers(1001, 10))
        {
            // Customers come and go for 40 s while no pot is stocked, before the level change.
            game.Run("call UIManager ShowShop", "wait 40");
            PlayerData.ChangeLevel(3);
            game.Run("wait 0.1");
            // Changing level clears both the shop's customer count and its list of customers.
            Assert.Equal(0, ShopManager.Instance.guestNum);
            Assert.Empty(ShopManager.Instance.AllGuest);
            // Stocking afterwards brings a new customer within 11 s, drawn from a people list that
            // now holds Guest_Dog and not Main_dog.
            game.Run("tap Flowerpot0", "tap PutawayCell0", "wait 11");
            Assert.Contains(PoolType.Guest_Dog, ShopManager.Instance.PeopleList);
            Assert.DoesNotContain(PoolType.Main_dog, ShopManager.Instance.PeopleList);
            Assert.NotNull(OnlyGuest());
        }
    }

    [Fact]
    public void ThreeFlowersMakeTheBouquetTheirColoursMatch()
    {
        using (var game = WithFlowers(1001, 3))
        {
            // Before any bouquet has been made, asking for the recipe list shows the LowMakeWay
            // tip.
            Assert.Contains(LocalizationManager.GetInstance.GetValue("LowMakeWay"),
                game.Run("call FlowerShuMakePanel Show", "call FlowerShuMakePanel ShowMarkWay", "show LittleTipPanel"));
            // Each tap moves one flower of cell 0 into the merge slots. With two of the three
            // placed, the make button stays disabled.
            game.Run("call LittleTipPanel Hide", "tap FlowerShuCell0", "tap FlowerShuCell0");
            Assert.False(game.Get<Button>("FlowerShuMakePanel/markBtn").interactable);
            game.Run("tap FlowerShuCell0");
            Assert.True(game.Get<Button>("FlowerShuMakePanel/markBtn").interactable);
            // Tapping a merge slot sends its flower back, so the slot image clears and the button
            // disables again. Three flowers went out and one came back, so cell 0 shows 1.
            game.Run("tap MergeCell0");
            Assert.False(game.Get<Image>("MergeCell0/flowerImage").enabled);
            Assert.False(game.Get<Button>("FlowerShuMakePanel/markBtn").interactable);
            Assert.Equal("1", game.Text("FlowerShuCell0/flowerNum"));
            // The third flower goes back in and OnMark makes the bouquet, using up the whole stack
            // so flowerList[0] becomes null.
            var made = game.Run("tap FlowerShuCell0", "call FlowerShuMakePanel OnMark", "show SuccessMarkPanel");
            Assert.Contains("红色花束", made);
            Assert.Null(FlowerBasketManager.Instance.flowerList[0]);
            // PutFlowerBasket stores the bouquet in the bouquet bag, and its recipe then appears
            // in the recipe list.
            game.Run("call SuccessMarkPanel PutFlowerBasket");
            Assert.Equal(3001, FlowerBasketManager.Instance.flowerShuList[0].flowerData.flowerShuId);
            Assert.Contains("红色花束", game.Run("call FlowerShuMakePanel ShowMarkWay", "wait 0.5", "show MarkWayPanel"));
        }
    }

    [Fact]
    public void ABouquetGoesOntoAFreeBouquetPotOrLeavesATip()
    {
        using (var game = WithFlowers(1002, 3))
        {
            // Three of flower 1002 make a bouquet. PutAway sets it on the first bouquet pot and
            // closes the result panel.
            game.Run("call FlowerShuMakePanel Show", "tap FlowerShuCell0", "tap FlowerShuCell0", "tap FlowerShuCell0", "call FlowerShuMakePanel OnMark");
            game.Run("call SuccessMarkPanel PutAway");
            Assert.Equal(3004, ShopManager.Instance.flowerpotShuList[0].flowerData.flowerShuId);
            Assert.False(game.Find("SuccessMarkPanel").activeSelf);
            // With every bouquet pot marked as taken, PutAway has nowhere to put the second
            // bouquet. It shows the LowFlowerShu tip and keeps the panel open.
            foreach (var pot in ShopManager.Instance.flowerpotShuList) pot.isHave = true;
            FlowerBasketManager.Instance.AddBasket(BasketType.花朵, GameTool.Instance.GetFlower(1002), 3);
            game.Run("call FlowerShuMakePanel Hide", "call FlowerShuMakePanel Show", "tap FlowerShuCell0", "tap FlowerShuCell0", "tap FlowerShuCell0");
            game.Run("call FlowerShuMakePanel OnMark", "call SuccessMarkPanel PutAway");
            Assert.Equal(LocalizationManager.GetInstance.GetValue("LowFlowerShu"), game.Text("LittleTipPanel/content"));
            Assert.True(game.Find("SuccessMarkPanel").activeSelf);
        }
    }

    [Fact]
    public void TheBouquetMakerPagesTheWholeFlowerBagNineCellsAPage()
    {
        using (var game = Game.Started())
        {
            // A stack of 4 is written straight into bag cell 98. Pages hold nine cells and 98 = 9
            // × 10 + 8, so it shows on page 10 (counting from 0) as FlowerShuCell8.
            FlowerBasketManager.Instance.flowerList[98] = new FlowerBasketData(GameTool.Instance.GetFlower(1001), 4) { cellId = 98 };
            game.Run("call FlowerShuMakePanel Show");
            // After nine OnNext calls the next button is still shown. The tenth reaches the last
            // page and hides it.
            for (int page = 1; page < 10; page++) game.Run("call FlowerShuMakePanel OnNext");
            Assert.True(game.Find("FlowerShuMakePanel/nextBtn").activeSelf);
            game.Run("call FlowerShuMakePanel OnNext");
            Assert.False(game.Find("FlowerShuMakePanel/nextBtn").activeSelf);
            Assert.Equal("4", game.Text("FlowerShuCell8/flowerNum"));
            // Cells past the bag's size are hidden.
            PlayerData.cellNum = 4;
            // Hide and Show rebuild the page so that the smaller cellNum is read.
            game.Run("call FlowerShuMakePanel Hide", "call FlowerShuMakePanel Show");
            Assert.True(game.Find("FlowerShuCell4").activeSelf);
            Assert.False(game.Find("FlowerShuCell5").activeSelf);
        }
    }
}

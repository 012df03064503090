/*
 * Drives a started game through scripted commands (call, tap, wait, show) and checks travel,
 * achievements, the album and letters by reading UI objects and manager state after each step.
 * Each test opens its own game in a using block, so it is disposed at the end. The two static
 * helpers fill the five travel slots through the market so that a trip can start. Steps must run
 * in order, because later commands act on panels opened by earlier ones. Checks read shared
 * singletons such as PlayerData, TravelManager and FlowerBasketManager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Travel, achievements, album and letters.</summary>
public class TravelTests
{
    /// <summary>Fills every travel slot by buying its item in the market's travel tab.</summary>
    static void FillSlots(Game game)
    {
        // The travel panel must be shown before its choice cells can be tapped.
        game.Run("call TravelPanel Show");
        // There are five slots, indexed 0 to 4. Each tap opens the market and buying the first
        // cell closes it again, which the two asserts check for every slot.
        for (int i = 0; i < 5; i++)
        {
            game.Run("tap TravelChoiceCell" + i);
            Assert.True(UIManager.Instance.ContainsPanel(PanelName.MarketPanel));
            game.Run("call MarkCell0 OnBtn");
            Assert.False(UIManager.Instance.ContainsPanel(PanelName.MarketPanel));
        }
    }

    /// <summary>Buys a bento for the food slot and the first item for the others, then goes to the second town.</summary>
    static void GoWithABento(Game game)
    {
        // Slot 0 takes the market's second cell, MarkCell1, while slots 1 to 4 below take the
        // first cell.
        game.Run("call TravelPanel Show", "tap TravelChoiceCell0", "call MarkCell1 OnBtn");
        for (int i = 1; i < 5; i++) game.Run("tap TravelChoiceCell" + i, "call MarkCell0 OnBtn");
        // Picks the ground, selects the second map and sets off, in that order.
        game.Run("call TravelPanel OnChoiceGroundBtn", "call TravelPanel OnMap2", "call TravelPanel OnGoBtn");
    }

    [Fact]
    public void ATripUsesTheItemsAndBringsBackSeedsAndAPostcard()
    {
        using (var game = Game.Started())
        {
            FillSlots(game);
            // After five purchases the coin text reads 330.
            Assert.Contains("coinText: 330", game.Run("show UIManager"));
            Assert.True(game.Get<Button>("TravelPanel/choiceGroundBtn").interactable);
            // A second OnMap2 call leaves the go button disabled, so it deselects the map, and the
            // third call below selects it again.
            game.Run("call TravelPanel OnChoiceGroundBtn", "call TravelPanel OnMap2", "call TravelPanel OnMap2");
            Assert.False(game.Get<Button>("TravelPanel/goBtn").interactable);
            game.Run("call TravelPanel OnMap2");
            // Seeding Unity's random generator makes the trip length and rewards repeatable, which
            // gives the exact 234 asserted below.
            UnityEngine.Random.InitState(13);
            game.Run("call TravelPanel OnGoBtn");
            Assert.True(PlayerData.toTravel);
            Assert.Equal(234, PlayerData.startTravelTime);
            // Starting the trip takes every slotted item, leaving the stock list empty, and the
            // travel button stays disabled while away.
            Assert.Empty(TravelManager.Instance.TravelItemDataList);
            Assert.False(game.Get<Button>("TravelPanel/travelBtn").interactable);
            // Waiting the full trip time ends it: the travel button becomes usable again and the
            // end panel appears.
            game.Run("wait 234");
            Assert.True(game.Get<Button>("TravelPanel/travelBtn").interactable);
            Assert.True(game.Find("TravelEndPanel").activeSelf);
            Assert.Equal("2", game.Text("GainCell0/ItemNum"));
            Assert.True(game.Find("GainCell1").activeSelf);
            // The half-second wait lets the info popup open, and it must show the same name as the
            // tapped gain cell.
            game.Run("tap GainCell0", "wait 0.5");
            Assert.True(game.Find("ShowCellInfo").activeSelf);
            Assert.Equal(game.Text("GainCell0/Name"), game.Text("ShowCellInfo/name"));
            game.Run("call ShowCellInfo OnClose", "call TravelEndPanel Hide", "wait 0.5");
            Assert.False(PlayerData.toTravel);
            // Closing the end panel banks the rewards: two seeds of level 稀有 in the first seed
            // slot, and postcard 4001 marked as got.
            Assert.Equal(2, FlowerBasketManager.Instance.seekList[0].flowerNum);
            Assert.Equal(FlowerLevel.稀有, FlowerBasketManager.Instance.seekList[0].flowerData.flowerLevel);
            Assert.True(GameTool.Instance.GetPostcard(4001).isGet);
        }
    }

    [Fact]
    public void ATripWithATownBonusTakesTheTimeOfATripWithoutOne()
    {
        using (var game = Game.Started())
        {
            GoWithABento(game);
            Assert.True(PlayerData.toTravel);
            // A trip set up by GoWithABento must start with a time between 60 and 120.
            Assert.InRange(PlayerData.startTravelTime, 60, 120);
        }
    }

    [Fact]
    public void ATripWhoseItemsMakeNoRecipeHasNoBonusAfterOneThatDid()
    {
        using (var game = Game.Started())
        {
            FillSlots(game);
            game.Run("call TravelPanel OnChoiceGroundBtn", "call TravelPanel OnMap2", "call TravelPanel OnGoBtn");
            // With every slot bought from the first market cell, the trip time falls between 120
            // and 300.
            Assert.InRange(PlayerData.startTravelTime, 120, 300);
            // Waits out the exact stored trip time, then closes the end panel so that the next
            // trip can begin.
            game.Run("wait " + PlayerData.startTravelTime, "call TravelEndPanel Hide", "wait 0.5");
            // Without the town recipe, the next trip's items make none.
            GameTool.Instance.TravelDataList.RemoveAll(r => r.foodId == 7005);
            // The second trip, after the recipe entry with food id 7005 is removed, must still
            // start with a time between 60 and 120.
            GoWithABento(game);
            Assert.True(PlayerData.toTravel);
            Assert.InRange(PlayerData.startTravelTime, 60, 120);
        }
    }

    [Fact]
    public void AStockedItemIsChosenFromTheChooserFourAPage()
    {
        using (var game = Game.Started())
        {
            // Opens the market's travel tab and buys its first item twice, leaving a single stock
            // entry holding 2.
            game.Run("call UIManager ShowMarkPanel", "call MarketPanel OnTrval", "call MarkCell0 OnBtn", "call MarkCell0 OnBtn", "call MarketPanel Hide");
            Assert.Equal(2, TravelManager.Instance.TravelItemDataList.Single().ItemNum);
            // Tapping a slot while stock exists opens the chooser rather than the market.
            game.Run("call TravelPanel Show", "tap TravelChoiceCell0", "wait 0.5");
            Assert.True(game.Find("TravelChoicePanel").activeSelf);
            Assert.Equal("2", game.Text("TravelCell0/icon/itemNum"));
            // Only one stocked item exists, so the second cell of the page shows no icon and no
            // usable button.
            Assert.False(game.Find("TravelCell1/icon").activeSelf);
            Assert.False(game.Get<TravelCell>("TravelCell1").useBtn.gameObject.activeInHierarchy);
            // Using the item fills slot 0 and takes one from the stock, 2 down to 1.
            game.Run("tap TravelCell0/icon/useBtn", "wait 0.5");
            Assert.True(game.Get<TravelChoiceCell>("TravelChoiceCell0").isHave);
            Assert.Equal(1, TravelManager.Instance.TravelItemDataList.Single().ItemNum);
            // Hiding the travel panel without setting off returns the slotted item, so the stock
            // goes back to 2.
            game.Run("call TravelPanel Hide", "wait 0.5");
            Assert.Equal(2, TravelManager.Instance.TravelItemDataList.Single().ItemNum);
        }
    }

    [Fact]
    public void AnEarnedAchievementComesFirstAndItsRewardIsPaidOnce()
    {
        using (var game = Game.Started())
        {
            AchievementManager.Instance.AddAchievement(30028);
            // Adding the achievement raises the new-item marker and a tip with the localized
            // NewAchievement text.
            Assert.True(game.Find("NewItem").activeSelf);
            Assert.Equal(LocalizationManager.GetInstance.GetValue("NewAchievement"), game.Text("GetTip/content"));
            // Opening the panel lists the earned achievement first and clears the marker, while
            // the next cell shows no reward button.
            game.Run("call AchievementPanel Show");
            Assert.Contains("老练园丁", game.Text("AchievementCell0/titleText"));
            Assert.False(game.Get<AchievementCell>("AchievementCell1").getRewardBtn.gameObject.activeSelf);
            Assert.False(game.Find("NewItem").activeSelf);
            // Taking the reward sets the special coins to 7, marks the achievement rewarded and
            // empties the unclaimed list.
            game.Run("tap AchievementCell0/UnlockArry0/getRewardBtn", "wait 0.5");
            Assert.Contains("spCoinText: 7", game.Run("show UIManager"));
            Assert.True(AchievementManager.Instance.achievementDataList.Single(a => a.id == 30028).isGetReward);
            Assert.Empty(AchievementManager.Instance.unGetRewardDataList);
            // Once paid, the achievement sits third in the other list, and its cell shows complete
            // with the claim button gone.
            Assert.Equal(30028, AchievementManager.Instance.otherAchievementDataList[2].id);
            Assert.False(game.Find("AchievementCell2/UnlockArry0/getRewardBtn").activeSelf);
            Assert.True(game.Find("AchievementCell2/compelete").activeSelf);
        }
    }

    [Fact]
    public void TheAlbumOpensHarvestedFlowersAndCollectedPostcards()
    {
        using (var game = Game.Started())
        {
            // Marks flower 1002 as harvested through PlayerPrefs and adds postcard 4003 before the
            // album opens.
            PlayerPrefs.SetInt("Flower_1002", 1);
            AchievementManager.Instance.AddPostCard(4003);
            // An empty slot of the album's tab objects is passed over.
            game.Get<AchievementPanel>("AchievementPanel").allChanges[2] = null;
            game.Run("call AchievementPanel Show", "call AchievementPanel ShowArchiveContent");
            // With a single page the text reads 1/1. Cell 0 stays locked, cell 1 opens and cell 8
            // is hidden.
            Assert.Equal("1/1", game.Text("AchievementPanel/pageText"));
            Assert.False(game.Get<Button>("ArchiveCell0/OnBtn").enabled);
            Assert.True(game.Get<Button>("ArchiveCell1/OnBtn").enabled);
            Assert.False(game.Find("ArchiveCell8").activeSelf);
            game.Run("tap ArchiveCell1/OnBtn", "wait 0.5");
            // Opening the unlocked flower shows its name, 向日葵.
            Assert.Equal("向日葵", game.Text("ShowArchiPanel/name"));
            game.Run("call ShowArchiPanel Hide", "call AchievementPanel OnPostcard", "wait 0.5");
            // On the postcard tab cell 2 opens, cell 0 stays locked and cell 4 is hidden.
            Assert.False(game.Get<Button>("ArchiveCell0/OnBtn").enabled);
            Assert.True(game.Get<Button>("ArchiveCell2/OnBtn").enabled);
            Assert.False(game.Find("ArchiveCell4").activeSelf);
        }
    }

    [Fact]
    public void ALetterIsAnsweredWithTheAskedFlowersAndItsReplyPaysOnce()
    {
        using (var game = Game.Started())
        {
            // A new game already has an unread letter, so the NewLetter2 marker is on.
            Assert.True(game.Find("NewLetter2").activeSelf);
            game.Run("call UIManager ShowPostcard");
            Assert.Equal("想要玫瑰", game.Text("Postbox0/title"));
            Assert.True(game.Get<Image>("Postbox0/red").enabled);
            // Opening the first two letters clears the first one's unread dot and turns the marker
            // off.
            game.Run("call Postbox0 OnBtn", "call Postbox1 OnBtn");
            Assert.False(game.Get<Image>("Postbox0/red").enabled);
            Assert.False(game.Find("NewLetter2").activeSelf);
            // Adding items while the bag has none of the asked flowers shows the localized LowItem
            // tip.
            game.Run("call Postbox0 OnBtn", "call DistributionPanel OnAddItem");
            Assert.Equal(LocalizationManager.GetInstance.GetValue("LowItem"), game.Text("LittleTipPanel/content"));
            game.Run("call LittleTipPanel Hide", "wait 0.5");
            // Three of flower 1001 go into the bag before the letter is answered.
            FlowerBasketManager.Instance.AddBasket(BasketType.花朵, GameTool.Instance.GetFlower(1001), 3);
            // The empty cells of a tidied bag are passed over.
            game.Run("call FlowerBasketPanel OnFlower", "call FlowerBasketPanel Reset");
            game.Run("call DistributionPanel OnAddItem", "call DistributionPanel OnDistributionBtn");
            // Sending takes two of the three flowers, leaving one, and adds a reply, which brings
            // the open letters to three and turns the marker back on.
            Assert.Equal(1, FlowerBasketManager.Instance.flowerList[0].flowerNum);
            Assert.Equal(3, PostboxManager.Instance.openLetterDataList.Count);
            Assert.True(game.Find("NewLetter2").activeSelf);
            Assert.Equal("谢谢你的玫瑰", game.Text("Postbox2/title"));
            Assert.True(game.Get<Image>("Postbox2/red").enabled);
            // Opening the reply clears the marker and shows its reply part.
            game.Run("call DistributionPanel Hide", "wait 0.5", "call Postbox2 OnBtn", "wait 0.5");
            Assert.False(game.Find("NewLetter2").activeSelf);
            Assert.True(game.Find("DistributionPanel/reply").activeSelf);
            game.Run("call DistributionPanel OnGetReward");
            // Claiming the reward raises the coins to 700 and swaps the get button for the already
            // button.
            Assert.Contains("coinText: 700", game.Run("show UIManager"));
            Assert.False(game.Find("DistributionPanel/getBtn").activeSelf);
            Assert.True(game.Find("DistributionPanel/alreadyBtn").activeSelf);
            // The answered marks stay on however often the postbox is drawn.
            game.Run("call PostboxPanel InitCell", "call PostboxPanel InitCell");
            Assert.True(game.Find("Postbox0/complte").activeSelf);
            Assert.True(game.Find("Postbox2/complte").activeSelf);
        }
    }

    [Fact]
    public void ALetterThatRewardsSeedsGivesSeedsOfTheirFlowerAndSendsOnlyWhenTheFlowersAreChosen()
    {
        using (var game = Game.Started())
        {
            // Three of flower 1002 go into the bag so that the asked flowers can be added.
            FlowerBasketManager.Instance.AddBasket(BasketType.花朵, GameTool.Instance.GetFlower(1002), 3);
            game.Run("call UIManager ShowPostcard", "call Postbox1 OnBtn");
            // The send button stays disabled until flowers have been added.
            Assert.False(game.Get<Button>("DistributionPanel/distributionBtn").interactable);
            game.Run("call DistributionPanel OnAddItem", "call DistributionPanel OnDistributionBtn", "call DistributionPanel Hide", "wait 0.5");
            // Claiming the reply's reward puts seeds into the first seed slot.
            game.Run("call Postbox2 OnBtn", "call DistributionPanel OnGetReward");
            var seeds = FlowerBasketManager.Instance.seekList[0];
            // The seeds have seek id 2004 and flower id 1004, there are two of them, and their
            // spawn time is 120.
            Assert.Equal((2004, 1004, 2), (seeds.flowerData.seekId, seeds.flowerData.id, seeds.flowerNum));
            Assert.Equal(120, seeds.flowerData.spawnTime);
        }
    }
}

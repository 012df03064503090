/*
 * Each fact drives the game through its static classes and checks one rule by its visible result:
 * the coin balance and its label, a save round trip, a dialogue line, the typing of event
 * listeners, table lookups and localized texts. Facts that need the running game sit inside using
 * on Game.Started and read labels through game.Text by a path of object names. The event and table
 * facts use the static classes alone, and the text fact runs each check under Game.InLanguage with
 * a locale string. PlayerData and EventCenter are static, so values one fact sets stay visible to
 * later facts unless something resets them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules everything rests on: amounts, the save file, events, tables and texts.</summary>
public class CoreTests
{
    [Fact]
    public void CoinsAddAcrossUnitsAndASpendLargerThanTheBalanceChangesNothing()
    {
        using (var game = Game.Started())
        {
            // The balance is a mantissa plus a unit index: 1.0001 in unit 2 with the label 1M is
            // 1,000,100 coins, so the game starts from 500 and the label drops the fraction.
            PlayerData.ChangeCoin(999600);
            // Rounding to six places lets the tuple compare despite floating-point error in the
            // stored mantissa.
            Assert.Equal((1.0001, 2), (Math.Round(PlayerData.coin, 6), PlayerData.coinUnit));
            Assert.Equal("1M", game.Text("UIManager/coinText"));

            // With false the amount is taken away; 2,000,000 is more than the 1,000,100 held, so
            // the call returns false and the balance stays as it was.
            Assert.False(PlayerData.ChangeCoin(2000000, false));
            Assert.Equal((1.0001, 2), (Math.Round(PlayerData.coin, 6), PlayerData.coinUnit));

            // 1,000,100 less 100 is exactly 1,000,000, which is still kept as 1.0 in unit 2.
            Assert.True(PlayerData.ChangeCoin(100, false));
            Assert.Equal((1.0, 2), (Math.Round(PlayerData.coin, 6), PlayerData.coinUnit));
        }
    }

    [Fact]
    public void TheSaveWrittenByHelperSaveIsReadBackByHelperLoad()
    {
        using (var game = Game.Started())
        {
            var seed = GameTool.Instance.GetFlower(1003);
            seed.seekId = 2003;
            FlowerBasketManager.Instance.AddBasket(BasketType.种子, seed, 4);
            Helper.Save();
            // Clearing gameData makes the checks below read only what Load rebuilt from the save,
            // not the object Save wrote out.
            GameManager.gameData = null;
            Helper.Load();
            Assert.Equal(2003, GameManager.gameData.seekList[0].flowerData.seekId);
            Assert.Equal(4, GameManager.gameData.seekList[0].flowerNum);
            Assert.Equal(FlowerState.种子, GameManager.gameData.seekList[0].flowerData.flowerState);
        }
    }

    [Fact]
    public void ADialogueLineShowsTheTextItIsGiven()
    {
        using (var game = Game.Started())
        {
            var line = PoolManager.Instance.GetObj(PoolType.LeftDialogue).GetComponent<Dialogue>();
            line.Init("你好");
            Assert.Equal("你好", line.GetComponentInChildren<UnityEngine.UI.Text>().text);
        }
    }

    [Fact]
    public void AnEventHoldsListenersOfOneTypeOnly()
    {
        // Listeners live in static state shared with other facts, so the registry is cleared
        // before and after.
        EventCenter.RemoveAllListener();
        int heard = 0;
        EventCenter.AddListener("e_test", () => heard++);
        // A name holds listeners of one signature only: adding an int listener after a
        // parameterless one throws, and Assert.Throws needs exactly Exception, not a subclass.
        Assert.Throws<Exception>(() => EventCenter.AddListener<int>("e_test", n => heard += n));
        EventCenter.Broadcast("e_test");
        Assert.Equal(1, heard);
        // Broadcasting an argument to a name whose listener takes none throws as well.
        Assert.Throws<Exception>(() => EventCenter.Broadcast("e_test", 5));
        EventCenter.RemoveAllListener();
    }

    [Fact]
    public void EveryTableLoadsAndTheLookUpsAnswerFromIt()
    {
        GameTool.Instance.InitData();
        var tool = GameTool.Instance;
        Assert.Equal(1017, tool.GetSeek(2017).flowerId);
        Assert.Equal("睡莲", tool.GetFlower(1003).name);
        var seed = new FlowerData { seekId = 2003, flowerState = FlowerState.种子 };
        Assert.Equal(1003, tool.GetFlower(seed).id);
        Assert.Equal("Water", tool.GetFlowerSpawn(seed).aniName);
        // The four triples pin which result id MarkFlowerShu gives for each combination of
        // flowers.
        Assert.Equal(3001, tool.MarkFlowerShu(tool.GetFlower(1001), tool.GetFlower(1001), tool.GetFlower(1001)).id);
        Assert.Equal(3002, tool.MarkFlowerShu(tool.GetFlower(1001), tool.GetFlower(1002), tool.GetFlower(1004)).id);
        Assert.Equal(3003, tool.MarkFlowerShu(tool.GetFlower(1002), tool.GetFlower(1003), tool.GetFlower(1005)).id);
        Assert.Equal(3004, tool.MarkFlowerShu(tool.GetFlower(1002), tool.GetFlower(1017), tool.GetFlower(1002)).id);
        // These static counters stay set after this fact ends.
        PlayerData.buyGroundNum = 2;
        Assert.Equal(400, tool.GetBuyGroundCoin());
        PlayerData.changeGroundNum = 9;
        Assert.Equal(200, tool.GetChangeGroundCoin());
        foreach (var s in tool.SeekDatas) Assert.NotNull(tool.FlowerGroup.GetFlower(s.flowerId));
        foreach (var level in Enum.GetValues(typeof(FlowerLevel)))
            Assert.Contains(tool.SeekDatas, s => tool.GetFlower(s.flowerId).flowerLevel.Equals(level));
    }

    [Fact]
    public void TextsComeFromTheSystemLanguageAndAMissingKeyShowsItself()
    {
        Game.InLanguage("zh_CN.UTF-8", () =>
        {
            Assert.Equal("zhCN", LocalizationManager.language);
            Assert.Equal("土地类型不对", LocalizationManager.GetInstance.GetValue("ErrorGround"));
            Assert.Equal("双击退出!", LocalizationManager.GetInstance.GetValue("CLICK_FOR_BACK"));
            // A missing key comes back as the key itself, and a null key as an empty string.
            Assert.Equal("NoSuchKey", LocalizationManager.GetInstance.GetValue("NoSuchKey"));
            Assert.Equal("", LocalizationManager.GetInstance.GetValue(null));
        });
        Game.InLanguage("zh_TW.UTF-8", () => Assert.Equal("土地類型不對", LocalizationManager.GetInstance.GetValue("ErrorGround")));
        Game.InLanguage("de_DE.UTF-8", () => Assert.Equal("ru", LocalizationManager.language));
    }

    [Fact]
    public void ABalanceOf12500CoinsShowsAs12K()
    {
        using (var game = Game.Started())
        {
            // 500 to start plus 12,000 is 12,500, which is 12.5 in the unit shown as K; the label
            // drops the fraction and reads 12K.
            PlayerData.ChangeCoin(12000);
            Assert.Equal("12K", game.Text("UIManager/coinText"));
        }
    }
}

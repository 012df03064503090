/*
 * Checks game start-up three ways. A fresh save folder begins a new game and its tutorial, and a
 * second Game on the same folder resumes what the first one saved. The licence option makes the
 * game request quit about two seconds in.
 */
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The start: a new game, a continued game and the licence check.</summary>
public class StartTests
{
    [Fact]
    public void ANewGameStartsWith500CoinsInSpringAndOpensTheTutorialAfterLoading()
    {
        using (var game = new Game())
        {
            // A new game starts with 500 coins and 2 special coins. The season image is read at
            // 2.5 s, after loading has finished.
            var shown = game.Run("wait 0.1", "show UIManager");
            Assert.Contains("coinText: 500", shown);
            Assert.Contains("spCoinText: 2", shown);
            Assert.Contains("sprite: Spring", game.Run("wait 2.5", "show seasonImage"));
            Assert.Equal(Season.春, PlayerData.currentSeason);
            Assert.True(game.Find("Level2").activeSelf);
            Assert.False(game.Find("Loading").activeSelf);
            Assert.Equal(1f, game.Get<CanvasGroup>("TutorialManager").alpha);
            var save = Path.Combine(game.Folder, "Save");
            var written = File.GetLastWriteTimeUtc(save);
            // The sleep stops the next write from getting the same timestamp, so the later check
            // proves the save was written again during the following second.
            Thread.Sleep(20);
            game.Run("wait 1");
            Assert.True(File.GetLastWriteTimeUtc(save) > written);
        }
    }

    [Fact]
    public void ASecondStartContinuesTheSavedGameWithoutTheTutorial()
    {
        string folder;
        using (var game = Game.Started())
        {
            folder = game.Folder;
            // Buying plot 0 and adding three seeds both happen in the first game, and the last
            // wait gives it time to save before disposal.
            game.Run("call UIManager SHowGroundPanel", "tap ground0", "call BuyGround OnBuy", "wait 1");
            var seed = GameTool.Instance.GetFlower(1001);
            seed.seekId = 2001;
            FlowerBasketManager.Instance.AddBasket(BasketType.种子, seed, 3);
            game.Run("wait 1");
        }
        using (var game = new Game(folder))
        {
            game.Run("wait 3");
            // The 400 coins are the 500 at start minus the plot's price of 100, restored from the
            // save. The tutorial stays hidden.
            Assert.Contains("coinText: 400", game.Run("show UIManager"));
            Assert.True(GroundManager.Instance.groundDataArray[0].isOpen);
            Assert.False(game.Find("ground0/lockImage").activeSelf);
            Assert.Equal(3, FlowerBasketManager.Instance.seekList[0].flowerNum);
            Assert.Equal(0f, game.Get<CanvasGroup>("TutorialManager").alpha);
        }
    }

    [Fact]
    public void TheLicenceCheckClosesTheGameTwoSecondsIn()
    {
        using (var game = new Game(licence: true))
        {
            // Quit has not been requested at 1.9 s but has by 2.1 s, and the log records the
            // refused key.
            game.Run("wait 1.9");
            Assert.False(Engine.QuitRequested);
            game.Run("wait 0.2");
            Assert.True(Engine.QuitRequested);
            Assert.Contains("[licence] key refused", File.ReadAllText(Path.Combine(game.Folder, "Player.log")));
        }
    }
}

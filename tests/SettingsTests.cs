/*
 * Checks volume settings, sounds, tip queues, the tutorial, ad rewards and limits, ad network
 * calls and the back key. Results are read from scene state and from the player's log. Log writes
 * an empty Debug.Log line, waits 0.02 seconds and then reads all of Player.log from the game's
 * save folder. Callers search or count lines in the whole text. Two tests dispose one game and
 * start a new Game on the same folder to check what survives a restart.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Settings, sound, tips, tutorial, ads and the back key.</summary>
public class SettingsTests
{
    /// <summary>
    /// The file is read whole, so any search or count covers every line written since the log was
    /// opened.
    /// </summary>
    static string Log(Game game)
    {
        Debug.Log("");
        game.Run("wait 0.02");
        return File.ReadAllText(Path.Combine(game.Folder, "Player.log"));
    }

    [Fact]
    public void AMovedSliderSetsAndKeepsItsVolume()
    {
        string folder;
        // The folder is kept so the second game loads the same save.
        using (var game = Game.Started())
        {
            folder = game.Folder;
            game.Run("call UIManager ShowConfig");
            Assert.Equal(1f, game.Get<Slider>("MusicSlider").value);
            // set_value calls the slider's property setter as a method through the runner. The
            // panel's handler then applies the value to the audio source.
            game.Run("call MusicSlider set_value 0.3", "call ConfigPanel OnMusicSlider");
            game.Run("call AudioSlider set_value 0.6", "call ConfigPanel OnAudioSlider");
            Assert.Equal(0.3f, game.Get<AudioSource>("SoundManager/musicAS").volume);
            Assert.Equal(0.6f, game.Get<AudioSource>("SoundManager/audioAS").volume);
            Assert.Equal("Spring", game.Get<AudioSource>("SoundManager/musicAS").clip.name);
            // Gaining coins plays the GetMoney clip on the effects source.
            PlayerData.ChangeCoin(10);
            Assert.Equal("GetMoney", game.Get<AudioSource>("SoundManager/audioAS").clip.name);
        }
        // The new game loads the same folder, and after 0.1 seconds the saved 0.3 and 0.6 are back
        // on the slider and on both sources.
        using (var game = new Game(folder))
        {
            game.Run("wait 0.1", "call UIManager ShowConfig");
            Assert.Equal(0.3f, game.Get<Slider>("MusicSlider").value);
            Assert.Equal(0.3f, game.Get<AudioSource>("SoundManager/musicAS").volume);
            Assert.Equal(0.6f, game.Get<AudioSource>("SoundManager/audioAS").volume);
        }
    }

    [Fact]
    public void TipsWaitInOrderAndAnEqualWaitingTipShowsOnce()
    {
        using (var game = Game.Started())
        {
            UIManager.Instance.ShowGetTip("one");
            Assert.Equal("NewTip", game.Get<AudioSource>("SoundManager/audioAS").clip.name);
            UIManager.Instance.ShowGetTip("two");
            // The repeated "two" is shown only once: three hides go through one, two and three,
            // and the tip then closes.
            UIManager.Instance.ShowGetTip("two");
            UIManager.Instance.ShowGetTip("three");
            Assert.Equal("one", game.Text("GetTip/content"));
            game.Run("call GetTip Hide");
            Assert.Equal("two", game.Text("GetTip/content"));
            game.Run("call GetTip Hide");
            Assert.Equal("three", game.Text("GetTip/content"));
            game.Run("call GetTip Hide");
            Assert.False(game.Find("GetTip").activeSelf);
            // ShowTip uses its own panel, separate from the GetTip queue.
            UIManager.Instance.ShowTip("message");
            Assert.True(UIManager.Instance.ContainsPanel(PanelName.LittleTipPanel));
            Assert.Equal("message", game.Text("LittleTipPanel/content"));
        }
    }

    [Fact]
    public void TheTutorialPagesToCompleteAndNeverShowsAgain()
    {
        string folder;
        // A plain new Game does not go through the tutorial the way Started does, so the tutorial
        // panel appears after 3 seconds.
        using (var game = new Game())
        {
            folder = game.Folder;
            game.Run("wait 3");
            Assert.True(UIManager.Instance.ContainsPanel(PanelName.TutorialPanel));
            game.Run("call TutorialPanel ShowT");
            Assert.True(game.Find("Page0").activeSelf);
            game.Run("call TutorialPanel Next");
            Assert.True(game.Find("Page1").activeSelf);
            Assert.False(game.Find("TutorialManager/CompelteBtn").activeSelf);
            game.Run("call TutorialPanel Next");
            Assert.True(game.Find("TutorialManager/CompelteBtn").activeSelf);
            Assert.False(game.Find("TutorialManager/nextBtn").activeSelf);
            // Past the last page the method fails; the player prints it and plays on.
            Assert.StartsWith("error: IndexOutOfRangeException", game.Run("call TutorialPanel Next"));
            game.Run("call TutorialPanel OnComplete", "wait 1");
            Assert.False(UIManager.Instance.ContainsPanel(PanelName.TutorialPanel));
        }
        // The restarted save skips the tutorial once it has been completed.
        using (var game = new Game(folder))
        {
            game.Run("wait 3");
            Assert.False(UIManager.Instance.ContainsPanel(PanelName.TutorialPanel));
        }
    }

    [Fact]
    public void TheGreenhouseAdDoublesGrowthUnlessASpeedUpRuns()
    {
        using (var game = Game.Started())
        {
            game.Run("call UIManager SHowGroundPanel", "call ADPanel Show");
            Assert.True(game.Find("ADPanel/contentGround").activeSelf);
            game.Run("call ADPanel OnBtn", "wait 1.5");
            Assert.True(PlayerData.upSpeed);
            Assert.Equal(2, GameConfig.SpawnScale);
            Assert.Contains("[TalkingData] mission begin: Ground", Log(game));
            // A second greenhouse ad while the speed-up runs shows the UpSpeed tip and leaves the
            // scale at 2, not 4.
            game.Run("call ADPanel Show", "call ADPanel OnBtn", "wait 1.5");
            Assert.Equal(LocalizationManager.GetInstance.GetValue("UpSpeed"), game.Text("LittleTipPanel/content"));
            Assert.Equal(2, GameConfig.SpawnScale);
        }
    }

    [Fact]
    public void TheShopAdBringsACustomerEverySecondFor30Seconds()
    {
        using (var game = Game.Started())
        {
            game.Run("call UIManager ShowShop", "wait 7", "call ADPanel Show");
            Assert.True(game.Find("ADPanel/contentShop").activeSelf);
            game.Run("call ADPanel OnBtn", "wait 1.5");
            Assert.True(PlayerData.shoperUpSpeed);
            game.Run("wait 4");
            // Four seconds after the ad has run, the shop has counted 5 guests.
            Assert.Equal(5, ShopManager.Instance.guestNum);
            // Another 26 seconds brings the total past the 30 seconds that the shop speed-up
            // lasts.
            game.Run("wait 26");
            Assert.False(PlayerData.shoperUpSpeed);
        }
    }

    [Fact]
    public void TheHomeAdBringsATripBackAsOftenAsADayAllows()
    {
        using (var game = Game.Started())
        {
            game.Run("call ADPanel Show");
            // With no trip under way, the home ad refuses to open and shows AdHomeLowHat instead.
            Assert.False(UIManager.Instance.ContainsPanel(PanelName.ADPanel));
            Assert.Equal(LocalizationManager.GetInstance.GetValue("AdHomeLowHat"), game.Text("LittleTipPanel/content"));
            game.Run("call LittleTipPanel Hide", "wait 0.5");
            for (int trip = 0; trip < 5; trip++)
            {
                // Each round starts a trip and sets its result seed, so the ad has a trip to bring
                // back.
                PlayerData.SaveToTravel(500);
                GameManager.gameData.travelEndData.seekId = 2001;
                game.Run("call ADPanel Show", "call ADPanel OnBtn", "wait 1.5");
                // Four ads bring a trip back. The fifth gets the LowAd tip and the player is left
                // travelling.
                if (trip < 4)
                {
                    Assert.True(game.Find("TravelEndPanel").activeSelf);
                    game.Run("call TravelEndPanel Hide", "wait 0.5");
                }
                else
                {
                    Assert.Equal(LocalizationManager.GetInstance.GetValue("LowAd"), game.Text("LittleTipPanel/content"));
                    Assert.True(PlayerData.toTravel);
                }
            }
        }
    }

    [Fact]
    public void FreeCoinsPay100ThreeTimesADay()
    {
        using (var game = Game.Started())
        {
            for (int i = 0; i < 3; i++)
            {
                game.Run("call UIManager ShowAddCoinPanel", "wait 0.3");
                Assert.True(game.Find("AddCoinPanel").activeSelf);
                game.Run("call UIManager AddCoin", "wait 1.2");
                Assert.Equal("+100", game.Find("coinText").transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
                game.Get<SimplePop>("AddCoinPanel").PopHide();
                game.Run("wait 1");
            }
            // Three payments of 100 on top of 500 give 800. A fourth request is turned down with
            // LowAd.
            Assert.Contains("coinText: 800", game.Run("show UIManager"));
            game.Run("call UIManager ShowAddCoinPanel", "wait 0.3");
            Assert.False(game.Find("AddCoinPanel").activeSelf);
            Assert.Equal(LocalizationManager.GetInstance.GetValue("LowAd"), game.Text("LittleTipPanel/content"));
            // A pop-up that pops when enabled grows back from nothing.
            var pop = game.Get<SimplePop>("AddCoinPanel");
            pop.isEnable = true;
            pop.gameObject.SetActive(true);
            game.Run("wait 0.5");
            Assert.Equal(Vector3.one, pop.start.localScale);
        }
    }

    [Fact]
    public void BannersTheRectangleAndEveryTenthInterstitialReachTheAdNetwork()
    {
        using (var game = Game.Started())
        {
            game.Run("call AdmobInterface ShowBanner", "call AdmobInterface ShowRect");
            // Nine interstitial calls log nothing. The tenth logs exactly one, and Single checks
            // that count across the whole log.
            for (int i = 0; i < 9; i++) game.Run("call AdmobInterface ShowInterstitialIE");
            Assert.DoesNotContain("interstitial shown", Log(game));
            game.Run("call AdmobInterface ShowInterstitialIE");
            var log = Log(game);
            Assert.Contains("[ads] banner 600x90 shown", log);
            Assert.Contains("[ads] rectangle shown", log);
            Assert.Single(log.Split('\n'), l => l.Contains("interstitial shown"));
        }
    }

    [Fact]
    public void TheBackKeyTwiceWithinOneAndAHalfSecondsQuits()
    {
        using (var game = Game.Started())
        {
            // Two presses 2 seconds apart do not quit. Each press logs a toast, which gives two
            // toasts.
            game.Run("key escape", "wait 2", "key escape");
            Assert.False(Engine.QuitRequested);
            Assert.Equal(2, Log(game).Split('\n').Count(l => l.Contains("[ads] toast")));
            // A press 1 second after the last one falls within 1.5 seconds and quits.
            game.Run("wait 1", "key escape");
            Assert.True(Engine.QuitRequested);
        }
    }
}

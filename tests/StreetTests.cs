/*
 * Covers start-up and background behaviour outside the shop. This includes the version check
 * against a local server, street walkers, the cat and turning props, desks after a level-up, and
 * the A* path finder. It also covers localized labels and camera sizing on a narrow screen.
 * WithVersionServer writes a version file into a temp folder, serves it, and points the game at it
 * through an environment variable that is set only while the Game is built.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Update notice, street life, path finder, language and the small scripts.</summary>
public class StreetTests
{
    static Game WithVersionServer(string version, Action<string> files = null)
    {
        var root = Directory.CreateTempSubdirectory("versions").FullName;
        Directory.CreateDirectory(Path.Combine(root, "version"));
        // With a null version no file is written, so the server has nothing to return for the
        // check.
        if (version != null) File.WriteAllText(Path.Combine(root, "version", "hdwy.json"), "{\"Version\":\"" + version + "\",\"name\":\"shop\"}");
        // Port 0 lets the system choose a free port, which is read back through Port to build the
        // proxy address.
        var server = new VersionServer.VersionServer(root, 0);
        Environment.SetEnvironmentVariable("TEST_VERSION_PROXY", "http://127.0.0.1:" + server.Port);
        // The variable is cleared in finally, so later games in the same process see no server.
        try { return new Game(); }
        finally { Environment.SetEnvironmentVariable("TEST_VERSION_PROXY", null); }
    }

    [Fact]
    public void AHigherVersionOnTheServerShowsTheUpdatePanelWhateverTheSystemLanguage()
    {
        // Runs under a Russian system locale to show that the version comparison does not depend
        // on the language.
        Game.InLanguage("ru_RU.UTF-8", () =>
        {
            using (var game = WithVersionServer("1.1"))
            {
                game.Run("wait 0.1");
                Assert.True(game.Find("UpdatePanel").activeSelf);
                game.Run("call TestVersion Exit");
                Assert.True(Engine.QuitRequested);
            }
        });
    }

    [Fact]
    public void TheSameVersionShowsNothingAndAMissingFileOrServerShowsTheNotice()
    {
        // A matching 1.0 keeps the panel hidden. A missing file and having no server at all both
        // show it.
        using (var game = WithVersionServer("1.0"))
        {
            game.Run("wait 0.1");
            Assert.False(game.Find("UpdatePanel").activeSelf);
        }
        using (var game = WithVersionServer(null))
        {
            game.Run("wait 0.1");
            Assert.True(game.Find("UpdatePanel").activeSelf);
        }
        using (var game = new Game())
        {
            game.Run("wait 0.1");
            Assert.True(game.Find("UpdatePanel").activeSelf);
        }
    }

    [Fact]
    public void StreetWalkersCrossTheMainScreenAndATapCountsThePasserBy()
    {
        using (var game = Game.Started())
        {
            game.Run("wait 7");
            // By 7 s exactly one walker is active under MoveMain, and 5 s later its x has changed.
            var walker = game.Find("MoveMain").GetComponentsInChildren<BaseGuest>().Single();
            Assert.True(walker.gameObject.activeInHierarchy);
            var start = walker.transform.position;
            game.Run("wait 5");
            Assert.NotEqual(start.x, walker.transform.position.x);
            string kind = walker.npc.ToString();
            // Tapping it adds one to the PlayerPrefs count stored under the walker's npc name. 11
            // s later the walker has been returned under Pool.
            game.Run("tap MoveMain/" + walker.name);
            Assert.Equal(1, PlayerPrefs.GetInt(kind));
            game.Run("wait 11");
            Assert.Equal(game.Find("Pool").transform, walker.transform.parent);
        }
    }

    [Fact]
    public void TheCatWalksBetweenItsPointsAndThingsTurn()
    {
        using (var game = Game.Started())
        {
            var cat = game.Find("CatMove").transform;
            game.Run("wait 5");
            // Positions are compared to one decimal: x is 4 at 5 s and −2 at 15 s. The windmill
            // turns 30° each second, and the modulo keeps the expected angle within 0–360.
            Assert.Equal(4f, cat.position.x, 1);
            game.Run("wait 10");
            Assert.Equal(-2f, cat.position.x, 1);
            var turned = game.Find("Windmill").transform.localRotation.eulerAngles.z;
            game.Run("wait 1");
            Assert.Equal((turned + 30) % 360, game.Find("Windmill").transform.localRotation.eulerAngles.z, 0);
        }
    }

    [Fact]
    public void ALevelUpBelowFiveMovesTheDesks()
    {
        using (var game = Game.Started())
        {
            var desk = game.Find("Desk0").transform;
            // ChangeLevel moves the desk at once, with no wait, to y = 2 and z = 2.
            PlayerData.ChangeLevel(2);
            Assert.Equal(2f, desk.position.y, 3);
            Assert.Equal(2f, desk.position.z, 3);
        }
    }

    [Fact]
    public void ThePathFinderGoesAroundBlockedRows()
    {
        using (var game = new Game())
        {
            // Before the first frame the grid is not built, so this call gives null even though
            // later calls from nearby points succeed.
            Assert.Null(AstarMgr.Instance.FindPath(new Vector2(0, 5), new Vector2(9, 11)));
            game.Run("wait 0.1");
            // Paths include both ends and can step diagonally, so (0,5) to (3,8) is three steps
            // and four nodes. No node falls below row 4.
            var path = AstarMgr.Instance.FindPath(new Vector2(0, 5), new Vector2(3, 8));
            Assert.Equal(new[] { (0, 5), (1, 6), (2, 7), (3, 8) }, path.Select(n => (n.X, n.Y)));
            Assert.True(path.All(n => n.Y >= 4));
            // A goal in row 2 and a goal at x = 10 both give null.
            Assert.Null(AstarMgr.Instance.FindPath(new Vector2(0, 5), new Vector2(3, 2)));
            Assert.Null(AstarMgr.Instance.FindPath(new Vector2(0, 5), new Vector2(10, 5)));
            // From (0,4) to (9,11) the larger difference is 9, so nine steps give 10 nodes. When
            // start equals goal, the path is that one node.
            Assert.Equal(10, AstarMgr.Instance.FindPath(new Vector2(0, 4), new Vector2(9, 11)).Count);
            Assert.Equal(new[] { (3, 8) }, AstarMgr.Instance.FindPath(new Vector2(3, 8), new Vector2(3, 8)).Select(n => (n.X, n.Y)));
        }
    }

    [Fact]
    public void ALabelShowsItsKeysTextInTheSystemLanguage()
    {
        Game.InLanguage("ja_JP.UTF-8", () =>
        {
            using (var game = Game.Started())
            {
                // Under a Japanese locale the title shows its Japanese text.
                Assert.Equal("設定", game.Text("ConfigPanel/Title"));
            }
        });
    }

    [Fact]
    public void ANarrowScreenWidensTheCameraAndAClickSizesTheTestSprite()
    {
        try
        {
            Screen.SetResolution(720, 1600, true);
            using (var game = Game.Started())
            {
                // On 720 × 1600 the size becomes 10.8 × 0.5 / (720 / 1600) = 5.4 / 0.45 = 12.
                Assert.Equal(10.8f * 0.5f / (720f / 1600f), game.Get<Camera>("Main Camera").orthographicSize, 3);
                // A tap on testSp swaps in the Blank sprite at width 2.
                game.Run("tap testSp");
                var sprite = game.Get<SpriteRenderer>("testSp");
                Assert.Equal("Blank", sprite.sprite.name);
                Assert.Equal(2f, sprite.size.x, 3);
            }
        }
        finally
        {
            // The default 1080 × 1920 is restored even when an assertion fails, so later tests see
            // it.
            Screen.SetResolution(1080, 1920, true);
        }
    }
}

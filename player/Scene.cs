/*
 * Builds scene 0 in code and registers the builder with the engine. Build first makes objects and
 * fills the fields it cares about by hand, registering managers and panels with a SceneTools
 * instance as it goes. Then WireTree fills every serialized field still empty under the Managers
 * and Canvas roots, guided by the Sizes and Unset tables. A few objects are then moved under the
 * parents the game expects, and the three roots are handed to the engine. The order matters: a
 * type is looked up in the shared map only after it is registered, and wiring only fills empty
 * fields, so hand-set values survive it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0, built in code as the editor's scene file would hold it: the managers, the three screens
/// (main street, greenhouse, shop) with their plots, pots and walkers, every panel, the pool's
/// prefabs, the licence check, the update check and the ad interface.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Program calls this before Engine.LoadScene(0), so Build runs on that load.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, Build);
    }

    /// <summary>
    /// Element counts for the arrays and lists that SceneTools creates, keyed by
    /// "RuntimeClass.field". SceneTools also checks a bare field name, but every key here is
    /// qualified. A field with no entry gets size 0, so a null array becomes a zero-length one. An
    /// existing empty list is replaced only when its size is above 0. For example,
    /// "MarketPanel.Cells" 5 gives five children, named after the element's class (or the field)
    /// with 0 to 4 appended. Value-type fields are never counted as empty, so wiring leaves them
    /// alone.
    /// </summary>
    static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        { "FlowerBasketPanel.cellArray", 9 }, { "FlowerBasketSpPanel.cellArray", 12 }, { "MarketPanel.Cells", 5 },
        { "AchievementPanel.AchievementCellArray", 5 }, { "AchievementPanel.ArchiveCells", 12 }, { "AchievementPanel.allChanges", 3 },
        { "PutawayPanel.putawayCells", 12 }, { "FlowerShuMakePanel.FlowerShuCellArray", 9 }, { "FlowerShuMakePanel.MergeCellArray", 3 },
        { "PostboxPanel.Postboxes", 5 }, { "PostboxPanel.allLetter", 4 }, { "BusinessmanPanel.BaseCellArray", 5 },
        { "TravelPanel.TravelChoiceCells", 5 }, { "TravelPanel.Toggles", 4 }, { "TravelPanel.allMouseSleep", 2 },
        { "TravelChoicePanel.TravelCells", 4 }, { "MarkWayPanel.markCells", 4 }, { "TravelEndPanel.GainCells", 2 },
        { "TutorialManager.allObj", 3 }, { "AchievementCell.lockArry", 1 }, { "AchievementCell.UnlockArry", 1 },
        { "ShopUIManager.level3", 1 }, { "ShopUIManager.level4", 1 }, { "ShopUIManager.level5", 1 },
        { "MoveMain.leftList", 2 }, { "MoveMain.rightList", 2 }, { "AstarMgr.wayPos", 1 },
    };

    /// <summary>Fields the game sets while it runs; the scene leaves them empty.</summary>
    static readonly HashSet<string> Unset = new HashSet<string>
    {
        "ShopUIManager.currenttFlowerpot", "TravelPanel.currentCell", "FlowerBasketPanel.currentCell",
        "FlowerBasketSpPanel.currentCell", "MarketPanel.currentMarkCell", "ScreenPanel.currentScreenBtn",
        "AchievementManager._achievementPanel", "ShopManager.AllGuest", "ShopManager.currentShopBuyData",
        "AchievementManager.openPostcardDataList", "AchievementManager.achievementDataList",
        "AchievementManager.otherAchievementDataList", "AchievementManager.unGetRewardDataList",
        "TravelManager.TravelItemDataList", "TravelManager.openTravelGroundDataList", "TravelManager.closeTravelGroundDataList",
        "BusinessmanManager.m_BusinessDataList", "PostboxManager.openLetterDataList", "PostboxPanel.newletter",
    };

    /// <summary>
    /// Each row becomes one child of "Panels" named after the type, with the given panelName and
    /// panelType. It is shared so fields of that type point at it, and collected in this order into
    /// UIManager's panelArray. Program.Find also matches a panel by panelName.ToString().
    /// </summary>
    static readonly (System.Type type, PanelName name, PanelType kind)[] Panels =
    {
        (typeof(FlowerBasketPanel), PanelName.FlowerBasketPanel, PanelType.Full),
        (typeof(GroundUIManager), PanelName.GroundUIManager, PanelType.Full),
        (typeof(BuyGround), PanelName.BuyGround, PanelType.PopUp),
        (typeof(LittleMoney), PanelName.LittleMoneyPanel, PanelType.PopUp),
        (typeof(UpSpeedPanel), PanelName.UpSeedPanel, PanelType.PopUp),
        (typeof(LittleSpMoney), PanelName.LittleSpMoneyPanel, PanelType.PopUp),
        (typeof(PutawayPanel), PanelName.PutawayPanel, PanelType.Full),
        (typeof(ShopUIManager), PanelName.ShopPanel, PanelType.Full),
        (typeof(MarketPanel), PanelName.MarketPanel, PanelType.Full),
        (typeof(ConfigPanel), PanelName.ConfigPanel, PanelType.PopUp),
        (typeof(FlowerBasketSpPanel), PanelName.FlowerBasketSpPanel, PanelType.Full),
        (typeof(FlowerShuMakePanel), PanelName.FlowerShuMakePanel, PanelType.Full),
        (typeof(LittleTipPanel), PanelName.LittleTipPanel, PanelType.PopUp),
        (typeof(TravelPanel), PanelName.TravelPanel, PanelType.Full),
        (typeof(AchievementPanel), PanelName.AchievementPanel, PanelType.Full),
        (typeof(ScreenPanel), PanelName.ScreenPanel, PanelType.PopUp),
        (typeof(TutorialManager), PanelName.TutorialPanel, PanelType.Full),
        (typeof(BusinessmanPanel), PanelName.BusinessmanPanel, PanelType.Full),
        (typeof(PostboxPanel), PanelName.PostboxPanel, PanelType.Full),
        (typeof(ADPanel), PanelName.ADPanel, PanelType.PopUp),
    };

    /// <summary>
    /// GetField searches the runtime type with instance, public and non-public flags. A name it
    /// does not find gives null, so the SetValue call throws. Used for fields the scene cannot
    /// assign directly.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// The active flag is applied after parenting, so an inactive object also hides every child
    /// added under it later.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true) { return SceneTools.Obj(name, parent, active); }

    /// <summary>
    /// Sets the world position with z at 0. Used for the waypoints that walkers and guests read.
    /// </summary>
    static Transform At(string name, Transform parent, float x, float y)
    {
        var t = Obj(name, parent).transform;
        t.position = new Vector3(x, y, 0);
        return t;
    }

    static void Build()
    {
        // One SceneTools per build, so its shared map holds only the components registered during
        // this Build call.
        var tools = new SceneTools(Sizes, Unset);
        // The same sprite is used by the pool prefabs and testSp.
        var blank = Resources.Load<Sprite>("Sprites/Blank");

        // Managers, in the order the scene file lists them.
        var managers = Obj("Managers", null);
        tools.Shared<GameManager>(managers.transform);
        var application = tools.Shared<ApplicationManager>(managers.transform);
        // The Unit asset is filled from the JSON text asset "Unit" and put into
        // ApplicationManager's _Unit field.
        var unit = ScriptableObject.CreateInstance<Unit>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Unit").text, unit);
        Set(application, "_Unit", unit);
        tools.Shared<OfflineManager>(managers.transform);
        var sound = tools.Shared<SoundManager>(managers.transform);
        // SoundRegist sits under SoundManager's object rather than directly under Managers.
        var regist = tools.Shared<SoundRegist>(sound.transform);
        Set(regist, "audioList", Clips(SoundType.GetMoney, SoundType.FengLing, SoundType.Button, SoundType.NewTip));
        Set(regist, "musicList", Clips(SoundType.Spring, SoundType.Summer, SoundType.Autumn, SoundType.winter));
        var pool = tools.Shared<PoolManager>(managers.transform);
        // The pool parent is inactive, so any object placed under it is inactive in the hierarchy.
        pool.pool = Obj("Pool", pool.transform, false).transform;
        // Prefabs is called this early, so a Dialogue prefab wired there sees only the types
        // shared by this point; fields of later-shared types get child objects of their own.
        pool.poolPrefabs = Prefabs(blank, tools);
        tools.Shared<GroundManager>(managers.transform);
        tools.Shared<FlowerBasketManager>(managers.transform);
        tools.Shared<MarketManager>(managers.transform);
        var shop = tools.Shared<ShopManager>(managers.transform);
        tools.Shared<TravelManager>(managers.transform);
        tools.Shared<BusinessmanManager>(managers.transform);
        tools.Shared<PostboxManager>(managers.transform);
        tools.Shared<StoryManager>(managers.transform);
        var astar = tools.Shared<AstarMgr>(managers.transform);
        // These are value fields, which wiring never touches, so the values set here stay.
        astar.width = 10;
        astar.heigh = 12;
        // Both panels start inactive under Managers; the components keep references to them.
        tools.Shared<IsKey>(managers.transform).panel = Obj("KeyPanel", managers.transform, false);
        tools.Shared<TestVersion>(managers.transform).panel = Obj("UpdatePanel", managers.transform, false);
        var camera = Obj("Main Camera", managers.transform);
        camera.tag = "MainCamera";
        // Sharing the camera makes every Camera-typed field filled by wiring point at this one
        // camera.
        tools.Share(camera.AddComponent<Camera>());
        camera.AddComponent<Test>();
        var sprite = Obj("testSp", managers.transform).AddComponent<testSp>();
        sprite.sr = sprite.gameObject.AddComponent<SpriteRenderer>();
        sprite.sp = blank;

        // The three screens.
        var canvas = Obj("Canvas", null);
        var ui = tools.Shared<UIManager>(canvas.transform);
        var main = Obj("MainScene", canvas.transform);
        var ground = Obj("GroundScene", canvas.transform);
        var shopScene = Obj("ShopScene", canvas.transform);
        // One entry per screen, each holding that screen's CanvasGroup.
        ui.all = new List<SceneClass>
        {
            new SceneClass { SceneType = SceneType.Main, canvasGroup = main.AddComponent<CanvasGroup>() },
            new SceneClass { SceneType = SceneType.Ground, canvasGroup = ground.AddComponent<CanvasGroup>() },
            new SceneClass { SceneType = SceneType.Shop, canvasGroup = shopScene.AddComponent<CanvasGroup>() },
        };
        // Range(2, 4) yields 2, 3, 4 and 5, giving the inactive objects Level2 to Level5 under
        // MainScene.
        ui.AllLevel = Enumerable.Range(2, 4).Select(l => Obj("Level" + l, main.transform, false)).ToArray();
        // The list index becomes the Season value: Spring is (Season)0 and Winter is (Season)3.
        ui.Sps = new[] { "Spring", "Summer", "Autumn", "Winter" }.Select((s, i) =>
            new SeasonSp { Season = (Season)i, sp = Resources.Load<Sprite>("Sprites/Season/" + s) }).ToList();
        ui.seasonImage = Obj("seasonImage", main.transform).AddComponent<Image>();
        // The season image starts with the first entry's sprite.
        ui.seasonImage.sprite = ui.Sps[0].sp;
        ui.shoper = Obj("shoper", main.transform).AddComponent<Image>();
        ui.shoper.enabled = false;
        var street = Obj("MoveMain", main.transform).AddComponent<MoveMain>();
        street.npcArray = new[] { PoolType.Main_beer, PoolType.Main_tu, PoolType.Main_mian, PoolType.Main_dog };
        street.leftList = new List<Transform> { At("left0", main.transform, -8, 1), At("left1", main.transform, -8, -1) };
        street.rightList = new List<Transform> { At("right0", main.transform, 8, 1), At("right1", main.transform, 8, -1) };
        Obj("Windmill", main.transform).AddComponent<RotateSelf>().speed = 30;
        // GetTip starts inactive under Canvas and is later placed in UIManager's GetTip field by
        // name.
        var getTip = tools.Shared<GetTip>(canvas.transform, false);
        ui.addCoinPanel = Obj("AddCoinPanel", canvas.transform, false).AddComponent<SimplePop>();

        var plots = new Ground[6];
        // Six plots, Ground0 to Ground5, all under the greenhouse screen.
        for (int i = 0; i < plots.Length; i++) plots[i] = Plot("Ground" + i, ground.transform);
        var chanzi = Obj("ChanZi", ground.transform).AddComponent<ChanZi>();
        chanzi.gameObject.AddComponent<Image>();
        chanzi.Camera = camera.GetComponent<Camera>();

        // Eight flower pots and six bouquet pots, each built by Pot with its own state.
        var pots = Enumerable.Range(0, 8).Select(i => Pot("Flowerpot" + i, shopScene.transform, FlowerState.花朵)).ToArray();
        var shuPots = Enumerable.Range(0, 6).Select(i => Pot("FlowerpotShu" + i, shopScene.transform, FlowerState.花束)).ToArray();
        shop.parent = Obj("Guests", shopScene.transform).transform;
        shop.startPos = At("startPos", shopScene.transform, -6, 0);
        shop.startPos2 = At("startPos2", shopScene.transform, -3, 1);
        shop.payPos = At("payPos", shopScene.transform, 4, 2);
        shop.astarPath = Obj("AstarPath", shopScene.transform).AddComponent<AstarPath>();
        shop.PeopleList = new List<PoolType> { PoolType.Guest_Beer, PoolType.Guest_Tu };
        var desks = Obj("Desks", shopScene.transform);
        // The desks' parent is moved 100 units up locally, which moves both desks with it.
        desks.transform.localPosition = new Vector3(0, 100, 0);
        shop.onDesks = new List<OnDesk> { Obj("Desk0", desks.transform).AddComponent<OnDesk>(), Obj("Desk1", desks.transform).AddComponent<OnDesk>() };
        // CatMove is shared, so other fields of its type reach this cat. Its target starts at the
        // same point as rightPos.
        var cat = tools.Shared<CatMove>(shopScene.transform);
        cat.gameObject.AddComponent<AIDestinationSetter>();
        cat.gameObject.AddComponent<AIPath>().maxSpeed = 2;
        cat.leftPos = At("leftPos", shopScene.transform, -2, 2);
        cat.rightPos = At("rightPos", shopScene.transform, 4, 2);
        cat.target = At("catTarget", shopScene.transform, 4, 2);

        // The panels, each named after its class.
        var panels = Obj("Panels", canvas.transform);
        var all = new List<BasePanel>();
        foreach (var (type, name, kind) in Panels)
        {
            var go = Obj(type.Name, panels.transform);
            // Intro and Pages are made before the component is added, so Intro is child 0 and
            // Pages child 1, which the tutorial pages step relies on.
            if (type == typeof(TutorialManager))
            {
                Obj("Intro", go.transform);
                Obj("Pages", go.transform, false);
            }
            var panel = (BasePanel)go.AddComponent(type);
            panel.panelName = name;
            panel.panelType = kind;
            // Registered by runtime type, so a field typed as the exact panel class gets this
            // object when wiring runs.
            tools.Share(panel);
            all.Add(panel);
        }
        // Array order follows the Panels table.
        Set(ui, "panelArray", all.ToArray());
        ui.tipPanel = (LittleTipPanel)all.First(p => p is LittleTipPanel);
        Set(ui, "GetTip", getTip);

        var groundPanel = (GroundUIManager)all.First(p => p is GroundUIManager);
        groundPanel.grounds = plots;
        groundPanel.groundFlower = Obj("GroundFlower", groundPanel.transform, false).AddComponent<GroundFlower>();
        groundPanel.upseedIcon = Obj("upseedIcon", groundPanel.transform, false);
        groundPanel.removePlantPanel = Obj("removePlantPanel", groundPanel.transform, false);

        var achievement = all.First(p => p is AchievementPanel);
        // AchievementManager shares the panel's object and is registered like a manager; its
        // NewItem marker sits on the main street.
        var achievements = tools.Share(achievement.gameObject.AddComponent<AchievementManager>());
        achievements.newItem = Obj("NewItem", main.transform, false);

        var spPanel = (FlowerBasketSpPanel)all.First(p => p is FlowerBasketSpPanel);
        spPanel.flowerDes = Obj("FlowerDes", spPanel.transform).AddComponent<FlowerDes>();
        // One mapping, flower 1001 to achievement 30031.
        spPanel.flowerDes._plantFlowerAchievements = new List<PlantFlowerAchievement>
        {
            new PlantFlowerAchievement { flowerId = 1001, achievementId = 30031 }
        };

        var market = (MarketPanel)all.First(p => p is MarketPanel);
        // The sell cover stays active with its button; the sell panel itself starts hidden.
        market.sellHide = Obj("sellHide", market.transform);
        market.sellHide.AddComponent<Button>();
        market.sellPanel = Obj("SellPanel", market.transform, false).AddComponent<SellPanel>();
        market.sellPanel.gameObject.AddComponent<SimplePop>();
        // The filter panel's four groups, hidden until a tab shows its own.
        var screen = (ScreenPanel)all.First(p => p is ScreenPanel);
        // Each name is both an object name and a ScreenPanel field name, so Set puts each group in
        // its named field while allObj holds all four in this order.
        screen.allObj = new[] { "seek", "Furniturek", "Travel", "SellSeek" }.Select(n =>
        {
            var group = Obj(n, screen.transform, false);
            Set(screen, n, group);
            return group;
        }).ToArray();

        var shopPanel = (ShopUIManager)all.First(p => p is ShopUIManager);
        shopPanel.flowerpot = pots;
        shopPanel.flowerpotShu = shuPots;
        shopPanel.PutdownPanel = Obj("PutdownPanel", shopPanel.transform, false).AddComponent<PutdownPanel>();
        // Each level gets one hidden decor object, matching the size 1 entries in Sizes.
        shopPanel.level3 = new[] { Obj("Level3Decor", shopScene.transform, false) };
        shopPanel.level4 = new[] { Obj("Level4Decor", shopScene.transform, false) };
        shopPanel.level5 = new[] { Obj("Level5Decor", shopScene.transform, false) };

        var make = (FlowerShuMakePanel)all.First(p => p is FlowerShuMakePanel);
        make.markSuccess = Obj("SuccessMarkPanel", make.transform, false).AddComponent<SuccessMarkPanel>();
        // The mark path panel goes into a private field, hence Set.
        Set(make, "_markWayPanel", Obj("MarkWayPanel", make.transform, false).AddComponent<MarkWayPanel>());

        var travel = (TravelPanel)all.First(p => p is TravelPanel);
        // Cell i gets kinds[i], so TravelChoiceCell1 and TravelChoiceCell2 both get 衣饰.
        var kinds = new[] { TravelItemType.食物, TravelItemType.衣饰, TravelItemType.衣饰, TravelItemType.幸运物, TravelItemType.花盒 };
        travel.TravelChoiceCells = kinds.Select((k, i) =>
        {
            var cell = Obj("TravelChoiceCell" + i, travel.transform).AddComponent<TravelChoiceCell>();
            cell.gameObject.AddComponent<Button>();
            cell.TravelItemType = k;
            return cell;
        }).ToArray();
        travel.ChoicePanel = Obj("TravelChoicePanel", travel.transform, false).AddComponent<TravelChoicePanel>();
        // The trip's end shows on any screen, so it is not inside the travel panel.
        travel._travelEndPanel = Obj("TravelEndPanel", canvas.transform, false).AddComponent<TravelEndPanel>();
        travel._travelEndPanel.gameObject.AddComponent<SimplePop>();
        // The cell detail view also sits directly under Canvas, beside the end panel.
        travel._travelEndPanel._showCellInfo = Obj("ShowCellInfo", canvas.transform, false).AddComponent<ShowCellInfo>();

        var archive = (AchievementPanel)achievement;
        archive.archiPanel = Obj("ShowArchiPanel", archive.transform, false).AddComponent<ShowArchiPanel>();
        archive.archiPanel.gameObject.AddComponent<SimplePop>();

        var postbox = (PostboxPanel)all.First(p => p is PostboxPanel);
        postbox.DistributionPanel = Obj("DistributionPanel", postbox.transform, false).AddComponent<DistributionPanel>();
        // Range(2, 4) gives NewLetter2 to NewLetter5, four objects, the count Sizes lists for this
        // field.
        postbox.allLetter = Enumerable.Range(2, 4).Select(l => Obj("NewLetter" + l, main.transform, false)).ToArray();

        var config = all.First(p => p is ConfigPanel);
        var label = Obj("Title", config.transform);
        label.AddComponent<Text>();
        // A title label whose text comes from the localization key "Setting".
        label.AddComponent<LocalizationText>().key = "Setting";

        var tutorial = (TutorialManager)all.First(p => p is TutorialManager);
        // GetChild(1) is the Pages object made above, so the three inactive pages end up under it.
        tutorial.allObj = Enumerable.Range(0, 3).Select(i => Obj("Page" + i, tutorial.transform.GetChild(1), false)).ToArray();

        // The ad interface lives on across scene loads, with the ad network's bridge in it.
        var ads = Obj("AdmobInterface", null);
        // The ads root is not passed to WireTree, so only the fields set here are filled.
        var admob = ads.AddComponent<AdmobInterface>();
        admob.ttad = Obj("TtadManager", ads.transform).AddComponent<TtadManager>();

        // Runs after every hand-set field and every Share, so those stay as set and shared types
        // resolve. Components that wiring creates for game types are wired recursively as they are
        // made.
        tools.WireTree(managers);
        tools.WireTree(canvas);
        // Runs after wiring because these labels and buttons are created by WireTree. The false
        // argument to SetParent keeps local placement rather than world placement.
        foreach (var cell in canvas.GetComponentsInChildren<MarkCell>(true))
        {
            cell.priceText.text = "0";
            // A row's value labels sit under their title labels.
            cell.text1Content.transform.SetParent(cell.text1.transform, false);
            cell.text2Content.transform.SetParent(cell.text2.transform, false);
        }
        // An achievement row's claim button belongs to its unlocked visuals.
        foreach (var cell in canvas.GetComponentsInChildren<AchievementCell>(true))
            cell.getRewardBtn.transform.SetParent(cell.UnlockArry[0].transform, false);
        // A travel chooser slot's name, count and use button sit under its icon.
        foreach (var cell in canvas.GetComponentsInChildren<TravelCell>(true))
            foreach (var part in new Component[] { cell.name, cell.itemNum, cell.useBtn })
                part.transform.SetParent(cell.icon.transform, false);
        // A letter's send button starts off until its flowers are chosen.
        postbox.DistributionPanel.distributionBtn.interactable = false;
        // Only these three roots join the live scene; the pool prefabs, made with no parent, stay
        // out of it.
        foreach (var root in new[] { managers, canvas, ads }) Engine.AddToScene(root);
    }

    static List<Sound> Clips(params SoundType[] types)
    {
        // Each clip is an empty AudioClip named after its sound type.
        return types.Select(t => new Sound { soundType = t, audioClip = new AudioClip { name = t.ToString() } }).ToList();
    }

    /// <summary>A greenhouse plot: its growth stages and the final looks that a flower's aniName picks.</summary>
    static Ground Plot(string name, Transform parent)
    {
        // The plot's growth stages and final looks are hidden children; flowerImage holds their
        // Images in the same order as AllFlower.
        var plot = Obj(name, parent).AddComponent<Ground>();
        plot.gameObject.AddComponent<Image>();
        plot.lockImage = Obj("lockImage", plot.transform).AddComponent<Image>();
        plot.flowerName = Obj("flowerName", plot.transform).AddComponent<Text>();
        plot.AllFlower = new[] { "Stage1", "Stage2", "Bush", "Vine", "Water", "Tree" }.Select(n => Obj(n, plot.transform, false)).ToArray();
        plot.flowerImage = plot.AllFlower.Select(g => g.AddComponent<Image>()).ToArray();
        plot.gan = Obj("gan", plot.transform, false);
        return plot;
    }

    /// <summary>A shop pot: flower pots show a flower's final look, bouquet pots a bouquet.</summary>
    static Flowerpot Pot(string name, Transform parent, FlowerState state)
    {
        // Bouquet pots get zero-length look arrays, so only flower pots can show a final look
        // through flowerImages.
        var pot = Obj(name, parent).AddComponent<Flowerpot>();
        pot.flowerState = state;
        pot.AllFlower = state == FlowerState.花朵
            ? new[] { "Bush", "Vine", "Water", "Tree", "Grass" }.Select(n => Obj(n, pot.transform, false)).ToArray()
            : new GameObject[0];
        pot.flowerImages = pot.AllFlower.Select(g => g.AddComponent<SpriteRenderer>()).ToArray();
        // flowerImage is a separate hidden renderer set through its private field.
        Set(pot, "flowerImage", Obj("flowerImage", pot.transform, false).AddComponent<SpriteRenderer>());
        pot.numText = Obj("numText", pot.transform, false).AddComponent<Text>();
        pot.gan = Obj("gan", pot.transform, false);
        return pot;
    }

    /// <summary>The pool's prefabs: templates outside the live scene.</summary>
    static PoolPrefab[] Prefabs(Sprite blank, SceneTools tools)
    {
        // Prefabs are made with no parent and are never added to the scene.
        var list = new List<PoolPrefab>();
        // Each guest type gets a sprite, an animator, path components, a "stop" marker and two
        // hidden bubbles.
        foreach (var type in new[] { PoolType.Guest_Dog, PoolType.Guest_Beer, PoolType.Guest_Mian, PoolType.Guest_Tu })
        {
            var go = Obj(type.ToString(), null);
            go.AddComponent<SpriteRenderer>().sprite = blank;
            var guest = go.AddComponent<Guest>();
            guest.poolType = type;
            guest._animator = go.AddComponent<Animator>();
            go.AddComponent<AIDestinationSetter>();
            go.AddComponent<AIPath>().maxSpeed = 2;
            Obj("stop", go.transform).AddComponent<SpriteRenderer>().sprite = blank;
            foreach (var bubble in new[] { "GuestSp", "GuestSpBig" })
            {
                var sp = Obj(bubble, go.transform, false).AddComponent<GuestSp>();
                sp.sp = sp.gameObject.AddComponent<SpriteRenderer>();
            }
            list.Add(new PoolPrefab { poolType = type, obj = go });
        }
        // Street walkers get only a sprite and a BaseGuest carrying their NPC type.
        foreach (var (type, npc) in new[] { (PoolType.Main_beer, NpcType.路人熊), (PoolType.Main_tu, NpcType.路人兔), (PoolType.Main_mian, NpcType.方便面), (PoolType.Main_dog, NpcType.路人狗) })
        {
            var go = Obj(type.ToString(), null);
            go.AddComponent<SpriteRenderer>().sprite = blank;
            go.AddComponent<BaseGuest>().npc = npc;
            list.Add(new PoolPrefab { poolType = type, obj = go });
        }
        foreach (var type in new[] { PoolType.GetSeekFx, PoolType.GetOtherFx, PoolType.AddCoin })
        {
            var go = Obj(type.ToString(), null);
            var fade = go.AddComponent<SimpleFade>();
            // Every fade effect gets height 50 and timer 1, plus a Text child and an Image child.
            fade.high = 50;
            fade.timer = 1;
            var text = Obj("Text", go.transform).AddComponent<Text>();
            fade.changeImage = Obj("Image", go.transform).AddComponent<Image>();
            list.Add(new PoolPrefab { poolType = type, obj = go });
        }
        var fx = Obj(PoolType.GetFx.ToString(), null);
        fx.AddComponent<Image>();
        list.Add(new PoolPrefab { poolType = PoolType.GetFx, obj = fx });
        list.Add(new PoolPrefab { poolType = PoolType.moveTran, obj = Obj(PoolType.moveTran.ToString(), null) });
        var saodi = Obj(PoolType.SaoDi.ToString(), null);
        saodi.AddComponent<SaoDi>();
        list.Add(new PoolPrefab { poolType = PoolType.SaoDi, obj = saodi });
        foreach (var type in new[] { PoolType.LeftDialogue, PoolType.RightDialogue })
        {
            var go = Obj(type.ToString(), null);
            // Dialogue prefabs are wired one by one, since they are never under a root passed to
            // WireTree.
            tools.Wire(go.AddComponent<Dialogue>());
            list.Add(new PoolPrefab { poolType = type, obj = go });
        }
        return list.ToArray();
    }
}

/*
 * Runs the game's main UI: a stack of panels, switching between scene canvases, the coin labels, a
 * merchant who visits for an hour, the season countdown and a rewarded-video coin bonus. Panels
 * are added to a dictionary by PanelName through RegisterPanel. ShowPanel pushes a panel onto the
 * stack and pauses the one below; HidePanel pops the top and resumes the next. Init runs after
 * registration: it shows the Main scene and, 2.5 seconds later, removes the loading screen and
 * starts the season countdown. Update checks the merchant schedule every 50 frames, and a
 * coroutine calls Helper.Save every second.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class UIManager : Singleton<UIManager>
{
    [SerializeField] private BasePanel[] panelArray;
    /// <summary>
    /// Created by the first RegisterPanel call, so every lookup depends on registration having
    /// happened.
    /// </summary>
    private Dictionary<PanelName, BasePanel> panelDic;
    /// <summary>
    /// The top of the stack is the panel in front; it is created in Awake and again on demand in
    /// ShowPanel and HidePanel.
    /// </summary>
    private Stack<BasePanel> panelStack;

    public Text coinText;
    public Text spCoinText;

    public GameObject Loading;

    public List<SceneClass> all;

    public Transform showFx;
    public Transform flowerBasketTrans;

    public LittleTipPanel tipPanel;

    public GameObject configBtn;
    public GameObject homeBtn;

    public Image seasonImage;

    public List<SeasonSp> Sps;

    public Camera shopCamera;

    public Image shoper;

    [SerializeField]
    private GetTip GetTip;

    /// <summary>
    /// One object per player level, starting at level 2: level 2 uses index 0 and level 5 uses
    /// index 3.
    /// </summary>
    public GameObject[] AllLevel;

    public SimplePop addCoinPanel;
    /// <summary>
    /// Bonuses taken in the current period, also stored after the underscore in the AddCoinTime
    /// PlayerPrefs string.
    /// </summary>
    private int addCoinNum;

    protected override void Awake()
    {
        base.Awake();
        // Going offline stops the season countdown. Coming back online hands OnLine the elapsed
        // time, which it takes off the seconds-based seasonTime.
        EventCenter.AddListener("e_offline", OnOffline);
        EventCenter.AddListener<double>("e_onLine", OnLine);
        panelStack = new Stack<BasePanel>();
    }

    private void ChangeLevel()
    {
        // Every level object is turned off first, so exactly one, AllLevel[level - 2], stays on.
        foreach (var item in AllLevel)
        {
            if (item.activeSelf)
            {
                item.SetActive(false);
            }
        }
        AllLevel[PlayerData.level - 2].SetActive(true);
    }

    public bool ContainsPanel(PanelName panelName)
    {
        // True only when the panel is registered and currently sits somewhere in the stack.
        BasePanel basePanel = GetPanel(panelName);

        if (basePanel == null)
        {
            return false;
        }
        return panelStack.Contains(basePanel);
    }

    public void Init()
    {
        // Order matters: panels are set up and all hidden before the main scene shows.
        // HideLoading, 2.5 seconds later, is what clears isFirst, so both isFirst checks below
        // still see a first run.
        InitAllPanel();
        HideAllPanel();
        UpdateCoin();
        ShowScene(SceneType.Main);
        Invoke("HideLoading", 2.5f);

        if (PlayerData.isFirst)
        {
            // On a first run the merchant is scheduled for the next hour, 0 after 23.
            PlayerData.nextShoperSpawnTime = (DateTime.Now.Hour + 1) % 24;
        }

        AddListening();
        ChangeLevel();
        StartCoroutine("ToSave");
        if (PlayerData.isFirst)
        {
            SoundManager.Instance.PlayMusic(SoundType.Spring, true);
        }
    }

    private void AddListening()
    {
        EventCenter.AddListener("e_update_coin", UpdateCoin);
        EventCenter.AddListener("e_upLevel", ChangeLevel);
    }

    void Update()
    {
        // Every 50th frame: once a visit has been recorded, CheckTime runs the daily schedule.
        // Before any visit, CheckFirstTime waits for the first scheduled hour.
        if (Time.frameCount % 50 == 0)
        {
            if (!string.IsNullOrWhiteSpace(PlayerData.lastShoperSpawnTime))
            {
                CheckTime();
            }
            else if(!PlayerData.shoperSpawn && string.IsNullOrWhiteSpace(PlayerData.lastShoperSpawnTime))
            {
                CheckFirstTime();
            }
        }
        if (Time.frameCount % 30 == 0)
        {
            System.GC.Collect();
        }
    }

    /// <summary>
    /// Stores today's date at midnight as the spawn day. The next hour is picked when the merchant
    /// leaves, so the checks keep the visit for its hour.
    /// </summary>
    private void ShowShoper()
    {
        PlayerData.lastShoperSpawnTime = DateTime.Now.Date.ToString();
        PlayerData.shoperSpawn = true;
        shoper.enabled = true;
        shoper.color = new Color(1,1,1,0);
        shoper.DOFade(1f, 2);

        // Started by name. After 3600 seconds, one hour, HideShoper fades the merchant out.
        StartCoroutine("ShoperHideTimer");
    }
    private IEnumerator ShoperHideTimer()
    {
        yield return new WaitForSeconds(3600);

        HideShoper();
    }
    int ImageNum = 14;
    private void CheckTime()
    {
        // lastShoperSpawnTime holds a date at midnight, so elapsed is counted from the start of
        // the visit day.
        var time = DateTime.Parse(PlayerData.lastShoperSpawnTime);
        var nowTime = DateTime.Now;
        TimeSpan elapsed = nowTime - time;
        // A full day since the visit day clears the visit flag, so the merchant may come again.
        if (elapsed.Days >= 1)
        {
            if (PlayerData.shoperSpawn)
            {
                PlayerData.shoperSpawn = false;
            }

            // The window is exactly the hour after nextShoperSpawnTime: with 9 stored, he appears
            // during hour 10, because 10 - 9 = 1.
            if (nowTime.Hour - PlayerData.nextShoperSpawnTime >= 1 && nowTime.Hour - PlayerData.nextShoperSpawnTime < 2)
            {
                if (shoper.enabled) return;
                ShowShoper();
            }
            else
            {
                // Outside the window the merchant is switched off at once, without the fade.
                if (shoper.enabled)
                {
                    shoper.enabled = false;
                }
            }
        }
        else
        {
            if (nowTime.Hour - PlayerData.nextShoperSpawnTime >= 1 && nowTime.Hour - PlayerData.nextShoperSpawnTime < 2)
            {
                // The same day as a visit, the merchant does not come again.
                if (shoper.enabled || PlayerData.shoperSpawn) return;
                ShowShoper();
            }
            else
            {
                if (shoper.enabled)
                {
                    shoper.enabled = false;
                }
            }
        }
    }


    private void CheckFirstTime()
    {
        // Before any visit, the merchant comes as soon as the hour reaches nextShoperSpawnTime.
        // ShowShoper then records a spawn date, so later checks go through CheckTime.
        if (DateTime.Now.Hour >= PlayerData.nextShoperSpawnTime)
        {
            ShowShoper();
        }
    }

    /// <summary>
    /// After the fade out, picks the next hour from 8 to 20 inclusive, since the upper bound of the
    /// int Range is exclusive; picked earlier, the merchant check would hide him mid-fade.
    /// </summary>
    private void HideShoper()
    {
        shoper.DOFade(0f, 2).OnComplete(delegate
        {
            shoper.enabled = false;
            PlayerData.nextShoperSpawnTime = UnityEngine.Random.Range(8, 21);
        });
    }

    private IEnumerator SeasonChange()
    {
        // Counts seasonTime down once per second and saves the remaining time on each tick. At 0,
        // ChangeSeason resets the time and starts a new countdown.
        while (PlayerData.seasonTime > 0)
        {
            yield return new WaitForSeconds(1);
            PlayerData.seasonTime--;
            // A tip for the current season is shown once, when 300 seconds remain.
            if (PlayerData.seasonTime == 300)
            {
                switch (PlayerData.currentSeason)
                {
                    case Season.春:
                        GetTip.Show(LocalizationManager.GetInstance.GetValue("SpringTip"));
                        break;
                    case Season.夏:
                        GetTip.Show(LocalizationManager.GetInstance.GetValue("SummerTip"));
                        break;
                    case Season.秋:
                        GetTip.Show(LocalizationManager.GetInstance.GetValue("AutumnTip"));
                        break;
                    case Season.冬:
                        GetTip.Show(LocalizationManager.GetInstance.GetValue("WinterTip"));
                        break;
                    default:
                        break;
                }
            }
            PlayerData.SaveChangeSeasonTime();
        }
        ChangeSeason();
    }

    private void ChangeSeason()
    {
        PlayerData.SaveSeason();

        foreach (var item in Sps)
        {
            if (item.Season == PlayerData.currentSeason)
            {
                seasonImage.sprite = item.sp;
            }
        }

        // The countdown starts again from GameConfig.changeSeasonTime in a new SeasonChange
        // coroutine.
        PlayerData.seasonTime = GameConfig.changeSeasonTime;
        StartCoroutine("SeasonChange");
    }

    private void HideLoading()
    {
        Loading.SetActive(false);
        // isFirst is read before it is cleared, so the music choice at the end still knows this
        // was a first run.
        bool first = PlayerData.isFirst;
        if (first)
        {
            PlayerData.isFirst = false;
            PlayerData.Save();
        }
        // A continued game's countdown already runs from OnLine; stopping first keeps it single.
        StopCoroutine("SeasonChange");
        StartCoroutine("SeasonChange");

        // TutorialManager is found by its type among the registered panels.
        GetPanel<TutorialManager>().Check(PanelName.Main);

        if (first)
        {
            ChangeMusic();
        }
    }

    private void ChangeMusic() 
    {
        // Plays the looping track for the current season and sets the matching season image.
        switch (PlayerData.currentSeason)
        {
            case Season.春:
                SoundManager.Instance.PlayMusic(SoundType.Spring, true);
                break;
            case Season.夏:
                SoundManager.Instance.PlayMusic(SoundType.Summer, true);
                break;
            case Season.秋:
                SoundManager.Instance.PlayMusic(SoundType.Autumn, true);
                break;
            case Season.冬:
                SoundManager.Instance.PlayMusic(SoundType.winter, true);
                break;
            default:
                break;
        }
        foreach (var item in Sps)
        {
            if (item.Season == PlayerData.currentSeason)
            {
                seasonImage.sprite = item.sp;
            }
        }
    }

    private void OnLine(double timer)
    {
        // Example with seasonTime 600. An absence of 200 leaves 400 and the countdown resumes. An
        // absence of 700 uses up the 600; ChangeSeason resets seasonTime and starts a countdown,
        // and the remaining 100 is taken off the new season. The int cast drops any fraction.
        if (PlayerData.seasonTime > timer)
        {
            PlayerData.seasonTime -= (int)timer;
            StartCoroutine("SeasonChange");
        }
        else
        {
            timer -= PlayerData.seasonTime;
            ChangeSeason();
            PlayerData.seasonTime -= (int)timer;
        }
        ChangeMusic();
    }

    private void OnOffline()
    {
        StopCoroutine("SeasonChange");
    }

    private void InitAllPanel()
    {
        for (int i = 0; i < panelArray.Length; i++)
        {
            // Only panels whose GameObject is active get Init.
            if (panelArray[i].gameObject.activeSelf)
            {
                panelArray[i].Init();
            }
        }
    }


    public void HideAllPanel()
    {
        // The keys are copied first, so the loop is not walking the dictionary while each OnExit
        // runs. panelStack is left as it is.
        PanelName[] panelNames = panelDic.Keys.ToArray();
        foreach (var panel in panelNames)
        {
            panelDic[panel].OnExit();
        }
    }

    private void HideAllLivePanel()
    {
        // Each HidePanel call pops one panel and resumes the one below, until the stack is empty.
        while (panelStack.Count > 0)
        {
            HidePanel(panelStack.Peek().panelName);
        }
    }

    public void RegisterPanel(PanelName panel, BasePanel basePanel)
    {
        if (panelDic == null)
        {
            panelDic = new Dictionary<PanelName, BasePanel>();
        }
        // A second panel with the same PanelName is not added; the first one stays and a message
        // is logged.
        if (!panelDic.ContainsKey(panel))
        {
            panelDic.Add(panel, basePanel);
        }
        else
        {
            Debug.Log(basePanel.gameObject.name + "已经存在");
        }

    }

    public T GetPanel<T>(PanelName panelName) where T : BasePanel
    {
        // Returns null both when the name is not registered and when the panel is not a T.
        if (panelDic.ContainsKey(panelName))
        {
            return panelDic[panelName] as T;
        }
        else
        {
            Debug.Log(panelName + "已经存在");
            return null;
        }
    }
    public T GetPanel<T>() where T : BasePanel
    {
        // Returns the first registered panel that is a T, in dictionary order, or null if none is.
        foreach (var item in panelDic)
        {
            if (item.Value is T)
            {
                return item.Value as T;
            }
        }
        Debug.Log(string.Format("{0} don't exist", typeof(T)));
        return null;
    }
    public BasePanel GetPanel(PanelName panelName)
    {
        return panelDic.Getvalue(panelName);
    }

    public void ShowPanel(PanelName panelName)
    {
        if (panelStack == null)
        {
            panelStack = new Stack<BasePanel>();
        }

        // The current top is paused even when it is the panel asked for. In that case it is
        // resumed at once instead of being pushed twice.
        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnPause();
        }

        BasePanel curPanel = GetPanel(panelName);
        if (panelStack.Count > 0 && curPanel == panelStack.Peek())
        {
            curPanel.OnResume();
            return;
        }
        // Otherwise the panel is pushed and entered, even if it already sits lower in the stack.
        panelStack.Push(curPanel);
        curPanel.OnEnter();
    }

    public void HidePanel(PanelName panelName)
    {
        if (panelStack == null)
        {
            panelStack = new Stack<BasePanel>();
        }

        if (panelStack.Count <= 0)
        {
            return;
        }

        // The top of the stack is popped and exited whatever panelName is, and the panel below is
        // then resumed.
        BasePanel basePanel = panelStack.Pop();
        basePanel.OnExit();

        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnResume();
        }
    }

    private void UpdateCoin()
    {
        coinText.text = ApplicationManager.Instance.GetPlayerCoinsText(PlayerData.coin, PlayerData.coinUnit);
        spCoinText.text = ApplicationManager.Instance.GetPlayerCocaText(PlayerData.spCoin, PlayerData.spCoinUnit);
    }

    private void ChangeImageColor(Image showImage)
    {
        showImage.color = new Color(0.2f, 0.2f, 0.2f, 0.3f);
    }

    public void OnShowFlowerPu(int num)
    {
        // Clears every stacked panel, then opens the panel whose PanelName has this integer value.
        HideAllLivePanel();
        ShowPanel((PanelName)num);
    }

    public void ShowMain()
    {
        ShowScene(SceneType.Main);
        HideAllLivePanel();
        configBtn.SetActive(true);
        homeBtn.SetActive(false);
    }

    public void ShowShop()
    {
        ShowScene(SceneType.Shop);
        ShowPanel(PanelName.ShopPanel);
        // ShowScene turns shopCamera off, so it is turned back on only after the scene switch.
        shopCamera.enabled = true;
        configBtn.SetActive(false);
        homeBtn.SetActive(true);
    }

    public void ShowMarkPanel()
    {
        ShowPanel(PanelName.MarketPanel);
    }

    public void SHowGroundPanel()
    {
        ShowScene(SceneType.Ground);
        ShowPanel(PanelName.GroundUIManager);
        configBtn.SetActive(false);
        homeBtn.SetActive(true);
    }

    public void SpawnGetFx(Vector3 startPos)
    {
        GameObject go = Singleton<PoolManager>.Instance.GetObj(PoolType.GetFx);
        // The pooled effect shows the flower of the current ground. It flies to the basket while
        // shrinking to half size over 2 seconds, and goes back to the pool when the scale tween
        // ends.
        go.GetComponent<Image>().sprite = GameTool.Instance.GetFlower(GroundManager.Instance.currentGround.GetGroundData().flowerData).GetSp();
        go.transform.SetParent(showFx, false);
        go.transform.position = startPos;
        go.transform.localScale = Vector3.one;
        go.transform.DOMove(flowerBasketTrans.position, 2);
        go.transform.DOScale(0.5f, 2).SetEase(Ease.Linear).OnComplete(() =>
        {
            Singleton<PoolManager>.Instance.ReturnPool(PoolType.GetFx, go);
        });
    }

    public void AddCoinAndSpCoin()
    {
        PlayerData.ChangeCoin(10000, true);
        PlayerData.ChangeSpCoin(100, true);
    }

    public void ShowTip(string content)
    {
        tipPanel.Show(content);
    }

    public void ShowScene(SceneType sceneType)
    {
        shopCamera.enabled = false;
        // Every visible canvas group is hidden and made non-interactive. Then only the first group
        // with the requested SceneType is shown; if none matches, all stay hidden.
        foreach (var sc in all)
        {
            if (sc.canvasGroup.alpha > 0)
            {
                sc.canvasGroup.alpha = 0;
                sc.canvasGroup.interactable = false;
                sc.canvasGroup.blocksRaycasts = false;
            }
        }
        foreach (var sc in all)
        {
            if (sc.SceneType == sceneType)
            {
                sc.canvasGroup.alpha = 1;
                sc.canvasGroup.interactable = true;
                sc.canvasGroup.blocksRaycasts = true;
                return;
            }
        }
    }

    public void ShowConfig()
    {
        UIManager.Instance.ShowPanel(PanelName.ConfigPanel);
    }

    public Vector2 GetWorld(Vector2 position)
    {
        // The Vector2 becomes a Vector3 with z 0, and the result keeps only x and y.
        return shopCamera.ScreenToWorldPoint(position);
    }

    public void ShowPostcard()
    {
        UIManager.Instance.ShowPanel(PanelName.PostboxPanel);
    }

    public void AddCoin()
    {
        // Everything inside runs only when the reward callback fires. It grants 100 coins, shows a
        // floating +100 above the coin text, and adds one to addCoinNum as last loaded by
        // ShowAddCoinPanel. The stored time is renewed on each bonus, so the one-day reset counts
        // from the latest one.
        AdmobInterface.instance.ShowRewardVideo(() => {
            PlayerData.ChangeCoin(100, true);

            GameObject addCoin = Singleton<PoolManager>.Instance.GetObj(PoolType.AddCoin);
            addCoin.transform.SetParent(coinText.transform, false);
            addCoin.transform.localPosition = new Vector3(-50, 70, 0);
            addCoin.transform.GetChild(0).GetComponent<Text>().text = "+100";
            addCoin.GetComponent<SimpleFade>().Show(PoolType.AddCoin);
            addCoinNum++;
            PlayerPrefs.SetString("AddCoinTime", Helper.GetUtcTimeString() + string.Format("_{0}", addCoinNum));

            TDGAMission.OnBegin("Coin");
        }
        );
    }

    /// <summary>
    /// Reads the "time_count" record; once a day or more has passed the count resets to 0 and the
    /// offer is shown, otherwise it is shown only while fewer than 3 bonuses were taken.
    /// </summary>
    public void ShowAddCoinPanel()
    {
        // On the first request ever, the count starts at 0, the offer shows, and the record is
        // written as the UTC time, an underscore and the count.
        if (!PlayerPrefs.HasKey("AddCoinTime"))
        {
            addCoinNum = 0;
            addCoinPanel.PopUp();
            PlayerPrefs.SetString("AddCoinTime", Helper.GetUtcTimeString() + string.Format("_{0}", addCoinNum));
        }
        else
        {
            string[] time = PlayerPrefs.GetString("AddCoinTime").Split('_');
            addCoinNum = int.Parse(time[1]);
            DateTime lastTime = DateTime.Parse(time[0]);
            TimeSpan span = Helper.GetUtcTime() - lastTime;
            if (span.Days >= 1)
            {
                addCoinNum = 0;
                addCoinPanel.PopUp();
                PlayerPrefs.SetString("AddCoinTime", Helper.GetUtcTimeString() + string.Format("_{0}", addCoinNum));
            }
            else
            {
                // Example: with a count of 2 the offer still shows; at 3 the LowAd tip shows
                // instead until a day has passed.
                if (addCoinNum < 3)
                {
                    addCoinPanel.PopUp();
                }
                else
                {
                    ShowTip(LocalizationManager.GetInstance.GetValue("LowAd"));
                }
            }
        }
    }

    public void ShowGetTip(string content)
    {
        // Goes through GetTip.Add, while the season warnings call GetTip.Show directly.
        GetTip.Add(content);
    }

    /// <summary>
    /// Started in Init and never stopped, so Helper.Save runs every second for the life of this
    /// object.
    /// </summary>
    IEnumerator ToSave()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            Helper.Save();
        }
    }
}

/// <summary>
/// Pairs a SceneType with the CanvasGroup that ShowScene shows or hides for it.
/// </summary>
[System.Serializable]
public class SceneClass
{
    public SceneType SceneType;
    public CanvasGroup canvasGroup;
}

/// <summary>
/// Links a Season to the sprite that ChangeSeason and ChangeMusic put on seasonImage.
/// </summary>
[System.Serializable]
public class SeasonSp
{
    public Season Season;
    public Sprite sp;
}

/*
 * Drives the travel screen: the player fills the choice slots with items and picks a town. OnGoBtn
 * then matches the items against GameTool's TravelDataList to find a bonus, rolls the trip length,
 * seed and postcard into the shared TravelEndData, and starts the StartTravel countdown. The
 * remaining seconds are kept in PlayerData.startTravelTime. E_Offline stops the countdown, and
 * E_OnLine either finishes the trip or resumes it with the time left. When the countdown ends, or
 * TravelBack is called, ReturnShow unlocks the travel button and TravelEndPanel shows the result,
 * which it grants on close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class TravelPanel : BasePanel
{
    public TravelChoiceCell[] TravelChoiceCells;
    public TravelChoiceCell currentCell;
    public TravelChoicePanel ChoicePanel;
    public Button goBtn;//去旅行
    public Button choiceGroundBtn;//去选地点

    public GameObject ChoiceItem;
    public GameObject ChoiceGround;

    public TravelGroundType TravelGroundType;
    public Toggle[] Toggles;

    private TravelEndData _travelEndData;
    public TravelEndPanel _travelEndPanel;

    public Button travelBtn;

    public GameObject outImage;
    public GameObject[] allMouseSleep;

    /// <summary>
    /// Subscribes to the connectivity events on every Init; InitTravel restores or creates the
    /// shared TravelEndData.
    /// </summary>
    public override void Init()
    {
        base.Init();
        InitTravel();
        EventCenter.AddListener(EventType.E_Offline, OnOffline);
        EventCenter.AddListener<double>(EventType.E_OnLine, OnLine);
    }

    /// <summary>
    /// Stopping by name works because every start in this class uses the string overload of
    /// StartCoroutine.
    /// </summary>
    void OnOffline()
    {
        if (PlayerData.toTravel)
        {
            StopCoroutine("StartTravel");
        }
    }

    private void HideMouseSleep()
    {
        foreach (var item in allMouseSleep)
        {
            if (item.activeSelf)
                item.SetActive(false);
        }
    }

    /// <summary>
    /// timer is compared with the seconds left. With 300 left, a timer of 120 leaves 180 and
    /// restarts the countdown from there, while 400 ends the trip at once. A timer of exactly 300
    /// leaves 0, so the restarted coroutine skips its loop and ends the trip right away. The int
    /// cast drops any fraction.
    /// </summary>
    void OnLine(double timer)
    {
        if (PlayerData.toTravel)
        {
            if (timer > PlayerData.startTravelTime)
            {
                ReturnShow();
                _travelEndPanel.Show(_travelEndData);
            }
            else
            {
                PlayerData.startTravelTime -= (int)timer;
                OutHide();
                travelTimer = PlayerData.startTravelTime;
                // Stopping first keeps two countdowns from running together.
                StopCoroutine("StartTravel");
                StartCoroutine("StartTravel");
            }
        }
    }

    private void OutHide()
    {
        travelBtn.interactable = false;
        outImage.SetActive(true);
        HideMouseSleep();
    }

    public void ReturnShow()
    {
        travelBtn.interactable = true;
        outImage.SetActive(false);
        ShowMouseSleep();
    }


    private void ShowMouseSleep()
    {
        foreach (var item in allMouseSleep)
        {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// During a trip, the saved end data is reused so the rolled result survives. Otherwise a fresh
    /// object is stored in gameData and kept here, so both refer to the same instance.
    /// </summary>
    private void InitTravel()
    {
        if (PlayerData.toTravel)
        {
            _travelEndData = GameManager.gameData.travelEndData;
        }
        else
        {
            _travelEndData = GameManager.gameData.travelEndData = new TravelEndData();
            ReturnShow();
        }
    }

    /// <summary>
    /// Records which slot the choice panel will fill; ChangeCellContent writes into this slot.
    /// </summary>
    public void SetCell(TravelChoiceCell cell)
    {
        currentCell = cell;
        Singleton<TravelManager>.Instance.currentTravelItemType = cell.TravelItemType;
        ChoicePanel.Show();
    }

    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }

    /// <summary>
    /// Every slot is cleared with null data, and the ground button stays locked until all slots are
    /// filled.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        choiceGroundBtn.interactable = false;
        ChoiceItem.SetActive(true);
        ChoiceGround.SetActive(false);
        for (int i = 0; i < TravelChoiceCells.Length; i++)
        {
            TravelChoiceCells[i].Init(null, this);
        }
    }

    public void ChangeCellContent(TravelItemData travelItemData)
    {
        currentCell.Init(travelItemData, this);
        // The ground button is only ever enabled here, once Check finds every slot filled.
        if (Check())
        {
            choiceGroundBtn.interactable = true;
        }
    }

    public void OnChoiceGroundBtn()
    {
        ChoiceItem.SetActive(false);
        ChoiceGround.SetActive(true);
        for (int i = 0; i < Toggles.Length; i++)
        {
            Toggles[i].isOn = false;
        }
        goBtn.interactable = false;
    }

    TravelData travelData=new TravelData() { addPerType=AddPerType.无};

    public void OnBackBtn()
    {
        ChoiceItem.SetActive(true);
        ChoiceGround.SetActive(false);
    }

    /// <summary>
    /// An empty slot array passes.
    /// </summary>
    private bool Check()
    {

        for (int i = 0; i < TravelChoiceCells.Length; i++)
        {
            if (!TravelChoiceCells[i].isHave)
            {
                return false;
            }
        }
        return true;
    }


    #region 地点更改
    /// <summary>
    /// Each map button toggles its town: pressing the selected town clears it to 无 and locks the go
    /// button, and any other press selects it.
    /// </summary>
    public void OnMap1()
    {
        if (TravelGroundType == TravelGroundType.寒鹜镇)
        {
            TravelGroundType = TravelGroundType.无;
            goBtn.interactable = false;
        }
        else
        {
            TravelGroundType = TravelGroundType.寒鹜镇;
            goBtn.interactable = true;
        }
    }

    public void OnMap2()
    {
        if (TravelGroundType == TravelGroundType.照影镇)
        {
            TravelGroundType = TravelGroundType.无;
            goBtn.interactable = false;
        }
        else
        {
            TravelGroundType = TravelGroundType.照影镇;
            goBtn.interactable = true;
        }
    }

    public void OnMap3()
    {
        if (TravelGroundType == TravelGroundType.痕波镇)
        {
            TravelGroundType = TravelGroundType.无;
            goBtn.interactable = false;
        }
        else
        {
            TravelGroundType = TravelGroundType.痕波镇;
            goBtn.interactable = true;
        }
    }

    public void OnMap4()
    {
        if (TravelGroundType == TravelGroundType.雁歌镇)
        {
            TravelGroundType = TravelGroundType.无;
            goBtn.interactable = false;
        }
        else
        {
            TravelGroundType = TravelGroundType.雁歌镇;
            goBtn.interactable = true;
        }
    }

    #endregion

    /// <summary>
    /// Slots 0, 1, 3 and 4 are compared with each recipe's food, cloth, luck and flower box ids;
    /// slot 2 takes no part in the match.
    /// </summary>
    public void OnGoBtn()
    {
        travelData = new TravelData() { addPerType = AddPerType.无 };
        for (int y = 0; y < GameTool.Instance.TravelDataList.Count; y++)
        {
            if (TravelChoiceCells[0]._travelItemData.id == GameTool.Instance.TravelDataList[y].foodId
                && TravelChoiceCells[1]._travelItemData.id == GameTool.Instance.TravelDataList[y].clothId
                && TravelChoiceCells[3]._travelItemData.id == GameTool.Instance.TravelDataList[y].luckId
                && TravelChoiceCells[4]._travelItemData.id == GameTool.Instance.TravelDataList[y].flowerBoxId)
            {
                // If several recipes match, the last one wins; with none, the trip has no bonus
                // (AddPerType.无).
                travelData = GameTool.Instance.TravelDataList[y];
            }
        }
        //获得旅行时间 旅行时间，每次加速向V时间段加10%
        perNum += 10;
        // perNum starts at 0 and is not reset in this class, so the first trip shifts 10 points
        // and the third shifts 30.
        tripTime = JudgeAddPerType(travelData.addPerType);
        for (int x = 0; x < TravelChoiceCells.Length; x++)
        {
            // Every chosen item is used up before the trip starts.
            TravelChoiceCells[x].Use();
        }
        OutHide();
        Hide();
        PlayerData.SaveToTravel(tripTime);
        // The countdown starts from PlayerData.startTravelTime, the same value that OnLine and
        // StartTravel keep updated.
        travelTimer = PlayerData.startTravelTime;
        StartCoroutine("StartTravel");
        Helper.Save();
    }

    /// <summary>
    /// Rows 0 to 3 of TravelTimeDataList give the base chances and time ranges for common, rare,
    /// strange and legend seeds. A rarity bonus moves perNum points from common to that rarity and
    /// uses that rarity's time row. For example, with getPer 60, 25, 10 and 5, perNum 10 and 稀有花种,
    /// common becomes 50 and rare 35, so rolls 0-49 are common, 50-84 rare, 85-94 strange and 95-99
    /// legend. The returned duration is counted down by one each second.
    /// </summary>
    private int JudgeAddPerType(AddPerType addPerType)
    {
        int common = GameTool.Instance.TravelTimeDataList[0].getPer;
        int rare = GameTool.Instance.TravelTimeDataList[1].getPer;
        int strange = GameTool.Instance.TravelTimeDataList[2].getPer;
        int legend = GameTool.Instance.TravelTimeDataList[3].getPer;
        int zhaoyingAddPer = 20;
        int huaiboAddPer = 20;
        int yangeAddPer = 20;
        int hanwuAddPer = 20;
        int juqingAddPer = 10;
        // A trip without a rarity bonus (none, a town or the story) takes the time of row 0. The
        // max is increased by one because the int overload of Random.Range excludes its upper bound.
        int timer = Random.Range(GameTool.Instance.TravelTimeDataList[0].minTime, GameTool.Instance.TravelTimeDataList[0].maxTime + 1);
        switch (addPerType)
        {
            case AddPerType.无:
                break;
            case AddPerType.稀有花种:
                common -= perNum;
                rare += perNum;
                timer = Random.Range(GameTool.Instance.TravelTimeDataList[1].minTime, GameTool.Instance.TravelTimeDataList[1].maxTime + 1);
                break;
            case AddPerType.奇珍花种:
                common -= perNum;
                strange += perNum;
                timer = Random.Range(GameTool.Instance.TravelTimeDataList[2].minTime, GameTool.Instance.TravelTimeDataList[2].maxTime + 1);
                break;
            case AddPerType.传说花种:
                common -= perNum;
                legend += perNum;
                timer = Random.Range(GameTool.Instance.TravelTimeDataList[3].minTime, GameTool.Instance.TravelTimeDataList[3].maxTime + 1);
                break;
            case AddPerType.照影镇:
                zhaoyingAddPer += 10;
                break;
            case AddPerType.痕波镇:
                huaiboAddPer += 10;
                break;
            case AddPerType.雁歌镇:
                yangeAddPer += 10;
                break;
            case AddPerType.寒鹜镇:
                hanwuAddPer += 10;
                break;
            case AddPerType.剧情:
                juqingAddPer += 10;
                break;
            default:
                break;
        }
        //获得种子
        int roll = Random.Range(0, 100);
        // The bands are cumulative, and any roll that is not under common + rare + strange gives a
        // legend seed.
        if (roll < common)
        {
            _travelEndData.flowerLevel = FlowerLevel.普通;
            // The seed is drawn uniformly from the seed ids whose flower has the rolled level, and
            // the count comes from that level's row.
            var list = GameTool.Instance.SeekDatas.Where(a => GameTool.Instance.FlowerGroup.GetFlower(a.flowerId).flowerLevel == _travelEndData.flowerLevel).Select(a => a.id).ToList();
            _travelEndData.addSeekNum = GameTool.Instance.TravelTimeDataList[0].GetNum;
            _travelEndData.seekId = list[Random.Range(0, list.Count)];
        }
        else if (roll < common + rare)
        {
            _travelEndData.flowerLevel = FlowerLevel.稀有;
            var list = GameTool.Instance.SeekDatas.Where(a => GameTool.Instance.FlowerGroup.GetFlower(a.flowerId).flowerLevel == _travelEndData.flowerLevel).Select(a => a.id).ToList();
            _travelEndData.addSeekNum = GameTool.Instance.TravelTimeDataList[1].GetNum;
            _travelEndData.seekId = list[Random.Range(0, list.Count)];
        }
        else if (roll < common + rare + strange)
        {
            _travelEndData.flowerLevel = FlowerLevel.奇珍;
            var list = GameTool.Instance.SeekDatas.Where(a => GameTool.Instance.FlowerGroup.GetFlower(a.flowerId).flowerLevel == _travelEndData.flowerLevel).Select(a => a.id).ToList();
            _travelEndData.addSeekNum = GameTool.Instance.TravelTimeDataList[2].GetNum;
            _travelEndData.seekId = list[Random.Range(0, list.Count)];
        }
        else
        {
            _travelEndData.flowerLevel = FlowerLevel.传说;
            var list = GameTool.Instance.SeekDatas.Where(a => GameTool.Instance.FlowerGroup.GetFlower(a.flowerId).flowerLevel == _travelEndData.flowerLevel).Select(a => a.id).ToList();
            _travelEndData.addSeekNum = GameTool.Instance.TravelTimeDataList[3].GetNum;
            _travelEndData.seekId = list[Random.Range(0, list.Count)];
        }
        //获得明信片
        roll = Random.Range(0, 100);
        // A postcard is rolled only for the selected town, against a chance of 20, or 30 when the
        // recipe's bonus names the same town; a bonus for another town does not help. Without a
        // win, postcardId keeps its old value.
        switch (TravelGroundType)
        {
            case TravelGroundType.照影镇:
                if (roll < zhaoyingAddPer)
                {
                    _travelEndData.postcardId = Singleton<TravelManager>.Instance.TravelGetPostcardId(TravelGroundType.照影镇);
                }
                break;
            case TravelGroundType.寒鹜镇:
                if (roll < hanwuAddPer)
                {
                    _travelEndData.postcardId = Singleton<TravelManager>.Instance.TravelGetPostcardId(TravelGroundType.寒鹜镇);
                }
                break;
            case TravelGroundType.痕波镇:
                if (roll < huaiboAddPer)
                {
                    _travelEndData.postcardId = Singleton<TravelManager>.Instance.TravelGetPostcardId(TravelGroundType.痕波镇);
                }
                break;
            case TravelGroundType.雁歌镇:
                if (roll < yangeAddPer)
                {
                    _travelEndData.postcardId = Singleton<TravelManager>.Instance.TravelGetPostcardId(TravelGroundType.雁歌镇);
                }
                break;
            case TravelGroundType.无:
                break;
            default:
                break;
        }
        return timer;
    }

    int perNum;
    int tripTime;
    /// <summary>
    /// Each second lowers the remaining time and writes it to PlayerData; at 0 the travel button
    /// returns and the result panel opens.
    /// </summary>
    private IEnumerator StartTravel()
    {
        while (travelTimer > 0)
        {
            yield return new WaitForSeconds(1);
            travelTimer--;
            PlayerData.startTravelTime = travelTimer;
            PlayerData.ChangeTravelTime();
        }
        ReturnShow();
        _travelEndPanel.Show(_travelEndData);
    }
    int travelTimer;
    /// <summary>
    /// Ends the trip at once with the result already rolled; PlayerData.toTravel is cleared later
    /// by TravelEndPanel.Hide.
    /// </summary>
    public void TravelBack()
    {
        StopCoroutine("StartTravel");
        PlayerData.startTravelTime = 0;
        ReturnShow();
        _travelEndPanel.Show(_travelEndData);
        PlayerData.Save();
    }

    /// <summary>
    /// Leaving the panel resets every slot.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        foreach (var item in TravelChoiceCells)
        {
            item.Reset();
        }
    }

    public void Show()
    {
        Singleton<UIManager>.Instance.ShowPanel(panelName);
    }
}

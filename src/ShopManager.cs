/*
 * Runs the shop: it owns the flower and bouquet pot records, tracks which pots are stocked, spawns
 * customers on a timer, has them pay one at a time, and sells stock either to customers or for
 * time spent away. Setup happens on the e_initData event, which takes the pot lists from saved
 * game data or creates empty ones, builds the stocked lists and starts the spawn coroutine.
 * Stocking and selling keep the pot records, the stocked lists and FlowerNum in step, while the
 * sale itself is handed to ShopUIManager and matched by pot id. A level up hides the current
 * customers and restarts spawning.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;

public class ShopManager : Singleton<ShopManager>
{
    /// <summary>
    /// These records follow the order of ShopUIManager's pot objects, which pair with them by
    /// index. Both setup paths leave these fields and gameData holding the same list objects, so
    /// any change here is a change to the saved data.
    /// </summary>
    [HideInInspector] public List<FlowerpotData> flowerpotList;
    [HideInInspector] public List<FlowerpotData> flowerpotShuList;
    private List<FlowerData> putawayFlower;
    public ShopUIManager shopUIManager;
    private List<ShopBuyData> shopBuyDataList;
    public ShopBuyData currentShopBuyData;
    private bool isShopOpen;//是否营业
    public Transform parent;
    public Transform startPos;
    public Transform startPos2;
    public Transform payPos;
    public AstarPath astarPath;
    /// <summary>
    /// Created only when a spawn coroutine first runs, so AddGuestToPay needs that to have happened
    /// already.
    /// </summary>
    private Stack<Guest> toPayStack;
    /// <summary>
    /// The customer being served; ToPay takes the next one only while this is null, and ClearGuest
    /// resets it.
    /// </summary>
    private Guest payGuest;
    public List<PoolType> PeopleList;
    public CatMove CatMove;
    public List<Guest> AllGuest;
    public List<OnDesk> onDesks;
    /// <summary>
    /// Stocked subsets of the two pot lists; FlowerNum starts as their combined count, and each add
    /// or remove changes both.
    /// </summary>
    private List<FlowerpotData> haveFlowerpotList;
    private List<FlowerpotData> haveFlowerpotShuList;
    public int FlowerNum = 0;
    /// <summary>
    /// Customers counted in by the spawn coroutines, which stop adding at five.
    /// </summary>
    [SerializeField] public int guestNum;
    /// <summary>
    /// Counts spawn waits, not customers, and sets the bouquet-buyer flag every third wait, or
    /// every sixtieth in fast mode.
    /// </summary>
    private int allGuest = 0;
    /// <summary>
    /// When set, the next spawned customer is initialized with its last Init argument true, and the
    /// flag is cleared.
    /// </summary>
    private bool buyFlowerShu;

    protected override void Awake()
    {
        base.Awake();
        EventCenter.AddListener("e_initData", InitData);
        // shopUIManager must be assigned before Awake. Once ShopUIManager.Init has also registered
        // InitScene, it runs twice per level up, and since it only turns objects on, the second
        // run changes nothing.
        EventCenter.AddListener("e_upLevel", shopUIManager.InitScene);
        EventCenter.AddListener("e_upLevel", UpLevel);
        EventCenter.AddListener<double>("e_onLine", OnLine);
        AllGuest = new List<Guest>();
    }

    void InitData()
    {
        //初始化表数据
        shopBuyDataList = GameTool.Instance.ShopBuyDatas;
        // shopLevel counts from 1, so level 1 reads the first table row.
        currentShopBuyData = shopBuyDataList[PlayerData.shopLevel - 1];
        if (PlayerData.isFirst)
        {
            //初始化花盆列表
            flowerpotList = new List<FlowerpotData>();
            flowerpotShuList = new List<FlowerpotData>();
            // Creates one record per pot object, with ids from 1 to the pot count.
            InitFlowerpotData(ref flowerpotList, shopUIManager.flowerpot.Length);
            InitFlowerpotData(ref flowerpotShuList, shopUIManager.flowerpotShu.Length);
            //添加到完成列表
            GameManager.gameData.flowerpotList = flowerpotList;
            GameManager.gameData.flowerpotShuList = flowerpotShuList;
        }
        else
        {
            flowerpotList = GameManager.gameData.flowerpotList;
            flowerpotShuList = GameManager.gameData.flowerpotShuList;
        }

        InitHaveData();
        //开始营业
        isShopOpen = true;
        // Started by name so that StopCoroutine("SpawnGuest") in UpLevel and ChangeMove can stop
        // it.
        StartCoroutine("SpawnGuest");
        // From level 3 on, two more customer kinds join the random pick; the Contains checks keep
        // each kind listed once so that every kind keeps equal odds.
        if (PlayerData.level >= 3)
        {
            if (!PeopleList.Contains(PoolType.Guest_Mian))
            {
                PeopleList.Add(PoolType.Guest_Mian);
            }

            if (!PeopleList.Contains(PoolType.Guest_Dog))
            {
                PeopleList.Add(PoolType.Guest_Dog);
            }
        }
    }

    private void InitHaveData()
    {
        // The stocked lists hold the same record objects as the full lists, so a field set through
        // one list is seen through the other.
        haveFlowerpotList = flowerpotList.Where(a => a.isHave).ToList();
        haveFlowerpotShuList = flowerpotShuList.Where(a => a.isHave).ToList();
        FlowerNum = haveFlowerpotList.Count + haveFlowerpotShuList.Count;
    }


    private void OnLine(double timer)
    {
        // One sale per full 120 seconds of the whole-second part: 650 seconds gives 5 sales, while
        // 119 gives none and no coins are credited.
        var saleCount = (int)timer / 120;
        var coin = 0;
        if (saleCount > 0 && FlowerNum > 0)
        {
            // Each sale's price is read before SellFlower, which clears an emptied pot's flower.
            for (var i = 0; i < saleCount; i++)
            {
                if (FlowerNum <= 0)
                {
                    // Stops early once every pot is empty; the coins summed so far are still
                    // credited below.
                    break;
                }

                FlowerpotData flowerpot;
                if (CheckFlower() && CheckFlowerShu())
                {
                    // When both kinds are stocked, each is picked with even odds, since Range(0,
                    // 2) returns 0 or 1.
                    if (UnityEngine.Random.Range(0, 2) > 0)
                    {
                        flowerpot = ChoiceFlower();
                        coin += flowerpot.flowerData.flowerPrice;
                        SellFlower(flowerpot);
                    }
                    else
                    {
                        flowerpot = ChoiceFlowerShu();
                        // A bouquet's price comes from the bouquet table by its id, not from the
                        // pot's flower data.
                        coin += GameTool.Instance.GetFlowerShu(flowerpot.flowerData.flowerShuId).sellPrice;
                        SellFlower(flowerpot);
                    }
                }
                else if (CheckFlower())
                {
                    flowerpot = ChoiceFlower();
                    coin += flowerpot.flowerData.flowerPrice;
                    SellFlower(flowerpot);
                }
                else if (CheckFlowerShu())
                {
                    flowerpot = ChoiceFlowerShu();
                    coin += GameTool.Instance.GetFlowerShu(flowerpot.flowerData.flowerShuId).sellPrice;
                    SellFlower(flowerpot);
                }
            }

            // All sales are credited in a single call after the loop.
            PlayerData.ChangeCoin(coin, true);
        }
    }

    //升级时
    private void UpLevel()
    {
        //当店里拥有顾客时
        if (AllGuest != null && AllGuest.Count > 0)
        {
            // A copy, because each customer takes itself out of AllGuest as it hides.
            foreach (var guest in AllGuest.ToArray())
            {
                guest.Hide();
            }
        }

        // Below level 5 every desk gets ChangeTransform on a level up; at level 5 or above the
        // desks are left alone.
        if (PlayerData.level < 5)
        {
            foreach (var onDesk in onDesks)
            {
                onDesk.ChangeTransform();
            }
        }

        // Restarting means a fresh 10 second delay and A* scan before customers spawn again.
        StopCoroutine("SpawnGuest");
        StartCoroutine("SpawnGuest");
        if (PlayerData.level >= 3)
        {
            if (!PeopleList.Contains(PoolType.Guest_Mian))
            {
                PeopleList.Add(PoolType.Guest_Mian);
            }

            if (!PeopleList.Contains(PoolType.Guest_Dog))
            {
                PeopleList.Add(PoolType.Guest_Dog);
            }
        }
    }

    /// <summary>
    /// Fills the list with count empty pot records whose ids run from 1 to count.
    /// </summary>
    private void InitFlowerpotData(ref List<FlowerpotData> flowerpot, int count)
    {
        for (int i = 0; i < count; i++)
        {
            flowerpot.Add(new FlowerpotData
            {
                id = i + 1
            });
        }
    }

    /// <summary>
    /// Stocks the pot selected in the UI, so currenttFlowerpot must be set first; it also raises
    /// FlowerNum and adds the record to the stocked flower list so that both stay in step.
    /// </summary>
    public void AddFlower(FlowerData flowerData, int num)
    {
        shopUIManager.currenttFlowerpot.GetFlowerpotData().isHave = true;
        shopUIManager.currenttFlowerpot.GetFlowerpotData().flowerData = flowerData;
        shopUIManager.currenttFlowerpot.GetFlowerpotData().flowerNum = num;
        shopUIManager.currenttFlowerpot.ChangeContent();
        FlowerNum++;
        haveFlowerpotList.Add(shopUIManager.currenttFlowerpot.GetFlowerpotData());
    }

    /// <summary>
    /// Returns a random stocked flower pot, or null when there is none; OnLine calls CheckFlower
    /// before using it.
    /// </summary>
    public FlowerpotData ChoiceFlower()
    {
        if (haveFlowerpotList.Count > 0)
        {
            return haveFlowerpotList[UnityEngine.Random.Range(0, haveFlowerpotList.Count)];
        }

        return null;
    }

    public FlowerpotData ChoiceFlowerShu()
    {
        if (haveFlowerpotShuList.Count > 0)
        {
            return haveFlowerpotShuList[UnityEngine.Random.Range(0, haveFlowerpotShuList.Count)];
        }

        return null;
    }

    public bool CheckFlower()
    {
        if (haveFlowerpotList.Count > 0)
        {
            return true;
        }

        return false;
    }

    public bool CheckFlowerShu()
    {
        if (haveFlowerpotShuList.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stocks the first active empty bouquet pot, which CheckFlowerShuIsNull also makes the current
    /// pot. Returns false when there is no such pot, and SuccessMarkPanel then shows a tip.
    /// </summary>
    public bool AddFlowerShu(FlowerShuData flowerShuData, int num)
    {
        var flowerpot = shopUIManager.CheckFlowerShuIsNull();
        if (flowerpot == null)
        {
            return false;
        }

        var flowerpotData = flowerpot.GetFlowerpotData();
        if (flowerpotData == null)
        {
            return false;
        }

        flowerpotData.isHave = true;
        // The new FlowerData holds only the bouquet id and state, and the price is looked up by
        // that id when the bouquet sells.
        flowerpotData.flowerData = new FlowerData();
        flowerpotData.flowerData.flowerShuId = flowerShuData.id;
        flowerpotData.flowerData.flowerState = FlowerState.花束;
        flowerpotData.flowerNum = num;
        flowerpot.ChangeContent();
        FlowerNum++;
        haveFlowerpotShuList.Add(flowerpotData);
        return true;
    }

    /// <summary>
    /// Unlike AddFlowerShu, this uses the pot already selected and does not look for an empty one.
    /// </summary>
    public void AddFlowerShuToCurrentPot(FlowerShuData flowerShuData, int num)
    {
        shopUIManager.currenttFlowerpot.GetFlowerpotData().isHave = true;
        shopUIManager.currenttFlowerpot.GetFlowerpotData().flowerData = new FlowerData();
        shopUIManager.currenttFlowerpot.GetFlowerpotData().flowerData.flowerShuId = flowerShuData.id;
        shopUIManager.currenttFlowerpot.GetFlowerpotData().flowerData.flowerState = FlowerState.花束;
        shopUIManager.currenttFlowerpot.GetFlowerpotData().flowerNum = num;
        shopUIManager.currenttFlowerpot.ChangeContent();
        haveFlowerpotShuList.Add(shopUIManager.currenttFlowerpot.GetFlowerpotData());
        FlowerNum++;
    }

    /// <summary>
    /// Finds the record with the same id in the list for the pot's kind and passes it to
    /// ShopUIManager.Sell; states other than bouquet use the flower list. Returns false when no
    /// record with flower data matches or when the UI sale fails.
    /// </summary>
    public bool SellFlower(FlowerpotData flowerpot)
    {
        List<FlowerpotData> selectList;
        switch (flowerpot.flowerData.flowerState)
        {
            case FlowerState.花朵:
                selectList = flowerpotList;
                break;
            case FlowerState.花束:
                selectList = flowerpotShuList;
                break;
            default:
                selectList = flowerpotList;
                break;
        }

        for (int i = 0; i < selectList.Count; i++)
        {
            if (selectList[i].flowerData != null)
            {
                if (selectList[i] != null && selectList[i].id.Equals(flowerpot.id))
                {
                    if (shopUIManager.Sell(selectList[i]))
                    {
                        // A finished sale resets the cat's selling flag, which ToPay sets when it
                        // serves a customer.
                        CatMove.isSell = false;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public void RemoveGuest(Guest guest)
    {
        if (AllGuest.Contains(guest))
        {
            AllGuest.Remove(guest);
        }
    }

    private IEnumerator SpawnGuest()
    {
        // Waits 10 seconds before the first customer, then scans the A* graph before any customer
        // starts moving.
        yield return new WaitForSeconds(10);
        astarPath.Scan();
        if (toPayStack == null)
        {
            toPayStack = new Stack<Guest>();
        }

        // The payment queue runs as its own coroutine and is started once the stack exists.
        StartCoroutine("ToPay");
        while (true)
        {
            if (isShopOpen)//如果商店正在营业
            {
                //加载
                //如果商店未满
                if (guestNum < 5)
                {
                    // The count goes up here with a cap of five; while the shop is full, the loop
                    // still waits and counts waits.
                    guestNum++;
                    // The pooled customer is placed at startPos, and a pooled moveTran object is
                    // put under the same parent and passed to Init.
                    GameObject guest = Singleton<PoolManager>.Instance.GetObj(PeopleList[Random.Range(0, PeopleList.Count)]);
                    guest.transform.SetParent(parent, false);
                    guest.transform.position = startPos.position;
                    Transform points = Singleton<PoolManager>.Instance.GetObj(PoolType.moveTran).transform;
                    points.SetParent(parent, true);
                    AllGuest.Add(guest.GetComponent<Guest>());
                    if (buyFlowerShu)
                    {
                        buyFlowerShu = false;
                        // Init gets a random whole number from MinSpawnGuestTime to
                        // MaxSpawnGuestTime inclusive, because the int Range excludes its max and
                        // the + 1 makes up for it; a row with 3 and 6 gives 3 to 6.
                        guest.GetComponent<Guest>().Init(Random.Range(currentShopBuyData.MinSpawnGuestTime,
                            currentShopBuyData.MaxSpawnGuestTime + 1), startPos2.position, points, true);
                    }
                    else
                    {
                        guest.GetComponent<Guest>().Init(Random.Range(currentShopBuyData.MinSpawnGuestTime,
                            currentShopBuyData.MaxSpawnGuestTime + 1), startPos2.position, points, false);
                    }
                }

                //顾客生成时间

                yield return new WaitForSeconds(Random.Range(currentShopBuyData.MinSpawnGuestTime,
                    currentShopBuyData.MaxSpawnGuestTime + 1));
                // Every third wait, whether the shop is full or not, flags the next spawned
                // customer as a bouquet buyer and resets the counter.
                allGuest++;
                if (allGuest % 3 ==0 )
                {
                    allGuest = 0;
                    buyFlowerShu = true;
                }
            }
        }
    }


    /// <summary>
    /// Fast variant used during the speed boost: it has no start delay, adds a customer every
    /// second while there are fewer than five, flags a bouquet buyer every sixtieth wait, and does
    /// not start ToPay.
    /// </summary>
    private IEnumerator SpawnGuestFast()
    {
        astarPath.Scan();
        if (toPayStack == null)
        {
            toPayStack = new Stack<Guest>();
        }

        while (true)
        {
            if (isShopOpen)//如果商店正在营业
            {
                //加载
                //如果商店未满
                if (guestNum < 5)
                {
                    guestNum++;
                    GameObject guest = Singleton<PoolManager>.Instance.GetObj(PeopleList[Random.Range(0, PeopleList.Count)]);
                    guest.transform.SetParent(parent, false);
                    guest.transform.position = startPos.position;
                    Transform points = Singleton<PoolManager>.Instance.GetObj(PoolType.moveTran).transform;
                    points.SetParent(parent, true);
                    AllGuest.Add(guest.GetComponent<Guest>());
                    if (buyFlowerShu)
                    {
                        buyFlowerShu = false;
                        guest.GetComponent<Guest>().Init(Random.Range(currentShopBuyData.MinSpawnGuestTime,
                            currentShopBuyData.MaxSpawnGuestTime + 1), startPos2.position, points, true);
                    }
                    else
                    {
                        guest.GetComponent<Guest>().Init(Random.Range(currentShopBuyData.MinSpawnGuestTime,
                            currentShopBuyData.MaxSpawnGuestTime + 1), startPos2.position, points, false);
                    }
                }

                //顾客生成时间

                yield return new WaitForSeconds(1);
                allGuest++;
                if (allGuest % 60 ==0 )
                {
                    allGuest = 0;
                    buyFlowerShu = true;
                }
            }
        }
    }

    private IEnumerator ChangeMove()
    {
        // Swaps the normal spawner for the fast one for 30 seconds, then clears the boost flag and
        // restarts the normal spawner, which begins again with its 10 second delay.
        StopCoroutine("SpawnGuest");
        StartCoroutine("SpawnGuestFast");
        yield return new WaitForSeconds(30);
        PlayerData.shoperUpSpeed = false;
        StopCoroutine("SpawnGuestFast");
        StartCoroutine("SpawnGuest");
    }

    //广告
    public void OpenUpSpeed()
    {
        // Sets the boost flag, which ChangeMove clears after 30 seconds.
        PlayerData.shoperUpSpeed = true;
        StartCoroutine("ChangeMove");
    }

    //改变移动速度
    private float ChangeTime()
    {
        // Returns 0.5 seconds while boosted, and otherwise the same inclusive random range that
        // the spawner waits on.
        if (PlayerData.shoperUpSpeed)
        {
            return 0.5f;
        }

        return Random.Range(currentShopBuyData.MinSpawnGuestTime,
            currentShopBuyData.MaxSpawnGuestTime + 1);
    }

    private IEnumerator ToPay()
    {
        while (true)
        {
            // Checks once per frame, and only one customer pays at a time.
            yield return 0;
            if (payGuest == null)
            {
                if (toPayStack.Count > 0)
                {
                    CatMove.isSell = true;
                    CatMove.MoveTo();
                    // Because this is a stack, the customer queued last pays first.
                    payGuest = toPayStack.Pop();
                    payGuest.ToPay();
                }
            }
        }
    }

    public void ClearGuest()
    {
        payGuest = null;
    }

    public void AddGuestToPay(Guest guest)
    {
        // A customer already waiting is not queued twice.
        if (!toPayStack.Contains(guest))
        {
            toPayStack.Push(guest);
        }
    }

    /// <summary>
    /// Empties the first flower pot record with this id, lowers FlowerNum and removes the record
    /// from the stocked list; when no id matches, nothing changes.
    /// </summary>
    public void RemoveFlower(int id)
    {
        foreach (var flowerpot in flowerpotList)
        {
            if (flowerpot.id == id)
            {
                flowerpot.flowerData = null;
                flowerpot.isHave = false;
                flowerpot.flowerNum = 0;
                FlowerNum--;
                haveFlowerpotList.Remove(flowerpot);
                return;
            }
        }
    }

    /// <summary>
    /// Does the same as RemoveFlower, but for bouquet pots.
    /// </summary>
    public void RemoveFlowerShu(int id)
    {
        foreach (var flowerpot in flowerpotShuList)
        {
            if (flowerpot.id == id)
            {
                flowerpot.flowerData = null;
                flowerpot.isHave = false;
                flowerpot.flowerNum = 0;
                FlowerNum--;
                haveFlowerpotShuList.Remove(flowerpot);
                return;
            }
        }
    }
}

/// <summary>
/// One row of the shop level table; ShopManager picks a row by shopLevel and waits on its spawn
/// time range in whole seconds.
/// </summary>
public class ShopBuyData
{
    public int level;
    public int FlowerpotNum;
    public int flowerpotShuNum;
    public int sellFlowerTime;
    public float sellPer;
    public int MinSpawnGuestTime;
    public int MaxSpawnGuestTime;
}

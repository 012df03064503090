/// <summary>
/// 背包管理器
/// </summary>
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the three bags as dictionaries keyed by cell index from 0, where a cell is empty when its
/// value is null or its flowerData is null; currentFlowerBasketList points at one of them, so the
/// sorts and GetFlowerData work on whichever bag ChangeFlowerBasketList last chose.
/// </summary>
public class FlowerBasketManager : Singleton<FlowerBasketManager>
{

    /// <summary>
    /// Panel asked to show the description by SetCurrentFlowerBasketData and rebuilt from page 1
    /// after every sort.
    /// </summary>
    public FlowerBasketPanel flowerBasketPanel;
    /// <summary>
    /// Panel used by Plant and by SetCurrentSpFlowerBasketData.
    /// </summary>
    public FlowerBasketSpPanel flowerBasketSpPanel;

    [HideInInspector]
    public Dictionary<int, FlowerBasketData> flowerList;//花朵溢出的列表
    [HideInInspector]
    public Dictionary<int, FlowerBasketData> seekList;//种子背包
    [HideInInspector]
    public Dictionary<int, FlowerBasketData> flowerShuList;//花束背包

    [HideInInspector]
    public FlowerBasketData mFlowerBasketData;//当前选择使用的花朵


    /// <summary>
    /// The same dictionary object as one of the three bags, so writes made through it change that
    /// bag directly.
    /// </summary>
    public Dictionary<int, FlowerBasketData> currentFlowerBasketList;
    public BasketType currentBasketType;
    override protected void Awake()
    {
        base.Awake();
        // InitData runs only when "e_initData" is raised, so every bag and currentFlowerBasketList
        // stay null until then.
        EventCenter.AddListener("e_initData", InitData);
    }
    private void InitData()
    {
        // On a first run every bag gets GameConfig.startCellNum null cells, keys 0 to startCellNum
        // - 1, and the index-based loops below rely on those contiguous keys.
        if (PlayerData.isFirst)
        {
            flowerList = new Dictionary<int, FlowerBasketData>();
            seekList = new Dictionary<int, FlowerBasketData>();
            flowerShuList = new Dictionary<int, FlowerBasketData>();
            for (int i = 0; i < GameConfig.startCellNum; i++)
            {
                flowerList.Add(i, null);
                seekList.Add(i, null);
                flowerShuList.Add(i, null);
            }
            // The same dictionary objects are stored in GameManager.gameData, so later edits to a
            // bag show up there without being copied back.
            GameManager.gameData.flowerList = flowerList;
            GameManager.gameData.seekList = seekList;
            GameManager.gameData.flowerShu = flowerShuList;
        }
        else
        {
            // A loaded game reuses the saved dictionaries themselves as the bags.
            flowerList = GameManager.gameData.flowerList;//恢复花朵溢出列表
            seekList = GameManager.gameData.seekList;//恢复种子背包
            flowerShuList = GameManager.gameData.flowerShu;//恢复花束背包
        }

        // The seed bag becomes the current bag once the data is ready.
        ChangeFlowerBasketList(BasketType.种子);
    }
    //根据id，获取当前格子里的flowerData
    public FlowerBasketData GetFlowerData(int cellId)
    {
        // Throws KeyNotFoundException for a cellId that is not a key of the current bag, and
        // returns null for a cell that was never filled.
        return currentFlowerBasketList[cellId];
    }
    //设置当前花朵
    public void SetCurrentFlowerBasketData(FlowerBasketData basketData)
    {
        // The selection is stored before the panel refresh is called.
        mFlowerBasketData = basketData;
        flowerBasketPanel.ShowFlowerDes();
    }
    public void SetCurrentSpFlowerBasketData(FlowerBasketData basketData)
    {
        mFlowerBasketData = basketData;
        flowerBasketSpPanel.ShowFlowerDes();
    }
    //按星级排序
    public void SortForLevel()
    {
        // The higher flowerLevel comes first, and on equal level the lower id.
        SortCells((a, b) => a.flowerLevel < b.flowerLevel || a.flowerLevel == b.flowerLevel && a.id > b.id);
    }

    //按时间排序
    public void SortForSpawnTime()
    {
        // The earlier spawnTime comes first, and on equal time the lower id.
        SortCells((a, b) => a.spawnTime > b.spawnTime || a.spawnTime == b.spawnTime && a.id > b.id);
    }

    /// <summary>
    /// Adjacent passes over the current bag, until one swaps nothing, swapping neighbours whose
    /// flowers are out of order. Pairs with an empty cell are skipped. flowerData and flowerNum
    /// move between the two cells; cellId stays with its cell.
    /// </summary>
    private void SortCells(System.Func<FlowerData, FlowerData, bool> outOfOrder)
    {
        // Each pass walks the whole bag once, and sorting stops after the first pass that makes no
        // swap.
        for (bool swapped = true; swapped;)
        {
            swapped = false;
            // Cells are read by key i, so keys 0 to Count - 1 must exist. Because pairs with an
            // empty cell are skipped, no flower ever moves across an empty cell: flowers are
            // ordered only within each run between empties. Example: levels 1, empty, 3 stay as
            // they are.
            for (int i = 0; i < currentFlowerBasketList.Count - 1; i++)
            {
                var cell = currentFlowerBasketList[i];
                var next = currentFlowerBasketList[i + 1];
                if (cell?.flowerData != null && next?.flowerData != null && outOfOrder(cell.flowerData, next.flowerData))
                {
                    (cell.flowerData, next.flowerData) = (next.flowerData, cell.flowerData);
                    (cell.flowerNum, next.flowerNum) = (next.flowerNum, cell.flowerNum);
                    swapped = true;
                }
            }
        }
        // After any sort the panel goes back to page 1, rebuilds its cells from the moved data,
        // and the game is saved.
        flowerBasketPanel.CurrentPage = 1;
        flowerBasketPanel.InitCell();
        Helper.Save();
    }

    /// <summary>
    /// Needs mFlowerBasketData to be a stack taken from seekList and GroundManager to have a
    /// current ground; one seed of that stack is planted and then removed.
    /// </summary>
    public void Plant()
    {
        // The sp panel content is changed before the planting and the removal.
        flowerBasketSpPanel.ChangeCellContent();

        GroundManager.Instance.currentGround.PlantFlower(mFlowerBasketData.flowerData);
        // Removal goes by the stack's cellId in the seed bag, so a stack of 1 seed becomes a null
        // cell.
        RemoveFlower(FlowerState.种子, mFlowerBasketData, 1);
        Helper.Save();
    }

    //移除花朵
    public void RemoveFlower(FlowerState flowerState, FlowerBasketData flowerBasketData, int num)
    {
        // flowerState must be one of the three cases below, or list stays null.
        Dictionary<int, FlowerBasketData> list = null;
        switch (flowerState)
        {
            case FlowerState.种子:
                list = seekList;
                break;
            case FlowerState.花朵:
                list = flowerList;
                break;
            case FlowerState.花束:
                list = flowerShuList;
                break;
        }
        // The stored flower's state is set to the removal state before its count drops.
        list[flowerBasketData.cellId].flowerData.flowerState = flowerState;
        list[flowerBasketData.cellId].flowerNum -= num ;
        // Example: a stack of 3 with num 3 reaches 0 and the whole cell is set to null; a stack of
        // 5 with num 3 keeps 2.
        if (list[flowerBasketData.cellId].flowerNum <= 0)
        {
            list[flowerBasketData.cellId] = null;
        }
    }
    //移除花朵
    public void RemoveFlower(FlowerState flowerState, FlowerData flowerData, int num)
    {
        // The bag is chosen as in the cell-based overload, but stacks are then matched by
        // flowerData.id, whatever the bag.
        Dictionary<int, FlowerBasketData> list = null;
        switch (flowerState)
        {
            case FlowerState.种子:
                list = seekList;
                break;
            case FlowerState.花朵:
                list = flowerList;
                break;
            case FlowerState.花束:
                list = flowerShuList;
                break;
        }
        // Only cells holding a flower are read; cells emptied by a tidy or a drained stack are
        // skipped.
        var allList =list.Where(a => a.Value != null && a.Value.flowerData != null).Select(a => a.Value).ToList();
        // Collects every stack with this id, in the dictionary's enumeration order.
        var current= new List<FlowerBasketData>();
        foreach (var item in allList)
        {
            // Only id is compared here, not seekId or flowerShuId.
            if (item.flowerData.id==flowerData.id)
            {
                current.Add(item);
            }
        }
        if (current.Count>0)
        {
            if (current.Count==1)
            {
                // With a single stack, a count of 0 or below clears the whole cell to null, even
                // when num exceeded the stack.
                current[0].flowerNum -=  num;
                if (current[0].flowerNum <= 0)
                {
                    list[current[0].cellId] = null;
                }
            }
            else
            {
                // When several stacks share the id, they are drained in dictionary order. For
                // example, removing 6 from stacks of 3 and 5 empties the first (taken = 3) and
                // leaves 2 in the second. If the total is below num, every stack is marked for
                // removal.
                List<int> emptiedCellIds = new List<int>();
                // Sum of the stacks already used up completely.
                int taken = 0;
                for (int i = 0; i < current.Count; i++)
                {
                    // A stack smaller than what is still owed (num - taken) is used up completely,
                    // and its cell is cleared after the loop.
                    if (current[i].flowerNum < num - taken)
                    {
                        taken += current[i].flowerNum;
                        emptiedCellIds.Add(current[i].cellId);
                    }
                    else
                    {
                            // The first stack that can cover what is still owed pays num - taken
                            // and ends the loop. Example: stacks of 3 and 3 with num 6 mark the
                            // first as emptied (taken = 3) and drop the second to 0.
                            list[current[i].cellId].flowerNum -= num - taken;
                            if (list[current[i].cellId].flowerNum <= 0)
                            {
                                // A stack drained exactly here keeps its cell object with
                                // flowerData null, unlike the emptied stacks, which become null
                                // cells.
                                list[current[i].cellId].flowerData = null;
                            }
                            break;
                    }
                   
                }
                // Cells marked in the loop are set to null only after the loop has finished.
                foreach (var cellId in emptiedCellIds)
                {
                    list[cellId] = null;
                }
            }
        }
        else
        {
            // Nothing is removed when no stack has this id; only a log line records it.
            Debug.Log(string.Format("{0} don't exist", flowerData.id));
        }
    }
    //更改背包列表
    public void ChangeFlowerBasketList(BasketType currentBasketPage)
    {
        // Changing bags only swaps the reference; no data moves and no panel is refreshed here.
        switch (currentBasketPage)
        {
            case BasketType.种子:
                currentFlowerBasketList = seekList;
                break;
            case BasketType.花朵:
                currentFlowerBasketList = flowerList;
                break;
            case BasketType.花束:
                currentFlowerBasketList = flowerShuList;
                break;
        }
        // Set even for a type with no case above, in which case currentFlowerBasketList stays on
        // the previous bag.
        currentBasketType = currentBasketPage;
    }
    /// <summary>
    /// 背包添加
    /// </summary>
    /// <param name="basketType">背包类型</param>
    /// <param name="flowerData">花朵数据</param>
    /// <param name="num">数量 </param>
    public bool AddBasket(BasketType basketType, FlowerData flowerData, int num)
    {
        // The state below is set on the value Helper.Copy returns, not on the argument.
        FlowerData data = Helper.Copy(flowerData);

        switch (basketType)
        {
            case BasketType.种子:
                data.flowerState = FlowerState.种子;
                return AddSeek(data, num);
              
            case BasketType.花朵:
                data.flowerState = FlowerState.花朵;
                // The flower bag stores what GameTool.Instance.GetFlower returns for the copy, and
                // its stacks are matched by that object's id.
                return AddFlower(GameTool.Instance.GetFlower(data), num);
             
            case BasketType.花束:
                data.flowerState = FlowerState.花束;
                return AddFlowerShu(data, num);
               
        }
        // A type not listed adds nothing and returns false.
        return false;

    }

    //添加种子
    private bool AddSeek(FlowerData flowerData, int num)
    {
        // Only occupied cells are counted here.
        var list = seekList.Where(a => a.Value != null && a.Value.flowerData != null).ToList();
        // Capacity is counted in occupied cells, not items. A full bag refuses the add unless a
        // matching stack still has room for all of it.
        if (list.Count >=PlayerData.cellNum && !list.Exists(a => a.Value.flowerData.seekId == flowerData.seekId && a.Value.flowerNum + num <= GameConfig.maxFlowerNum))
        {
            UIManager.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("LowSpace"));//空间不足
            return false;
        }
        // The first pass tops up existing stacks of the same seekId in cell order and carries any
        // overflow on. Example with maxFlowerNum 99: a stack of 95 and num 10 becomes 99, and num
        // drops to 6 for the next stack or an empty cell.
        for (int i = 0; i < seekList.Count; i++)
        {
            // Cells up to and including index PlayerData.cellNum are scanned.
            if (i >PlayerData.cellNum)//可购买的格子数量
            {
                break;
            }
            if (seekList[i] != null && seekList[i].flowerData!=null && seekList[i].flowerData.seekId == flowerData.seekId && seekList[i].flowerNum < GameConfig.maxFlowerNum)
            {
                if (seekList[i].flowerNum+num>GameConfig.maxFlowerNum)
                {
                    // num now holds only the part that did not fit in this stack.
                    num = seekList[i].flowerNum + num - GameConfig.maxFlowerNum;
                    seekList[i].flowerNum = GameConfig.maxFlowerNum;
                }
                else
                {
                    seekList[i].flowerNum += num;
                    // Returns as soon as the remainder fits; this path does not reach Helper.Save.
                    return true;
                }

            }
        }

        // The second pass puts whatever is left into the first empty cell, either a null cell or
        // one whose flowerData was cleared, with the whole remainder as its count.
        for (int i = 0; i < seekList.Count; i++)
        {
            if (i > PlayerData.cellNum)//可购买的格子数量
            {
                break;
            }
            if (seekList[i] == null || seekList[i].flowerData == null)
            {
                seekList[i] = new FlowerBasketData();
                seekList[i].cellId = i;
                seekList[i].flowerData = flowerData;
                seekList[i].flowerNum = num;

                return true;
            }
        }
        // Reached only when no empty cell took the remainder; stacks topped up in the first pass
        // keep what they received, even though false is returned.
        Helper.Save();
        return false;
    }
    //添加花朵
    private bool AddFlower(FlowerData flowerData, int num)
    {
        // Same flow as AddSeek, with stacks matched by id.
        var list = flowerList.Where(a => a.Value != null && a.Value.flowerData != null).ToList();
        // Example: with every allowed cell occupied, adding 5 succeeds only if a stack of this id
        // holds at most maxFlowerNum - 5.
        if (list.Count >= PlayerData.cellNum && !list.Exists(a => a.Value.flowerData.id == flowerData.id && a.Value.flowerNum + num <= GameConfig.maxFlowerNum))
        {
            UIManager.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("LowSpace"));//空间不足
            return false;
        }
        for (int i = 0; i < flowerList.Count; i++)
        {
            if (i > PlayerData.cellNum)//可购买的格子数量
            {
                break;
            }
            if (flowerList[i] != null && flowerList[i].flowerData != null && flowerList[i].flowerData.id == flowerData.id && flowerList[i].flowerNum < GameConfig.maxFlowerNum)
            {
                if (flowerList[i].flowerNum + num > GameConfig.maxFlowerNum)
                {
                    num = flowerList[i].flowerNum + num - GameConfig.maxFlowerNum;
                    flowerList[i].flowerNum = GameConfig.maxFlowerNum;
                }
                else
                {
                    flowerList[i].flowerNum += num;
                    return true;
                }
               
            }
        }

        for (int i = 0; i < flowerList.Count; i++)
        {
            if (i > PlayerData.cellNum)//可购买的格子数量
            {
                break;
            }
            if (flowerList[i] == null || flowerList[i].flowerData == null)
            {
                flowerList[i] = new FlowerBasketData();
                flowerList[i].cellId = i;
                flowerList[i].flowerData = flowerData;
                flowerList[i].flowerNum = num;

                return true;
            }
        }

        // As in AddSeek, only this failure path saves, and partial top-ups stay in place.
        Helper.Save();
        return false;
    }
    //添加花束瓶子
    private bool AddFlowerShu(FlowerData flowerData, int num)
    {
        // Same flow as AddSeek, with stacks matched by flowerShuId.
        var list = flowerShuList.Where(a => a.Value != null && a.Value.flowerData != null).ToList();
        if (list.Count >= PlayerData.cellNum && !list.Exists(a => a.Value.flowerData.flowerShuId == flowerData.flowerShuId && a.Value.flowerNum + num <= GameConfig.maxFlowerNum))
        {
            UIManager.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("LowSpace"));//空间不足
            return false;
        }
        for (int i = 0; i < flowerShuList.Count; i++)
        {
            if (i > PlayerData.cellNum)//可购买的格子数量
            {
                break;
            }
            if (flowerShuList[i] != null && flowerShuList[i].flowerData != null && flowerShuList[i].flowerData.flowerShuId == flowerData.flowerShuId && flowerShuList[i].flowerNum < GameConfig.maxFlowerNum)
            {
                if (flowerShuList[i].flowerNum + num > GameConfig.maxFlowerNum)
                {
                    num = flowerShuList[i].flowerNum + num - GameConfig.maxFlowerNum;
                    flowerShuList[i].flowerNum = GameConfig.maxFlowerNum;
                }
                else
                {
                    flowerShuList[i].flowerNum += num;
                    return true;
                }
            }
        }

        for (int i = 0; i < flowerShuList.Count; i++)
        {
            if (i > PlayerData.cellNum)//可购买的格子数量
            {
                break;
            }
            if (flowerShuList[i] == null || flowerShuList[i].flowerData == null)
            {
                flowerShuList[i] = new FlowerBasketData();
                flowerShuList[i].cellId = i;
                flowerShuList[i].flowerData = flowerData;
                flowerShuList[i].flowerNum = num;
                return true;
            }
        }
        // As in AddSeek, only this failure path saves, and partial top-ups stay in place.
        Helper.Save();
        return false;
    }

    /// <summary>
    /// 检查背包中是否有相应物品可用
    /// </summary>
    /// <param name="flowerState">背包状态</param>
    /// <returns></returns>
    public bool Check(FlowerState flowerState)
    {
        Dictionary<int, FlowerBasketData> tempList;
        switch (flowerState)
        {
            case FlowerState.种子:
                tempList = seekList;
                break;
            case FlowerState.花朵:
                tempList = flowerList;
                break;
            case FlowerState.花束:
                tempList = flowerShuList;
                break;
            // Any other state checks the seed bag.
            default:
                tempList = seekList;
                break;
        }
        // True as soon as any cell holds a flower; empty cell objects left by a tidy do not count.
        for (int i = 0; i < tempList.Count; i++)
        {
            if (tempList[i] != null && tempList[i].flowerData != null)
            {
                return true;
            }
        }
        return false;
    }
    //剩余数量
    public int CheckSeekNum()
    {
        int seedCount = 0;
        // Counts the seeds of every cell holding one, stack sizes included.
        for (int i = 0; i < seekList.Count; i++)
        {
            if (seekList[i] != null && seekList[i].flowerData != null)
            {
                seedCount += seekList[i].flowerNum;
            }
        }
        // Every cell of the bag is counted, including those past PlayerData.cellNum.
        return seedCount;
    }
    //有没有达到数量
    public bool CheckFlower(int id,int num)
    {
        // Sums every stack of this id in the flower bag, wherever it sits. Example: stacks of 4
        // and 3 with num 6 give 7, so the result is true; with no stack of this id it is false.
        var allList = flowerList.Where(a => a.Value != null && a.Value.flowerData != null).Select(a => a.Value).ToList();
        var current = new List<FlowerBasketData>();
        foreach (var item in allList)
        {
            if (item.flowerData.id == id)
            {
                current.Add(item);
            }
        }
        if (current.Count>0)
        {
            int flowerNum = 0;
            foreach (var item in current)
            {
                flowerNum += item.flowerNum;
            }
            if (flowerNum>=num)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            //没有
            return false;
        }
    }

    public FlowerData CheckFlower(string color,int num)
    {
        // Keeps the stacks whose flowerColor contains color, in the dictionary's enumeration
        // order.
        var allList = flowerList.Where(a => a.Value != null && a.Value.flowerData != null).Select(a => a.Value).Where(a=>a.flowerData.flowerColor.Contains(color)).ToList();
        if (allList.Count>0)
        {
            foreach (var item in allList)
            {
                // The first such stack whose id totals at least num across all flower stacks wins,
                // and its stored FlowerData object is returned; otherwise null.
                if (CheckFlower(item.flowerData.id, num))
                {
                    return item.flowerData;
                }
            }
        }

        return null;
    }

    //整理格子
    public void ResetSeek()
    {
        //种子背包合并
        for (int i = 0; i < seekList.Count-1; i++)
        {
            // Merge pass: each stack not yet full pulls from later stacks with the same seekId.
            // Example with maxFlowerNum 99: 60 and 50 become 99 and 11, while 60 and 30 become 90
            // and a cell whose flowerData is null.
            if (seekList[i]!=null && seekList[i].flowerData != null && seekList[i].flowerNum< GameConfig.maxFlowerNum)
            {
                for (int j = i+1; j < seekList.Count; j++)
                {
                    if (seekList[j] != null && seekList[j].flowerData != null && seekList[i].flowerData.seekId == seekList[j].flowerData.seekId )
                    {
                        // Once stack i is full, later matches are left unchanged, since max + j -
                        // max equals j.
                        if (seekList[i].flowerNum+seekList[j].flowerNum>GameConfig.maxFlowerNum)
                        {
                            seekList[j].flowerNum = seekList[i].flowerNum + seekList[j].flowerNum - GameConfig.maxFlowerNum;
                            seekList[i].flowerNum = GameConfig.maxFlowerNum;
                        }
                        else
                        {
                            seekList[i].flowerNum = seekList[i].flowerNum + seekList[j].flowerNum;
                            seekList[j].flowerData = null;
                        }
                    }
                }
            }
        }

        // Stacks cleared by the merge drop out here, so only real stacks are sorted.
        List<FlowerBasketData> filledCells = seekList.Where(a => a.Value != null && a.Value.flowerData != null).Select(a => a.Value).ToList();
        //按照稀有度排序
        FlowerBasketData fbd;
        // For each position i, every later stack that should come first is swapped in, so position
        // i ends holding the best of the rest: higher level from GameTool.Instance.GetFlower
        // first, then lower seekId.
        for (int i = 0; i < filledCells.Count - 1; i++)
        {
            for (int j = i + 1; j < filledCells.Count; j++)
            {
                if (GameTool.Instance.GetFlower(filledCells[i].flowerData).flowerLevel < GameTool.Instance.GetFlower(filledCells[j].flowerData).flowerLevel)
                {
                    fbd = filledCells[i];
                    filledCells[i] = filledCells[j];
                    filledCells[j] = fbd;
                }
                else if (GameTool.Instance.GetFlower(filledCells[i].flowerData).flowerLevel == GameTool.Instance.GetFlower(filledCells[j].flowerData).flowerLevel && filledCells[i].flowerData.seekId >filledCells[j].flowerData.seekId)
                {
                    fbd = filledCells[i];
                    filledCells[i] = filledCells[j];
                    filledCells[j] = fbd;
                }
            }
        }

        // Writes the bag's cell count to the Unity console; ResetSeek itself neither saves nor
        // refreshes a panel.
        print(seekList.Count);
        // Packed stacks are written from cell 0 with cellId rewritten to match. Every later cell
        // gets a new FlowerBasketData with no data, which Check and CheckSeekNum count as empty.
        for (int i = 0; i < seekList.Count; i++)
        {
            if (i < filledCells.Count)
            {
                filledCells[i].cellId = i;
                seekList[i] = filledCells[i];
            }
            else
            {
                seekList[i] = new FlowerBasketData();
            }
        }
    }
    /// <summary>
    /// Runs the same merge, sort and repack as ResetSeek on the flower bag, matching stacks by id
    /// and reading flowerLevel straight from the stored data.
    /// </summary>
    public void ResetFlower()
    {
        //花朵背包合并
        for (int i = 0; i < flowerList.Count - 1; i++)
        {
            if (flowerList[i] != null && flowerList[i].flowerData != null && flowerList[i].flowerNum < GameConfig.maxFlowerNum)
            {
                for (int j = i + 1; j < flowerList.Count; j++)
                {
                    if (flowerList[j] != null && flowerList[j].flowerData != null && flowerList[i].flowerData.id == flowerList[j].flowerData.id)
                    {
                        if (flowerList[i].flowerNum + flowerList[j].flowerNum > GameConfig.maxFlowerNum)
                        {
                            flowerList[j].flowerNum = flowerList[i].flowerNum + flowerList[j].flowerNum - GameConfig.maxFlowerNum;
                            flowerList[i].flowerNum = GameConfig.maxFlowerNum;
                        }
                        else
                        {
                            flowerList[i].flowerNum = flowerList[i].flowerNum + flowerList[j].flowerNum;
                            flowerList[j].flowerData = null;
                        }
                    }
                }
            }
        }
        List<FlowerBasketData> filledCells = flowerList.Where(a => a.Value != null && a.Value.flowerData != null).Select(a => a.Value).ToList();
        //按照稀有度排序
        FlowerBasketData fbd;
        for (int i = 0; i < filledCells.Count - 1; i++)
        {
            for (int j = i + 1; j < filledCells.Count; j++)
            {
                // Higher flowerLevel first, then lower id.
                if (filledCells[i].flowerData.flowerLevel < filledCells[j].flowerData.flowerLevel)
                {
                    fbd = filledCells[i];
                    filledCells[i] = filledCells[j];
                    filledCells[j] = fbd;
                }
                else if (filledCells[i].flowerData.flowerLevel == filledCells[j].flowerData.flowerLevel && filledCells[i].flowerData.id > filledCells[j].flowerData.id)
                {
                    fbd = filledCells[i];
                    filledCells[i] = filledCells[j];
                    filledCells[j] = fbd;
                }
            }
        }
        // Filled stacks are packed from cell 0 with cellId renumbered, and the remaining cells get
        // a new FlowerBasketData with no data.
        for (int i = 0; i < flowerList.Count; i++)
        {
            if (i < filledCells.Count)
            {
                filledCells[i].cellId = i;
                flowerList[i] = filledCells[i];
            }
            else
            {
                flowerList[i] = new FlowerBasketData();
            }
        }

    }

    /// <summary>
    /// Runs the same merge and repack as ResetSeek on the bouquet bag, matching stacks by
    /// flowerShuId.
    /// </summary>
    public void ResetFlowerShu()
    {
        //花束背包合并
        for (int i = 0; i < flowerShuList.Count - 1; i++)
        {
            if (flowerShuList[i] != null && flowerShuList[i].flowerData != null && flowerShuList[i].flowerNum < GameConfig.maxFlowerNum)
            {
                for (int j = i + 1; j < flowerShuList.Count; j++)
                {
                    if (flowerShuList[j] != null && flowerShuList[j].flowerData != null && flowerShuList[i].flowerData.flowerShuId == flowerShuList[j].flowerData.flowerShuId)
                    {
                        if (flowerShuList[i].flowerNum + flowerShuList[j].flowerNum > GameConfig.maxFlowerNum)
                        {
                            flowerShuList[j].flowerNum = flowerShuList[i].flowerNum + flowerShuList[j].flowerNum - GameConfig.maxFlowerNum;
                            flowerShuList[i].flowerNum = GameConfig.maxFlowerNum;
                        }
                        else
                        {
                            flowerShuList[i].flowerNum = flowerShuList[i].flowerNum + flowerShuList[j].flowerNum;
                            flowerShuList[j].flowerData = null;
                        }
                    }
                }
            }
        }

        List<FlowerBasketData> filledCells = flowerShuList.Where(a => a.Value != null && a.Value.flowerData != null).Select(a => a.Value).ToList();
        //按照稀有度排序
        FlowerBasketData fbd;
        for (int i = 0; i < filledCells.Count - 1; i++)
        {
            for (int j = i + 1; j < filledCells.Count; j++)
            {
                // Only flowerShuId orders this bag, higher first, and stacks with equal
                // flowerShuId are never swapped with each other. Example: 2, 5, 3 become 5, 3, 2.
                if (filledCells[i].flowerData.flowerShuId < filledCells[j].flowerData.flowerShuId)
                {
                    fbd = filledCells[i];
                    filledCells[i] = filledCells[j];
                    filledCells[j] = fbd;
                }
            }
        }
        for (int i = 0; i < flowerShuList.Count; i++)
        {
            if (i < filledCells.Count)
            {
                filledCells[i].cellId = i;
                flowerShuList[i] = filledCells[i];
            }
            else
            {
                flowerShuList[i] = new FlowerBasketData();
            }
        }
    }
}

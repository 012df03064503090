/*
 * Finds paths on a grid of AstarNode cells with an A*-style search. Start runs InitMap as a
 * coroutine, which waits one frame, builds the grid, blocks every cell with y below 4, and only
 * then sets isReady. FindPath expands the eight neighbours of the current cell through
 * FindNearlyNodeToOpenList and moves the lowest-f open cell to the closed list. When the end is
 * reached, it follows father links back to the start. The open and closed lists, and the g, h, f
 * and father values on each node, are shared fields that every search overwrites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grid pathfinder over a width by heigh array of nodes; FindPath returns null until InitMap has
/// run.
/// </summary>
public class AstarMgr : Singleton<AstarMgr>
{
    public Transform[] wayPos;

    /// <summary>
    /// Indexed [x, y] with x below width and y below heigh; each node's X and Y equal its indices.
    /// </summary>
    public AstarNode[,] Nodes;

    public List<AstarNode> openList;

    /// <summary>
    /// Holds expanded cells. A cell in either list is never added again, so each cell is entered at
    /// most once per search.
    /// </summary>
    public List<AstarNode> closeList;

    //地图格子数量
    public int width;

    public int heigh;

    private bool isReady;

    private void Start()
    {
        StartCoroutine(InitMap());
    }

    private IEnumerator InitMap()
    {
        // Waits one frame before building the grid, so a FindPath call before then gets null.
        yield return 0;
        openList = new List<AstarNode>();
        closeList = new List<AstarNode>();
        Nodes = new AstarNode[width, heigh];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < heigh; j++)
            {
                AstarNode node = new AstarNode(i, j, AstarType.Walk);
                Nodes[i, j] = node;
                // Cells with y from 0 to 3 become obstacles; with heigh of 4 or less, no cell is
                // walkable.
                if (j < 4)
                {
                    node.astarType = AstarType.Stop;
                }
            }
        }
        // Marks the grid as ready; FindPath checks this and returns null before it is set.
        isReady = true;
    }

    /// <summary>
    /// Turns the cells at each wayPos into obstacles by truncating positions to ints, with no
    /// bounds check, so a position off the grid throws IndexOutOfRangeException. node2, node3 and
    /// node4 all address the cell directly at the waypoint.
    /// </summary>
    private void InitStop()
    {
        print((int)(wayPos[0].position.x));
        for (int i = 0; i < wayPos.Length; i++)
        {
            // Screen.width / 200 is integer division: a screen 1080 wide gives 5, so node1 is five
            // cells further along x.
            AstarNode node1 = Nodes[(int)(wayPos[i].position.x + Screen.width / 200), (int)wayPos[i].position.y];
            AstarNode node2 = Nodes[(int)(wayPos[i].position.x ) , (int)wayPos[i].position.y ];
            var node3 = Nodes[(int)(wayPos[i].position.x ) , (int)wayPos[i].position.y ];
            var node4 = Nodes[(int)(wayPos[i].position.x ) , (int)wayPos[i].position.y ];
            node1.astarType = AstarType.Stop;
            node2.astarType = AstarType.Stop;
            node3.astarType = AstarType.Stop;
            node4.astarType = AstarType.Stop;
        }
    }
    public List<AstarNode> FindPath(Vector2 startPos, Vector2 endPos)
    {
        //如果开始或者结束坐标不在视野范围内不检测
        if (!isReady)
        {
            return null;
        }
        // Bounds are tested before truncation, so an x of width - 0.5 passes and becomes width -
        // 1, while -0.5 is rejected; (2.7, 3.9) reads cell (2, 3).
        if (startPos.x < 0 || startPos.x >= width || startPos.y < 0 || startPos.y >= heigh || endPos.x < 0 || endPos.x >= width || endPos.y < 0 || endPos.y >= heigh)
        {
            return null;
        }
        AstarNode startNode = this.Nodes[(int)startPos.x, (int)startPos.y];
        AstarNode endNode = this.Nodes[(int)endPos.x, (int)endPos.y];
        //如果开始或者结束位置是障碍物直接返回
        if (startNode.astarType == AstarType.Stop || endNode.astarType == AstarType.Stop)
        {
            return null;
        }
        openList.Clear();
        closeList.Clear();
        // A null father stops the backtrack at the start, and closing the start at once keeps its
        // neighbours from re-adding it.
        startNode.father = null;
        startNode.f = 0;
        startNode.h = 0;
        startNode.g = 0;
        closeList.Add(startNode);
        // The end is checked before the neighbours are expanded, so a start equal to the end
        // needs no search.
        while (startNode != endNode)
        {
            //左上
            FindNearlyNodeToOpenList(startNode.X - 1, startNode.Y - 1, 1.4f, startNode, endNode);
            //上
            FindNearlyNodeToOpenList(startNode.X - 1, startNode.Y, 1, startNode, endNode);
            //右上
            FindNearlyNodeToOpenList(startNode.X - 1, startNode.Y + 1, 1.4f, startNode, endNode);
            //左
            FindNearlyNodeToOpenList(startNode.X, startNode.Y - 1, 1, startNode, endNode);
            //右
            FindNearlyNodeToOpenList(startNode.X, startNode.Y + 1, 1, startNode, endNode);
            //左下
            FindNearlyNodeToOpenList(startNode.X + 1, startNode.Y - 1, 1.4f, startNode, endNode);
            //下
            FindNearlyNodeToOpenList(startNode.X + 1, startNode.Y, 1, startNode, endNode);
            //右下
            FindNearlyNodeToOpenList(startNode.X + 1, startNode.Y + 1, 1.4f, startNode, endNode);
            //如果开启列表没有节点代表没有路径
            if (openList.Count == 0)
            {
                // Every reachable cell has been closed without meeting the end.
                return null;
            }
            // Sorts ascending by f on every step; List.Sort is unstable, so the pick among equal f
            // values is unspecified.
            openList.Sort(SortForValue);//重新排序
            // A cell's father and g are set when it is first discovered and are not revised by
            // routes found later.
            closeList.Add(openList[0]);//把开启列表中的第一个添加到关闭列表
            startNode = openList[0];//将第一个作为新的当前节点
            openList.RemoveAt(0);//把开启列表中的第一个删掉
        }
        // Walks father links back from the end cell, with the start added last. Example: start
        // (0,4) and end (1,5) give [(1,5),(0,4)], reversed to [(0,4),(1,5)]. A start equal to the
        // end gives a one-cell path.
        List<AstarNode> path = new List<AstarNode>();
        path.Add(endNode);
        while (endNode.father != null)
        {
            path.Add(endNode.father);
            endNode = endNode.father;
        }
        path.Reverse();
        return path;

    }

    /// <summary>
    /// 排序方法
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    int SortForValue(AstarNode x, AstarNode y)
    {
        if (x.f > y.f)
        {

            return 1;
        }
        else if (x.f == y.f)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// g adds the step cost to the father's g, and h is the Manhattan distance to the end. Example:
    /// a father with g 1, a diagonal step of 1.4, cell (3,3) and end (5,6) give g 2.4, h 5 and f
    /// 7.4. Off-grid cells are skipped, so edge cells just have fewer neighbours.
    /// </summary>
    void FindNearlyNodeToOpenList(int x, int y, float g, AstarNode father, AstarNode end)
    {
        if (x < 0 || x >= width || y < 0 || y >= heigh)
        {
            return;
        }
        AstarNode node = this.Nodes[x, y];
        //如果是障碍物，或者当前节点存在于开启列表，或者关闭列表
        if (node == null || node.astarType == AstarType.Stop || openList.Contains(node) || closeList.Contains(node))
        {
            return;
        }
        node.father = father;
        ///上下左右为1，右下，右上，左下，左上为1.4
        node.g = father.g + g;
        node.h = Mathf.Abs(end.X - node.X) + Mathf.Abs(end.Y - node.Y);
        node.f = node.g + node.h;
        openList.Add(node);
    }
}
/// <summary>
/// One grid cell. Father links from the end cell back to the start form the path FindPath returns.
/// </summary>
public class AstarNode
{
    /// <summary>
    /// f是以g+h
    /// </summary>
    public float f;

    /// <summary>
    /// g是从起始节点到这个节点的代价，直线为1，斜线为1.4
    /// </summary>
    public float g;

    /// <summary>
    /// h的代价是曼哈顿距离，也是如果不组转的话需要移动的格子数量
    /// </summary>
    public float h;

    /// <summary>
    /// 父节点
    /// </summary>
    public AstarNode father;
    /// <summary>
    /// 代表当前节点的类型，有的话是障碍物
    /// </summary>
    public AstarType astarType;

    /// <summary>
    /// 横纵坐标
    /// </summary>
    public int X, Y;

    public AstarNode(int X, int y, AstarType astarType)
    {
        this.X = X;
        this.Y = y;
        this.astarType = astarType;
    }
}
public partial class Heap<T> where T:IHeapItem<T>
{
   /// <summary>
   /// Capacity is fixed by the constructor; an Add past it throws IndexOutOfRangeException.
   /// </summary>
   private T[] items;
    private int currentItemCount;

    public Heap(int maxHeapSize)
    {
        items=new T[maxHeapSize];
    }

    public void Add(T item)
    {
        // The item takes the first free slot, and SortUp lifts it while it compares greater than
        // its parent, so the root holds the highest-ranked item.
        item.HeapIndex = currentItemCount;
        items[currentItemCount]=item;
        SortUp(item);
        currentItemCount++;
    }
    /// <summary>
    /// Takes the root and moves the last item into slot 0 before SortDown. On an empty heap the
    /// count becomes -1 and items[-1] throws.
    /// </summary>
    public T RemoveFirst(){
        T firstItem=items[0];
        currentItemCount--;
        items[0]=items[currentItemCount];
        items[0].HeapIndex=0;
        SortDown(items[0]);
        return firstItem;
    }
    /// <summary>
    /// Only sifts up, so it fits an item whose rank has risen.
    /// </summary>
    public void UpdateItem(T item){
        SortUp(item);
    }

    public int Count
    {
        get
        {
            return currentItemCount;
        }
    }

    /// <summary>
    /// True when the slot at the item's HeapIndex holds that same item, so HeapIndex must stay in
    /// step with the item's slot.
    /// </summary>
    public bool Contains(T item)
    {
        return Equals (items[item.HeapIndex],item);
    }

    void SortUp(T item)
    {
        // The parent of index i is (i - 1) / 2: 5 gives 2 and 2 gives 0. Index 0 also gives 0,
        // because C# division truncates toward zero, so the root is compared with itself.
        int parentIndex=(item.HeapIndex-1)/ 2;
        while(true)
        {
            T parentItem=items[parentIndex];
            if(item.CompareTo (parentItem)>0){
                Swap(item,parentItem);
            }else{
                break;
            }
            parentIndex=(item.HeapIndex-1)/ 2;
        }
    }

    /// <summary>
    /// Slots and HeapIndex values are exchanged together, so Contains and later sifts still find
    /// each item.
    /// </summary>
    void Swap(T itemA,T itemB)
    {
        items[itemA.HeapIndex]=itemB;
        items[itemB.HeapIndex]=itemA;
        int itemAIndex=itemA.HeapIndex;
        itemA.HeapIndex=itemB.HeapIndex;
        itemB.HeapIndex=itemAIndex;
    }
}

public class Point
{
    public int X;
    public int Y;
    public int F;
    public int G;
    public int H;

    public Point parent;
    public bool isObstacle;  //是否是障碍物的标记

    public Point(int x, int y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// F is rebuilt from the new G and the H already stored, so H must be set first: H 5 with g 14
    /// gives F 19.
    /// </summary>
    public void SetParent(Point parent, int g)
    {
        this.parent = parent;
        this.G = g;
        F = G + H;
    }
}

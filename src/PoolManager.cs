/*
 * Keeps one stack of spare instances per PoolType, each built from the prefab registered for that
 * type and parented under pool. Awake maps types to prefabs and pre-creates one instance for each
 * prefab that is set. GetObj pops a spare or instantiates a new one, and ReturnPool pushes an
 * object back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : Singleton<PoolManager>
{
    public Dictionary<PoolType, GameObject> gameDict = new Dictionary<PoolType, GameObject>();
    //存储池子列表
    public Dictionary<PoolType, Stack<GameObject>> poolList = new Dictionary<PoolType, Stack<GameObject>>();

    //游戏物体
    public PoolPrefab[] poolPrefabs;
    public Transform pool;
    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < poolPrefabs.Length; i++)
        {
            // Dictionary.Add throws on a repeated poolType, so each type may appear only once in
            // poolPrefabs.
            gameDict.Add(poolPrefabs[i].poolType,poolPrefabs[i].obj);
        }

        for (int i = 0; i < poolPrefabs.Length; i++)
        {
            if (poolPrefabs[i].obj!=null)
            {
                Regist(poolPrefabs[i].poolType);
            }

        }
    }

    /// <summary>
    /// 生成池子放进池子列表
    /// </summary>
    /// <param name="key"></param>
    public void Regist(PoolType key)
    {
        if (!poolList.ContainsKey(key))
        {
            poolList.Add(key, new Stack<GameObject>());
        }

        if (gameDict.TryGetValue(key, out var obj))
        {
            // Each Regist call adds one more spare, so calling it again for a key grows that
            // stack.
            poolList[key].Push(Instantiate(obj,pool));
        }
        else
        {
            Debug.Log($"{key}该物体不存在");
        }
    }

    /// <summary>
    /// 从池子汇总取出
    /// </summary>
    /// <param name="key"></param>
    public GameObject GetObj(PoolType key)
    {
        GameObject obj = null;
        if (poolList.ContainsKey(key))
        {
            // Pops the top spare if there is one; an empty stack falls through to a fresh
            // Instantiate. Types that were never registered log a message and return null.
            for (int i = 0; i < poolList[key].Count; i++)
            {
                if (poolList[key].Count>0)
                {
                    obj = poolList[key].Pop();
                    return obj;
                }
            }

            obj = Instantiate(gameDict[key],pool);
            return obj;
        }
        else
        {
            Debug.Log($"{key}该物体不存在");
        }
        return obj;
    }

    /// <summary>
    /// 返回池子
    /// </summary>
    /// <param name="key"></param>
    /// <param name="obj"></param>
    public void ReturnPool(PoolType key, GameObject obj)
    {
        if (poolList.ContainsKey(key))
        {
            // Passing false keeps the object's local transform values while it moves back under
            // pool.
            obj.transform.SetParent(pool,false);
            poolList[key].Push(obj);
        }
        else
        {
            Debug.Log($"{key}该物体不存在");
        }
    }
    
}

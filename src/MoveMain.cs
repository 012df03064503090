/*
 * Every 10 seconds, takes a random NPC type from npcArray out of the pool and walks it across the
 * screen from one side to the other over 15 seconds. Once it arrives, it goes back to the same
 * pool it came from. The loop runs for the object's whole life and skips a round while no
 * PoolManager instance exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class MoveMain : MonoBehaviour
{
    public PoolType[] npcArray;

    public List<Transform> leftList;
    public List<Transform> rightList;

    void Start()
    {
        StartCoroutine("Move");
    }

    private IEnumerator Move()
    {
        while (true)
        {
            yield return new WaitForSeconds(10f);
            if (Singleton<PoolManager>.Instance != null)
            {
                PoolType currentPool = npcArray[Random.Range(0, npcArray.Length)];
                GameObject npc = Singleton<PoolManager>.Instance.GetObj(currentPool);
                npc.transform.SetParent(transform, false);
                // A coin flip picks the direction: left to right keeps rotation zero, and right to
                // left turns 180 degrees about Y so the NPC faces the way it travels.
                if (Random.Range(0, 2) == 0)
                {
                    npc.transform.position = leftList[Random.Range(0, leftList.Count)].position;
                    npc.transform.rotation = Quaternion.Euler(0, 0, 0);
                    // The start and end points are picked separately from each side's list, so
                    // paths can slant. currentPool is captured, so the NPC goes back to the pool
                    // it came from.
                    npc.transform.DOMove(rightList[Random.Range(0, rightList.Count)].position, 15).OnComplete(() =>
                    {
                        Singleton<PoolManager>.Instance.ReturnPool(currentPool, npc);
                    });
                }
                else
                {
                    npc.transform.position = rightList[Random.Range(0, rightList.Count)].position;
                    npc.transform.rotation = Quaternion.Euler(0, 180, 0);
                    npc.transform.DOMove(leftList[Random.Range(0, leftList.Count)].position, 15).OnComplete(() =>
                    {
                        Singleton<PoolManager>.Instance.ReturnPool(currentPool, npc);
                    });
                }
            }
        }
    }

}

/*
 * Moves one pooled shop customer from spawn to exit. Init resets the reused state and asks
 * ShopManager for a wanted flower, which it shows in one of two bubbles. It then tweens the
 * customer in over 4 seconds and hands movement to AIPath, which follows the pooled target
 * transform. While stock lasts, Move repositions that target every 10 seconds, and ToPayM queues
 * the customer with ShopManager after 10 seconds. ToPay points the target at the pay position;
 * Update sees the arrival and starts Delay, which sells and then calls MoveEnd. MoveEnd sends the
 * target back to the spawn point, where Update hides the customer.
 */
using DG.Tweening;
using UnityEngine;
using Pathfinding;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Guest : MonoBehaviour
{
    float timer;
    /// <summary>
    /// Pool the customer object is returned to in Hide.
    /// </summary>
    public PoolType poolType;//用来区分池
    /// <summary>
    /// The flower or bouquet this customer wants; null means nothing to buy, and every buying path
    /// then ends in MoveEnd.
    /// </summary>
    FlowerpotData flower;
    /// <summary>
    /// Spawn position captured in Init; MoveEnd uses it as the exit point, and Update hides the
    /// customer within 1 unit of it.
    /// </summary>
    Vector3 end;
    Tweener tweer;
    int[] random;
    System.Action moveEndAction;

    /// <summary>
    /// Set once a sale has paid out, so the bubble tap and Delay cannot both pay for the same
    /// visit.
    /// </summary>
    bool isSell;
    private Transform target;
    public Animator _animator;
    private SpriteRenderer move;
    private SpriteRenderer stop;
    private AIPath aiPath;
    private GuestSp normal_GuestSp;
    private GuestSp sp_GuestSp;
    int flowerId;

    /// <summary>
    /// Update does nothing until the walk-in tween completes, because AIPath is not yet steering
    /// the customer.
    /// </summary>
    bool isShow;
    /// <summary>
    /// Units per second used by the GetTime helpers.
    /// </summary>
    float speed = 2;
    /// <summary>
    /// Set by MoveEnd; Update hides the customer when this is set and the exit is reached.
    /// </summary>
    bool toEnd;
    /// <summary>
    /// Once true, MoveTo stops choosing wander points. MoveEnd and ToPay set it, and Update clears
    /// it on each arrival.
    /// </summary>
    bool isMove;
    Vector3 look;
    Vector3 endPos;
    bool isMoveX;
    Vector3[] path;
    List<AstarNode> nodes;
    /// <summary>
    /// Set by ToPay; Update pays once at the counter and clears it, and MoveEnd clears it so a
    /// leaving customer never pays.
    /// </summary>
    bool toPay;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="SpawnFlowerShu">优先生成花束</param>
    public void Init(float timer, Vector3 endPos, Transform target, bool SpawnFlowerShu)
    {
        isSell = false;
        flower = null;
        // The pooled object starts at the spawn point, so the position at Init becomes the exit
        // target.
        end = transform.position;
        isMove = false;
        this.timer = timer;
        this.target = target;
        toEnd = false;
        toPay = false;
        // Child order is relied on: child 0 is the standing sprite, child 1 the normal bubble,
        // child 2 the special bubble.
        move = GetComponent<SpriteRenderer>();
        stop = transform.GetChild(0).GetComponent<SpriteRenderer>();
        aiPath = GetComponent<AIPath>();
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        normal_GuestSp = transform.GetChild(1).GetComponent<GuestSp>();
        sp_GuestSp = transform.GetChild(2).GetComponent<GuestSp>();
        stop.enabled = false;
        move.enabled = true;
        // With no flowers on sale, both flower bubbles are hidden and the walk-in ends straight in
        // MoveEnd, since flower stays null, even when flowers are stocked during the walk-in.
        if (Singleton<ShopManager>.Instance.FlowerNum <= 0)
        {
            normal_GuestSp.gameObject.SetActive(false);
            sp_GuestSp.gameObject.SetActive(false);
        }
        else
        {
            ShowFlower(SpawnFlowerShu);
        }
        // The walk-in is a plain 4-second tween, and the AIDestinationSetter target is assigned
        // only when it finishes, so pathfinding takes over afterwards.
        transform.DOMove(endPos, 4).OnComplete(delegate
         {
             Singleton<SoundManager>.Instance.PlayAudio(SoundType.FengLing);
             GetComponent<Pathfinding.AIDestinationSetter>().target = this.target;
             isShow = true;
             // Stock is checked again because it may have sold out during the 4-second walk-in.
             if (Singleton<ShopManager>.Instance.FlowerNum > 0 && flower != null)
             {
                 // Both coroutines are started by name so MoveEnd and ToPay can stop them with
                 // StopCoroutine(string).
                 StartCoroutine("Move");
                 StartCoroutine("ToPayM");
             }
             else
             {
                 MoveEnd();
             }
         });
    }
    /// <summary>
    /// Queues the customer for paying 10 seconds after arrival, unless MoveEnd stopped this
    /// coroutine first.
    /// </summary>
    IEnumerator ToPayM()
    {
        yield return new WaitForSeconds(10);
        Singleton<ShopManager>.Instance.AddGuestToPay(this);
    }

    void ShowFlower(bool flowerShu)
    {
        // A bouquet is only preferred when requested and one is available; otherwise a single
        // flower is chosen.
        if (flowerShu && Singleton<ShopManager>.Instance.CheckFlowerShu())
        {
            flower = Singleton<ShopManager>.Instance.ChoiceFlowerShu();
        }
        else
        {
            flower = Singleton<ShopManager>.Instance.ChoiceFlower();
        }

        // With no usable choice, both bubbles are hidden and flower may stay null, which sends the
        // customer out after the walk-in.
        if (flower == null || flower.flowerData == null)
        {
            normal_GuestSp.gameObject.SetActive(false);
            sp_GuestSp.gameObject.SetActive(false);
            return;
        }
        // Random.Range(0, 100) yields 0 to 99, so values 0 to 39 give the special bubble 40% of
        // the time and the normal one 60%.
        if (Random.Range(0, 100) < 40)
        {
            if (normal_GuestSp.gameObject.activeSelf)
            {
                normal_GuestSp.gameObject.SetActive(false);
            }
            if (!sp_GuestSp.gameObject.activeSelf)
            {
                sp_GuestSp.gameObject.SetActive(true);
            }
            sp_GuestSp.Init(this, GameTool.Instance.GetSp(flower.flowerData));
        }
        else
        {
            normal_GuestSp.Init(this, GameTool.Instance.GetSp(flower.flowerData));
            if (!normal_GuestSp.gameObject.activeSelf)
            {
                normal_GuestSp.gameObject.SetActive(true);
            }
            if (sp_GuestSp.gameObject.activeSelf)
            {
                sp_GuestSp.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Calls MoveTo at once and then every 10 seconds; as soon as stock reaches zero the customer
    /// leaves through MoveEnd.
    /// </summary>
    IEnumerator Move()
    {
        while (true)
        {
            if (Singleton<ShopManager>.Instance.FlowerNum > 0)
            {
                MoveTo();
            }
            else
            {
                MoveEnd();
                yield break;
            }
            yield return new WaitForSeconds(10);
        }
    }
    /// <summary>
    /// 隐藏客户
    /// </summary>
    public void Hide()
    {
        // The guest count and the AIDestinationSetter target are given back along with the
        // customer itself, because both are pooled per visit, and the customer leaves AllGuest.
        Singleton<ShopManager>.Instance.guestNum--;
        // RemoveGuest and ClearGuest run before the objects go back to the pool.
        Singleton<ShopManager>.Instance.RemoveGuest(this);
        Singleton<ShopManager>.Instance.ClearGuest();
        Singleton<PoolManager>.Instance.ReturnPool(PoolType.moveTran, target.gameObject);
        Singleton<PoolManager>.Instance.ReturnPool(poolType, gameObject);
        isShow = false;
    }
    /// <summary>
    /// 点击客户，卖出花
    /// </summary>
    public void Sell()
    {
        // A second call after a paid sale does nothing, not even MoveEnd.
        if (isSell)
        {
            return;
        }
        if (flower != null && flower.flowerData != null)
        {
            GameObject go = Singleton<PoolManager>.Instance.GetObj(PoolType.AddCoin);
            go.transform.SetParent(transform.parent, false);
            // The coin popup sits one sprite height above the customer; a 1.5-unit-tall sprite at
            // y = 2 puts it at y = 3.5.
            go.transform.position = new Vector3(transform.position.x, transform.position.y + move.sprite.bounds.size.y, transform.position.z);
            // Flowers pay flowerPrice, and bouquets pay the sellPrice of the bouquet found by
            // flowerShuId. Any other state pays nothing, but the item is still sold and saved.
            switch (flower.flowerData.flowerState)
            {
                case FlowerState.花朵:
                    PlayerData.ChangeCoin(flower.flowerData.flowerPrice, true);
                    go.transform.GetChild(0).GetComponent<Text>().text = string.Format("+{0}", flower.flowerData.flowerPrice);
                    break;
                case FlowerState.花束:
                    PlayerData.ChangeCoin(GameTool.Instance.GetFlowerShu(flower.flowerData.flowerShuId).sellPrice, true);
                    go.transform.GetChild(0).GetComponent<Text>().text = string.Format("+{0}", GameTool.Instance.GetFlowerShu(flower.flowerData.flowerShuId).sellPrice);
                    break;
            }
            Singleton<ShopManager>.Instance.SellFlower(flower);
            go.GetComponent<SimpleFade>().Show(PoolType.AddCoin);
            normal_GuestSp.gameObject.SetActive(false);
            sp_GuestSp.gameObject.SetActive(false);
            isSell = true;
            Helper.Save();
        }
        else
        {
            // With nothing wanted, a tap just sends the customer out.
            MoveEnd();
        }
    }
    void Update()
    {
        // Copies local y into z every frame so depth order follows vertical position.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.y);
        if (isShow)
        {
            if (aiPath.reachedEndOfPath)
            {
                // toPay is cleared right after PayMoney so the 1-unit check cannot start Delay
                // twice on one trip.
                if (toPay && Vector2.Distance(transform.position, Singleton<ShopManager>.Instance.payPos.position) <= 1)
                {
                    PayMoney();
                    toPay = false;
                }
                if (Vector2.Distance(transform.position, end) <= 1 && toEnd)
                {
                    Hide();
                    toEnd = false;
                }
                if (isMove)
                {
                    isMove = false;
                }

                // On arrival the moving sprite is swapped for the standing one and the customer
                // faces by which side of x = 0 it stands; exactly 0 keeps its rotation.
                if (!stop.enabled)
                {
                    stop.enabled = true;
                    move.enabled = false;
                    if (transform.localPosition.x > 0)
                    {
                        transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }
                    else if (transform.localPosition.x < 0)
                    {
                        transform.localRotation = Quaternion.Euler(0, 180, 0);
                    }
                }
            }
            else
            {
                // While a path is being followed, the moving sprite replaces the standing one.
                if (!move.enabled)
                {
                    move.enabled = true;
                }
                if (stop.enabled)
                {
                    stop.enabled = false;
                }
            }
        }
    }

    void MoveTo()
    {
        if (!isMove)
        {
            // Integer Random.Range excludes its upper bound, so wander points are whole-number
            // world positions with x from 1 to 7 and y from 1 to 6, for example (3, 5).
            target.position = new Vector2(Random.Range(1, 8), Random.Range(1, 7));
            // The customer turns 180 degrees on y when the target lies to its right.
            if (target.localPosition.x > transform.localPosition.x)
            {
                transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
    }


    /// <summary>
    /// Picks a wanted item and queues the customer for paying. A 40% roll returns without changes;
    /// when both flowers and bouquets are in stock, Random.Range(0, 2) &lt; 1 picks either with
    /// equal odds.
    /// </summary>
    void CheckToPay()
    {
        if (Random.Range(0, 100) < 40)
        {
            return;
        }
        if (Singleton<ShopManager>.Instance.CheckFlower() && Singleton<ShopManager>.Instance.CheckFlowerShu())
        {
            if (Random.Range(0, 2) < 1)
            {
                flower = Singleton<ShopManager>.Instance.ChoiceFlower();
            }
            else
            {
                flower = Singleton<ShopManager>.Instance.ChoiceFlowerShu();
            }
            Singleton<ShopManager>.Instance.AddGuestToPay(this);
        }
        else if (Singleton<ShopManager>.Instance.CheckFlower())
        {
            flower = Singleton<ShopManager>.Instance.ChoiceFlower();
            Singleton<ShopManager>.Instance.AddGuestToPay(this);
        }
        else if (Singleton<ShopManager>.Instance.CheckFlowerShu())
        {
            flower = Singleton<ShopManager>.Instance.ChoiceFlowerShu();
            Singleton<ShopManager>.Instance.AddGuestToPay(this);
        }
        else
        {
            toPay = false;
        }
    }

    /// <summary>
    /// Same choice as CheckToPay without the 40% roll or queueing; returns whether anything could
    /// be chosen.
    /// </summary>
    bool GetFlower()
    {
        if (Singleton<ShopManager>.Instance.CheckFlower() && Singleton<ShopManager>.Instance.CheckFlowerShu())
        {
            if (Random.Range(0, 2) < 1)
            {
                flower = Singleton<ShopManager>.Instance.ChoiceFlower();
            }
            else
            {
                flower = Singleton<ShopManager>.Instance.ChoiceFlowerShu();
            }
            return true;
        }
        else if (Singleton<ShopManager>.Instance.CheckFlower())
        {
            flower = Singleton<ShopManager>.Instance.ChoiceFlower();
            return true;
        }
        else if (Singleton<ShopManager>.Instance.CheckFlowerShu())
        {
            flower = Singleton<ShopManager>.Instance.ChoiceFlowerShu();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sums the distances between consecutive points and divides by speed: a path 6 units long at
    /// speed 2 takes 3 seconds. Empty or single-point paths give 0.
    /// </summary>
    float GetTime(Vector3[] path)
    {
        float distance = 0;
        for (int i = 0; i < path.Length - 1; i++)
        {
            distance += Vector3.Distance(path[i], path[i + 1]);
        }
        return distance / speed;
    }

    float GetTime(Vector3 startPos, Vector3 endPos)
    {
        return Vector3.Distance(startPos, endPos) / speed;
    }

    /// <summary>
    /// Pauses 1 second at the counter, sells, and waits another second before leaving.
    /// </summary>
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(1);
        Sell();
        yield return new WaitForSeconds(1);
        MoveEnd();
    }

    /// <summary>
    /// Stops wandering and queueing, and blocks MoveTo through isMove, then aims the target at the
    /// spawn point so Update can hide the customer there.
    /// </summary>
    public void MoveEnd()
    {
        Singleton<ShopManager>.Instance.ClearGuest();
        toPay = false;
        StopCoroutine("Move");
        StopCoroutine("ToPayM");
        isMove = true;
        target.position = end;
        toEnd = true;
        if (target.position.x > transform.position.x)
        {
            transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        toEnd = true;
    }

    public void ToPay()
    {

        StopCoroutine("Move");
        StopCoroutine("toPay");
        isMove = true;
        // A customer with nothing to buy leaves instead of walking to the counter.
        if (flower == null || flower.flowerData == null)
        {
            MoveEnd();
            return;
        }
        target.position = Singleton<ShopManager>.Instance.payPos.position;

        if (target.position.x > transform.position.x)
        {
            transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        toPay = true;
    }

    /// <summary>
    /// Runs the Delay coroutine, so the sale and the exit happen over 2 seconds rather than
    /// immediately.
    /// </summary>
    public void PayMoney()
    {
        StartCoroutine("Delay");
    }
}

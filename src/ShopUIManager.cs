/*
 * Binds the scene's flower and bouquet pot objects to ShopManager's pot records, turns on scene
 * objects by player level, and carries out each sale on the pot object whose record id matches.
 * Init must run after ShopManager has filled its pot lists on e_initData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopUIManager : BasePanel
{
    public Flowerpot[] flowerpot;//花朵花盆
    public Flowerpot[] flowerpotShu;
    public PutawayPanel PutawayPanel;
    public Image selectFlower;
    public Flowerpot currenttFlowerpot;
    public PutdownPanel PutdownPanel;

    //3
    public GameObject[] level3;
    public GameObject[] level4;
    public GameObject[] level5;

    public override void Init()
    {
        base.Init();
        // Pairs by index: pot object i gets record i, and any extra objects get null.
        InitImage(flowerpot, Singleton<ShopManager>.Instance.flowerpotList);
        InitImage(flowerpotShu, Singleton<ShopManager>.Instance.flowerpotShuList);
        EventCenter.AddListener("e_upLevel", InitScene);
        InitScene();
    }

    public void InitScene()
    {
        // The checks add up, so level 5 shows all three groups.
        if (PlayerData.level >= 3)
        {
            ShowSceneObj(level3);
        }

        if (PlayerData.level >= 4)
        {
            ShowSceneObj(level4);
        }

        if (PlayerData.level >= 5)
        {
            ShowSceneObj(level5);
        }
    }

    public void ShowSceneObj(GameObject[] level)
    {
        foreach (GameObject go in level)
        {
            if (!go.activeSelf)
            {
                go.SetActive(true);
            }
        }
    }

    private void InitImage(Flowerpot[] images, List<FlowerpotData> flowerpots)
    {
        for (int i = 0; i < images.Length; i++)
        {
            if (i < flowerpots.Count)
            {
                images[i].Init(flowerpots[i], this);
            }
            else
                images[i].Init(null, this);
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }

    public bool Sell(FlowerpotData flowerpotData)
    {
        // Only flower and bouquet states can sell; any other state returns false.
        switch (flowerpotData.flowerData.flowerState)
        {
            case FlowerState.花朵:
                return SellFlower(flowerpotData);
            case FlowerState.花束:
                return SellFlowerShu(flowerpotData);
        }

        return false;
    }

    /// <summary>
    /// Sells through the first flower pot object whose record id matches, and returns false when
    /// none does.
    /// </summary>
    private bool SellFlower(FlowerpotData flowerpotData)
    {
        for (int i = 0; i < flowerpot.Length; i++)
        {
            if (flowerpot[i].GetFlowerpotData() != null)
            {
                if (flowerpot[i].GetFlowerpotData().id.Equals(flowerpotData.id))
                {
                    flowerpot[i].Sell();
                    return true;
                }
            }
        }

        return false;
    }

    private bool SellFlowerShu(FlowerpotData flowerpotData)
    {
        // Also requires the record to hold flower data, so an emptied bouquet pot is skipped.
        for (int i = 0; i < flowerpotShu.Length; i++)
        {
            if (flowerpotShu[i].GetFlowerpotData() != null)
            {
                if (flowerpotShu[i].GetFlowerpotData().flowerData != null)
                {
                    if (flowerpotShu[i].GetFlowerpotData().id.Equals(flowerpotData.id))
                    {
                        print(321321321);
                        flowerpotShu[i].Sell();
                        return true;
                    }
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Returns the first active bouquet pot whose record is not stocked and makes it the current
    /// pot. Inactive pots are never chosen, and the result is null when every active pot is
    /// stocked.
    /// </summary>
    public Flowerpot CheckFlowerShuIsNull()
    {
        for (int i = 0; i < flowerpotShu.Length; i++)
        {
            if (flowerpotShu[i].gameObject.activeSelf)
            {
                if (!flowerpotShu[i].GetFlowerpotData().isHave)
                {
                    currenttFlowerpot = flowerpotShu[i];
                    return flowerpotShu[i];
                }
            }
        }

        return null;
    }

    public void Show()
    {
        // Shows this panel first and then the ground panel.
        Singleton<UIManager>.Instance.ShowPanel(panelName);
        Singleton<UIManager>.Instance.SHowGroundPanel();
    }

    public void ShowPutDown()
    {
        PutdownPanel.Show();
    }
}

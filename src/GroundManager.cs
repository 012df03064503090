/*
 * Holds the save data for every plot and the plot the player last picked, and sends a tap on a
 * plot to the matching panel. On the "e_initData" event, InitData either builds one fresh entry
 * per plot in groundUIManager.grounds or takes the saved list. SetGround then opens the buy panel
 * for a locked plot, the growth panel for a planted one, and the basket panel for an empty one.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundManager : Singleton<GroundManager>
{
    [HideInInspector]
    public List<GroundData> groundDataArray;

    [HideInInspector]
    public Ground currentGround;

    public GroundUIManager groundUIManager;

    protected override void Awake()
    {
        base.Awake();
        EventCenter.AddListener("e_initData", InitData);
    }

    void InitData()
    {
        if (PlayerData.isFirst)
        {
            // Both names point to the same new list, so changes made through groundDataArray show
            // up in GameManager.gameData.groundDataList.
            groundDataArray = GameManager.gameData.groundDataList = new List<GroundData>();
            for (int i = 0; i < groundUIManager.grounds.Length; i++)
            {
                groundDataArray.Add(new GroundData
                {
                    groundName = "ground"+i
                });
            }
        }
        else
        {
            groundDataArray = GameManager.gameData.groundDataList;
        }
    }

    public void SetGround(Ground ground)
    {
        currentGround = ground;
        if (currentGround.GetGroundData().isOpen==false)
        {
            // Hiding first keeps a growth panel left open for the previous plot from staying up
            // behind the buy panel.
            groundUIManager.groundFlower.Hide();
            groundUIManager.ShowBuyGround();
            return;
        }
        if (currentGround.GetGroundData().isHave)
        {
            groundUIManager.groundFlower.Show();
        }
        else
        {
            Singleton<UIManager>.Instance.ShowPanel(PanelName.FlowerBasketSpPanel);
        }
    }

    public void UnLockGround()
    {
        currentGround.GetGroundData().isOpen = true;
        currentGround.CheckLock();
        Helper.Save();
    }
}

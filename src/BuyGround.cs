/*
 * Sells the next ground plot. It opens itself when "e_unlock_ground" is broadcast and shows the
 * current price on entry. On purchase it charges coins, records and saves the purchase count,
 * closes, places a pooled SaoDi object on the current ground and then unlocks that ground.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 解锁地块面板
/// </summary>
public class BuyGround : BasePanel
{
    public Text coin;

    public override void AddListener()
    {
        base.AddListener();
        // The listener is added with the non-generic form, so this event must be broadcast without
        // an argument.
        EventCenter.AddListener("e_unlock_ground", Show);
    }

    private void Show()
    {
        Singleton<UIManager>.Instance.ShowPanel(panelName);
    }

    public override void OnEnter()
    {
        coin.text = GameTool.Instance.GetBuyGroundCoin().ToString();
        base.OnEnter();
    }

    public void OnBuy()
    {
        // A failed charge returns early, so nothing is counted, saved or unlocked. The price
        // charged is the one read before buyGroundNum is incremented.
        if (!PlayerData.ChangeCoin(GameTool.Instance.GetBuyGroundCoin(), false))
        {
            //提示金币不足
            Singleton<UIManager>.Instance.ShowPanel(PanelName.LittleMoneyPanel);
            return;
        }

        PlayerData.buyGroundNum++;
        PlayerData.Save();

        Hide();

        GameObject saodi = Singleton<PoolManager>.Instance.GetObj(PoolType.SaoDi);
        //装载到当前地块里
        saodi.transform.SetParent(Singleton<GroundManager>.Instance.currentGround.transform, false);
        saodi.transform.position = Singleton<GroundManager>.Instance.currentGround.transform.position;
        saodi.SetActive(true);

        //解锁地块
        Singleton<GroundManager>.Instance.UnLockGround();

        Helper.Save();
    }

    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }
}

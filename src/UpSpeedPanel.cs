using UnityEngine;

public class UpSpeedPanel : BasePanel
{
    public void OnYes()
    {
        // The check compares against upSpeedCoin, but the charge is always 1 coin.
        if(PlayerData.spCoin<GameConfig.upSpeedCoin)
        {
            Singleton<UIManager>.Instance.ShowPanel(PanelName.LittleSpMoneyPanel);
        }
        else
        {
            PlayerData.ChangeSpCoin(1, false);
            Singleton<GroundManager>.Instance.groundUIManager.UpSpeed();
            OnNo();
        }
    }

    public void OnNo()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }
}

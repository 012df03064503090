/*
 * Confirms paying GameConfig.upSpeedCoin to speed up the ground. A balance below the cost opens
 * LittleSpMoneyPanel; otherwise ChangeSpCoin is called with the cost, GroundManager's UI speeds up
 * and the panel closes.
 */
using UnityEngine;

public class UpSpeedPanel : BasePanel
{
    public void OnYes()
    {
        if(PlayerData.spCoin<GameConfig.upSpeedCoin)
        {
            Singleton<UIManager>.Instance.ShowPanel(PanelName.LittleSpMoneyPanel);
        }
        else
        {
            PlayerData.ChangeSpCoin(GameConfig.upSpeedCoin, false);
            Singleton<GroundManager>.Instance.groundUIManager.UpSpeed();
            OnNo();
        }
    }

    public void OnNo()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }
}

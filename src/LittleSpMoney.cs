/// <summary>
/// 获取金币提示界面
/// </summary>
/// 主要功能：1.提示玩家，观看广告可获得额外的金币奖励
public class LittleSpMoney : BasePanel
{
    public void Hide()
    {
        // Closing this hint also closes UpSeedPanel.
        Singleton<UIManager>.Instance.HidePanel(panelName);
        Singleton<UIManager>.Instance.HidePanel(PanelName.UpSeedPanel);
    }

    public void WhateAdsForUpSpeed()
    {
        // The 3 special coins are granted, both panels closed and the mission logged only inside
        // the reward callback.
        AdmobInterface.instance.ShowRewardVideo(delegate ()
        {
            PlayerData.ChangeSpCoin(3, true);
            Hide();
            TDGAMission.OnBegin("SpCoin");
        });
    }

}

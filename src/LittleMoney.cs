/*
 * Coin-hint panel whose Hide closes it through UIManager by its own panel name.
 */
using UnityEngine.UI;
/// <summary>
/// 获取金币提示界面
/// </summary>
public class LittleMoney : BasePanel
{
    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }
}

/*
 * Popup that shows a text message: Show sets the text before asking UIManager to open the panel,
 * and Hide closes it.
 */
using UnityEngine.UI;

/// <summary>
/// 弹窗面板
/// </summary>
public class LittleTipPanel : BasePanel
{
    public Text content;

    public void Show(string str)
    {
        content.text = str;
        Singleton<UIManager>.Instance.ShowPanel(panelName);
    }
    public override void OnExit()
    {
        base.OnExit();
    }
    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }
}

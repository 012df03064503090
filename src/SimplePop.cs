using DG.Tweening;
using UnityEngine;
/// <summary>
/// 简单的定义一个缓动放大的效果
/// </summary>
public class SimplePop : MonoBehaviour
{
    public Transform start;//变化的物理
    public bool isEnable;//是否开始的时候弹出
    public bool isPop;//是否弹出

    /// <summary>
    /// Pops on enable only if isEnable is set and no pop is already running.
    /// </summary>
    private void OnEnable()
    {
        if (isEnable && !isPop)
        {
            PopUp();
        }
    }

    /// <summary>
    /// 打开
    /// </summary>
    public void PopUp()
    {
        // Does nothing if the object is already active and popping; an object just enabled with
        // isEnable pops from here.
        if (!gameObject.activeSelf || !isPop)
        {
            // isPop is set before SetActive, so the OnEnable that SetActive triggers does not
            // start a second tween.
            isPop = true;
            gameObject.SetActive(true);
            // Scale is not reset first. The pop grows from the current scale, which is 0 after
            // PopHide.
            start.DOScale(1f, 0.2f).SetEase(Ease.OutQuad).SetUpdate(false).OnComplete(() =>
            {
                isPop = false;
            });
        }
    }

    /// <summary>
    /// 收回
    /// </summary>
    public void PopHide()
    {
        isPop = false;
        start.DOScale(0, 0.2f).SetEase(Ease.OutQuad).SetUpdate(false).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}

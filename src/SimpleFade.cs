/*
 * Pooled floating popup. Show resets alpha to 1 and activates the object, then over timer seconds
 * moves it up by high and fades it to 0. After the fade it deactivates and returns itself to the
 * given pool. Change swaps the sprite of changeImage.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class SimpleFade : MonoBehaviour
{
    private CanvasGroup _canvasGroup;
    public float high;
    public float timer;

    public Image changeImage;

    public void Show(PoolType poolType)
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _canvasGroup.alpha = 1;
        gameObject.SetActive(true);
        transform.DOLocalMoveY(transform.localPosition.y + high, timer).SetEase(Ease.Linear);
        _canvasGroup.DOFade(0, timer).SetEase(Ease.Linear).OnComplete(()=> 
        {
            gameObject.SetActive(false);
            Singleton<PoolManager>.Instance.ReturnPool(poolType, gameObject);
        });
    }

    public void Change(Sprite sprite)
    {
        changeImage.sprite = sprite;
    }
}

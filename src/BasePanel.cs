/*
 * Base for UI panels that are shown and hidden through a CanvasGroup's alpha and raycast blocking
 * rather than by deactivating them. Init must run first: it caches the CanvasGroup, registers the
 * panel with UIManager under panelName, and calls AddListener, which OnDestroy pairs with
 * RemoveListener. OnEnter, OnPause, OnResume and OnExit then switch visibility and input, and
 * PopUp panels also scale startTrans with a 0.2 s DOTween grow or shrink.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public abstract class BasePanel : MonoBehaviour
{
    [HideInInspector]
    private CanvasGroup canvas;
    public PanelName panelName;
    public PanelType panelType;
    public Transform startTrans;
    Tweener hideTweener;

    public virtual void Init()
    {
        canvas = GetComponent<CanvasGroup>();
        // RequireComponent normally provides the component; if GetComponent still finds none, one
        // is added so canvas is set before the panel is registered.
        if (canvas==null)
        {
            canvas=gameObject.AddComponent<CanvasGroup>();
        }
        RegisterPanel();
        AddListener();
    }

    void RegisterPanel()
    {
        UIManager.Instance.RegisterPanel(panelName, this);
    }


    public virtual void OnEnter()
    {
        // An inactive panel would stay invisible even at alpha 1, so it is activated first.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        canvas.alpha = 1;
        canvas.blocksRaycasts = true;
        if (panelType==PanelType.PopUp)
        {
            OnPopUp();
        }      
    }
    public virtual void OnPause()
    {
        canvas.blocksRaycasts = false;
    }
    public virtual void OnResume()
    {
        canvas.blocksRaycasts = true;
    }
    public virtual void OnExit()
    {
        if (panelType==PanelType.PopUp)
        {
            OnPopHide(() =>
            {
                canvas.alpha = 0;
                canvas.blocksRaycasts = false;
            });
        }
        else
        {
            canvas.alpha = 0;
            canvas.blocksRaycasts = false;
        }       
    }

    #region 监听
    public virtual void AddListener() { }
    public virtual void RemoveListener() { }
    protected virtual void OnDestroy()
    {
        RemoveListener();
    }
    #endregion

    #region 动画
    void OnPopUp()
    {
        // startTrans must be assigned for PopUp panels. It restarts from zero scale so every open
        // grows from nothing, and a shrink still running from a close ends without hiding it.
        hideTweener?.Kill();
        startTrans.localScale = Vector3.zero;
        startTrans.DOScale(1f, 0.2f).SetEase(Ease.OutQuad).SetUpdate(false).OnComplete(() =>
        {
        });
    }
    void OnPopHide(System.Action action)
    {
        // Until this shrink completes, the panel keeps alpha 1 and still blocks raycasts, so it
        // stays clickable for those 0.2 s.
        hideTweener = startTrans.DOScale(0, 0.2f).SetEase(Ease.OutQuad).SetUpdate(false).OnComplete(() =>
        {
            action?.Invoke();
        });
    }
    #endregion
}

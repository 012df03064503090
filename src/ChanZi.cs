/*
 * Lets a UI image be dragged with the pointer, and always snaps it back to its starting position
 * and sibling order when released. Dropping it on an object whose name contains "ground" selects
 * that plot in GroundManager, and opens the buy panel if the plot is not yet open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChanZi : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    private bool isDrag;
    private Vector3 pos;
    public Camera Camera;
    private int index;
    void Start()
    {
        // The start position and sibling index are captured once here, and OnEndDrag restores
        // both.
        pos = transform.position;
        index = transform.GetSiblingIndex();
    }

    #region 拖拽

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
        // As the last sibling it draws on top. Turning off raycastTarget lets the pointer hit the
        // object underneath, which OnEndDrag then reads from pointerEnter.
        transform.SetAsLastSibling();

        GetComponent<Image>().raycastTarget = false;
        transform.localScale = Vector3.one*1.2f;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isDrag)
        {
            // Follows the mouse in world space through the assigned camera while keeping its own
            // z.
            transform.position = new Vector3(Camera.ScreenToWorldPoint(Input.mousePosition).x, Camera.ScreenToWorldPoint(Input.mousePosition).y,transform.position.z);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A plot is recognised only by "ground" appearing in its object name, and it must also
        // carry a Ground component; a drop over empty space has nothing under the pointer.
        if (eventData.pointerEnter != null && eventData.pointerEnter.gameObject.name.Contains("ground"))
        {
            Ground currentGround = eventData.pointerEnter.gameObject.GetComponent<Ground>();
            Singleton<GroundManager>.Instance.currentGround = currentGround;
            if (!currentGround.GetGroundData().isOpen)
            {
                Singleton<UIManager>.Instance.ShowPanel(PanelName.BuyGround);
            }
        }

        GetComponent<Image>().raycastTarget = true;
        transform.localScale = Vector3.one;
        isDrag = false;
        transform.position = pos;
        transform.SetSiblingIndex(index);
    }
    #endregion
}

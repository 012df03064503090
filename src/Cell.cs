/*
 * Displays one flower-basket slot. Init binds the slot to its data and owning panel, hides slots
 * whose id exceeds PlayerData.cellNum, and calls ChangeShowContent, which draws the sprite, frame
 * and count from that data. A click hands the cell back to the panel through SetCell, and the
 * panel can then read the data with GetFlowerBasketData.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Cell : MonoBehaviour,IPointerClickHandler
{
    public Image showImage;
    public Image seekImage;
    public Image Kuang;
    public Text itemNum;
    FlowerBasketSpPanel flowerBasketPanel;
    FlowerBasketData flowerBasket;
    int cellId;

    public void Init(FlowerBasketData flowerBasketData, FlowerBasketSpPanel flowerBasketPanel,int id)
    {
        cellId = id;
        flowerBasket = flowerBasketData;
        this.flowerBasketPanel = flowerBasketPanel;
        // With cellNum 99, ids up to 99 stay visible and id 100 is hidden; the data is still
        // stored, but nothing is drawn.
        if (cellId>PlayerData.cellNum)
        {
            gameObject.SetActive(false);
            return;
        }
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        ChangeShowContent();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only an unbound cell ignores clicks; a basket whose flowerData is null is drawn empty
        // but still reaches the panel.
        if (flowerBasket != null)
        {
            flowerBasketPanel.SetCell(this);
        }
    }

    public void ChangeShowContent()
    {
        if (flowerBasket != null && flowerBasket.flowerData != null)
        {
            // Writes this slot's id back into the data, so the data records which cell shows it.
            flowerBasket.cellId = cellId;
            showImage.sprite = GameTool.Instance.GetSeek(flowerBasket.flowerData.seekId).GetSp();
            Kuang.sprite = GameTool.Instance.GetKuang(flowerBasket.flowerData.flowerLevel);
            itemNum.text = flowerBasket.flowerNum.ToString();
            // Only seekImage is checked, and the count text is turned on together with it.
            if (!seekImage.gameObject.activeSelf)
            {
                itemNum.gameObject.SetActive(true);
                seekImage.gameObject.SetActive(true);
            }
            if (flowerBasket.flowerData.flowerLevel == FlowerLevel.传说)
            {
                Kuang.transform.localScale = Vector3.one * 1.125f;
            }
            else
            {
                Kuang.transform.localScale = Vector3.one;
            }
        }
        else
        {
            itemNum.gameObject.SetActive(false);
            seekImage.gameObject.SetActive(false);
            Kuang.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
            Kuang.transform.localScale = Vector3.one;
        }

    }
    public FlowerBasketData GetFlowerBasketData()
    {
        return flowerBasket;
    }
}

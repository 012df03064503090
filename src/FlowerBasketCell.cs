/*
 * Renders one slot of the flower basket. Slots whose index exceeds PlayerData.cellNum are hidden.
 * The rest render by FlowerBasketManager.currentBasketType: the seed sprite for 种子, the flower
 * sprite with its level frame for 花朵, and the flowerShu sprite otherwise. Clicking a filled slot
 * passes the cell back to FlowerBasketPanel through SetCell.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FlowerBasketCell : MonoBehaviour, IPointerClickHandler
{
    public Image showImage, seekImage, flowerImage, kunagImage;
    public Text itemNum;
    FlowerBasketPanel flowerBasketPanel;
    FlowerBasketData flowerBasket;
    int cellId;

    public void Init(FlowerBasketData flowerBasketData, FlowerBasketPanel flowerBasketPanel, int id)
    {
        this.cellId = id;
        this.flowerBasket = flowerBasketData;
        this.flowerBasketPanel = flowerBasketPanel;
        // Only ids strictly greater than cellNum are hidden, so with cellNum 8, id 8 is still
        // shown. A hidden cell returns before ChangeShowContent and keeps its previous sprites.
        if (cellId > PlayerData.cellNum)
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
        // Empty slots, those with no data or no flowerData, ignore clicks.
        if (flowerBasket != null)
        {
            if (flowerBasket.flowerData != null)
            {
                flowerBasketPanel.SetCell(this);
            }
        }
    }

    public void ChangeShowContent()
    {
        if (flowerBasket != null && flowerBasket.flowerData != null)
        {
            if (Singleton<FlowerBasketManager>.Instance.currentBasketType == BasketType.种子)
            {
                if (!seekImage.gameObject.activeSelf)
                {
                    seekImage.gameObject.SetActive(true);
                }

                if (flowerImage.gameObject.activeSelf)
                {
                    flowerImage.gameObject.SetActive(false);
                }

                // The seed sprite is found through the flower's seekId, which
                // BusinessmanCell.OnBuy sets when a seed is bought.
                showImage.sprite = GameTool.Instance.GetSeek(flowerBasket.flowerData.seekId).GetSp();

                kunagImage.sprite = GameTool.Instance.GetKuang(flowerBasket.flowerData.flowerLevel);
                if (flowerBasket.flowerData.flowerLevel == FlowerLevel.传说)
                {
                    kunagImage.transform.localScale = Vector3.one * 1.125f;
                }
                else
                {
                    kunagImage.transform.localScale = Vector3.one;
                }
            }
            else
            {
                if (seekImage.gameObject.activeSelf)
                {
                    seekImage.gameObject.SetActive(false);
                }

                if (!flowerImage.gameObject.activeSelf)
                {
                    flowerImage.gameObject.SetActive(true);
                }

                if (Singleton<FlowerBasketManager>.Instance.currentBasketType == BasketType.花朵)
                {
                    flowerImage.sprite = flowerBasket.flowerData.GetSp();

                    kunagImage.sprite = GameTool.Instance.GetKuang(flowerBasket.flowerData.flowerLevel);
                    if (flowerBasket.flowerData.flowerLevel == FlowerLevel.传说)
                    {
                        kunagImage.transform.localScale = Vector3.one * 1.125f;
                    }
                    else
                    {
                        kunagImage.transform.localScale = Vector3.one;
                    }
                }
                else
                {
                    // For the remaining basket type, only flowerImage changes, and the frame keeps
                    // its last sprite and scale.
                    flowerImage.sprite = GameTool.Instance.GetFlowerShu(flowerBasket.flowerData.flowerShuId).GetSp();
                }
            }

            itemNum.text = flowerBasket.flowerNum.ToString();
        }
        else
        {
            // An empty slot clears the count, hides both images and resets the frame to the common
            // level at normal size.
            itemNum.text = "";
            seekImage.gameObject.SetActive(false);
            flowerImage.gameObject.SetActive(false);
            kunagImage.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
            kunagImage.transform.localScale = Vector3.one;
        }
    }

    public FlowerBasketData GetFlowerBasketData()
    {
        return flowerBasket;
    }
}

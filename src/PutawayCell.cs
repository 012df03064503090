/*
 * Shows one basket entry in the put-away list and, when clicked, moves its contents into the
 * shop's current flowerpot. Init stores the entry and slot id. ShowOrHide then hides slots beyond
 * PlayerData.cellNum and lets ChangeContent fill the icon, name, count and rarity frame. A click
 * reads the current pot's state from ShopManager: a flower pot takes flowers up to
 * GameConfig.maxFlowerpotNum, and any other state takes one bouquet. FlowerBasketManager removes
 * the same amount from the basket, then the cell refreshes and the put-away panel closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PutawayCell : MonoBehaviour, IPointerClickHandler
{
    private FlowerBasketData flowerBasketData;

    public Image showImage;
    public Image Kuang;
    public GameObject Num;
    public GameObject FlowerName;

    public Text flowerNum;
    public Text flowerPrice;
    public Text flowerName;
    private int cellId;

    public void Init(FlowerBasketData flowerData,int id)
    {
        cellId = id;
        flowerBasketData = flowerData;
        ShowOrHide();
    }

    /// <summary>
    /// Slot ids up to PlayerData.cellNum are shown: with cellNum 6, id 6 shows and id 7 is hidden.
    /// The activeSelf checks skip redundant SetActive calls.
    /// </summary>
    private void ShowOrHide()
    {
        if (cellId > PlayerData.cellNum)
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
        else
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            ChangeContent();
        }
    }

    private void ChangeContent()
    {
        if (flowerBasketData != null && flowerBasketData.flowerData != null)
        {
            ShowItem(flowerName.gameObject);
            ShowItem(Num);
            ShowItem(showImage.gameObject);
            showImage.sprite = GameTool.Instance.GetSp(flowerBasketData.flowerData);
            flowerName.text = GameTool.Instance.GetName(flowerBasketData.flowerData);
            flowerNum.text = flowerBasketData.flowerNum.ToString();
            // Rarity frames apply only when the pot holds flowers; for any other pot state the
            // frame is the 普通 one at normal scale.
            if (Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.flowerState == FlowerState.花朵)
            {
                Kuang.sprite = GameTool.Instance.GetKuang(flowerBasketData.flowerData.flowerLevel);
                if (flowerBasketData.flowerData.flowerLevel == FlowerLevel.传说)
                {
                    // Legend frames are drawn 12.5% larger than the others.
                    Kuang.transform.localScale = Vector3.one * 1.125f;
                }
                else
                {
                    Kuang.transform.localScale = Vector3.one;
                }
            }
            else
            {
                Kuang.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
                Kuang.transform.localScale = Vector3.one;
            }
        }
        else
        {
            // An empty entry hides its details but keeps the plain 普通 frame at normal scale.
            HideItem(Num);
            HideItem(showImage.gameObject);
            HideItem(flowerName.gameObject);
            Kuang.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
            Kuang.transform.localScale=Vector3.one;
            flowerName.text = "";
        }
    }

    /// <summary>
    /// Clicks on an empty entry do nothing.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (flowerBasketData == null || flowerBasketData.flowerData == null)
            return;
        if (Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.flowerState == FlowerState.花朵)
        {
            // The pot takes at most GameConfig.maxFlowerpotNum at once: if the cap were 10, a
            // basket of 15 moves 10 and keeps 5, while a basket of 7 moves all 7.
            if (flowerBasketData.flowerNum >= GameConfig.maxFlowerpotNum)
            {
                Singleton<ShopManager>.Instance.AddFlower(flowerBasketData.flowerData, GameConfig.maxFlowerpotNum);
                Singleton<FlowerBasketManager>.Instance.RemoveFlower(Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.flowerState, flowerBasketData, GameConfig.maxFlowerpotNum);
            }
            else
            {
                Singleton<ShopManager>.Instance.AddFlower(flowerBasketData.flowerData, flowerBasketData.flowerNum);
                Singleton<FlowerBasketManager>.Instance.RemoveFlower(Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.flowerState, flowerBasketData, flowerBasketData.flowerNum);
            }
        }
        else
        {
            // For a non-flower pot, the flower's flowerShuId is looked up as a bouquet and exactly
            // one is added, matching the single unit removed below.
            Singleton<ShopManager>.Instance.AddFlowerShuToCurrentPot(GameTool.Instance.GetFlowerShu(flowerBasketData.flowerData.flowerShuId), 1);
            Singleton<FlowerBasketManager>.Instance.RemoveFlower(Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.flowerState, flowerBasketData, 1);
        }
        // The cell is redrawn from its entry before the panel closes.
        ChangeContent();
        Singleton<UIManager>.Instance.HidePanel(PanelName.PutawayPanel);
    }


    private void ShowItem(GameObject obj)
    {
        if (!obj.activeSelf)
            obj.SetActive(true);
    }

    private void HideItem(GameObject obj)
    {
        if (obj.activeSelf)
            obj.SetActive(false);
    }
}

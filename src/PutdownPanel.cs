/*
 * Confirmation popup for taking the contents out of the shop's current flowerpot. Show writes the
 * localized "PutDown" text plus the flower or bouquet name and the pot's count, then pops up
 * through the required SimplePop. OnDown moves the contents, and Hide pops the panel down.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(SimplePop))]
public class PutdownPanel : MonoBehaviour {

    public Text numText;
    public Text content;
    public void OnDown()
    {
        // Empties the current pot back into the basket of the matching type, when the basket takes
        // it (a full one refuses with its tip); RemoveFlower and RemoveFlowerShu lower the shop's
        // item count.
        FlowerpotData flowerpotData = Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.GetFlowerpotData();
        // States other than flower and bouquet fall through.
        switch (Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.flowerState)
        {
            case FlowerState.花朵:
                if (Singleton<FlowerBasketManager>.Instance.AddBasket(BasketType.花朵, flowerpotData.flowerData, flowerpotData.flowerNum))
                {
                    Singleton<ShopManager>.Instance.RemoveFlower(flowerpotData.id);
                }
                break;
            case FlowerState.花束:
                if (Singleton<FlowerBasketManager>.Instance.AddBasket(BasketType.花束, flowerpotData.flowerData, flowerpotData.flowerNum))
                {
                    Singleton<ShopManager>.Instance.RemoveFlowerShu(flowerpotData.id);
                }
                break;
        }
        // The pot is redrawn whether or not the basket accepted the contents.
        Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.ChangeContent();
        Hide();
    }

    public void Show()
    {
        // For a pot state other than flower or bouquet, the content text keeps whatever it showed
        // before; the count is still written.
        switch (Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.flowerState)
        {
            case FlowerState.花朵:
                content.text = LocalizationManager.GetInstance.GetValue("PutDown") + Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.GetFlowerpotData().flowerData.name;
                break;
            case FlowerState.花束:
                // A bouquet pot stores its bouquet through the flower's flowerShuId, so the name
                // comes from GameTool.GetFlowerShu rather than from the flower itself.
                content.text = LocalizationManager.GetInstance.GetValue("PutDown") + GameTool.Instance.GetFlowerShu(Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.GetFlowerpotData().flowerData.flowerShuId).name;
                break;
        }
        numText.text = Singleton<ShopManager>.Instance.shopUIManager.currenttFlowerpot.GetFlowerpotData().flowerNum.ToString();
        GetComponent<SimplePop>().PopUp();
    }

    public void Hide()
    {
        GetComponent<SimplePop>().PopHide();
    }
}

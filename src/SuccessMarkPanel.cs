/*
 * Shows a finished bouquet's image, name and description, then lets the player either store it in
 * the basket or put it on sale in the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessMarkPanel : MonoBehaviour
{
    public Image flowerShuImage;
    public Text name;
    public Text describe;
    private FlowerShuData _flowerShuData;
    private FlowerShuMakePanel _flowerShuMakePanel;

    public void Show(FlowerShuData flowerShuData, FlowerShuMakePanel flowerShuMakePanel)
    {
        _flowerShuMakePanel = flowerShuMakePanel;
        _flowerShuData = flowerShuData;
        flowerShuImage.sprite = flowerShuData.GetSp();
        name.text = flowerShuData.name;
        describe.text = flowerShuData.describe;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void PutFlowerBasket()
    {
        // Stores one bouquet as a basket item that holds only the bouquet's id.
        Singleton<FlowerBasketManager>.Instance.AddBasket(BasketType.花束, new FlowerData()
        {
            flowerShuId = _flowerShuData.id
        }, 1);
        Hide();
    }

    public void PutAway()
    {
        // Puts one bouquet in the first free bouquet pot; when none is free, the panel stays open
        // and a localized tip is shown.
        if (Singleton<ShopManager>.Instance.AddFlowerShu(_flowerShuData, 1))
        {
            Hide();
        }
        else
        {
            Singleton<UIManager>.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("LowFlowerShu"));
        }
    }
}

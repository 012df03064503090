/*
 * Fills one market list cell for whichever market MarketManager currently shows. Callers set the
 * one data field matching that market, and a null field hides the cell. Init runs ChangeContent to
 * fill the labels and to bind the button to OnBuy or OnSell. It then runs ChangeBuyState, which is
 * also called on every coin update to enable the button only when the player can afford the price
 * in priceText. OnBuy charges coins and applies the purchase per market type; OnSell hands the
 * cell to the market panel's sell panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MarkCell : MonoBehaviour
{
    [HideInInspector]
    public SeekData _seekData;
    [HideInInspector]
    public FlowerBasketData _sellSeekData;//如果是在出售面板
    [HideInInspector]
    public FurnitureData _furnitureData;
    [HideInInspector]
    public TravelItemData _travelItemData;
    [HideInInspector]
    public HomeData _homeData;

    public Text text1;
    public Text text1Content;
    public Text text2;
    public Text text2Content;
    public Text priceText;
    public Text btnText;
    public Text seekNum;// 只有出售时用的到
    public Image itemImage;
    public Image seekImage;
    public Image seek;
    public Image kuang;
    /// <summary>
    /// Bound by ChangeContent and invoked by OnBtn.
    /// </summary>
    Action clickBtn;
    MarketPanel _marketPanel;
    public GameObject sellSeekText;
    public Button enterBtn;

    void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so a destroyed cell is not called on coin
        // updates.
        EventCenter.AddListener(EventType.E_UPDATE_COIN, ChangeBuyState);
    }

    public void Init(MarketPanel marketPanel)
    {
        // Content must be set before ChangeBuyState, which parses priceText.
        ChangeContent();
        _marketPanel = marketPanel;
        ChangeBuyState();
    }

    void ChangeBuyState()
    {
        // Inactive cells, including those ChangeContent hid for missing data, skip the price
        // check.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // priceText must hold a plain integer, or int.Parse throws; the button is disabled while
        // coins are below the price, except when selling, which costs nothing.
        if (Singleton<MarketManager>.Instance.marketType != MarketType.SellSeek && Helper.IsSmaller(PlayerData.coin, PlayerData.coinUnit, int.Parse(priceText.text)))
        {
            if (enterBtn.interactable)
            {
                enterBtn.interactable = false;
            }
        }
        else
        {
            if (!enterBtn.interactable)
            {
                enterBtn.interactable = true;
            }
        }

    }

    /// <summary>
    /// 设置按钮信息
    /// </summary>
    public void ChangeContent()
    {
        // A market type not listed here leaves the labels and clickBtn as they were.
        switch (Singleton<MarketManager>.Instance.marketType)
        {
            case MarketType.Seek:
                SeekChange();
                clickBtn = OnBuy;
                break;
            case MarketType.Furniture:
                FurnitureChange();
                clickBtn = OnBuy;
                break;
            case MarketType.Travel:
                TravelChange();
                clickBtn = OnBuy;
                break;
            case MarketType.PanelExpand:
                PanelExpandChange();
                clickBtn = OnBuy;
                break;
            case MarketType.SellSeek:
                SellSeekChange();
                clickBtn = OnSell;
                break;
        }
    }

    /// <summary>
    /// Legendary seeds get a frame scaled by 1.125, and other levels use scale 1. The seed icon
    /// replaces the item image, and the price is the seed's buyPrice.
    /// </summary>
    void SeekChange()
    {
        if (sellSeekText.activeSelf)
        {
            sellSeekText.SetActive(false);
        }
        if (_seekData != null)
        {
            kuang.sprite = GameTool.Instance.GetKuang(GameTool.Instance.GetFlower(_seekData.flowerId).flowerLevel);
            if (GameTool.Instance.GetFlower(_seekData.flowerId).flowerLevel == FlowerLevel.传说)
            {
                kuang.transform.localScale = Vector3.one * 1.125f;
            }
            else
            {
                kuang.transform.localScale = Vector3.one;
            }
            seekImage.sprite = _seekData.GetSp();
            if (!seek.gameObject.activeSelf)
            {
                seek.gameObject.SetActive(true);
            }
            if (itemImage.gameObject.activeSelf)
            {
                itemImage.gameObject.SetActive(false);
            }
            text1.text = LocalizationManager.GetInstance.GetValue("Name");
            text1Content.text = _seekData.name;

            if (!text2.gameObject.activeSelf)
            {
                text2.gameObject.SetActive(true);
            }
            text2.text = LocalizationManager.GetInstance.GetValue("Season");
            text2Content.text = GameTool.Instance.FlowerGroup.GetFlower(_seekData.flowerId).season.ToString();
            priceText.text = _seekData.buyPrice.ToString();
            btnText.text = LocalizationManager.GetInstance.GetValue("Buy");
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Furniture uses the common-level frame and the item image, and hides the season row; its
    /// price label shows sellPrice, which OnBuy also charges.
    /// </summary>
    void FurnitureChange()
    {
        if (sellSeekText.activeSelf)
        {
            sellSeekText.SetActive(false);
        }
        if (_furnitureData != null)
        {
            if (!itemImage.gameObject.activeSelf)
            {
                itemImage.gameObject.SetActive(true);
            }
            if (seek.gameObject.activeSelf)
            {
                seek.gameObject.SetActive(false);
            }
            kuang.transform.localScale = Vector3.one;
            kuang.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
            itemImage.sprite = _furnitureData.GetLittleSp();
            text1.text = LocalizationManager.GetInstance.GetValue("Name");
            text1Content.text = _furnitureData.name;
            if (text2.gameObject.activeSelf)
            {
                text2.gameObject.SetActive(false);
            }
            priceText.text = _furnitureData.sellPrice.ToString();
            btnText.text = LocalizationManager.GetInstance.GetValue("Buy");

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Travel items use the common frame and hide the season row; price is the item's price.
    /// </summary>
    void TravelChange()
    {
        if (sellSeekText.activeSelf)
        {
            sellSeekText.SetActive(false);
        }
        if (_travelItemData != null)
        {
            if (!itemImage.gameObject.activeSelf)
            {
                itemImage.gameObject.SetActive(true);
            }
            if (seek.gameObject.activeSelf)
            {
                seek.gameObject.SetActive(false);
            }
            kuang.transform.localScale = Vector3.one;
            kuang.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
            itemImage.sprite = _travelItemData.GetSp();
            priceText.text = _travelItemData.price.ToString();
            text1.text = LocalizationManager.GetInstance.GetValue("Name");
            text1Content.text = _travelItemData.name;
            if (text2.gameObject.activeSelf)
            {
                text2.gameObject.SetActive(false);
            }
            btnText.text = LocalizationManager.GetInstance.GetValue("Buy");

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the expansion's sellPrice. The button reads Buy below level 5 and unLock from level 5
    /// up, matching OnBuy, which only buys below level 5.
    /// </summary>
    void PanelExpandChange()
    {
        if (sellSeekText.activeSelf)
        {
            sellSeekText.SetActive(false);
        }
        if (_homeData != null)
        {
            if (!itemImage.gameObject.activeSelf)
            {
                itemImage.gameObject.SetActive(true);
            }
            if (seek.gameObject.activeSelf)
            {
                seek.gameObject.SetActive(false);
            }
            kuang.transform.localScale = Vector3.one;
            kuang.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
            itemImage.sprite = _homeData.GetSp();
            priceText.text = _homeData.sellPrice.ToString();
            text1.text = LocalizationManager.GetInstance.GetValue("Name");
            text1Content.text = _homeData.name;
            if (text2.gameObject.activeSelf)
            {
                text2.gameObject.SetActive(false);
            }
            if (PlayerData.level < 5)
            {
                btnText.text = LocalizationManager.GetInstance.GetValue("Buy");
            }
            else
            {
                btnText.text = LocalizationManager.GetInstance.GetValue("unLock");
            }

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Selling shows the extra sell text and the count held in the basket. The price, name and
    /// season all come from the seed found by the basket flower's seekId, and the price is that
    /// seed's sellPrice.
    /// </summary>
    void SellSeekChange()
    {
        if (_sellSeekData != null)
        {
            if (!sellSeekText.activeSelf)
            {
                sellSeekText.SetActive(true);
            }
            if (_sellSeekData.flowerData.flowerLevel == FlowerLevel.传说)
            {
                kuang.transform.localScale = Vector3.one * 1.125f;
            }
            else
            {
                kuang.transform.localScale = Vector3.one;
            }
            kuang.sprite = GameTool.Instance.GetKuang(_sellSeekData.flowerData.flowerLevel);
            seekImage.sprite = GameTool.Instance.GetSeek(_sellSeekData.flowerData.seekId).GetSp();
            if (!seek.gameObject.activeSelf)
            {
                seek.gameObject.SetActive(true);
            }
            if (itemImage.gameObject.activeSelf)
            {
                itemImage.gameObject.SetActive(false);
            }

            if (!text2.gameObject.activeSelf)
            {
                text2.gameObject.SetActive(true);
            }
            priceText.text = GameTool.Instance.GetSeek(_sellSeekData.flowerData.seekId).sellPrice.ToString();
            text1.text = LocalizationManager.GetInstance.GetValue("Name");
            text1Content.text = GameTool.Instance.GetSeek(_sellSeekData.flowerData.seekId).name;
            text2.text = LocalizationManager.GetInstance.GetValue("Season");
            text2Content.text = GameTool.Instance.FlowerGroup.GetFlower(GameTool.Instance.GetSeek(_sellSeekData.flowerData.seekId).flowerId).season.ToString();
            seekNum.text = _sellSeekData.flowerNum.ToString();
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            btnText.text = LocalizationManager.GetInstance.GetValue("Sell");

        }
        else
        {
            gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// After the bound action, the seed market also calls ChangeSellState(true) on the panel.
    /// </summary>
    public void OnBtn()
    {
        clickBtn();
        if (Singleton<MarketManager>.Instance.marketType == MarketType.Seek)
        {
            _marketPanel.ChangeSellState(true);
        }
    }
    /// <summary>
    /// 购买
    /// </summary>
    public void OnBuy()
    {
        // Affordability is checked again here since the button state only refreshes on coin
        // events; a shortfall opens LittleMoneyPanel instead.
        if (Helper.IsSmaller(PlayerData.coin, PlayerData.coinUnit, int.Parse(priceText.text)))
        {
            Singleton<UIManager>.Instance.ShowPanel(PanelName.LittleMoneyPanel);
            return;
        }
        FlowerData flowerData = null;
        switch (Singleton<MarketManager>.Instance.marketType)
        {
            case MarketType.Seek:
                flowerData = GameTool.Instance.FlowerGroup.GetFlower(_seekData.flowerId);
                // The seed's id is written onto the FlowerData before it goes into the basket.
                flowerData.seekId = _seekData.id;
                // A full bag refuses the seed with its tip, and then nothing is paid.
                if (!Singleton<FlowerBasketManager>.Instance.AddBasket(BasketType.种子, flowerData, 1))
                {
                    break;
                }
                // Coins are charged only after the basket accepts the seed.
                PlayerData.ChangeCoin(_seekData.buyPrice, false);
                // Each purchase effect comes from the pool, is parented to the button 50 units
                // above it, and is handed back through SimpleFade.Show with the same pool type.
                GameObject go = Singleton<PoolManager>.Instance.GetObj(PoolType.GetSeekFx);
                go.transform.SetParent(enterBtn.transform, false);
                go.transform.localPosition = new Vector3(0, 50, 0);
                go.GetComponent<SimpleFade>().Change(_seekData.GetSp());
                go.GetComponent<SimpleFade>().Show(PoolType.GetSeekFx);
                break;
            case MarketType.Furniture:
                PlayerData.ChangeCoin(_furnitureData.sellPrice, false);
                GameObject furnitureFx = Singleton<PoolManager>.Instance.GetObj(PoolType.GetOtherFx);
                furnitureFx.transform.SetParent(enterBtn.transform, false);
                furnitureFx.transform.localPosition = new Vector3(0, 50, 0);
                furnitureFx.GetComponent<SimpleFade>().Change(_furnitureData.GetSp());
                furnitureFx.GetComponent<SimpleFade>().Show(PoolType.GetOtherFx);

                break;
            case MarketType.Travel:
                // The bought travel item gets an ItemNum of 1.
                _travelItemData.ItemNum = 1;
                PlayerData.ChangeCoin(_travelItemData.price, false);
                GameObject travelFx = Singleton<PoolManager>.Instance.GetObj(PoolType.GetOtherFx);
                travelFx.transform.SetParent(enterBtn.transform, false);
                travelFx.transform.localPosition = new Vector3(0, 50, 0);
                travelFx.GetComponent<SimpleFade>().Change(_travelItemData.GetSp());
                travelFx.GetComponent<SimpleFade>().Show(PoolType.GetOtherFx);
                // With the travel panel open, its cell is updated in place and the market closes;
                // otherwise TravelManager.Add takes the item.
                if (Singleton<UIManager>.Instance.ContainsPanel(PanelName.TravelPanel))
                {
                    Singleton<TravelManager>.Instance.travelPanel.ChangeCellContent(_travelItemData);
                    Singleton<UIManager>.Instance.HidePanel(PanelName.MarketPanel);
                }
                else
                {
                    Singleton<TravelManager>.Instance.Add(_travelItemData);
                }
                break;
            case MarketType.PanelExpand:
                // Below level 5 the expansion is paid for, the level jumps to the home's level and
                // the market data is reset before returning to the home tab; from level 5 up only
                // the unOpen tip is shown.
                if (PlayerData.level < 5)
                {
                    PlayerData.ChangeCoin(_homeData.sellPrice, false);
                    GameObject homeFx = Singleton<PoolManager>.Instance.GetObj(PoolType.GetOtherFx);
                    homeFx.transform.SetParent(enterBtn.transform, false);
                    homeFx.transform.localPosition = new Vector3(0, 50, 0);
                    homeFx.GetComponent<SimpleFade>().Change(_homeData.GetSp());
                    homeFx.GetComponent<SimpleFade>().Show(PoolType.GetOtherFx);
                    PlayerData.ChangeLevel(_homeData.level);
                    Singleton<MarketManager>.Instance.ResetData();
                    Singleton<MarketManager>.Instance.marketPanel.OnHome();
                }
                else
                {
                    Singleton<UIManager>.Instance.ShowTip("unOpen");
                }
                break;
            // Selling is done through OnSell, so buying does nothing here.
            case MarketType.SellSeek:
                break;
        }
    }

    public void OnSell()
    {
        // The panel receives this cell before the sell panel opens.
        _marketPanel.SetCell(this);
        _marketPanel.sellPanel.Show();
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.E_UPDATE_COIN, ChangeBuyState);
    }
}

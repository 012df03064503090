/*
 * Popup for choosing how many seeds of the selected market cell to sell, and for paying for them.
 * Every read goes through MarketPanel.currentMarkCell, so SetCell must have run before Show.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SellPanel : MonoBehaviour
{
    public Text showText;


    private int sellNum;

    public int SellNum
    {
        get => sellNum;
        set
        {
            // Caps the value at flowerNum, and a value below 1 wraps up to flowerNum. For example,
            // with 5 seeds, Reduce at 1 gives 5, while Add at 5 stays at 5.
            if (value > Singleton<MarketManager>.Instance.marketPanel.currentMarkCell._sellSeekData.flowerNum)
            {
                value = Singleton<MarketManager>.Instance.marketPanel.currentMarkCell._sellSeekData.flowerNum;
            }

            if (value < 1)
            {
                value = Singleton<MarketManager>.Instance.marketPanel.currentMarkCell._sellSeekData.flowerNum;
            }

            sellNum = value;
            showText.text = sellNum.ToString();
        }
    }

    //增加按钮
    public void Add()
    {
        SellNum++;
    }

    //减少按钮
    public void Reduce()
    {
        SellNum--;
    }

    //确定按钮
    public void OnEnterBtn()
    {
        // Pays the seed entry's sellPrice times the count, for example 3 × 4 = 12 coins. The same
        // sum appears in a pooled AddCoin popup placed at the cell's button.
        PlayerData.ChangeCoin(GameTool.Instance.GetSeek(
            Singleton<MarketManager>.Instance.marketPanel.currentMarkCell._sellSeekData.flowerData.seekId).sellPrice *
                              sellNum, true);

        GameObject addCoin = Singleton<PoolManager>.Instance.GetObj(PoolType.AddCoin);
        addCoin.transform.position = Singleton<MarketManager>.Instance.marketPanel.currentMarkCell.enterBtn.transform
            .position;
        addCoin.transform.GetChild(0).GetComponent<Text>().text = (GameTool.Instance.GetSeek(
            Singleton<MarketManager>.Instance.marketPanel.currentMarkCell._sellSeekData.flowerData.seekId).sellPrice *
                                                                   sellNum).ToString();
        addCoin.transform.GetComponent<SimpleFade>().Show(PoolType.AddCoin);
        // The seeds are removed after payment, the sell list is built again from the bag, and then
        // the cells are rebuilt from it.
        Singleton<FlowerBasketManager>.Instance.RemoveFlower(FlowerState.种子,
            Singleton<MarketManager>.Instance.marketPanel.currentMarkCell._sellSeekData, sellNum);
        Singleton<MarketManager>.Instance.ResetSellSeek();
        Singleton<MarketManager>.Instance.marketPanel.InitCell();
        Helper.Save();
        Hide();
        // Selling the last seed switches the market back to the buy view.
        if (!Singleton<FlowerBasketManager>.Instance.Check(FlowerState.种子))
        {
            Singleton<MarketManager>.Instance.marketPanel.OnBuy();
        }
    }

    //隐藏
    public void Hide()
    {
        GetComponent<SimplePop>().PopHide();
    }

    //显示
    public void Show()
    {
        gameObject.SetActive(true);
        // Starts at 1 before the popup opens; the setter reads currentMarkCell, so that cell must
        // already be set.
        SellNum = 1;
        GetComponent<SimplePop>().PopUp();
    }
}

/*
 * Renders one merchant offer and handles buying it. ChangeContent hides the cell for a null or
 * locked offer. Otherwise it writes a three-line localized label and picks the frame from the
 * level of the flower that the offer's seed grows. OnBuy checks the special-coin balance, passes
 * the price to ChangeSpCoin, adds one seed to the basket and plays a pooled effect on the enter
 * button.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class BusinessmanCell : MonoBehaviour
{
    public Text content;
    BusinessData businessData;
    StringBuilder sb;
    public Image seekImage, seekIcon, kuang;
    public Transform enterBtn;

    public void Init(BusinessData businessData)
    {
        this.businessData = businessData;
        ChangeContent();
    }

    void ChangeContent()
    {
        if (businessData != null)
        {
            if (!businessData.isUnLock)//没解锁不显示
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }

                if (sb == null)
                {
                    // The builder is created on first use and reused on later refreshes.
                    sb = new StringBuilder();
                }
                sb.Clear();
                // The season shown comes from the flower found through GetSeek(id).flowerId, not
                // from businessData.season.
                sb.Append((LocalizationManager.GetInstance.GetValue("Name") + businessData.name)
                    + "\n"
                    + (LocalizationManager.GetInstance.GetValue("Season") + GameTool.Instance.GetFlower(GameTool.Instance.GetSeek(businessData.id).flowerId).season)
                    + "\n"
                    + LocalizationManager.GetInstance.GetValue("Price") + businessData.price);

                content.text = sb.ToString();

                seekIcon.sprite = GameTool.Instance.GetSeek(businessData.id).GetSp();
                kuang.sprite = GameTool.Instance.GetKuang(GameTool.Instance.GetFlower(GameTool.Instance.GetSeek(businessData.id).flowerId).flowerLevel);
                if (GameTool.Instance.GetFlower(GameTool.Instance.GetSeek(businessData.id).flowerId).flowerLevel == FlowerLevel.传说)
                {
                    kuang.transform.localScale = Vector3.one * 1.125f;
                }
                else
                {
                    kuang.transform.localScale = Vector3.one;
                }
            }
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void OnBuy()
    {
        // If IsSmaller reports the balance, with its unit, below the price, the low-money panel
        // opens and nothing is bought.
        if (Helper.IsSmaller(PlayerData.spCoin, PlayerData.spCoinUnit, businessData.price, 0))
        {
            Singleton<UIManager>.Instance.ShowPanel(PanelName.LittleSpMoneyPanel);
            return;
        }

        FlowerData data = GameTool.Instance.GetFlower(GameTool.Instance.GetSeek(businessData.id).flowerId);
        // The flower entry from GetFlower gets this offer's id as seekId before one 种子 item is
        // added. FlowerBasketCell later uses seekId to pick the seed sprite.
        data.seekId = businessData.id;
        PlayerData.ChangeSpCoin(businessData.price, false);
        Singleton<FlowerBasketManager>.Instance.AddBasket(BasketType.种子, data, 1);

        GameObject fx = Singleton<PoolManager>.Instance.GetObj(PoolType.GetSeekFx);
        // SetParent with worldPositionStays false keeps the effect's local transform, so the
        // 50-unit offset is measured from the button's origin.
        fx.transform.SetParent(enterBtn.transform, false);
        fx.transform.localPosition = new Vector3(0, 50, 0);
        fx.GetComponent<SimpleFade>().Change(data.GetSp());
        fx.GetComponent<SimpleFade>().Show(PoolType.GetSeekFx);
    }
}

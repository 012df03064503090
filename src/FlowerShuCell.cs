/*
 * One clickable cell in the bouquet-making grid, showing a basket entry's icon, name, rarity frame
 * and a local count of flowers still available to pick. A click hands the flower to
 * FlowerShuMakePanel.AddFlower and lowers the count only if the panel accepts it. The panel calls
 * AddOne to give a flower back and RemoveFlower to take one out of the basket when a bouquet is
 * made.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class FlowerShuCell : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// 图标
    /// </summary>
    public Image flowerIcon;
    /// <summary>
    /// 框
    /// </summary>
    public Image Kuang;
    /// <summary>
    /// Basket entry shown by this cell; null marks an empty cell.
    /// </summary>
    FlowerBasketData _flowerBasketData;
    /// <summary>
    /// 数量
    /// </summary>
    public Text flowerNum;
    /// <summary>
    /// 名称
    /// </summary>
    public Text flowerName;
    /// <summary>
    /// 格子id
    /// </summary>
    int cellId;
    /// <summary>
    /// 使用花数
    /// </summary>
    int useNum;
    /// <summary>
    /// 合成面板引用
    /// </summary>
    FlowerShuMakePanel _flowerShuMakePanel;

    public void Init(FlowerShuMakePanel flowerShuMakePanel, FlowerBasketData flowerBasketData, int cellId)
    {
        _flowerShuMakePanel = flowerShuMakePanel;
        _flowerBasketData = flowerBasketData;
        this.cellId = cellId;
        ChangeContent();
    }

    /// <summary>
    /// A cell is hidden as locked while its id is greater than PlayerData.cellNum, and shown again
    /// when it is not.
    /// </summary>
    void ChangeContent()
    {
        //如果该格子未解锁
        if (cellId > PlayerData.cellNum)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
            return;
        }else if (!gameObject.activeSelf)//解锁状态
        {
            gameObject.SetActive(true);
        }
        // 如果数据不为空
        if (_flowerBasketData != null && _flowerBasketData.flowerData != null)
        {
            if (!flowerIcon.gameObject.activeSelf)
            {
                flowerIcon.gameObject.SetActive(true);
            }
            flowerName.text = _flowerBasketData.flowerData.name;
            flowerIcon.sprite = _flowerBasketData.flowerData.GetSp();
            // useNum is reloaded from the basket on every Init; clicks change only this local
            // copy, and the basket itself changes only through RemoveFlower.
            useNum = _flowerBasketData.flowerNum;
            flowerNum.text = useNum.ToString();
            
            Kuang.sprite = GameTool.Instance.GetKuang(_flowerBasketData.flowerData.flowerLevel);
            if(_flowerBasketData.flowerData.flowerLevel == FlowerLevel.传说)
            {
                // Only FlowerLevel.传说 gets a frame enlarged by 1.125; other levels set the scale
                // back to 1, so a reused cell does not keep the larger frame.
                Kuang.transform.localScale = Vector3.one * 1.125f;
            }else
            {
                Kuang.transform.localScale = Vector3.one;
            }
        }else
        {
            if (flowerIcon.gameObject.activeSelf)
            {
                flowerIcon.gameObject.SetActive(false);
            }
            // An empty cell falls back to the 普通 frame at normal scale.
            Kuang.sprite = GameTool.Instance.GetKuang(FlowerLevel.普通);
            Kuang.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// 加一朵
    /// </summary>
    public void AddOne()
    {
        useNum++;
        flowerNum.text = useNum.ToString();
        if (!flowerIcon.gameObject.activeSelf)
        {
            flowerIcon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 选择花束
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // The panel call comes last in the condition, so it runs only when there is data and at
        // least one flower left; a false return, when all three slots are full, leaves the count
        // unchanged.
        if (_flowerBasketData != null && useNum > 0 && _flowerShuMakePanel.AddFlower(_flowerBasketData.flowerData, this))
        {
            useNum--;
            flowerNum.text = useNum.ToString();
            if (useNum == 0)
            {
                // At zero the icon hides; AddOne shows it again when a slot returns the flower.
                flowerIcon.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 删除花束
    /// </summary>
    public void RemoveFlower()
    {
        // Takes exactly one of this entry's flowers out of the basket, under state 花朵.
        Singleton<FlowerBasketManager>.Instance.RemoveFlower(FlowerState.花朵,_flowerBasketData, 1);
    }
}

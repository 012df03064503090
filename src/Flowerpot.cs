/*
 * One shop pot that shows what is stocked in it, either a single flower (state 花朵) or a bouquet
 * (state 花束), together with its remaining count. ShopUIManager hands in the pot's FlowerpotData
 * through Init. ChangeContent redraws from that data, Sell counts it down and tells ShopManager to
 * clear the pot at zero, and clicks make this pot the shop's current pot before opening the
 * stocking panel or the put-down view. For a flower, the child object whose name contains the
 * flower's animation name is shown, and its paired sprite renderer is updated.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Flowerpot : MonoBehaviour
{
    /// <summary>
    /// 花盆数据
    /// </summary>
    FlowerpotData flowerpotData;
    /// <summary>
    /// 引用商店管理器
    /// </summary>
    ShopUIManager shop;

    /// <summary>
    /// 所有花的物体
    /// </summary>
    public GameObject[] AllFlower = null;
    /// <summary>
    /// 花朵图片
    /// </summary>
    public SpriteRenderer[] flowerImages;
    /// <summary>
    /// Sprite used for bouquets; OnPointerClick also treats its active state as the sign that the
    /// pot is stocked.
    /// </summary>
    [SerializeField]
    SpriteRenderer flowerImage;
    /// <summary>
    /// 园丁预设体引用
    /// </summary>
    public GameObject gan;
    /// <summary>
    /// 数量文本
    /// </summary>
    public Text numText;
    /// <summary>
    /// 花状态
    /// </summary>
    public FlowerState flowerState;

    /// <summary>
    /// 激活的动画序号，从1开始
    /// </summary>
    int aniIndex;
    /// <summary>
    /// 当前激活的花物体
    /// </summary>
    GameObject current;

    /// <summary>
    /// 传入花盆数据和商店管理器
    /// </summary>
    /// <param name="flowerpotData"></param>
    /// <param name="shop"></param>
    public void Init(FlowerpotData flowerpotData, ShopUIManager shop)
    {
        this.flowerpotData = flowerpotData;
        this.shop = shop;
        // 初始化默认全部关闭
        HideAllFlower();
        // All flower objects are hidden first, so a pot that is reused does not keep the previous
        // flower's object visible.
        ChangeContent();
    }

    /// <summary>
    /// 改变花盆显示的内容
    /// </summary>
    public void ChangeContent()
    {
        //如果不为空且已经被摆上
        if (flowerpotData != null && flowerpotData.isHave && flowerpotData.flowerData != null)
        {
            
            // Only the 花朵 and 花束 states draw an image; any other state goes straight on to the
            // count.
            switch (flowerState)
            {
                case FlowerState.花朵:
                    //改变花朵图片
                    ChangeFlower();
                    break;
                case FlowerState.花束:
                    // 改变花束图片
                    ChangeFlowerShu();
                    break;
            }
            // 设置被激活
            if (flowerImage != null && !flowerImage.gameObject.activeSelf)
            {
                flowerImage.gameObject.SetActive(true);
            }
            if (numText != null && !numText.gameObject.activeSelf)
            {
                numText.gameObject.SetActive(true);
            }
            if (numText != null)
            {
                numText.text = flowerpotData.flowerNum.ToString();
            }
        }
        else//没有摆上
        {
            HideAllFlower();
            // 设置被关闭
            if (flowerImage != null && flowerImage.gameObject.activeSelf)
            {
                flowerImage.gameObject.SetActive(false);
            }
            if (numText != null && numText.gameObject.activeSelf)
            {
                numText.gameObject.SetActive(false);
            }
        }

    }

    void ChangeFlower()
    {
        CheckAni();
        // 观叶植物
        if (aniIndex < 6)
        {
            // aniIndex is 1-based, so aniIndex - 1 picks the renderer paired with the matched
            // AllFlower entry; only indexes 1 to 5 update a sprite. For id 1017 the renderer is
            // disabled and gan is shown, and other ids turn gan off and re-enable the renderer.
            if (flowerpotData.flowerData.id == 1017 && !gan.activeSelf)//如果植物不存在，就改预设体代替
            {
                flowerImages[aniIndex - 1].enabled = false;
                gan.SetActive(true);
            }
            else if (flowerpotData.flowerData.id != 1017)
            {
                if (gan.activeSelf)//如果世界已经有了，那么就把预设体关闭
                {
                    gan.SetActive(false);
                }
                if (!flowerImages[aniIndex - 1].enabled)
                {
                    flowerImages[aniIndex - 1].enabled = true;
                }
            }
            flowerImages[aniIndex - 1].sprite = GameTool.Instance.GetFlowerSpawn(flowerpotData.flowerData).GetAlternativeSp3();

        }
        // current is whichever object CheckAni last matched.
        current.SetActive(true);
    }
    void ChangeFlowerShu()
    {
        // The bouquet sprite is looked up by the flower data's flowerShuId.
        flowerImage.sprite = GameTool.Instance.GetFlowerShu(flowerpotData.flowerData.flowerShuId).GetSp();
    }

    /// <summary>
    /// 获取当前花盆数据
    /// </summary>
    /// <returns></returns>
    public FlowerpotData GetFlowerpotData()
    {
        return flowerpotData;
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void Sell()
    {
        // Each sale removes one and updates the text; only at zero or below is the pot handed back
        // to ShopManager, and ChangeContent then redraws from whatever flowerpotData holds.
        flowerpotData.flowerNum--;
        numText.text = flowerpotData.flowerNum.ToString();
        if (flowerpotData.flowerNum <= 0)
        {
            switch (flowerState)
            {
                case FlowerState.花朵:
                    Singleton<ShopManager>.Instance.RemoveFlower(flowerpotData.id);
                    break;
                case FlowerState.花束:
                    Singleton<ShopManager>.Instance.RemoveFlowerShu(flowerpotData.id);
                    break;
            }
            ChangeContent();
        }
    }
    /// <summary>
    /// 发送花现货
    /// </summary>
    public void ShowFlower()
    {
        // The stocking panel opens only if the basket holds something of this pot's state;
        // otherwise the missing state is only logged.
        if (Singleton<FlowerBasketManager>.Instance.Check(flowerState))
        {
            shop.currenttFlowerpot = this;
            Singleton<UIManager>.Instance.ShowPanel(PanelName.PutawayPanel);
        }
        else
        {
            print("没有" + flowerState.ToString());
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A hidden flowerImage is read as an empty pot.
        if (!flowerImage.gameObject.activeSelf)
        {
            shop.currenttFlowerpot = this;
            Singleton<UIManager>.Instance.ShowPanel(PanelName.PutawayPanel);
        }
        else
        {
            shop.ShowPutDown();
        }
    }

    private void OnMouseDown()
    {
        // A UI raycast at the mouse position filters clicks: a flower pot ignores the click with
        // more than one hit, and a bouquet pot with more than two, so clicks on overlying UI do
        // not reach the pot.
        if (EventSystem.current != null)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> list = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, list);
            if (flowerState == FlowerState.花朵)
            {
                if(list.Count > 1)
                {
                    return;
                }
            }else
            {
                if (list.Count > 2)
                {
                    return;
                }
            }
        }
        // An empty pot opens stocking, or a tip when nothing suitable is in stock; a stocked pot
        // opens the put-down view.
        if (!flowerpotData.isHave)
        {
            shop.currenttFlowerpot = this;
            // A bouquet pot is stocked from the bouquet bag, a flower pot from the flower bag.
            if (Singleton<FlowerBasketManager>.Instance.Check(flowerState))
                Singleton<UIManager>.Instance.ShowPanel(PanelName.PutawayPanel);
            else{
                Singleton<UIManager>.Instance.ShowTip(LocalizationManager.GetInstance.GetValue("ShopLowFlower"));
            }
        }
        else
        {
            shop.currenttFlowerpot = this;
            shop.ShowPutDown();
        }
    }


    void HideAllFlower()
    {
        // Does nothing when no flower objects are assigned.
        if (AllFlower == null || AllFlower.Length <= 0)
        {
            return;
        }
        foreach(GameObject go in AllFlower)
        {
            if (go.activeSelf)
            {
                go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 检测激活的动画
    /// </summary> 
    void CheckAni()
    {
        for(int i = 0; i < AllFlower.Length; i++)
        {
            // The first object whose name contains the trimmed aniName wins; if none matches,
            // aniIndex and current keep their earlier values.
            if (AllFlower[i].name.Contains(GameTool.Instance.GetFlowerSpawn(flowerpotData.flowerData).aniName.Trim()))
            {
                aniIndex = i + 1;
                current = AllFlower[i];
                break;
            }
        }
    }
}

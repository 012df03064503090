/*
 * One of the three merge slots on the bouquet panel; whether its image is enabled is the only
 * record of the slot being filled. ChangeContent stores the index and panel on every call. A click
 * on a filled slot asks the panel to free that index, which returns the flower to its source cell,
 * and then hides the image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MergeCell : MonoBehaviour,IPointerClickHandler
{
    /// <summary>
    /// 图片引用
    /// </summary>
    public Image flowerImage;

    /// <summary>
    /// 制作界面引用
    /// </summary>
    FlowerShuMakePanel _flowerShuMakePanel;

    /// <summary>
    /// 编号
    /// </summary>
    int slotIndex;

    public void ChangeContent(FlowerData flowerData,int slotIndex,FlowerShuMakePanel flowerShuMakePanel)
    {
        this.slotIndex = slotIndex;
        _flowerShuMakePanel = flowerShuMakePanel;
        if (flowerData != null)
        {
            if (!flowerImage.enabled)
            {
                flowerImage.enabled = true;
            }
            flowerImage.sprite = flowerData.GetSp();
        }
        else
        {
            if (flowerImage.enabled)
            {
                flowerImage.enabled = false;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        print(slotIndex);
        // Clicks on an empty slot do nothing, so RemoveMergeFlower is only reached for a slot that
        // holds a flower.
        if (flowerImage.enabled)
        {
            _flowerShuMakePanel.RemoveMergeFlower(slotIndex);
            flowerImage.enabled = false;
        }
    }
}

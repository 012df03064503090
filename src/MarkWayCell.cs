/*
 * Shows one unlocked bouquet recipe as the three colours joined by "X" and ending in "=", followed
 * by the bouquet's name and sprite; null data hides the cell.
 */
using UnityEngine.UI;
using UnityEngine;

public class MarkWayCell : MonoBehaviour
{
    /// <summary>
    /// 公式
    /// </summary>
    public Text gongShi;
    /// <summary>
    /// 名称
    /// </summary>
    public Text flowerShuName;
    /// <summary>
    /// 图片
    /// </summary>
    public Image flowerShuImage;
    FlowerShuData _flowerShuData;

    public void Init(FlowerShuData flowerShuData)
    {
        _flowerShuData = flowerShuData;
        ChangeContent();
    }

    void ChangeContent()
    {
        if (_flowerShuData == null)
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
            // For example, colours A, B and C give "AXBXC=".
            gongShi.text = _flowerShuData.firstColor+"X"+ _flowerShuData.secondColor+"X"+ _flowerShuData.thirdColor+"=";
            flowerShuName.text = _flowerShuData.name;
            flowerShuImage.sprite = _flowerShuData.GetSp();
        }
    }
}

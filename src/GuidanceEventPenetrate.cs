/*
 * Lets clicks pass through a chosen image: points inside its rect fail the raycast, so input
 * reaches what lies beneath, and with no target every point counts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特殊点击穿透脚本
/// 在对应目标节点添加
/// </summary>
public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter
{
    private Image _targetImage;

    public void SetTargetImage(Image target)
    {
        _targetImage = target;
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (_targetImage == null) return true;
        return !RectTransformUtility.RectangleContainsScreenPoint(_targetImage.rectTransform, sp, eventCamera);
    }
}

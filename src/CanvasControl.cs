/*
 * Chooses whether the canvas scales to match width or height by comparing the screen with a 1080
 * by 1920 reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasControl : MonoBehaviour
{
    private int width = 1080;
    private int height = 1920;
    void Start()
    {
    }
    void Init()
    {
        int w = 0;
        int h = 0;
        if (width < Screen.width)
        {
            w = Screen.width - width;
        }
        if (height < Screen.height)
        {
            h = Screen.height - height;
        }
        if (height == Screen.height)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
            return;
        }
        // Matches width when the screen has more extra height than extra width. A 1080x2340 screen
        // gives w 0 and h 420, so 0. A 1920x1080 screen gives w 840 and h 0, so 1.
        if (h > w)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
        else
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
        }
    }
}

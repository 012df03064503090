/*
 * Shows one reward of a finished trip as a clickable cell: either a seek entry with its count,
 * name and level frame, or a postcard. Init must run first to supply the reward data and the
 * owning TravelEndPanel. ShowSeek or ShowPostcard then decides which child image is visible and
 * stores the matching callback in backCall. A click runs that callback, which opens the panel's
 * _showCellInfo large view for the same seek or postcard.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class GainCell : MonoBehaviour,IPointerClickHandler
{
    public Image seekImage;
    public Image seekIcon;
    public Image icon;
    public Image kuang;
    public Text ItemNum;
    public Text Name;

    TravelEndData _travelEndData;
    System.Action backCall;
    TravelEndPanel _travelEndPanel;

    public void Init(TravelEndData travelEndData,TravelEndPanel travelEndPanel)
    {
        _travelEndData = travelEndData;
        _travelEndPanel = travelEndPanel;
    }

    public void ShowSeek()
    {
        if (!seekImage.gameObject.activeSelf)
        {
            seekImage.gameObject.SetActive(true);
        }
        if (icon.gameObject.activeSelf)
        {
            icon.gameObject.SetActive(false);
        }
        // The frame sprite follows the level of the flower that the seek's flowerId points to.
        kuang.sprite = GameTool.Instance.GetKuang(GameTool.Instance.GetFlower(GameTool.Instance.GetSeek(_travelEndData.seekId).flowerId).flowerLevel);
        seekIcon.sprite = GameTool.Instance.GetSeek(_travelEndData.seekId).GetSp();
        ItemNum.text = _travelEndData.addSeekNum.ToString();
        Name.text = GameTool.Instance.GetSeek(_travelEndData.seekId).name;
        backCall = ShowBigSeek;
        // The 传说 level gets a frame drawn 1.125 times larger; every other level resets the scale
        // to 1, so a reused cell does not keep the enlarged frame.
        if (GameTool.Instance.GetFlower(GameTool.Instance.GetSeek(_travelEndData.seekId).flowerId).flowerLevel == FlowerLevel.传说)
        {
            kuang.transform.localScale = Vector3.one * 1.125f;
        }
        else
        {
            kuang.transform.localScale = Vector3.one;
        }

    }

    public void ShowPostcard()
    {
        if (!icon.gameObject.activeSelf)
        {
            icon.gameObject.SetActive(true);
        }
        if (seekImage.gameObject.activeSelf)
        {
            seekImage.gameObject.SetActive(false);
        }
        // A postcardId of 0 is also what TravelGetPostcardId returns when no ground matched, and
        // it hides the whole cell.
        if (_travelEndData.postcardId == 0)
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
        }
        backCall = ShowBigPostcard;
    }

    private void ShowBigSeek()
    {
        _travelEndPanel._showCellInfo.ShowSeek(GameTool.Instance.GetSeek(_travelEndData.seekId));
    }
    private void ShowBigPostcard()
    {
        _travelEndPanel._showCellInfo.ShowPostcard(GameTool.Instance.GetPostcard(_travelEndData.postcardId));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // ShowSeek or ShowPostcard must have run first, since only they set backCall.
        backCall();
    }
}

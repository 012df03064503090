/*
 * Shows one owned travel item in the choice list and, when its button is pressed, places it in the
 * travel panel's selected slot. Init rebinds the button and fills the icon, name and count. OnBtn
 * hands the item to TravelPanel.ChangeCellContent, removes one from TravelManager and closes the
 * choice panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TravelCell : MonoBehaviour
{
    public Image icon;
    public Text name;
    public Text itemNum;
    public Button useBtn;
    private TravelItemData _travelItemData;
    private TravelChoicePanel _travelChoicePanel;

    public void Init(TravelItemData travel, TravelChoicePanel travelChoicePanel)
    {
        _travelItemData = travel;
        // Old listeners are cleared first, so a reused cell does not fire OnBtn once for every
        // Init.
        useBtn.onClick.RemoveAllListeners();
        useBtn.onClick.AddListener(OnBtn);
        _travelChoicePanel = travelChoicePanel;
        ChangeContent();
    }

    private void ChangeContent()
    {
        if (_travelItemData != null)
        {
            if (!icon.gameObject.activeSelf)
                icon.gameObject.SetActive(true);
            icon.sprite = _travelItemData.GetSp();
            name.text = _travelItemData.name;
            itemNum.text = _travelItemData.ItemNum.ToString();
        }
        else
        {
            if (icon.gameObject.activeSelf)
                icon.gameObject.SetActive(false);
        }
    }

    private void OnBtn()
    {
        _travelChoicePanel._travelPanel.ChangeCellContent(_travelItemData);
        Singleton<TravelManager>.Instance.Remove(_travelItemData, 1);
        _travelChoicePanel.Hide();
    }
}

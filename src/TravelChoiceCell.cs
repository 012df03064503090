/*
 * A slot on the travel panel that holds at most one travel item of its fixed TravelItemType. Init
 * first gives any held item back to the TravelManager inventory, then takes the new data and
 * redraws. A click lets the panel fill the slot when the saved item list has an item of this type.
 * Otherwise it opens the market filtered to that type. Use empties the slot without giving the
 * item back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class TravelChoiceCell : MonoBehaviour
{
    public Image addImage;
    public Image icon;

    [HideInInspector]
    public TravelItemData _travelItemData;
    public TravelItemType TravelItemType;
    [HideInInspector]
    public bool isHave;

    private TravelPanel _travelPanel;

    public void Init(TravelItemData travelItemData,TravelPanel travelPanel)
    {
        Reset();
        _travelPanel = travelPanel;
        _travelItemData = travelItemData;
        // The click listener is taken off before it is added, so the button keeps only one.
        GetComponent<Button>().onClick.RemoveListener(OnBtn);
        GetComponent<Button>().onClick.AddListener(OnBtn);
        ChangeContent();
    }

    public void ChangeContent()
    {
        // isHave tracks whether the slot is filled. The two images swap only when they show the
        // other state, so repeated calls leave them unchanged.
        if (_travelItemData == null)
        {
            isHave = false;
            if (icon.enabled)
            {
                icon.enabled = false;
                addImage.enabled = true;
            }
        }
        else
        {
            isHave = true;
            if (addImage.enabled)
            {
                icon.enabled = true;
                addImage.enabled = false;
            }
            icon.sprite = _travelItemData.GetSp();
        }
    }

    public void OnBtn()
    {
        // Any saved item of this slot's type, whatever its id, is enough to let the panel choose.
        if (GameManager.gameData.TravelItemDataList.Any(a=>a.type==TravelItemType))
        {
            _travelPanel.SetCell(this);
        }
        else
        {
            // The slot is stored as currentCell before the market opens, so the purchase can be
            // traced back to this slot.
            _travelPanel.currentCell = this;
            UIManager.Instance.ShowPanel(PanelName.MarketPanel);
            MarketManager.Instance.SortTravelItemForType(TravelItemType);
            MarketManager.Instance.marketPanel.travelToggle.isOn = true;
            MarketManager.Instance.marketPanel.OnTrval();
        }
    }

    public void Reset()
    {
        if (_travelItemData != null)
        {
            // The item goes back to the inventory as a copy with ItemNum 1, so a held slot always
            // counts as one unit. The slot is then cleared.
            TravelItemData returned = Helper.Copy(_travelItemData);
            returned.ItemNum = 1;
            TravelManager.Instance.Add(returned);
            _travelItemData = null;
            ChangeContent();
        }
    }

    public void Use()
    {
        // Unlike Reset, this drops the item without adding anything back to TravelManager.
        _travelItemData = null;
        ChangeContent();
    }
}

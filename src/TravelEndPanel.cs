/*
 * Shows a finished trip's result and grants it on close. Show points both gain cells at the shared
 * TravelEndData: the first shows the seed and the second the postcard. Hide clears the travel
 * flag, adds the seeds to the seed basket, adds the postcard when its id is not 0, unlocks the
 * travel button and saves.
 */
using UnityEngine;

public class TravelEndPanel : MonoBehaviour
{
    public GainCell[] GainCells;

    private TravelEndData _travelEndData;
    public ShowCellInfo _showCellInfo;

    public void Show(TravelEndData travelEndData)
    {
        GetComponent<SimplePop>().PopUp();
        _travelEndData = travelEndData;
        InitCell();
    }

    private void InitCell()
    {
        GainCells[0].Init(_travelEndData, this);
        GainCells[1].Init(_travelEndData, this);
        GainCells[0].ShowSeek();
        GainCells[1].ShowPostcard();
    }

    public void Hide()
    {
        PlayerData.toTravel = false;
        PlayerData.Save();
        FlowerData flowerData = GameTool.Instance.FlowerGroup.GetFlower(GameTool.Instance.GetSeek(_travelEndData.seekId).flowerId);
        flowerData.seekId = _travelEndData.seekId;
        Singleton<FlowerBasketManager>.Instance.AddBasket(BasketType.种子, flowerData, _travelEndData.addSeekNum);
        if (_travelEndData.postcardId != 0)
        {
            Singleton<AchievementManager>.Instance.AddPostCard(_travelEndData.postcardId);
        }
        Singleton<TravelManager>.Instance.travelPanel.ReturnShow();
        // Zeroing the id keeps a later trip that wins no postcard from granting this one again.
        _travelEndData.postcardId = 0;
        GetComponent<SimplePop>().PopHide();
        Helper.Save();
    }
}

/// <summary>
/// Holds a trip's rolled result: seed id and count, postcard id, plot id and seed rarity; a
/// postcard id of 0 means no postcard.
/// </summary>
public class TravelEndData
{
    public int seekId;
    public int postcardId;
    public int plotId;
    public int addSeekNum;
    public FlowerLevel flowerLevel;

    public TravelEndData()
    {
        flowerLevel = FlowerLevel.普通;
        postcardId = 0;
        plotId = 0;
        seekId = 0;
    }
}

/*
 * Groups four catalogue lists: seek, furniture, travel item and home entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarketData
{
    public List<SeekData> seekList;
    public List<FurnitureData> furnitureList;
    public List<TravelItemData> travelItemDataList;
    public List<HomeData> HomeList;
}

/*
 * TravelData links food, cloth, luck and flower-box ids with a percentage kind and amount.
 * TravelGroundData lists the flower and postcard ids for a travel ground type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TravelData
{
    public int id;
    public int foodId;
    public int clothId;
    public int luckId;
    public int flowerBoxId;
    public AddPerType addPerType;
    public int perNum;
}

[Serializable]
public class TravelGroundData
{
    public TravelGroundType type;
    [SerializeField]
    public List<int> flowerIdList;
    [SerializeField]
    public List<int> PostcardIdList;
}

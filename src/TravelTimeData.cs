/*
 * Holds a minimum and maximum time, a getPer value and a count.
 */
using UnityEngine;

public class TravelTimeData
{
    FlowerLevel flowerLevel;
    public int minTime;
    public int maxTime;
    public int getPer;
    public int GetNum;
}

/*
 * Pairs a plot count with a private list of plot data.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundGroup
{
    public int GroundNum;
    List<GroundData> groundDataList;
}

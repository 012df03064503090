/*
 * Holds a count and a price.
 */
using UnityEngine;

public class ChangeGroundData
{
    public int num;
    public int price;
}

/*
 * Plain record of a ground plot's id and its price.
 */
using UnityEngine;

public class BuyGroundData
{
    public int id;
    public int price;
}

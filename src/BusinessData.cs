/*
 * Plain record for one merchant offer, including its price and an unlock flag.
 */
using UnityEngine;

public class BusinessData
{
    public int id;
    public string name;
    public Season season;
    public int price;
    public bool isUnLock;
}

/*
 * Names an item by id and sprite path, with a flower state.
 */
using UnityEngine;


public class ItemData
{
    public int id;
    public string name;
    public string spPath;
    public FlowerState flowerState;
}

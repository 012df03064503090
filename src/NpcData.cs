/*
 * Holds an NPC's id and name, and how it unlocks and at what count.
 */
using System;
using UnityEngine;

public class NpcData
{
    public int id;
    public String name;
    public NpcUnLockType unLockType;
    public int unLockNum;
}

/*
 * A serializable pair that links a PoolType key to a GameObject.
 */
using UnityEngine;

[System.Serializable]
public struct PoolPrefab
{
    public PoolType poolType;
    public GameObject obj;
}

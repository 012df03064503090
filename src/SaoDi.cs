/*
 * When hidden, returns this object to the SaoDi pool and deactivates it.
 */
using UnityEngine;

public class SaoDi : MonoBehaviour
{
    public void Hide()
    {
        Singleton<PoolManager>.Instance.ReturnPool(PoolType.SaoDi, gameObject);
        gameObject.SetActive(false);
    }
}

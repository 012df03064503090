/*
 * Abstract component base that leaves Init, Add and Remove to subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseCell : MonoBehaviour
{ 
    public abstract void Init();
    public abstract void Add();

    public abstract void Remove();   
}

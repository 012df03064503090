using UnityEngine;

/// <summary>
/// Base of the scene's managers: the object made Instance in Awake, so every manager must call
/// base.Awake() from its own Awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}

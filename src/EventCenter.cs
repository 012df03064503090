/*
 * Routes named events to listeners. Each name maps to one combined delegate whose type is fixed by
 * its first listener, so later adds, removes and broadcasts must use the same parameter type or an
 * exception is thrown. Adding combines the callback onto the entry, and removing subtracts it and
 * drops the name once no listener is left. Broadcasting invokes every combined listener, and
 * broadcasting a name with no entry does nothing.
 */
using System;
using System.Collections.Generic;

//委托无参无返回值
public delegate void Callback();
//委托带泛型参数无返回值
public delegate void Callback<T>(T arg);
/// <summary>
/// 事件中心
/// </summary>
public static class EventCenter
{
    //事件字典
    static Dictionary<string, Delegate> m_EventDict = new Dictionary<string, Delegate>();

    //添加事件监听
    private static void OnListenerAdding(string eventType, Delegate callback)
    {
        // A new name gets a null slot so the add methods can cast and combine with it, and
        // delegate + on null yields just the callback.
        if (!m_EventDict.ContainsKey(eventType))
        {
            m_EventDict.Add(eventType, null);
        }

        //判断该事件类型已经存在，那么判断对应的委托存改事件类型是否和传入的委托类型一致
        //如果尝试将一中参数类型的方法和同一事件委托绑定就抛出异常
        Delegate d = m_EventDict[eventType];

        // Callback and Callback<int> are different types, as are Callback<int> and
        // Callback<string>, so mixing them on one name throws before anything is combined.
        if (d != null && d.GetType() != callback.GetType())
        {
            throw new Exception(string.Format("尝试为事件{0}添加不同类型的委托，当前事件所对应的委托是{1}，要添加的委托类型为{2}",
                eventType, d.GetType(), callback.GetType()));
        }
    }

    //添加无参监听
    public static void AddListener(string eventType, Callback callback)
    {
        OnListenerAdding(eventType, callback);
        // The same callback added twice is combined twice and runs twice per broadcast.
        m_EventDict[eventType] = (Callback)m_EventDict[eventType] + callback;
    }

    //添加有参监听
    public static void AddListener<T>(string eventType, Callback<T> callback)
    {
        OnListenerAdding(eventType, callback);
        m_EventDict[eventType] = (Callback<T>)m_EventDict[eventType] + callback;
    }

    //清理
    //移除监听前检查事件是否存在且类型一致
    private static void OnListenerRemoving(string eventType, Delegate callback)
    {
        if (m_EventDict.ContainsKey(eventType))
        {
            Delegate d = m_EventDict[eventType];
            if (d == null)
            {
                throw new Exception(string.Format("{0}事件没有委托", eventType));
            }
            else if (d.GetType() != callback.GetType())
            {
                throw new Exception(string.Format("{0}事件类型不一致", eventType));
            }
        }
        else
        {
            // Removing from a name that was never added, or after RemoveAllListener cleared it,
            // throws rather than being ignored.
            throw new Exception(string.Format("{0}事件不存在", eventType));
        }
    }

    //如果事件没有委托任务监听那么删除字典里面的事件
    private static void OnListenerRemoved(string eventType, Delegate callback)
    {
        // Subtracting the last listener leaves null, so the name is removed and a later add starts
        // the type check afresh.
        if (m_EventDict[eventType] == null)
        {
            m_EventDict.Remove(eventType);
        }
    }

    //清理无参事件
    public static void RemoveListener(string eventType, Callback callback)
    {
        OnListenerRemoving(eventType, callback);
        m_EventDict[eventType] = (Callback)m_EventDict[eventType] - callback;
        OnListenerRemoved(eventType, callback);
    }

    //清理有参事件
    public static void RemoveListener<T>(string eventType, Callback<T> callback)
    {
        OnListenerRemoving(eventType, callback);
        m_EventDict[eventType] = (Callback<T>)m_EventDict[eventType] - callback;
        OnListenerRemoved(eventType, callback);
    }
    //清理事件字典中全部事件
    public static void RemoveAllListener()
    {
        m_EventDict.Clear();
    }

    //广播
    public static void Broadcast(string eventType)
    {
        Delegate d;

        if (m_EventDict.TryGetValue(eventType, out d))
        {
            // The as-cast yields null when the stored delegate takes a parameter, so a mismatched
            // broadcast throws instead of skipping.
            Callback callback = d as Callback;
            if (callback != null)
            {
                callback();
            }
            else
            {
                throw new Exception(string.Format("广播事件错误{0}", eventType));
            }
        }
    }
    public static void Broadcast<T>(string eventType, T arg)
    {
        Delegate d;

        if (m_EventDict.TryGetValue(eventType, out d))
        {
            Callback<T> callback = d as Callback<T>;
            if (callback != null)
            {
                callback(arg);
            }
            else
            {
                throw new Exception(string.Format("广播事件错误{0}", eventType));
            }
        }
    }
}

using System;
using System.Collections.Generic;

/// <summary>
/// Lazy singleton. Listeners are kept per event name in the order added, and duplicates are
/// allowed.
/// </summary>
public class EventBus
{
    private static EventBus _instance;

    private EventBus()
    {
    }

    public static EventBus GetInstance()
    {
        if (_instance == null)
        {
            _instance = new EventBus();
        }

        return _instance;
    }

    private readonly Dictionary<string, List<Action<object>>> _dic = new Dictionary<string, List<Action<object>>>();
        
    /// <summary>
    /// 触发事件
    /// </summary>
    public void Emit(string eventName, object eventData = null)
    {
        if (_dic.ContainsKey(eventName))
        {
            // Null listeners are skipped. An unknown event does nothing. A copy is walked, so a
            // listener may add or remove listeners while the event is emitted.
            new List<Action<object>>(_dic[eventName]).ForEach(x => x?.Invoke(eventData));
        }
    }
        
    /// <summary>
    /// 触发事件后该事件被清除
    /// </summary>
    public void EmitOnce(string eventName, object eventData = null)
    {
        if (_dic.ContainsKey(eventName))
        {
            new List<Action<object>>(_dic[eventName]).ForEach(x => x?.Invoke(eventData));
            // Drops the whole entry, including listeners added during the emit.
            RemoveAllListener(eventName);
        }
    }
    
    /// <summary>
    /// 添加对事件的监听
    /// 该事件之前添加过的监听者将被清除
    /// </summary>
    public void AddOnlyListener(string eventName, Action<object> listener)
    {
        // Clears every earlier listener for this event.
        if (!_dic.ContainsKey(eventName)) { _dic.Add(eventName, new List<Action<object>>()); }
        _dic[eventName].Clear();
        _dic[eventName].Add(listener);
    }

    /// <summary>
    /// 添加对事件的监听
    /// </summary>
    public void AddListener(string eventName, Action<object> listener)
    {
        if (!_dic.ContainsKey(eventName)) { _dic.Add(eventName, new List<Action<object>>()); }
        _dic[eventName].Add(listener);
    }
        
    /// <summary>
    /// 移除对事件的监听
    /// </summary>
    public void RemoveListener(string eventName, Action<object> listener)
    {
        if (_dic.ContainsKey(eventName))
        {
            // Only the first matching delegate is removed, and an empty list stays registered.
            _dic[eventName].Remove(listener);
        }
    }
        
    /// <summary>
    /// 移除对事件的所有监听
    /// </summary>
    public void RemoveAllListener(string eventName)
    {
        if (_dic.ContainsKey(eventName))
        {
            _dic.Remove(eventName);
        }
    }
}

/*
 * A static table maps message names to handler lists. DispatchMessage runs every handler
 * registered under a name, in the order they were added, and passes each the same MessageEntity.
 * Owners must remove their own listeners, since nothing else clears the table.
 */
using System.Collections.Generic;

public delegate void MessageHandler(MessageEntity msgEntity);

/// <summary>
/// 消息实体：Key 与参数
/// </summary>
public class MessageEntity
{
    public string Key;
    public object[] Value;

    public MessageEntity(string key)
    {
        Key = key;
        // The key-only constructor gives an empty array rather than null, so handlers can read
        // Value.Length.
        Value = new object[] { };
    }

    public MessageEntity(string key, params object[] value)
    {
        Key = key;
        Value = value;
    }
}

/// <summary>
/// 消息中心：按消息名注册、移除、派发
/// </summary>
public static class MessageCenter
{
    private static Dictionary<string, List<MessageHandler>> _listeners = new Dictionary<string, List<MessageHandler>>();

    public static void AddMsgListener(string msgName, MessageHandler handler)
    {
        if (!_listeners.ContainsKey(msgName))
        {
            _listeners.Add(msgName, new List<MessageHandler>());
        }
        // Adding the same handler twice makes it run twice per dispatch.
        _listeners[msgName].Add(handler);
    }

    public static void RemoveMsgListener(string msgName, MessageHandler handler)
    {
        if (_listeners.ContainsKey(msgName))
        {
            _listeners[msgName].Remove(handler);
        }
    }

    public static void DispatchMessage(string msgName, MessageEntity msgEntity = null)
    {
        if (!_listeners.ContainsKey(msgName))
        {
            return;
        }
        //复制一份，回调里可能增删监听
        foreach (MessageHandler handler in _listeners[msgName].ToArray())
        {
            handler(msgEntity);
        }
    }
}

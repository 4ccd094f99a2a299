/*
 * Keeps an ordered handler list per message type; SendMessage calls them in the order they were
 * added.
 */
using System;
using System.Collections.Generic;
using Zenritix.Unity;

/// <summary>
/// Named messages to the handlers that forms register with BaseUIForm.ReceiveMessage.
/// </summary>
public static class MessageCenter
{
    private static readonly Dictionary<string, List<Action<KeyValuesUpdate>>> handlers = new Dictionary<string, List<Action<KeyValuesUpdate>>>();

    public static void AddListener(string msgType, Action<KeyValuesUpdate> handler)
    {
        List<Action<KeyValuesUpdate>> list;
        if (!handlers.TryGetValue(msgType, out list))
        {
            list = new List<Action<KeyValuesUpdate>>();
            // The list stays in the dictionary even after its last handler is removed.
            handlers[msgType] = list;
        }
        list.Add(handler);
    }

    public static void RemoveListener(string msgType, Action<KeyValuesUpdate> handler)
    {
        List<Action<KeyValuesUpdate>> list;
        if (handlers.TryGetValue(msgType, out list))
        {
            // Removes one occurrence, so a handler added twice still runs once.
            list.Remove(handler);
        }
    }

    /// <summary>
    /// With no handler for msgType the message goes nowhere.
    /// </summary>
    public static void SendMessage(string msgType, KeyValuesUpdate kv)
    {
        List<Action<KeyValuesUpdate>> list;
        if (handlers.TryGetValue(msgType, out list))
        {
            // Iterating a copy lets handlers add or remove listeners mid-dispatch; one removed
            // then still gets this message.
            foreach (Action<KeyValuesUpdate> handler in list.ToArray())
            {
                handler(kv);
            }
        }
    }
}

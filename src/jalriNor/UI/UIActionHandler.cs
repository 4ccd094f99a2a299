/*
 * Singleton hub that UI components report their input to. HandleAction offers an action and its
 * value to the onHandleAction subscribers in subscription order and tells the caller whether one
 * of them consumed it. Press relays a press or release to the onPressed listeners unchanged.
 */
using System;
using UnityEngine;

namespace jalriNor.UI
{
    /// <summary>
    /// Dispatches UIEvent input; a handler of onHandleAction returning true stops the rest.
    /// </summary>
    public class UIActionHandler : Zenritix.Unity.SingletonScript<UIActionHandler>
    {
        public event Func<UIAction, string, UIEvent, bool> onHandleAction;
        public event Action<GameObject, bool> onPressed;

        public bool HandleAction(UIAction action, string actionValue, UIEvent uiEvent)
        {
            if (onHandleAction != null)
            {
                // The invocation list is walked by hand because invoking the multicast delegate
                // directly would run every handler and return only the last one's result.
                foreach (Func<UIAction, string, UIEvent, bool> handler in onHandleAction.GetInvocationList())
                {
                    if (handler(action, actionValue, uiEvent))
                        return true;
                }
            }
            return false;
        }

        public void Press(GameObject go, bool pressed)
        {
            if (onPressed != null)
                onPressed(go, pressed);
        }
    }
}

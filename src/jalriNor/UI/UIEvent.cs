using UnityEngine;

namespace jalriNor.UI
{
    /// <summary>
    /// Put on a UI object: passes NGUI's click and press on it to UIActionHandler.
    /// </summary>
    public class UIEvent : MonoBehaviour
    {
        public string actionValue;

        void OnClick()
        {
            UIActionHandler handler = Zenritix.Unity.SingletonScript<UIActionHandler>.Instance;
            if (handler)
                handler.HandleAction(UIAction.Click, actionValue, this);
        }

        void OnPress(bool pressed)
        {
            UIActionHandler handler = Zenritix.Unity.SingletonScript<UIActionHandler>.Instance;
            if (handler)
                handler.Press(gameObject, pressed);
        }
    }
}

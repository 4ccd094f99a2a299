/*
 * Defines the base of the NGUI forms that UIManager shows. Each form carries a UIType that
 * subclass constructors fill in, telling UIManager how to place and stack it. On Awake the form
 * subscribes its virtual input handlers to the UIEventListener of every descendant, so subclasses
 * only override OnClick, OnDrag, OnPress or OnHover. Show and Close switch the object on and off
 * and, when showBanner is false, hide the banner on show and bring it back on close. Handlers
 * added through ReceiveMessage are remembered and taken off MessageCenter in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenritix.Unity.UI
{
    /// <summary>
    /// How UIManager places and stacks a form.
    /// </summary>
    public class UIType
    {
        /// <summary>
        /// A form that is never retyped stays a Page.
        /// </summary>
        public UIFormType formType = UIFormType.Page;
        public UIFormShowType showType = UIFormShowType.Normal;
    }

    /// <summary>
    /// A UI form: an NGUI panel whose children's input reaches OnClick/OnDrag/OnPress/OnHover.
    /// </summary>
    public abstract class BaseUIForm : MonoBehaviour
    {
        /// <summary>
        /// The reference is readonly, but its fields are not: subclass constructors such as
        /// FixedUIForm's set formType on this instance, and that assignment runs after this
        /// initializer.
        /// </summary>
        private readonly UIType type = new UIType();
        /// <summary>
        /// Holds each exact delegate passed to ReceiveMessage, so OnDestroy can remove the same
        /// instance it added.
        /// </summary>
        private readonly List<KeyValuePair<string, Action<KeyValuesUpdate>>> messageHandlers = new List<KeyValuePair<string, Action<KeyValuesUpdate>>>();

        public UIPanel panel;
        /// <summary>
        /// False hides the ad banner while the form is shown.
        /// </summary>
        public bool showBanner = true;

        public UIType Type
        {
            get { return type; }
        }

        public UIFormType FormType
        {
            get { return type.formType; }
        }

        public virtual BaseUIForm LastPage { get; set; }

        public virtual void Awake()
        {
            // Overwrites any panel assigned in the inspector with the UIPanel on this object, or
            // null if there is none.
            panel = GetComponent<UIPanel>();
            // Hooks the form's children as NGUI delivers their input.
            foreach (Transform child in GetComponentsInChildren<Transform>(true))
            {
                // GetComponentsInChildren includes the form's own transform, so it is skipped here
                // and only descendants get listeners.
                if (child == transform)
                {
                    continue;
                }
                UIEventListener listener = UIEventListener.Get(child.gameObject);
                // The handlers are added with +=, so a second Awake call would make each click
                // reach OnClick twice.
                listener.onClick += OnClick;
                listener.onDrag += OnDrag;
                listener.onPress += OnPress;
                listener.onHover += OnHover;
            }
        }

        public virtual void Show(params object[] messages)
        {
            gameObject.SetActive(true);
            // Only forms with showBanner off touch the banner; the rest leave it as it is.
            if (!showBanner)
            {
                DoodlePlatform.SetBanner(false);
            }
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
            // Mirrors Show, so a form that hid the banner brings it back on close.
            if (!showBanner)
            {
                DoodlePlatform.SetBanner(true);
            }
        }

        public bool IsClose()
        {
            // activeSelf ignores the parents, so a form whose parent is inactive but which is
            // itself active does not count as closed.
            return !gameObject.activeSelf;
        }

        public virtual void ClickBackKey()
        {
            // By default the back key asks UIManager to go back to the previous form; subclasses
            // override this to handle it themselves.
            UIManager.Instance.Last();
        }

        public virtual void OnClick(GameObject go)
        {
        }

        public virtual void OnDrag(GameObject go, Vector2 delta)
        {
        }

        public virtual void OnPress(GameObject go, bool pressed)
        {
        }

        public virtual void OnHover(GameObject go, bool isOver)
        {
        }

        /// <summary>
        /// Registers a MessageCenter handler that lives as long as the form.
        /// </summary>
        public void ReceiveMessage(string msgType, Action<KeyValuesUpdate> handler)
        {
            messageHandlers.Add(new KeyValuePair<string, Action<KeyValuesUpdate>>(msgType, handler));
            MessageCenter.AddListener(msgType, handler);
        }

        protected virtual void OnDestroy()
        {
            // Subclasses that override OnDestroy must call this base method, or their handlers
            // stay registered with MessageCenter.
            foreach (var pair in messageHandlers)
            {
                MessageCenter.RemoveListener(pair.Key, pair.Value);
            }
            messageHandlers.Clear();
        }
    }
}

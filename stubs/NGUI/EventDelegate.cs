// Stand-in for NGUI: EventDelegate (a callback kept in the lists of tweens and buttons) and UIEventListener (per-object event delegates)
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
            mCallback();
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        // A copy: the callbacks may clear or replace the list while it runs.
        foreach (var d in list.ToArray())
            d.Execute();
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onHover;
    public VectorDelegate onDrag;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        return go.AddMissingComponent<UIEventListener>();
    }
}

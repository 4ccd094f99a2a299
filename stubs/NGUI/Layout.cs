// Stand-in for NGUI: UIStretch (sizes its widget to the screen or a container times relativeSize) and UIAnchor (places its object at relativeOffset of the screen, from the centre)
using UnityEngine;

/// <summary>
/// Unlike NGUI, both classes ignore uiCamera. UIStretch lacks NGUI's ratio-keeping styles, and
/// UIAnchor has no side, so it always offsets from the screen centre.
/// </summary>
public class UIStretch : MonoBehaviour
{
    public enum Style { None, Horizontal, Vertical, Both }

    public Camera uiCamera;
    public GameObject container;
    public Style style = Style.None;
    public bool runOnlyOnce = true;
    public Vector2 relativeSize = Vector2.one;

    void Update()
    {
        Resize();
        if (runOnlyOnce)
            enabled = false;
    }

    public void Resize()
    {
        var widget = GetComponent<UIWidget>();
        if (widget == null || style == Style.None)
            return;
        var box = container != null ? container.GetComponent<UIWidget>() : null;
        float w = box != null ? box.width : Screen.width;
        float h = box != null ? box.height : Screen.height;
        if (style != Style.Vertical)
            widget.width = Mathf.RoundToInt(w * relativeSize.x);
        if (style != Style.Horizontal)
            widget.height = Mathf.RoundToInt(h * relativeSize.y);
    }
}

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;

    void Update()
    {
        rePosition();
        if (runOnlyOnce)
            enabled = false;
    }

    public void rePosition()
    {
        var p = transform.localPosition;
        transform.localPosition = new Vector3(relativeOffset.x * Screen.width, relativeOffset.y * Screen.height, p.z);
    }
}

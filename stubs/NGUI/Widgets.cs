// Stand-in for NGUI: the widgets and panels (UIWidget, UILabel, UISprite, UITexture, UIPanel, UISlider, UIButton, UIAtlas), which hold their values and draw nothing
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>
    /// Only the size is set here; NGUI also recentres the box for the widget's pivot.
    /// </summary>
    public void ResizeCollider()
    {
        var box = GetComponent<BoxCollider>();
        if (box != null)
            box.size = new Vector3(width, height, 0f);
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int depth;
}

public class UISlider : MonoBehaviour
{
    /// <summary>
    /// Setting this moves no foreground, unlike NGUI's UISlider.
    /// </summary>
    public float value;
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.white;
    public Color disabledColor = Color.gray;

    void OnClick()
    {
        if (enabled)
            EventDelegate.Execute(onClick);
    }
}

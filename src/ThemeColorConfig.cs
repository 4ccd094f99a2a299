using UnityEngine;
using Zenritix.Unity;

/// <summary>
/// The theme of each car colour (arrays indexed red, yellow, blue): the tail's start and end colours
/// on light and dark roads, the building colour scale fed to the shader floats _FirstScale,
/// _SecondScale and _ThirdScale, and the road colour.
/// </summary>
public class ThemeColorConfig : SingletonScript<ThemeColorConfig>
{
    public Color[] tailStartLight = { new Color(0.9f, 0.15f, 0.2f, 1f), new Color(0.95f, 0.7f, 0.05f, 1f), new Color(0.1f, 0.45f, 0.95f, 1f) };
    public Color[] tailEndLight = { new Color(0.9f, 0.15f, 0.2f, 0f), new Color(0.95f, 0.7f, 0.05f, 0f), new Color(0.1f, 0.45f, 0.95f, 0f) };
    public Color[] tailStartDark = { new Color(1f, 0.45f, 0.5f, 1f), new Color(1f, 0.9f, 0.4f, 1f), new Color(0.45f, 0.75f, 1f, 1f) };
    public Color[] tailEndDark = { new Color(1f, 0.45f, 0.5f, 0f), new Color(1f, 0.9f, 0.4f, 0f), new Color(0.45f, 0.75f, 1f, 0f) };
    public Vector3[] buildingColorScale = { new Vector3(1f, 0.2f, 0.2f), new Vector3(1f, 0.9f, 0.2f), new Vector3(0.2f, 0.5f, 1f) };
    public Color[] roadColor = { new Color(1f, 0.85f, 0.85f, 1f), new Color(1f, 0.97f, 0.8f, 1f), new Color(0.85f, 0.9f, 1f, 1f) };

    public Color GetTailColorStart(ColorState color, bool isLight)
    {
        return (isLight ? tailStartLight : tailStartDark)[Index(color)];
    }

    public Color GetTailColorEnd(ColorState color, bool isLight)
    {
        return (isLight ? tailEndLight : tailEndDark)[Index(color)];
    }

    public Vector3 GetBuildingColorScale(ColorState color)
    {
        return buildingColorScale[Index(color)];
    }

    public Color GetRoadColor(ColorState color)
    {
        return roadColor[Index(color)];
    }

    /// <summary>
    /// Specials share their base colour's theme; any other value gets blue's.
    /// </summary>
    private static int Index(ColorState color)
    {
        switch (Utils.Normal(color))
        {
            case ColorState.RED: return 0;
            case ColorState.YELLOW: return 1;
            default: return 2;
        }
    }
}

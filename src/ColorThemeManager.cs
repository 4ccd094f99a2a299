using UnityEngine;
using Control;
using Zenritix.Unity;

/// <summary>
/// Applies the theme of a car colour to the loaded road sections, those of the current game mode
/// and those StageManager keeps, through their SetMapColor.
/// </summary>
public class ColorThemeManager : SingletonScript<ColorThemeManager>
{
    public void SetTheme(ColorState color)
    {
        ThemeColorConfig config = SingletonScript<ThemeColorConfig>.Instance;
        Vector3 buildingScale = config.GetBuildingColorScale(color);
        Color roadColor = config.GetRoadColor(color);
        if (SingletonScript<GameManager>.Instance.currentGameMode)
        {
            SingletonScript<GameManager>.Instance.currentGameMode.SetMapColor(buildingScale, roadColor);
        }
        if (StageManager.Instance)
        {
            StageManager.Instance.SetMapColor(buildingScale, roadColor);
        }
    }
}

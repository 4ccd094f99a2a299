using jalriNor.Cs;
using Zenritix.Unity;

/// <summary>
/// The colour rules of cars and barriers, and the names of everything pooled, built from the skin
/// prefs (barrier_config, special_config, change_config, speedUp_config) and the colour, e.g.
/// barrier1_red, barrierSpecial1_red, change1_red (change1_red4 on L4 roads), gas_red, speedUp1.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Same base colour, special or not; SCORE_EMPTY, a missed bucket of another colour, matches any
    /// car.
    /// </summary>
    public static bool IsSameColor(ColorState a, ColorState b)
    {
        return a == ColorState.SCORE_EMPTY || b == ColorState.SCORE_EMPTY || Normal(a) == Normal(b);
    }

    /// <summary>
    /// A special barrier the car's colour hits, which scores as special.
    /// </summary>
    public static bool IsSpecialBarrier(ColorState car, ColorState barrier)
    {
        return IsSpecialColor(barrier) && IsSameColor(car, barrier);
    }

    public static bool IsSpecialColor(ColorState color)
    {
        return color == ColorState.RED_SPECIAL || color == ColorState.YELLOW_SPECIAL || color == ColorState.BLUE_SPECIAL;
    }

    public static bool IsNormalColor(ColorState color)
    {
        return color == ColorState.RED || color == ColorState.YELLOW || color == ColorState.BLUE;
    }

    /// <summary>
    /// The colour without its special mark: RED_SPECIAL gives RED.
    /// </summary>
    internal static ColorState Normal(ColorState color)
    {
        switch (color)
        {
            case ColorState.RED_SPECIAL: return ColorState.RED;
            case ColorState.YELLOW_SPECIAL: return ColorState.YELLOW;
            case ColorState.BLUE_SPECIAL: return ColorState.BLUE;
            default: return color;
        }
    }

    private static string Suffix(ColorState color)
    {
        return "_" + Normal(color).ToString().ToLower();
    }

    public static string GetBarrierName(ColorState color)
    {
        GameContext context = Singleton<GameContext>.Instance;
        GameModel model = SingletonScript<GameModel>.Instance;
        string id = IsSpecialColor(color) ? model.GetSpecialBarrier(context.special_config).id : model.GetBarrier(context.barrier_config).id;
        return id + Suffix(color);
    }

    public static string GetChangeName(ColorState color)
    {
        return SingletonScript<GameModel>.Instance.GetChange(Singleton<GameContext>.Instance.change_config).id + Suffix(color);
    }

    public static string GetGasName(ColorState color)
    {
        return "gas" + Suffix(color);
    }

    public static string GetSpeedUp()
    {
        return SingletonScript<GameModel>.Instance.GetSpeedUp(Singleton<GameContext>.Instance.speedup_config).id;
    }

    public static string GetLevelSpeedName()
    {
        return "LevelSpeed";
    }

    public static string GetLevelSpeedPath()
    {
        return "Prefabs/Barrier/LevelSpeed";
    }

    /// <summary>
    /// The pool of the car body of that colour: car_red, car_yellow, car_blue.
    /// </summary>
    public static string GetCarName(ColorState color)
    {
        return "car" + Suffix(color);
    }

    /// <summary>
    /// The car skin's body view, the same for every colour.
    /// </summary>
    public static string GetCarPath(ColorState color, jalriNor.Excel.CarConfig config)
    {
        return config.path;
    }

    /// <summary>
    /// The effect of hitting a bucket: fx_collide_red, ..., fx_collide_score_empty.
    /// </summary>
    public static string GetEffectName(ColorState color)
    {
        return "fx_collide" + Suffix(color);
    }

    public static string GetChangeEffectName(ColorState color)
    {
        return "fx_change" + Suffix(color);
    }
}

/*
 * Global build and debug switches: static flags that can change at run time, and two constants
 * that are fixed at compile time.
 */
using UnityEngine;
using Control;

public class Release
{
    public static bool loadRoadBuilding = true;
    public const bool enablePlatform = true;
    public const bool enableFlurry = true;
    public static bool raceMode = false;
    public static bool openUIDebug = false;
    public static bool unlockAllSkin = false;
    public static bool unlockAllLevel = false;
}

// Stand-in for the Flurry analytics service (FlurryLogger): each event is logged as one line with its values
using System.Collections.Generic;

/// <summary>
/// Events are only written to the Unity console here, and nothing is sent to Flurry.
/// </summary>
public class FlurryLogger
{
    public static readonly FlurryLogger Instance = new FlurryLogger();

    static void Log(string name, params string[] keyValues)
    {
        var values = new List<string>();
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
            values.Add(keyValues[i] + "=" + keyValues[i + 1]);
        string line = name + " {" + string.Join(", ", values) + "}";
        UnityEngine.Debug.Log("[Flurry] " + line);
    }

    public void Endless_fail(string roadName, string circle, string distance) { Log("Endless_fail", "road", roadName, "circle", circle, "distance", distance); }
    public void Classic_first_enter(string levelName) { Log("Classic_first_enter", "level", levelName); }
    public void Classic_enter(string levelName) { Log("Classic_enter", "level", levelName); }
    public void Classic_first_pass(string levelName) { Log("Classic_first_pass", "level", levelName); }
    public void FirstDay_Endless_pass(string circle) { Log("FirstDay_Endless_pass", "circle", circle); }
    public void FirstDay_Classic_pass(string count) { Log("FirstDay_Classic_pass", "count", count); }
    public void Gold_Spent(string id) { Log("Gold_Spent", "id", id); }
}

namespace Game
{
    /// <summary>
    /// Flags shared across the scenes.
    /// </summary>
    public class GlobalData : jalriNor.Cs.Singleton<GlobalData>
    {
        /// <summary>
        /// While set, the skin pages ignore clicks.
        /// </summary>
        public bool frozeClick;

        /// <summary>
        /// Set by the launch: the car is placed but waits for the start.
        /// </summary>
        public bool isFromLaunch;
    }
}

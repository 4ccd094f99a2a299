using Control;
using Zenritix.Unity;

namespace Game
{
    /// <summary>
    /// Routes each game event to the current mode's scoring and to the event sounds.
    /// </summary>
    public class GameEventHandler : SingletonScript<GameEventHandler>
    {
        public void Notify(GameEvent ent)
        {
            var mode = SingletonScript<GameManager>.Instance.currentGameMode;
            if (mode)
                mode.OnNotify(ent);
            SoundManager.Instance.OnGameEvent(ent);
        }
    }
}

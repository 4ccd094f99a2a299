/*
 * Registers every game form under its own name, with a path in one prefab folder, then preloads
 * all of the registered forms.
 */
using System.Collections.Generic;

namespace Zenritix.Unity.UI
{
    /// <summary>
    /// The game's UIManager, on the scene object "_UIManager": every form is a view named after it.
    /// </summary>
    public class GameUIManager : UIManager
    {
        public const string FormDir = "Prefabs/UIPrefab/";

        private static readonly string[] formNames =
        {
            "FixedLoadingPage", "FixedDebug", "FixedTutor", "FixedSkinNavi", "FixedBtnPause",
            "FixedReviveTapToStart", "FixedCoin", "FixedBtnBack", "PageMain", "PageSkin",
            "PageChallenge", "PageChallengeWin", "PageChallengeFail", "PageRevive",
            "PageInGameEndless", "PageInGameClassic", "PageInGameRace", "DlgPause", "DlgNewSkinUnlock"
        };

        public override void Init()
        {
            foreach (string name in formNames)
            {
                // For example, "PageMain" maps to "Prefabs/UIPrefab/PageMain". The indexer
                // overwrites existing keys, so calling Init again adds no duplicates.
                DicFormPaths[name] = FormDir + name;
            }
        }

        public override void PreLoadUI()
        {
            // Iterates over a copy of the keys, so LoadUIForm can change DicFormPaths without
            // breaking the loop; this loads every registered entry, not only formNames.
            foreach (string name in new List<string>(DicFormPaths.Keys))
            {
                LoadUIForm(name);
            }
        }
    }
}

/*
 * Builds a UI prefab path by prefixing PrefabDir and adding a slash only when it lacks one, so the
 * name Main becomes UI/Main.
 */
using UnityEngine;

namespace brinenor.ui
{
    public class UIConfig
    {
        public const string PrefabDir = "UI/";

        public static string GetPrefabPath(string prefabName)
        {
            if (PrefabDir.EndsWith("/"))
            {
                return string.Format("{0}{1}", PrefabDir, prefabName);
            }
            else
            {
                return string.Format("{0}/{1}", PrefabDir, prefabName);
            }
        }
    }
}

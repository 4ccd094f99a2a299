/*
 * Base for full-screen pages, letting each subclass choose whether it has a top bar.
 */
using UnityEngine;

namespace brinenor.ui
{
    public abstract class AbsFullScreenPage : AbsPage
    {
        public AbsFullScreenPage(UILife life, bool hasTopbar, string prefabName) :
            base(life, PageType.FullScreen, hasTopbar, prefabName)
        {
        }
    }
}

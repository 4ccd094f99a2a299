/*
 * Base for pages of the Anchor type, always created without a top bar.
 */
using UnityEngine;

namespace brinenor.ui
{
    public abstract class AbsAnchorPage : AbsPage
    {
        public AbsAnchorPage(UILife life, string prefabName)
            : base(life, PageType.Anchor, false, prefabName)
        { }
    }
}

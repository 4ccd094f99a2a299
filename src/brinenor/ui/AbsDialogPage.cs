/*
 * Base for dialog pages. The constructor wires an optional close target, found at the path from
 * ClosePath, to step back one page. It also stacks the dialog's panels from dialogDepth upward.
 * Show adds an opening scale tween unless openAnimation is cleared.
 */
using UnityEngine;
using jalriNor.Unity.GameObjects;
using player.Util.ngui;

namespace brinenor.ui
{
    /// <summary>
    /// 点击外面按钮退出
    /// </summary>
    public abstract class AbsDialogPage : AbsPage
    {
        protected abstract string ClosePath();

        public int dialogDepth = 200;

        protected bool openAnimation = true;

        /// <summary>
        /// Runs after the base constructor has instantiated, initialised and hidden the page.
        /// ClosePath is called before the subclass constructor body runs, so it must not rely on
        /// fields set there.
        /// </summary>
        public AbsDialogPage(UILife life, string prefabName)
            : base(life, PageType.Dialogue, false, prefabName)
        {
            // Activated for a moment so that GetComponentsInChildren below also finds panels on
            // children that were inactive; the page is hidden again at the end.
            panelTrans.gameObject.SetActiveRecursively(true);
            if (ClosePath() != string.Empty && panelTrans.Find(ClosePath()) != null)
            {
                var bgCloseWidget = panelTrans.FindComponent<UIWidget>(ClosePath());
                if (bgCloseWidget != null)
                {
                    NGUITools.AddMissingComponent<BoxCollider>(bgCloseWidget.gameObject);
                }
                GameObjectHelper.AddButtonScriptInChild(panelTrans, ClosePath(), new EventDelegate.Callback(BtnClosePage));
            }

            uiPanel = panelTrans.GetComponent<UIPanel>();
            uiPanel.depth = dialogDepth;
            var allPanels = panelTrans.GetComponentsInChildren<UIPanel>();
            for (int i = 0; i < allPanels.Length; ++i)
            {
                var panel = allPanels[i];
                if (panel == uiPanel)
                {
                    continue;
                }
                // Nested panels get dialogDepth + 1 + their index. With the root at index 0 and
                // two more panels, those get 202 and 203, above the root's 200.
                panel.depth = dialogDepth + 1 + i;
            }
            panelTrans.gameObject.SetActiveRecursively(false);
        }


        protected UIPanel uiPanel;

        protected virtual void BtnClosePage()
        {
            SdUIManager.Instance.Last();
        }

        public override void Show(params object[] parms)
        {
            base.Show(parms);

            if (openAnimation)
            {
                NguiExtensions.AddScaleTween(GameObject, 0.5f, 1.0f, 0.1f, UITweener.Style.Once, false, OnShowAnimationFinished);
            }
        }

        protected virtual void OnShowAnimationFinished()
        { }

        public override void Close()
        {
            base.Close();
        }
    }
}

/*
 * Base for all UI pages, each wrapping one prefab instance. The constructor creates it under a
 * root chosen by life and type, runs OnInitiate, routes each NGUIClick to OnClick and hides it.
 * Show and Close toggle the object, make paired Active and UnActive calls on TimeHandler for the
 * page's type, and notify registered widgets. They also start or cancel a per-frame Update that
 * ticks those widgets. LastPage links pages into the back history that SdUIManager walks, and the
 * setter refuses any link that would form a cycle.
 */
using UnityEngine;
using System.Collections.Generic;
using sd;
using Util;

namespace brinenor.ui
{
    public abstract class AbsPage
    {
        #region Member Variavles

        /// <summary>
        /// UI生命周期
        /// </summary>
        public UILife life;

        /// <summary>
        /// UI类型
        /// </summary>
        public PageType pageType;

        /// <summary>
        /// 是否有顶部菜单
        /// </summary>
        public bool hasTopbar;

        /// <summary>
        /// prefab路径
        /// </summary>
        public string prefabName;

        #endregion

        #region Private Member Variables

        /// <summary>
        /// Called once the prefab is instantiated and active, before click wiring and hiding, so
        /// children it sets up are wired too; subclass constructor bodies have not run yet.
        /// </summary>
        protected abstract void OnInitiate();
        #endregion


        #region Cached Variables

        private AbsPage mLastPage;
        private UIAtlas mAtlas;
        private UnityEngine.Transform mTransform;
        private UIStretch mStretch;
        private GameObject mGameObject;
        private UIPanel mPanel;

        #endregion

        #region Public Properties

        public UIAtlas atlas
        {
            get
            {
                // Falls back to the first UISprite under the panel, hidden or not, when InstantiateUI
                // found none; with no sprite it stays null.
                if (mAtlas == null)
                {
                    UISprite sprite = panelTrans.GetComponentInChildren<UISprite>(true);
                    if (sprite != null)
                        mAtlas = sprite.atlas;
                }
                return mAtlas;
            }
        }

        public virtual AbsPage LastPage
        {
            get
            {
                return mLastPage;
            }
            // The new link is applied first so IsLoopLastPage can walk it, and is undone on a
            // cycle. If B.LastPage is A, setting A.LastPage to B gives A, B, A, so A keeps its old
            // link; a page set as its own LastPage is refused too.
            set
            {
                AbsPage tempLast = mLastPage;
                mLastPage = value;
                if (IsLoopLastPage())
                    mLastPage = tempLast;
            }
        }

        /// <summary>
        /// Handle of the per-frame schedule made in Show; it is cancelled in Close and before each
        /// new Show, so repeated Show calls do not stack schedules.
        /// </summary>
        Util.ITimeEvent updateEvent;

        Dictionary<AbsPage, bool> vis = new Dictionary<AbsPage, bool>();
        /// <summary>
        /// Follows LastPage from this page, marking each page in vis, and returns true as soon as
        /// one repeats; reaching a null link means there is no cycle.
        /// </summary>
        public bool IsLoopLastPage()
        {
            vis.Clear();
            vis[this] = true;
            var head = this;
            do
            {
                head = head.LastPage;
                if (head == null) break;
                if (vis.ContainsKey(head) && vis[head]) return true;
                vis[head] = true;
            } while (head != null);


            return false;
        }

        public UnityEngine.Transform panelTrans
        {
            get
            {
                return GameObject.transform;
            }
        }

        public UIStretch stretchPanel
        {
            get
            {
                if (mStretch == null)
                    mStretch = panelTrans.GetComponent<UIStretch>();
                return mStretch;
            }
        }

        /// <summary>
        /// Every access goes through InstantiateUI, so the prefab is created on first use. Unity's
        /// == treats a destroyed object as null, so a destroyed page object is created again on the
        /// next access.
        /// </summary>
        public GameObject GameObject
        {
            get
            {
                InstantiateUI();
                return mGameObject;
            }
        }

        public UIPanel panel
        {
            get
            {
                if (mPanel == null)
                    mPanel = GameObject.GetComponent<UIPanel>();
                return mPanel;
            }
        }

        public bool IsShow
        {
            get
            {
                return panelTrans.gameObject.active;
            }
        }


        #endregion


        #region Ctor & Init Protected

        protected bool hideAdOnClose = true;
        protected AbsPage(UILife life, PageType pageType, bool hasTopbar, string prefabName)
        {
            this.life = life;
            this.pageType = pageType;
            this.hasTopbar = hasTopbar;
            this.prefabName = prefabName;

            // The prefab is instantiated before OnInitiate so the subclass can find children, and
            // clicks are wired after it so buttons set up there are included.
            InstantiateUI();
            OnInitiate();
            InitNguiClick();
            GameObject.SetActiveRecursively(false);
        }

        private void InitNguiClick()
        {
            // GetComponentsInChildren skips inactive objects, so clicks on children inactive at
            // this point are not wired.
            var btns = GameObject.GetComponentsInChildren<NGUIClick>();
            foreach (var btn in btns)
            {
                btn.onOriginClick += OnClick;
            }
        }

        #endregion


        #region Virtual

        public virtual void OnClick(GameObject obj)
        { }

        public virtual void Show(params object[] parms)
        {
            if (GameObject != null)
                GameObject.SetActiveRecursively(true);

            // Paired with the UnActive call in Close for the same page type; subclasses can change
            // isClearTimeEvent to alter the flag passed here.
            TimeHandler.Instance.Active(this.GetType(), isClearTimeEvent);

            foreach (var widget in widgets.Values)
            {
                widget.OnPageShow();
            }

            if (updateEvent != null)
            {
                updateEvent.Cancel();
            }

            // The elapsed time the schedule passes is ignored; it only drives Update, which ticks
            // widgets in registration order while the root is active.
            updateEvent = TimeHandler.Instance.Default.ScheduleOnFrameUpdate((time) =>
            {
                Update();
            });
        }

        public void Update()
        {
            if (panelTrans.gameObject.activeSelf)
            {
                for (int i = 0; i < widgetsList.Count; i++)
                {
                    widgetsList[i].Update();
                }
            }
        }

        protected bool isClearTimeEvent = true;
        public virtual void Close()
        {
            if (GameObject != null)
                GameObject.SetActiveRecursively(false);

            if (updateEvent != null)
            {
                updateEvent.Cancel();
            }

            TimeHandler.Instance.UnActive(this.GetType());

            foreach (var widget in widgets.Values)
            {
                widget.OnPageClose();
            }
        }

        #endregion


        #region Universal Public

        /// <summary>
        /// Builds the instance only when none exists; the path comes from UIConfig, so the name X
        /// loads UI/X.
        /// </summary>
        public void InstantiateUI()
        {
            if (mGameObject == null)
            {
                mGameObject = Zenritix.Unity.GameObjects.ResourcesMgr.Instance.GetObj(string.Empty, UIConfig.GetPrefabPath(prefabName), false);

                // Made active because GetComponentInChildren skips inactive objects and needs to
                // find a sprite for the cached atlas.
                mGameObject.SetActiveRecursively(true);

                var sprite = mGameObject.GetComponentInChildren<UISprite>();
                if (sprite != null)
                    mAtlas = sprite.atlas;

                // Global pages go under the fixed root whatever their type; other dialogs go under
                // the popup root and everything else under the normal root.
                if (life == UILife.Global)
                    mGameObject.transform.SetParent(GetTTUIRoot().fixedRoot);
                else if (pageType == PageType.Dialogue)
                    mGameObject.transform.SetParent(GetTTUIRoot().popupRoot);
                else
                    mGameObject.transform.SetParent(GetTTUIRoot().normalRoot);

                // Reset after reparenting so the page sits at the root's origin with no rotation
                // and unit scale.
                mGameObject.transform.localEulerAngles = Vector3.zero;
                mGameObject.transform.localScale = Vector3.one;
                mGameObject.transform.localPosition = Vector3.zero;

                // Every UIStretch and UIAnchor in the page is pointed at the camera from
                // GetUICamera.
                var stretches = mGameObject.GetComponentsInChildren<UIStretch>();
                for (int i = 0; i < stretches.Length; ++i)
                    stretches[i].uiCamera = GetUICamera();

                var achors = mGameObject.GetComponentsInChildren<UIAnchor>();
                for (int i = 0; i < achors.Length; ++i)
                    achors[i].uiCamera = GetUICamera();

                // Global pages call DontDestroyOnLoad on every object in their hierarchy, in line
                // with SdUIManager.ClearOnLoading, which destroys only local pages.
                if (life == UILife.Global)
                {
                    var trans = mGameObject.GetComponentsInChildren<Transform>();
                    for (int i = 0; i < trans.Length; ++i)
                        GameObject.DontDestroyOnLoad(trans[i].gameObject);
                }
            }
        }

        /// <summary>
        /// Overriding these changes where InstantiateUI parents the page and which camera stretches
        /// and anchors use.
        /// </summary>
        protected virtual TTUIRoot GetTTUIRoot()
        {
            return TTUIRoot.Instance;
        }

        protected virtual UnityEngine.Camera GetUICamera()
        {
            return TTUIRoot.Instance.uiCamera;
        }
        #endregion

        #region Widget

        /// <summary>
        /// Widgets are keyed by full runtime type name, so a second widget of the same type makes
        /// Dictionary.Add throw; the list keeps registration order for Update.
        /// </summary>
        protected T RegisterWidget<T>(T i) where T : IWidget
        {
            widgets.Add(i.GetType().ToString(), i);
            widgetsList.Add(i);
            return i;
        }

        /// <summary>
        /// Looks up T's exact type name, so asking for a base type or interface of a registered
        /// widget finds nothing and returns default.
        /// </summary>
        public T GetWidget<T>() where T : IWidget
        {
            var type = typeof(T);
            IWidget i;
            widgets.TryGetValue(type.ToString(), out i);
            return (T)i;
        }


        private Dictionary<string, IWidget> widgets = new Dictionary<string, IWidget>();
        private List<IWidget> widgetsList = new List<IWidget>();

        #endregion
    }
}

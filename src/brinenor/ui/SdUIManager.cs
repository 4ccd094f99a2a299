/*
 * Singleton that keeps one instance per page type, in a global or local cache chosen by the page's
 * life, and tracks the current page. Showing a page closes what it replaces according to page type
 * and links it back to the page it replaced; Last steps back along those links. ClearOnLoading
 * closes everything and destroys local pages, while global pages stay cached.
 */
using UnityEngine;
using System.Collections.Generic;
using sd;
using Zenritix.Unity;

namespace brinenor.ui
{
    public class SdUIManager : SingletonScript<SdUIManager>
    {
        public class CallbackWrapper
        {
            private System.Action action;
            public CallbackWrapper(System.Action action)
            {
                this.action = action;
            }
            public void Exceute()
            {
                action();
            }
        }
        #region UI
        #region cached ui
        private AbsPage _currentPage;
        public string currentName;
        public string lastName;
        private Dictionary<string, AbsPage> cacheGlobalPages = new Dictionary<string, AbsPage>();
        private Dictionary<string, AbsPage> cacheLocalPages = new Dictionary<string, AbsPage>();

        public AbsPage CurrentPage
        {
            get { return _currentPage; }
            // Also records the prefab names of the current page and of its LastPage, using the
            // text null when either is absent.
            set
            {
                _currentPage = value;
                if (value == null)
                    currentName = "null";
                else
                    currentName = _currentPage.prefabName;
                if (value != null && value.LastPage != null)
                    lastName = value.LastPage.prefabName;
                else
                    lastName = "null";
            }
        }

        #endregion
        #endregion
        private AbsPage defaultPage;

        public void SetDefaultPage(AbsPage page)
        {
            defaultPage = page;
        }

        public T Show<T>(params object[] parms) where T : AbsPage, new()
        {
            return ForceShow<T>(false, parms);
        }

        /// <summary>
        /// Returns at once, without showing again, when the page is already current, unless
        /// forceShow is set.
        /// </summary>
        public T ForceShow<T>(bool forceShow = false, params object[] parms) where T : AbsPage, new()
        {
            var page = GetPage<T>();
            if (page == CurrentPage && forceShow == false)
                return page;

            switch (page.pageType)
            {
                // A full-screen page closes each dialog down the history to the first non-dialog
                // page, then closes that page if it is full-screen. With dialog D open over Home,
                // showing Shop closes D and Home, and Shop links back to Home.
                case PageType.FullScreen:
                    while (CurrentPage != null && CurrentPage.pageType == PageType.Dialogue)
                    {
                        CurrentPage.Close();
                        CurrentPage = CurrentPage.LastPage;
                    }
                    if (CurrentPage != null && CurrentPage.pageType == PageType.FullScreen)
                        CurrentPage.Close();
                    break;

                // A new dialog replaces an open dialog but links back to it, so Last from the new
                // dialog reopens the old one.
                case PageType.Dialogue:
                    if (CurrentPage != null && CurrentPage.pageType == PageType.Dialogue)
                        CurrentPage.Close();
                    break;
                case PageType.Anchor:
                    break;
            }

            // Anchor pages are shown without becoming current or joining the history. The LastPage
            // setter may refuse a cyclic link: showing Home again from Shop, whose LastPage is
            // Home, leaves Home's old link in place.
            if (page.pageType != PageType.Anchor)
            {
                page.LastPage = CurrentPage;
                CurrentPage = page;
            }

            page.Show(parms);
            return page;
        }


        /// <summary>
        /// Checks the global cache, then the local one, and constructs a page only when neither
        /// holds the type, which instantiates its prefab; the page is then stored in the cache
        /// matching its life.
        /// </summary>
        public T GetPage<T>() where T : AbsPage, new()
        {
            AbsPage page;
            var type = typeof(T);
            string typeStr = type.ToString();
            cacheGlobalPages.TryGetValue(typeStr, out page);
            if (page == null)
                cacheLocalPages.TryGetValue(typeStr, out page);

            if (page == null)
                page = new T();

            if (page.life == UILife.Global)
                cacheGlobalPages[typeStr] = page;
            else
            {
                cacheLocalPages[typeStr] = page;
            }

            return page as T;
        }

        /// <summary>
        /// GetPage creates a page that is not cached, so closing an unused type builds it first.
        /// </summary>
        private void Close<T>() where T : AbsPage, new()
        {
            var page = GetPage<T>();
            if (page != null)
                page.Close();
        }

        /// <summary>
        /// Needs a current page with a LastPage; it closes the current page and shows the previous
        /// one again with no parameters.
        /// </summary>
        public void Last()
        {
            if (CurrentPage != null && CurrentPage.LastPage != null)
            {
                CurrentPage.Close();

                CurrentPage = CurrentPage.LastPage;
                if (CurrentPage != null)
                    CurrentPage.Show();
            }
        }
        /// <summary>
        /// main scene 开始加载时关闭页面
        /// </summary>
        public void ClearOnLoading()
        {
            // Every page is closed before the local page objects are destroyed and the local cache
            // is emptied, so the next GetPage for those types builds them anew.
            CloseAll();
            List<string> keys = new List<string>(cacheLocalPages.Keys);
            for (int i = 0; i < keys.Count; ++i)
            {
                UnityEngine.Object.Destroy(cacheLocalPages[keys[i]].GameObject);
            }
            cacheLocalPages.Clear();
            CurrentPage = null;
        }
        /// <summary>
        /// Closes every cached page, global pages first, then clears the current page; the LastPage
        /// links stored on the pages are kept.
        /// </summary>
        public void CloseAll()
        {
            List<string> keys = new List<string>(cacheGlobalPages.Keys);
            for (int i = 0; i < keys.Count; ++i)
            {
                cacheGlobalPages[keys[i]].Close();
            }

            keys = new List<string>(cacheLocalPages.Keys);
            for (int i = 0; i < keys.Count; ++i)
            {
                cacheLocalPages[keys[i]].Close();
            }

            CurrentPage = null;
        }
    }
}

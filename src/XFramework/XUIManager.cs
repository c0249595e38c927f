/*
 * Manager that owns the view layer: it finds the Canvas and EventSystem at Init, hands navigation
 * requests to an XUIContext, and turns registered view names into cached XView components. Views
 * come from XUIInfo registrations, either scene objects or Resources prefabs loaded on first use,
 * and end up under the Canvas.
 */
using System.Collections.Generic;
using UnityEngine;

namespace XFramework
{
    public class XUIManager : XManager
    {
        #region Lifecycle.

        private Transform m_root;
        private IDictionary<string, XView> m_viewMap;
        private XUIContext m_uiContext;
        private GameObject m_eventSystem;

        public XUIManager()
        {
        }

        public override void Init()
        {
            XLog.Info("UI Manager Init.");

            m_eventSystem = GameObject.Find("EventSystem");

            GameObject root = GameObject.Find("Canvas");

            // Without a Canvas, Init stops here and the view map and context stay unset, so a
            // Canvas must exist in the scene before Init.
            if (root.IsNull())
            {
                XLog.Error("Canvas not find!");
                return;
            }
            m_root = root.transform;

            m_viewMap = new Dictionary<string, XView>();

            m_uiContext = new XUIContext();
            m_uiContext.Init(this);
        }

        #endregion

        #region Control

        public void Push(string viewName)
        {
            Push(XContext.Create(viewName));
        }

        public void Push(XContext content)
        {
            m_uiContext.Push(content);
        }

        public void PopAndPush(string viewName)
        {
            PopAndPush(XContext.Create(viewName));
        }

        public void PopAndPush(XContext content)
        {
            m_uiContext.PopAndPush(content);
        }

        public void Pop()
        {
            m_uiContext.Pop();
        }

        public bool IsOpen(string viewName) {
            return m_uiContext.IsOpen(viewName);
        }

        public void OpenRaycast() {
            // Toggling the EventSystem object turns UI input on or off; with none found these
            // calls do nothing.
            if (!m_eventSystem.IsNull()) {
                m_eventSystem.SetActive(true);
            }
        }

        public void CloseRaycast() {
            if (!m_eventSystem.IsNull()) {
                m_eventSystem.SetActive(false);
            }
        }

        #endregion

        #region View

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="viewName">View name.</param>
        public XView GetView(string viewName)
        {
            XUIInfo uiInfo = XUIInfo.GetUIInfo(viewName);

            // Names come only from XUIInfo registration, by XUIRegister or by path; a path such as
            // "UI/ShopView" registers as "ShopView".
            if (uiInfo.IsNull())
            {
                XLog.Error("Get View Failed. because the {0} not exist info.", viewName);
                return null;
            }

            return GetView(uiInfo);
        }

        /// <summary>
        /// Views are created once and cached by name. Later calls return the cached XView, until it
        /// is destroyed with its scene.
        /// </summary>
        public XView GetView(XUIInfo uiPath)
        {
            string name = uiPath.Name;

            // TryGet returns an XView here, so == uses Unity's null check and a destroyed view
            // reads as missing.
            if (m_viewMap.TryGet(name) == null)
            {
                if (uiPath.UIObject == null)
                {
                    uiPath.Load();
                }

                // Load asserts as well; this throws UnityException if no object exists for the
                // registration.
                this.Assert(uiPath.UIObject != null, "UIPath.UIObject == null");

                GameObject obj = uiPath.UIObject;

                if (obj.transform.parent == null)
                {
                    // Scene views keep their parent; loaded prefabs go under the Canvas, with
                    // false keeping their local layout instead of their world position.
                    obj.transform.SetParent(m_root, false);
                }

                // Instantiate names copies with a "(Clone)" suffix; renaming keeps the object name
                // equal to the registered name.
                obj.name = name;

                XView view = obj.GetComponent<XView>();
                if (view)
                {
                    m_viewMap[name] = view;
                }
                else
                {
                    // Nothing is cached here, so the method returns null.
                    XLog.Error("Instance View Failed. because the {0} view no XView Component.", name);
                }
            }

            return m_viewMap.TryGet(name);
        }

        #endregion
    }
}

/*
 * Base facade that owns the controller and a registry of manager components keyed by simple type
 * name. InitFramework must run before managers are registered or read; it only creates what is
 * missing, so repeated calls keep existing state. All managers live as components on one
 * GameObject, created on first use and kept across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace XFramework
{
    /// <summary>
    /// X facade.
    /// 
    /// 1.Init controller.
    /// 2.Register manager
    /// </summary>
    public class XFacade
    {
        protected XController m_controller;

        #region Managers Operate.
        private IDictionary<string, XManager> m_managerMap;
        private GameObject m_gameManager;

        public XFacade()
        {

        }

        private GameObject GameManager {
            get {
                // Unity's equality treats a destroyed object as null, so a destroyed host is
                // recreated on the next access.
                if (m_gameManager == null) {
                    m_gameManager = new GameObject("GameManager");
                    MonoBehaviour.DontDestroyOnLoad(m_gameManager);
                }
                return m_gameManager;
            }
        }

        protected virtual void InitFramework()
        {
            if (m_controller.IsNull()) {
                m_controller = new XController();
                m_controller.Init();
            }

            if (m_managerMap.IsNull()) {
                m_managerMap = new Dictionary<string, XManager>();
            }
        }

        public XController Controller {
            get {
                return m_controller;
            }
        }

        /// <summary>
        /// Start this Framework. you need to register the manager.
        /// </summary>
        public virtual void StartUp()
        {
            new NotImplementedException("Facade need to be implement.");
        }

        public T RegisterManager<T>() where T : XManager
        {
            string name = typeof(T).Name;

            XManager manager = null;

            manager = m_managerMap.TryGet(name);
            // An already registered manager is returned as is, so each type gets one component.
            if (manager.IsNull()) {
                manager = GameManager.AddComponent<T>();
                m_managerMap.Add(name, manager);
            }

            return manager as T;
        }

        public T GetManager<T>() where T : XManager
        {
            string name = typeof(T).Name;
            // Returns null when no manager of that type name was registered.
            return m_managerMap.TryGet(name) as T;
        }
        #endregion

        public T GetModel<T>() where T:XModel
        {
            return Controller.GetModel<T>();
        }
    }

}

using System.Collections.Generic;
using UnityEngine;

namespace XFramework
{
    /// <summary>
    /// Registry of view names, static and shared by all callers. The first registration of a name
    /// wins while its object lives.
    /// </summary>
    public class XUIInfo
    {
        private static IDictionary<string, XUIInfo> m_infoMap = new Dictionary<string, XUIInfo>();

        private XUIInfo(string path)
        {
            Path = path;
            // Name is the last path segment. For example, "UI/Main/ShopView" gives "ShopView", and
            // a path without '/' is used whole.
            Name = path.Substring(path.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// Built from an existing object, so Path stays null and Load would fail its assert.
        /// </summary>
        private XUIInfo(GameObject ui)
        {
            Name = ui.name;
            UIObject = ui;
        }

        public string Path { get; private set; }

        public string Name { get; private set; }

        public GameObject UIObject { get; private set; }

        /// <summary>
        /// Load this view instance.
        /// </summary>
        public void Load()
        {
            // Throws UnityException when Path is null or no prefab exists at that Resources path.
            // Each call instantiates a new copy.
            this.Assert(Path != null, "Load UIObject Error. Because the Path == null");
            GameObject prefab = Resources.Load<GameObject>(Path);
            this.Assert(prefab != null, "Load UIInfo Error. Because the {0} view path {1} no exists.", Name, Path);

            GameObject obj = GameObject.Instantiate(prefab);
            UIObject = obj;
        }

        public override string ToString()
        {
            return string.Format("Path : {0} Name : {1}", Path, Name);
        }

        /// <summary>
        /// Register uiinfo.
        /// </summary>
        /// <param name="ui">Ui.</param>
        public static void RegisterInfo(GameObject ui){
            XUIInfo info = new XUIInfo(ui);
            XUIInfo old = m_infoMap.TryGet(info.Name);
            // A duplicate name logs an error and keeps the first entry, unless that entry is a scene
            // object destroyed with its scene; the same view of the scene's next load replaces it.
            if (old != null && (old.Path != null || old.UIObject != null))
            {
                XLog.Error("Register UIInfo Error. Because the {0} name has exist.", info.Name);
            }
            else
            {
                m_infoMap[info.Name] = info;
            }
        }

        /// <summary>
        /// Registers the info.
        /// </summary>
        /// <param name="uiPath">Ui path.</param>
        public static void RegisterInfo(string uiPath)
        {
            XUIInfo info = new XUIInfo(uiPath);
            if (m_infoMap.ContainsKey(info.Name))
            {
                XLog.Error("Register UI Info Failed. because the {0} name has exist.", info.Name);
            }
            else
            {
                m_infoMap.Add(info.Name, info);
            }
        }

        /// <summary>
        /// Get ui info;
        /// </summary>
        /// <returns>The ui info.</returns>
        /// <param name="name">Name.</param>
        public static XUIInfo GetUIInfo(string name)
        {
            // Returns null for unknown names.
            return m_infoMap.TryGet(name);
        }
    }
}

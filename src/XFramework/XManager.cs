using UnityEngine;

namespace XFramework
{
    public abstract class XManager : MonoBehaviour, XObject
    {
        /// <summary>
        /// 为什么放在 Awake 中而不是 Start?
        /// 这是为了给 XGameFacade 在 Start 中调用的时间.
        /// </summary>
        void Awake()
        {
            // Subclasses override Init; it runs once, when Unity calls Awake.
            Init();
        }

        public virtual void Init() { }
    }
}

/*
 * Registers the views assigned in the inspector by object name at Awake, hiding each until a push
 * enters it.
 */
using UnityEngine;

namespace XFramework {
    public class XUIRegister : MonoBehaviour {
        public XView[] m_views;

        private void Awake ()
        {
            foreach (XView view in m_views) {
                GameObject uiObject = view.gameObject;
                uiObject.SetActive (false);
                XUIInfo.RegisterInfo (uiObject);
            }
        }
    }
}

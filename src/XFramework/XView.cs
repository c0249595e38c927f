/*
 * Base component for views whose lifecycle XUIContext drives. Init runs once, from Awake or the
 * first OnEnter, whichever comes first; OnExit hides the object after m_exitDelta seconds instead
 * of at once.
 */
using System.Collections;
using UnityEngine;

namespace XFramework
{
    /// <summary>
    /// X view.
    /// 1.Is abstract
    /// </summary>
    public abstract class XView : MonoBehaviour, IView
    {
        public float m_exitDelta;

        protected bool m_isInit;

        private Coroutine m_closeCoroutine;

        protected XView(){
            
        }

        private void Awake()
        {
            if (!m_isInit)
            {
                Init();
            }
        }

        public virtual void Init()
        {
            // A second call throws UnityException; Awake and OnEnter check the flag to avoid that.
            this.Assert(!m_isInit, "Init has cal");
            m_isInit = true;
        }

        public virtual void OnEnter(XContext context)
        {
            if (!m_isInit)
            {
                Init();
            }

            // A close still pending from an exit would hide the view again.
            if (m_closeCoroutine != null)
            {
                StopCoroutine(m_closeCoroutine);
            }
            gameObject.SetActive(true);
        }

        public virtual void OnExit(XContext context)
        {
            // Stops every coroutine on this view, including any a subclass started, before
            // scheduling the hide.
            StopAllCoroutines();
            m_closeCoroutine = StartCoroutine(CrontabClose());
        }

        /// <summary>
        /// The crontab close.
        /// </summary>
        /// <returns>The crontab close.</returns>
        private IEnumerator CrontabClose()
        {
            // WaitForSeconds follows scaled time; with m_exitDelta 0.3, an OnEnter within 0.3
            // seconds keeps the view visible.
            yield return new WaitForSeconds(m_exitDelta);
            gameObject.SetActive(false);
        }

        public virtual void OnPause(XContext context)
        {
        }

        public virtual void OnResume(XContext context)
        {
        }
    }
}

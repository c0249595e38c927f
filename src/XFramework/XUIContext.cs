/*
 * Keeps the stack of open view contexts, the top being the active view. Views are looked up by
 * context name through the XUIManager given to Init, which must run first, and each change calls
 * lifecycle hooks in order: pause or exit the old top, then enter the new one, or resume the one
 * beneath after a pop.
 */
using System.Collections.Generic;
using UnityEngine;

namespace XFramework
{
    public class XUIContext
    {
        private Stack<XContext> m_contextStack;
        private XUIManager m_uiManager;

        public XUIContext()
        {

        }

        public void Init(XUIManager uiManager)
        {
            m_contextStack = new Stack<XContext>();
            m_uiManager = uiManager;
        }

        public bool IsOpen(string viewName) {
            XContext[] contextArray = m_contextStack.ToArray();

            for (int i = 0; i < contextArray.Length; ++i) {
                // Scans the whole stack, so a paused view beneath the top still counts as open;
                // names compare case-sensitively.
                if (contextArray[i].Name.Equals(viewName)) {
                    return true;
                }
            }

            return false;
        }

        public void Push(XContext nextContext)
        {
            XLog.Warn("Push : {0}", nextContext.Name);
            if (m_contextStack.Count != 0)
            {
                XContext context = m_contextStack.Peek();
                XView view = m_uiManager.GetView(context.Name);
                view.OnPause(context);
            }

            m_contextStack.Push(nextContext);
            XView nextView = m_uiManager.GetView(nextContext.Name);
            // Moving it to the last sibling draws it above the other views under the same parent.
            nextView.transform.SetAsLastSibling();
            nextView.OnEnter(nextContext);
        }

        public void Pop()
        {
            XLog.Warn("Pop");

            if (m_contextStack.Count != 0)
            {
                XContext context = m_contextStack.Pop();
                XView view = m_uiManager.GetView(context.Name);
                view.OnExit(context);
            }

            // Example: stack [A, B]; Pop calls B.OnExit, then A.OnResume. Popping the last context
            // leaves nothing to resume.
            if (m_contextStack.Count != 0)
            {
                XContext context = m_contextStack.Peek();
                XView view = m_uiManager.GetView(context.Name);
                view.OnResume(context);
            }
        }

        public void PopAndPush(XContext nextContext)
        {
            XLog.Warn("PopAndPush : {0}", nextContext.Name);
            // Replaces the top without pausing or resuming the context beneath: [A, B] becomes [A,
            // C] and A gets no call.
            if (m_contextStack.Count != 0)
            {
                XContext currentContext = m_contextStack.Pop();
                XView currentView = m_uiManager.GetView(currentContext.Name);
                currentView.OnExit(currentContext);
            }

            m_contextStack.Push(nextContext);
            XView nextView = m_uiManager.GetView(nextContext.Name);
            nextView.transform.SetAsLastSibling();
            nextView.OnEnter(nextContext);
        }
    }
}

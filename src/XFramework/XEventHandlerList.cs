/*
 * Ordered list of distinct handlers for one event name, built through Create so Init sets up the
 * list. Send calls each handler in registration order with one shared XEventParams.
 */
using System.Collections.Generic;

namespace XFramework
{
    internal class XEventHandlerList
    {

        private IList<XEventHandler> m_handlers;

        private XEventHandlerList()
        {

        }

        private void Init()
        {
            m_handlers = new List<XEventHandler>();
        }

        public static XEventHandlerList Create()
        {
            XEventHandlerList eventHandlerList = new XEventHandlerList();
            eventHandlerList.Init();
            return eventHandlerList;
        }

        public void Add(XEventHandler handler)
        {
            if (!ContainsHandler(handler)) {
                m_handlers.Add(handler);
            }
        }

        public void Send(params object[] message)
        {
            XEventParams eventParams = new XEventParams(message);

            // Iterates a copy so handlers may add or remove handlers while running: removed ones
            // still get this send, added ones wait for the next.
            List<XEventHandler> handlers = new List<XEventHandler>(m_handlers);
            for (int i = 0; i < handlers.Count; ++i) {
                handlers[i](eventParams);
            }
        }

        public void Remove(XEventHandler handler)
        {
            m_handlers.Remove(handler);
        }

        public bool ContainsHandler(XEventHandler handler) {
            bool flag = false;
            for (int i = 0; i < m_handlers.Count; ++i) {
                // Delegate equality compares target and method, so a new delegate for the same
                // method on the same object matches.
                if (m_handlers[i] == handler) {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        public int Count() {
            return m_handlers.Count;
        }
    }
}

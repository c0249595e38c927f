/*
 * Central registry for three kinds of routing: event names to handler lists, command names to
 * command types, and model type names to shared model instances. Init must be called before any
 * other member, since every map is created there. An event calls every registered handler at once;
 * a command builds a new instance per send; a model is created once and reused.
 */
using System;
using System.Collections.Generic;

namespace XFramework
{
    /// <summary>
    /// Controller.
    ///
    /// 1.Register Event
    /// 2.Send Event
    /// 3.Register Command
    /// 4.Send Command.
    /// </summary>
    public class XController : IController
    {
        private IDictionary<string, XEventHandlerList> m_eventMap;
        private IDictionary<string, Type> m_commandMap;
        private IDictionary<string, XModel> m_modelMap;

        public XController()
        {

        }

        public void Init ()
        {
            m_eventMap = new Dictionary<string, XEventHandlerList> ();
            m_commandMap = new Dictionary<string, Type> ();
            m_modelMap = new Dictionary<string, XModel>();
        }

        #region Event Operate.
        /// <summary>
        /// The list is created on first registration; a handler already in it is not added again.
        /// </summary>
        public void RegisterEvent(string eventName, XEventHandler handler) {
            if (!m_eventMap.ContainsKey(eventName)) {
                m_eventMap[eventName] = XEventHandlerList.Create();
            }
            m_eventMap[eventName].Add(handler);
        }

        public void SendEvent(string eventName, params object[] message) {
            XEventHandlerList eventHandlerList = m_eventMap.TryGet(eventName);
            // A name whose handlers were all removed keeps an empty list and sends silently; only
            // a name never registered, or cleared by RemoveAllEvent, logs the warning.
            if (eventHandlerList != null) {
            eventHandlerList.Send(message);
            } else {
                XLog.Warn("Send event fail, because the {0} name not find.", eventName);
            }
        }

        public void RemoveEvent(string eventName, XEventHandler handler) {
            if (m_eventMap.ContainsKey(eventName)) {
                m_eventMap[eventName].Remove(handler);
            }
        }

        public bool ContainsEvent(string eventName) {
            return m_eventMap.ContainsKey(eventName);
        }

        public void RemoveAllEvent() {
            m_eventMap.Clear();
        }

        #endregion

        #region Command Operate.
        /// <summary>
        /// Register the command by name to controller.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="commandName">Command name.</param>
        public void RegisterCommand<T>(string commandName) where T : XCommand
        {
            // The first type registered under a name wins; later ones are ignored.
            m_commandMap.TryAdd(commandName, typeof(T));
        }

        public void RemoveCommand(string commandName)
        {
            m_commandMap.TryRemove(commandName);
        }

        /// <summary>
        ///  Send a command. the command need to be register.
        /// </summary>
        /// <param name="message">Command.</param>
        public void SendCommand(XMessage message)
        {
            Type commandType = m_commandMap.TryGet(message.Name);
            if (commandType != null)
            {
                // The true argument allows non-public constructors, so the protected XCommand
                // constructor works; each send gets a new instance and no state carries over.
                XCommand command = Activator.CreateInstance(commandType, true) as XCommand;
                command.OnExecute(message);
            }
            else
            {
                XLog.Warn("Send command fail. because the {0} not find.", message.Name);
            }
        }

        public void SendCommand(string commandName, params object[] body) {
            XMessage message = new XMessage(commandName, body);
            SendCommand(message);
        }
        #endregion

        #region Model Operate.

        public void RegisterModel<T>() where T : XModel
        {
            // Keyed by the simple type name, so two model types with the same name in different
            // namespaces share one entry.
            string modelName = typeof(T).Name;
            XLog.Info("model name : {0}", modelName);
            if (!m_modelMap.ContainsKey(modelName))
            {
                // Init runs before the model is stored, so GetModel never returns an uninitialized
                // one.
                XModel model = Activator.CreateInstance(typeof(T), true) as XModel;
                model.Init();
                m_modelMap.Add(modelName, model);
            }
            else
            {
                XLog.Warn("Register Model Fail.because the {0} has exists.", modelName);
            }
        }

        public T GetModel<T>() where T : XModel
        {
            string modelName = typeof(T).Name;
            // The indexer throws KeyNotFoundException for a model that was never registered.
            return m_modelMap[modelName] as T;
        }

        #endregion
    }
}

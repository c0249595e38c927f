/*
 * Base for commands; the controller creates one per send and calls OnExecute, a no-op by default.
 */
using UnityEngine;

namespace XFramework
{
    /// <summary>
    /// X command.
    /// </summary>
    public abstract class XCommand : XObject
    {
        protected XCommand()
        {
            
        }

        public virtual void OnExecute (IMessage message)
        {
            
        }

    }
}

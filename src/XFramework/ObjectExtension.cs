using UnityEngine;

namespace XFramework
{
    public static class ObjectExtension
    {
        /// <summary>
        /// Plain object comparison. Unity's overloaded equality is not used, so a destroyed Unity
        /// object still counts as not null here.
        /// </summary>
        public static bool IsNull(this object self)
        {
            return self == null;
        }

        /// <summary>
        /// Assert the specified self, condition and msg.
        /// </summary>
        /// <param name="self">Self.</param>
        /// <param name="condition">If set to <c>true</c> condition.</param>
        /// <param name="msg">Message.</param>
        public static void Assert(this object self, bool condition, string msg, params object[] args)
        {
            // Formats the message only on failure and throws UnityException.
            if (!condition)
            {
                string exception = string.Format(msg, args);
                throw new UnityException(exception);
            }
        }
    }

}

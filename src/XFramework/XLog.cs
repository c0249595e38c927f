/*
 * Static logger that prefixes each message with its level, the wall-clock time and the frame
 * number, then writes it to the Unity console. Levels are bit flags held in one static filter
 * shared by the whole program. All four start enabled, and OpenLog and CloseLog set or clear bits.
 * Every public overload funnels into LogImpl, with or without a context object and with or without
 * format values. A message logged without values is printed as literal text, while one with values
 * is formatted by Unity's LogFormat family.
 */
using UnityEngine;

namespace XFramework
{
    public class XLog
    {
        /// <summary>
        /// Each level is one bit so levels can be combined; All is 1|2|4|8 = 15.
        /// </summary>
        public enum LogType : int
        {
            Debug = 1<<0,
            Info = 1<<1,
            Warn = 1<<2,
            Error = 1<<3,

            All = Debug | Info | Warn | Error
        }

        private static int m_logFilter = (int)LogType.All;

        public static void OpenLog( LogType logType )
        {
            // Bits accumulate: OpenLog(Warn) on a filter of 0 gives 4, and enabling Error next
            // gives 12.
            m_logFilter |= (int)logType;
        }

        public static void CloseLog( LogType logType )
        {
            // CloseLog(Debug) on the default 15 leaves 15 & ~1 = 14, so Debug calls return early
            // while the other levels still print.
            m_logFilter &= ~(int)logType;
        }

        public static bool IsLog( LogType logType )
        {
            // For a combined argument such as Warn|Error this is true when either bit is enabled.
            return (m_logFilter & (int)logType) != 0;
        }
        
        /// <summary>
        /// Object resolves to UnityEngine.Object here; the context is handed to Unity so the
        /// console entry can point at that object.
        /// </summary>
        public static void Debug(Object context, string key, params object[] values)
        {
            LogImpl(context, LogType.Debug, key, values);
        }

        public static void Debug( Object context, string message)
        {
            LogImpl(context, LogType.Debug, message);
        }

        public static void Debug(string key, params object[] values)
        {
            LogImpl(null, LogType.Debug, key, values);
        }

        public static void Debug(string message)
        {
            LogImpl(null, LogType.Debug, message);
        }

        public static void Info(UnityEngine.Object context, string key, params object[] values)
        {
            LogImpl(context, LogType.Info, key, values);
        }

        public static void Info(UnityEngine.Object context, string message)
        {
            LogImpl(context, LogType.Info, message);
        }

        public static void Info(string key, params object[] values)
        {
            LogImpl(null, LogType.Info, key, values);
        }

        public static void Info(string message)
        {
            LogImpl(null, LogType.Info, message);
        }

        public static void Warn(UnityEngine.Object context, string key, params object[] values)
        {
            LogImpl(context, LogType.Warn, key, values);
        }

        public static void Warn(UnityEngine.Object context, string message )
        {
            LogImpl(context, LogType.Warn, message);
        }

        public static void Warn(string key, params object[] values)
        {
            LogImpl(null, LogType.Warn, key, values);
        }

        public static void Warn( string message )
        {
            LogImpl(null, LogType.Warn, message);
        }

        public static void Error(UnityEngine.Object context, string key, params object[] values)
        {
            LogImpl(context, LogType.Error, key, values);
        }

        public static void Error(UnityEngine.Object context, string message)
        {
            LogImpl(context, LogType.Error, message);
        }

        public static void Error(string key, params object[] values)
        {
            LogImpl(null, LogType.Error, key, values);
        }

        public static void Error(string message)
        {
            LogImpl(null, LogType.Error, message);
        }

        private static string AddTimeStamp( string msg )
        {
            // Produces text shaped like -(hh:mm:ss)-[frame]:message; msg is inserted as an
            // argument, so its braces are not parsed at this step.
            return string.Format("-({0})-[{1}]:{2}", System.DateTime.Now.ToString("HH:mm:ss"), Time.frameCount, msg);
        }


        private static string ParseMessage( string key, params object[] values )
        {
            string output = string.Empty;
            try
            {
                output = string.Format(key, values);
            }
            catch
            {
                // A malformed format string is returned with a prefix instead of throwing.
                output = "<Parse Log Error> : " + key;
            }
            return output;
        }

        private static void LogImpl(UnityEngine.Object context, LogType logType, string message, params System.Object[] values)
        {
            // Filtered levels return before any string work is done.
            if( !IsLog(logType))
            {
                return;
            }

            // A message without values is no format string: its braces are doubled so that
            // formatting prints them as they are.
            if (values.Length == 0)
            {
                message = message.Replace("{", "{{").Replace("}", "}}");
            }
            // Stamping after the escape leaves the stamp's own text untouched, and placeholders in
            // a message with values survive until LogFormat fills them.
            message = AddTimeStamp(message);
            switch (logType)
            {
                case LogType.Debug:
                    // Each level gets its tag and a trailing newline before Unity formats the
                    // result with values.
                    message = "<DEBUG>" + message + "\n";
                    if (context != null)
                    {
                        UnityEngine.Debug.LogFormat(context, message, values);
                    }
                    else
                    {
                        UnityEngine.Debug.LogFormat(message, values);
                    }
                    break;

                case LogType.Info:
                    message = "<INFO>" + message + "\n";
                    if (context != null)
                    {
                        UnityEngine.Debug.LogFormat(context, message, values);
                    }
                    else
                    {
                        UnityEngine.Debug.LogFormat(message, values);
                    }
                    break;

                case LogType.Warn:
                    message = "<WARN>" + message + "\n";
                    if (context != null)
                    {
                        // Warnings and errors go through the matching Unity calls so the console
                        // shows them with warning or error severity.
                        UnityEngine.Debug.LogWarningFormat(context, message, values);
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarningFormat(message, values);
                    }
                    break;

                case LogType.Error:
                    message = "<ERROR>" + message + "\n";
                    if (context != null)
                    {
                        UnityEngine.Debug.LogErrorFormat(context, message, values);
                    }
                    else
                    {
                        UnityEngine.Debug.LogErrorFormat(message, values);
                    }
                    break;
            }
        }
    }
}

/*
 * Positional event arguments read by index; reads past the end, or on an instance built without
 * arguments, return null.
 */
using System.Collections.Generic;

namespace XFramework
{
    public class XEventParams
    {
        private IList<object> m_params;

        public XEventParams(params object[] argvs)
        {
            m_params = new List<object>(argvs);
        }

        public XEventParams()
        {

        }

        public object GetArgv(int index)
        {
            if (m_params == null || index >= m_params.Count)
            {
                return null;
            }

            return m_params[index];
        }

        public T GetArgv<T>(int index)
        {
            object obj = GetArgv(index);
            if (obj != null)
            {
                // A null or missing value gives default(T), e.g. 0 for int; a value of another
                // type throws InvalidCastException.
                return (T)obj;
            }

            return default(T);
        }

    }

}

/*
 * One lazily created shared instance per T, each closed generic type holding its own field;
 * non-public constructors work. Create replaces it, SetInstance swaps one in, and Destroy clears
 * it so the next read builds anew.
 */
using System;

namespace XFramework {
    public class XSingleton<T> where T : class {
        private static T m_instance = default (T);

        public static T Instance {
            get {
                if (m_instance == null) {
                    m_instance = Activator.CreateInstance(typeof(T), true) as T;
                } 

                return m_instance;
            }
        }

        public static T Create ()
        {
            m_instance = Activator.CreateInstance (typeof(T), true) as T;
            return m_instance;
        }

        public static void SetInstance (T t)
        {
            m_instance = t;
        }

        public static void Destroy ()
        {
            m_instance = default(T);
        }

    }
}

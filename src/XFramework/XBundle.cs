/*
 * String-keyed bag of mixed values built only through Create, which runs Init so the map exists.
 * Setters overwrite any earlier value under the key whatever its type; getters cast back and fall
 * back to the type's default.
 */
using System.Collections.Generic;

namespace XFramework
{
    public class XBundle
    {
        IDictionary<string, object> m_dataMap;

        private XBundle()
        {

        }

        private void Init()
        {
            m_dataMap = new Dictionary<string, object>();
        }

        public static XBundle Create()
        {
            XBundle bundle = new XBundle();
            bundle.Init();


            return bundle;
        }

        /// <summary>
        /// A missing key gives default: GetInt returns 0, GetBool false, GetString and GetBundle
        /// null. A value of another type throws InvalidCastException, e.g. SetString("n", "1") then
        /// GetInt("n").
        /// </summary>
        private T GetValue<T>(string key)
        {
            object value = m_dataMap.TryGet(key);

            if (!value.IsNull())
            {
                return (T)value;
            }

            return default(T);
        }

        public XBundle GetBundle(string key)
        {
            return GetValue<XBundle>(key);
        }

        public int GetInt(string key)
        {
            return GetValue<int>(key);
        }

        public string GetString(string key)
        {
            return GetValue<string>(key);
        }

        public bool GetBool(string key)
        {
            return GetValue<bool>(key);
        }

        public void SetBundle(string key, XBundle value)
        {
            m_dataMap.AddOrReplace(key, value);
        }

        public void SetInt(string key, int value)
        {
            m_dataMap.AddOrReplace(key, value);
        }

        public void SetString(string key, string value)
        {
            m_dataMap.AddOrReplace(key, value);
        }

        public void SetBool(string key, bool value)
        {
            m_dataMap.AddOrReplace(key, value);
        }

    }
}

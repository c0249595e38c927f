/*
 * Resolves which language to show and returns localized, formatted text for a key. The current
 * language comes from a saved player preference or, failing that, the device language. It is
 * narrowed to the languages registered with AddSupport, otherwise DefaultLanguage is used. Each
 * language's table is loaded from Resources on first use and kept in a dictionary for later
 * lookups. AddSupport calls must come before any lookup, or every language resolves to the
 * default.
 */
using UnityEngine;
using System.Collections;
using XFramework;
using System;
using System.Collections.Generic;

namespace XFramework
{
    public class XIl8NManager : XManager
    {
        private const string KeyLanguage = "language";

        private SystemLanguage m_defaultLanguage = SystemLanguage.English;

        public SystemLanguage DefaultLanguage
        {
            get { return m_defaultLanguage; }
            set { m_defaultLanguage = value; }
        }

        private IList<SystemLanguage> m_supportList;
        private IDictionary<SystemLanguage, XIl8N> m_il8nMap;

        public override void Init()
        {
            m_il8nMap = new Dictionary<SystemLanguage, XIl8N>();
            m_supportList = new List<SystemLanguage>();
        }

        private string Load(SystemLanguage language)
        {
            // Language files live under Resources/il8n and are named after the enum member, such
            // as il8n/English.
            TextAsset ta = Resources.Load<TextAsset>("il8n/" + language.ToString());
            if( ta == null )
            {
                XLog.Error("Load il8n {0} Error", language);
                return null;
            }
            return ta.text;
        }

        /// <summary>
        /// 添加支撑的语言包
        /// </summary>
        /// <param name="language"></param>
        public void AddSupport( SystemLanguage language )
        {
            m_supportList.Add(language);
        }

        /// <summary>
        /// 获取当前语言
        /// </summary>
        public SystemLanguage Language
        {
            get
            {
                // Read on every access, so a new value set through Language takes effect on the
                // next lookup.
                string lan = PlayerPrefs.GetString(KeyLanguage, string.Empty);
                if (string.IsNullOrEmpty(lan))
                {
                    lan = Application.systemLanguage.ToString();
                }
                return LanguageByString(lan);
            }
            set
            {
                PlayerPrefs.SetString(KeyLanguage, value.ToString());
            }
        }

        public SystemLanguage LanguageByString( string value )
        {
            SystemLanguage output = SystemLanguage.English;
            try
            {
                // Enum.Parse matches member names, so "French" parses; a name like "Frnch" throws
                // and lands in the catch.
                output = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), value);
                // A parsed but unregistered language, such as French when only English and Chinese
                // were added, also falls back to the default.
                if( !m_supportList.Contains(output) )
                {
                    output = DefaultLanguage;
                }
            }
            catch (System.Exception exp)
            {
                XLog.Error("language by string : {0} error : {1}", value, exp.Message);
                output = DefaultLanguage;
            }
            return output;
        }

        private XIl8N GetIl8N( SystemLanguage language)
        {
            XIl8N output = null;
            if( m_il8nMap.ContainsKey(language))
            {
                output = m_il8nMap[language];
            }
            else
            {
                // If the asset is missing, Load returns null and constructing from it throws;
                // ValueByKey catches that, and since nothing was cached the load is retried on the
                // next call.
                XIl8N il8N = new XIl8N(Load(language));
                m_il8nMap.Add(language, il8N);
                output = il8N;
            }
            return output;
        }

        /// <summary>
        /// “GetValueByKey” will be deprecated soon!
        /// </summary>
        /// <param name="key"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public string GetValueByKey(string key, params System.Object[] args)
        {
            return ValueByKey(key, args);
        }

        public string ValueByKey( string key, params System.Object[] args )
        {
            string output = string.Empty;
            try
            {
                XIl8N il8N = GetIl8N(Language);
                output = il8N.ValueByKey(key);
                // Values are format strings; text with a {0} placeholder but no args throws
                // FormatException, which also turns into "<Error>".
                output = string.Format(output, args);
            }
            catch (Exception exp)
            {
                XLog.Error("Value By Key ({0}) Error : {1}", key, exp.Message);
                output = "<Error>";
            }
            return output;
        }
    }
}

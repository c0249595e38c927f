/*
 * Builds a key-to-text table from a comma-separated language file and answers lookups on it; the
 * whole text is parsed once, in the constructor.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using XFramework;

namespace XFramework
{
    /// <summary>
    /// 多语言 for CSV
    /// </summary>
    public class XIl8N
    {
        private IDictionary<string, string> m_map;

        /// <summary>
        /// CSV 格式分析
        /// </summary>
        /// <param name="value"></param>
        public XIl8N( string value )
        {
            m_map = new Dictionary<string, string>();
            Parse(value);
        }

        private void Parse( string value )
        {
            StringReader reader = new StringReader(value);
            string line = string.Empty;
            while ((line = reader.ReadLine()) != null)
            {
                if( line.StartsWith("#") || string.IsNullOrEmpty(line))
                {
                    continue;
                }
                // 解释每行数据
                int index = line.IndexOf(',');
                this.Assert(index != -1, "Parse Il8N error");
                // Only the first comma splits: "title,Hi, there\nfriend" gives key "title" and a
                // value that keeps its comma and has the two characters backslash-n turned into a
                // real line break.
                string key = line.Substring(0, index);
                string excute = line.Substring(index + 1).Replace("\\n", "\n");
                // A repeated key is reported through Assert before the add is attempted.
                this.Assert(!m_map.ContainsKey(key), "Parse Il8N dump key : {0}", key);
                // 存放到 Map
                DictionaryExtension.TryAdd(m_map, key, excute);
            }
        }

        public string ValueByKey( string key )
        {
            return DictionaryExtension.TryGet(m_map, key);
        }
    }
}

/*
 * Dictionary helpers that check the key first instead of throwing on a missing or duplicate key;
 * the add, remove and replace helpers return the dictionary for chaining.
 */
using System.Collections.Generic;

namespace XFramework
{
    public static class DictionaryExtension
    {
        public static IDictionary<TKey, TValue> TryAdd<TKey, TValue>(this IDictionary<TKey, TValue> self, TKey key, TValue value)
        {
            // A duplicate key keeps its existing value.
            if (!self.ContainsKey(key))
            {
                self.Add(key, value);
            }
            return self;
        }

        public static IDictionary<TKey, TValue> TryRemove<TKey, TValue>(this IDictionary<TKey, TValue> self, TKey key)
        {
            if (self.ContainsKey(key))
            {
                self.Remove(key);
            }
            return self;
        }

        public static TValue TryGet<TKey, TValue>(this IDictionary<TKey, TValue> self, TKey key)
        {
            if (self.ContainsKey(key))
            {
                return self[key];
            }
            // A missing key gives null, 0 or false, which callers cannot tell apart from a stored
            // default.
            return default(TValue);
        }

        public static IDictionary<TKey, TValue> AddOrReplace<TKey, TValue>(this IDictionary<TKey, TValue> self, TKey key, TValue value)
        {
            self[key] = value;
            return self;
        }
    }
}

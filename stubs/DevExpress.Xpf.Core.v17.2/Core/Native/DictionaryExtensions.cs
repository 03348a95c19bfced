// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): helpers of DevExpress.Xpf.Core.Native for
// dictionaries. Only the members that the parts call are here.

using System.Collections.Generic;

namespace DevExpress.Xpf.Core.Native
{
    public static class DictionaryExtensions
    {
        /// <summary>Adds every pair to the dictionary; a key it holds already throws, as Add does.</summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            foreach (KeyValuePair<TKey, TValue> pair in pairs)
                dictionary.Add(pair.Key, pair.Value);
        }
    }
}

using System.Text;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dalritor.Core.Extensions
{
    public static class DictionaryExtension
    {
        private const char SERIALIZE_KEY_VALUE_SEPARATOR = '=';
        private const char SERIALIZE_ITEMS_SEPARATOR = '#';

        /// <summary>
        /// With replaceIfContains false an existing value is kept, and no duplicate-key exception
        /// is thrown.
        /// </summary>
        public static void Add<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value, bool replaceIfContains)
        {
            if (replaceIfContains || !dictionary.ContainsKey(key))
                dictionary[key] = value;
        }
        public static IDictionary<TKey, TValue> FilterByKey<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Func<TKey, bool> filterFunc)
        {
            // The result is a new Dictionary using the default key comparer, not the source's
            // comparer.
            return dictionary
                .Where(kvp => filterFunc(kvp.Key))
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        public static void AddIfNotContains<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (!dictionary.ContainsKey(key))
                dictionary.Add(key, value);
        }

        public static void IncrementCounter<TKey>(this IDictionary<TKey, int> dictionary, TKey key)
        {
            // A missing key starts counting at 1.
            if (dictionary.ContainsKey(key))
                dictionary[key] += 1;
            else
                dictionary.Add(key, 1);
        }

        public static int GetCounter<TKey>(this IDictionary<TKey, int> dictionary, TKey key)
        {
            int result;
            // TryGetValue leaves result at 0 on a miss, so absent keys read as zero.
            dictionary.TryGetValue(key, out result);
            return result;
        }

        public static void AddDistinct<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> anotherDictionary)
        {
            foreach (var item in anotherDictionary)
            {
                // Existing keys win. When anotherDictionary repeats a key, the first occurrence is
                // kept.
                if (!dictionary.ContainsKey(item.Key))
                    dictionary.Add(item);
            }
        }

        /// <summary>
        /// Keys and values are joined with '=' and items with '#'. Nothing is escaped, so text
        /// containing these characters cannot be split back unambiguously.
        /// </summary>
        public static string AsString(this IEnumerable<KeyValuePair<string, string>> source)
        {
            var serialized = new StringBuilder();
            foreach (var param in source)
            {
                var paramString = param.Key.SafeAppend(param.Value, SERIALIZE_KEY_VALUE_SEPARATOR);
                serialized.SafeAppend(paramString, SERIALIZE_ITEMS_SEPARATOR);
            }
            return serialized.ToString();
        }

        public static TValue MaybeGet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            TValue maybe;
            return dictionary.TryGetValue(key, out maybe) ? maybe : defaultValue;
        }

        /// <summary>
        /// The creator runs only on a miss, and its value is not stored.
        /// </summary>
        public static TValue MaybeGet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> defaultValueCreator)
        {
            TValue maybe;
            return dictionary.TryGetValue(key, out maybe) ? maybe : defaultValueCreator();
        }

        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> creator)
        {
            TValue value;
            if (dictionary.TryGetValue(key, out value))
                return value;

            // The created value is stored, so later calls with the same key return the same
            // instance.
            var createdValue = creator();
            dictionary[key] = createdValue;
            return createdValue;
        }

        /// <summary>
        /// Получить хранящиеся в multi-dictionary элементы по ключу
        /// </summary>
        /// <typeparam name="TKey">Type of Multi-dictionary keys</typeparam>
        /// <typeparam name="TValue">Type of Multi-dictionary values</typeparam>
        /// <param name="dictionary">The multi-dictionary</param>
        /// <param name="key">Key</param>
        /// <returns>All values that stored by the key or an empty array is the key doesn't exist in the dictionary</returns>
        public static IEnumerable<TValue> MultiGet<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key)
        {
            List<TValue> result;
            // A hit returns the stored list itself. A miss returns one shared empty array.
            return dictionary.TryGetValue(key, out result) ? result : DictionaryExtensionGeneric<TValue>.EmptyValueArray;
        }

        /// <summary>
        /// Получить хранящиеся в multi-dictionary элементы по ключу
        /// </summary>
        /// <typeparam name="TKey">Type of Multi-dictionary keys</typeparam>
        /// <typeparam name="TValue">Type of Multi-dictionary values</typeparam>
        /// <param name="dictionary">The multi-dictionary</param>
        /// <param name="key">Key</param>
        /// <returns>All values that stored by the key or an empty array is the key doesn't exist in the dictionary</returns>
        public static TValue[] MultiGet<TKey, TValue>(this IDictionary<TKey, TValue[]> dictionary, TKey key)
        {
            TValue[] result;
            return dictionary.TryGetValue(key, out result) ? result : DictionaryExtensionGeneric<TValue>.EmptyValueArray;
        }

        /// <summary>
        /// Получить хранящиеся в multi-dictionary элементы по ключу
        /// </summary>
        /// <typeparam name="TKey">Type of Multi-dictionary keys</typeparam>
        /// <typeparam name="TValue">Type of Multi-dictionary values</typeparam>
        /// <param name="dictionary">The multi-dictionary</param>
        /// <param name="key">Key</param>
        /// <returns>All values that stored by the key or an empty array is the key doesn't exist in the dictionary</returns>
        public static ReadOnlyCollection<TValue> MultiGet<TKey, TValue>(this IDictionary<TKey, ReadOnlyCollection<TValue>> dictionary, TKey key)
        {
            ReadOnlyCollection<TValue> result;
            return dictionary.TryGetValue(key, out result) ? result : DictionaryExtensionGeneric<TValue>.EmptyValueReadOnlyCollection;
        }

        /// <summary>
        /// The first value for a key creates that key's list.
        /// </summary>
        public static void MultiAdd<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            List<TValue> list;
            if (dictionary.TryGetValue(key, out list))
                list.Add(value);
            else
                dictionary[key] = new List<TValue> { value };
        }

        /// <summary>
        /// Invert one-to-many dictionary. For example, if source dictionary is
        /// { { "a": ["x", "y"] } }
        /// then inverted dictorionary will be
        /// { { "x": ["a"] },
        ///   { "y": ["a"] } }
        /// Indentical values of the key don't considered as duplicates.
        /// { { "a": ["x", "x"] } } -> { { "x": ["a", "a"] } }
        /// If you need to check for duplicates then do it manually before calling this extension.
        /// </summary>
        public static Dictionary<TValue, TKey[]> MultiInvert<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue[]>> dictionary)
        {
            var result = new Dictionary<TValue, List<TKey>>();
            foreach (var sourcePair in dictionary)
            {
                // Each value becomes a key, so a null element, or a null array, throws.
                foreach (var value in sourcePair.Value)
                    result.MultiAdd(value, sourcePair.Key);
            }
            return result.ToDictionary(pair => pair.Key, pair => pair.Value.ToArray());
        }

        public static Dictionary<TTarget, ReadOnlyCollection<TLink>> GetBacklinks<TTarget, TLink>(this IEnumerable<TLink> links,
                                                                                           Func<TLink, TTarget> getTargetOfLink,
                                                                                           IEqualityComparer<TTarget> equalityComparer = null)
        {
            // Each group list is wrapped in a ReadOnlyCollection without copying.
            return GetBacklinks(links, getTargetOfLink, collection => collection.AsReadOnly(), equalityComparer);
        }

        public static Dictionary<TTarget, TLinkCollection> GetBacklinks<TTarget, TLink, TLinkCollection>(this IEnumerable<TLink> links,
                                                                                       Func<TLink, TTarget> getTargetOfLink,
                                                                                       Func<List<TLink>, TLinkCollection> linkArrayPostProcess,
                                                                                       IEqualityComparer<TTarget> equalityComparer = null)
        {
            if (getTargetOfLink == null)
                throw new ArgumentNullException("getTargetOfLink");
            if (linkArrayPostProcess == null)
                throw new ArgumentNullException("linkArrayPostProcess");
            if (equalityComparer == null)
                equalityComparer = EqualityComparer<TTarget>.Default;
            // A null links sequence yields an empty dictionary that uses the same comparer.
            if (links == null)
                return new Dictionary<TTarget, TLinkCollection>(equalityComparer);

            var result = new Dictionary<TTarget, List<TLink>>(equalityComparer);
            foreach (var link in links)
            {
                var target = getTargetOfLink(link);
                // Links keep their input order within each target group.
                if (!result.ContainsKey(target))
                    result[target] = new List<TLink>();
                result[target].Add(link);
            }
            // The comparer is passed again so the returned dictionary matches keys the same way as
            // the grouping did.
            return result.ToDictionary(pair => pair.Key, pair => linkArrayPostProcess(pair.Value), equalityComparer);
        }
    }

    public static class DictionaryExtensionGeneric<TValue>
    {
        /// <summary>
        /// The array has zero length, so one instance per TValue can be shared by every miss
        /// without allocating.
        /// </summary>
        public static readonly TValue[] EmptyValueArray = new TValue[] { };
        public static readonly ReadOnlyCollection<TValue> EmptyValueReadOnlyCollection = new ReadOnlyCollection<TValue>(EmptyValueArray);
    }
}

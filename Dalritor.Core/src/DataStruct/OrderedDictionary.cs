/*
 * Dictionary that stores its entries in a list in insertion order, so enumeration, Keys, Values
 * and positional access follow that order. Every lookup is a linear scan of the list using the key
 * comparer, so cost grows with the number of entries. Key-based Add rejects duplicate keys, while
 * the key indexer setter replaces an existing entry in place or appends a new one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Represents a key-value collection that keeps track of the elements order.
    /// </summary>
    /// <typeparam name="TKey">Type of key in the dictionary.</typeparam>
    /// <typeparam name="TValue">Type of values in the dictionary.</typeparam>
    public sealed class OrderedDictionary<TKey, TValue> :
        IOrderedDictionary<TKey, TValue>
    {
        /// <summary>
        /// Used for all key matches; values are matched with the default comparer of TValue
        /// instead.
        /// </summary>
        private readonly IEqualityComparer<TKey> _comparer;

        public OrderedDictionary() : this(null)
        { }

        private readonly List<KeyValuePair<TKey, TValue>> _items = new List<KeyValuePair<TKey, TValue>>();

        /// <summary>
        /// Initializes a new instance of the OrderedDictionary class.
        /// </summary>
        /// <param name="comparer">
        /// Must be provided if <typeparamref name="TKey"/> type does not provide default comparison operation.
        /// </param>
        public OrderedDictionary(IEqualityComparer<TKey> comparer)
        {
            // A null comparer falls back to the default equality of TKey.
            _comparer = comparer ?? EqualityComparer<TKey>.Default;
        }

        #region IEnumerable<...> Implementation

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICollection<KeyValuePair<...>> Implementation

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            // Throws ArgumentException before adding when the key is present, even if the value
            // differs.
            if (FindItem(item.Key) >= 0)
                throw new System.ArgumentException("An element with the same key already exists in the OrderedDictionary");
            _items.Add(item);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            // Both key and value must match, so a known key paired with another value yields
            // false.
            return FindItem(item.Key, item.Value) >= 0;
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Copies the entries in list order.
            _items.CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when the stored value also matches; otherwise the entry stays and false
            // is returned.
            int itemIndex = FindItem(item.Key, item.Value);
            if (itemIndex >= 0)
            {
                _items.RemoveAt(itemIndex);
                return true;
            }
            return false;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
        {
            get { return false; }
        }

        #endregion

        public bool ContainsKey(TKey key)
        {
            return FindItem(key) >= 0;
        }

        public void Add(TKey key, TValue value)
        {
            Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        public bool Remove(TKey key)
        {
            int itemIndex = FindItem(key);
            if (itemIndex >= 0)
            {
                // RemoveAt shifts later entries down by one, so the remaining order is kept.
                _items.RemoveAt(itemIndex);
                return true;
            }
            return false;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            int itemIndex = FindItem(key);
            if (itemIndex >= 0)
            {
                value = _items[itemIndex].Value;
                return true;
            }
            // A missing key leaves value at its default, e.g. 0 for int or null for reference
            // types.
            value = default(TValue);
            return false;
        }

        public TValue this[TKey key]
        {
            get
            {
                int itemIndex = FindItem(key);
                if (itemIndex >= 0)
                    return _items[itemIndex].Value;
                // Unlike TryGetValue, reading a missing key through the indexer throws.
                throw new KeyNotFoundException();
            }
            set
            {
                int itemIndex = FindItem(key);
                // Replacing keeps the entry's position: setting existing key b in [a, b, c]
                // changes its value but leaves it second, while a new key d goes to the end.
                if(itemIndex >= 0)
                    _items[itemIndex] = new KeyValuePair<TKey, TValue>(key, value);
                else
                    _items.Add(new KeyValuePair<TKey, TValue>(key, value));
            }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                // Returns an array snapshot, so later changes to the dictionary are not reflected
                // in it.
                return _items.Select(it => it.Key).ToArray();
            }
        }

        public ICollection<TValue> Values
        {
            get
            {
                return _items.Select(it => it.Value).ToArray();
            }
        }

        /// <summary>
        /// Returns -1 unless an entry matches both key and value.
        /// </summary>
        public int IndexOf(KeyValuePair<TKey, TValue> item)
        {
            return FindItem(item.Key, item.Value);
        }

        public void Insert(int index, KeyValuePair<TKey, TValue> item)
        {
            // Places the pair at the given list position; entries from that index on shift one
            // place later.
            _items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        KeyValuePair<TKey, TValue> IList<KeyValuePair<TKey, TValue>>.this[int index]
        {
            get
            {
                return _items[index];
            }
            set
            {
                _items[index] = value;
            }
        }

        /// <summary>
        /// Find item by its key.
        /// </summary>
        /// <param name="key">Key to find.</param>
        /// <returns>Index of item or -1 if key not found.</returns>
        private int FindItem(TKey key)
        {
            // Returns the first matching index, or -1 when no key matches.
            return _items.FindIndex(it => _comparer.Equals(it.Key, key));
        }
        /// <summary>
        /// Find item by its key and value.
        /// </summary>
        /// <param name="key">Key to find.</param>
        /// <param name="value">Value to find.</param>
        /// <returns>Index of item or -1 if key not found.</returns>
        private int FindItem(TKey key, TValue value)
        {
            EqualityComparer<TValue> valueComparer = EqualityComparer<TValue>.Default;
            return _items.FindIndex(it => _comparer.Equals(it.Key, key) && valueComparer.Equals(it.Value, value));
        }
    }
}

/*
 * A fixed-capacity dictionary that records insertion order in a parallel list and evicts the
 * oldest key when an Add exceeds the capacity. Reads do not refresh a key's position, so eviction
 * is first-in, first-out. Every method and the Keys getter lock the same object.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
	public class ObjectCache<TKey, TValue>
	{
		private readonly object _lockObject = new object();
		private readonly int _size;
		private readonly Dictionary<TKey, TValue> _dictionary;
		private readonly List<TKey> _list;

		public ObjectCache(int size)
		{
			if (size < 1)
				throw new ArgumentOutOfRangeException(nameof (size));
			this._size = size;
			// One extra slot is reserved because Add briefly holds size + 1 entries before
			// trimming.
			this._dictionary = new Dictionary<TKey, TValue>(this._size + 1);
			this._list = new List<TKey>(this._size + 1);
		}

		public IEnumerable<TKey> Keys
		{
			get
			{
				lock (this._lockObject)
					return this._list.AsReadOnly();
			}
		}

		public void Add(TKey key, TValue value)
		{
			lock (this._lockObject)
			{
				// A duplicate key throws here, before the list changes. With size 2, adding A, B
				// and then C evicts A.
				this._dictionary.Add(key, value);
				this._list.Add(key);
				if (this._list.Count <= this._size)
					return;
				this._dictionary.Remove(this._list[0]);
				this._list.RemoveAt(0);
			}
		}

		public void Remove(TKey key)
		{
			lock (this._lockObject)
			{
				this._dictionary.Remove(key);
				this._list.Remove(key);
			}
		}

		public TValue Get(TKey id)
		{
			lock (this._lockObject)
			{
				TValue obj;
				return this._dictionary.TryGetValue(id, out obj) ? obj : default (TValue);
			}
		}

		public void Clear()
		{
			lock (this._lockObject)
			{
				this._dictionary.Clear();
				this._list.Clear();
			}
		}
	}
}

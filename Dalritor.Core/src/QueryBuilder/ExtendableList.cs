/*
 * Forwards every IList<T> operation to one inner List<T>. The members that add or remove items are
 * virtual, so a derived list can react to those changes. Reads, the indexer setter and enumeration
 * go straight to the inner list and skip any override.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dalritor.Core.QueryBuilder
{
    /// <summary>
    /// A list whose changing members are virtual, so a derived list can keep its items in step
    /// with an owner (see SqlColumnList).
    /// </summary>
    public class ExtendableList<T> : IList<T>
    {
        /// <summary>
        /// Derived lists can change this list directly, which skips their own overrides.
        /// </summary>
        protected List<T> List { get; }

        public ExtendableList()
        {
            List = new List<T>();
        }

        /// <summary>
        /// The items are copied at construction, so later changes to the source sequence are not
        /// seen.
        /// </summary>
        public ExtendableList(IEnumerable<T> items)
        {
            List = new List<T>(items);
        }

        public T this[int index]
        {
            get { return List[index]; }
            // This setter is not virtual, so a derived list is not told when an item is replaced
            // by index.
            set { List[index] = value; }
        }

        public int Count => List.Count;

        public bool IsReadOnly => false;

        public virtual void Add(T item)
        {
            List.Add(item);
        }

        /// <summary>
        /// The base AddRange does not call Add, so a derived list that overrides only Add misses
        /// items added here.
        /// </summary>
        public virtual void AddRange(IEnumerable<T> items)
        {
            List.AddRange(items);
        }

        public virtual void Insert(int index, T item)
        {
            List.Insert(index, item);
        }

        public virtual void RemoveAt(int index)
        {
            List.RemoveAt(index);
        }

        public virtual bool Remove(T item)
        {
            return List.Remove(item);
        }

        public virtual void Clear()
        {
            List.Clear();
        }

        public bool Contains(T item)
        {
            return List.Contains(item);
        }

        public int IndexOf(T item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            List.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

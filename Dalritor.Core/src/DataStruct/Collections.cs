/*
 * Keeps model member objects in two dictionaries, one keyed by Name and one by Id, so a member can
 * be found either way. Add, Remove and Clear update both dictionaries so they stay in step.
 * Enumeration and GetMembers read only the name-keyed dictionary. Clone builds a new collection by
 * cloning each member and passing it through Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    ///     属性集合
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class EntityMemberInfoCollection<T> : ICloneable, IEnumerable<T> where T : class, IModelPropertyInfo
    {
        /// <summary>
        ///     字典集合
        /// </summary>
        private readonly IDictionary<string, T> _items = new Dictionary<string, T>();

        /// <summary>
        /// Id-keyed index that mirrors _items, so each added member sits in both.
        /// </summary>
        private readonly IDictionary<int, T> _itemsInt = new Dictionary<int, T>();

        #region ICloneable 成员

        /// <summary>
        ///     克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            var copy = new EntityMemberInfoCollection<T>();
            // Each member must implement ICloneable or the cast throws InvalidCastException; going
            // through Add rebuilds both indexes in the copy.
            foreach (var item in _items.Values) copy.Add((T) ((ICloneable) item).Clone());
            return copy;
        }

        #endregion

        #region IEnumerable<T> 成员

        /// <summary>
        ///     枚举
        /// </summary>
        /// <returns></returns>
        public IEnumerator<T> GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }

        /// <summary>
        ///     匿名枚举
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        ///     添加属性
        /// </summary>
        /// <param name="member"></param>
        public void Add(T member)
        {
            // A repeated Name throws before the Id entry is written; a repeated Id throws after
            // the Name entry is already stored.
            _items.Add(member.Name, member);
            _itemsInt.Add(member.Id, member);
        }

        /// <summary>
        ///     移除属性
        /// </summary>
        /// <param name="member"></param>
        public void Remove(T member)
        {
            // Removal works by key, so any entry holding this Name or Id goes, even if it is a
            // different instance; keys that are absent are ignored.
            _items.Remove(member.Name);
            _itemsInt.Remove(member.Id);
        }

        /// <summary>
        ///     清除
        /// </summary>
        public void Clear()
        {
            _items.Clear();
            _itemsInt.Clear();
        }

        /// <summary>
        ///     获取属性
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public T GetMember(string name)
        {
            T m;
            // An unknown name gives null instead of an exception.
            return _items.TryGetValue(name, out m) ? m : null;
        }


        /// <summary>
        ///     获取属性
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T GetMember(int id)
        {
            T m;
            return _itemsInt.TryGetValue(id, out m) ? m : null;
        }

        /// <summary>
        ///     获取属性集合
        /// </summary>
        /// <returns></returns>
        public IEnumerable<T> GetMembers()
        {
            // Yields the same values as enumerating the collection itself.
            return _items.Values;
        }
    }

    /// <summary>
    ///     属性集合
    /// </summary>
    public class EntityPropertyInfoCollection : EntityMemberInfoCollection<IModelPropertyInfo>
    {
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.Collections.Generic
{
  /// <summary>
  /// Словарь, в котором можно хранить множество значений, соответствующих одному ключу.
  /// </summary>
  /// <typeparam name="TKey">Тип ключа.</typeparam>
  /// <typeparam name="TValue">Тип значения.</typeparam>
  public sealed class MultiDictionary<TKey, TValue> : IDictionary<TKey, IList<TValue>>
  {
    #region Methods: Public

    #region Method: Add

    /// <summary>
    /// Добавить данные в словарь.
    /// </summary>
    /// <param name="key">Ключ.</param>
    /// <param name="value">Значение.</param>
    public void Add(TKey key, IList<TValue> value)
    {
      // Items are appended to any list already under the key rather than replacing it; an empty
      // list adds no key, and a null list throws.
      foreach (var item in value)
      {
        AddSingleMap(key, item);
      }
    }

    /// <summary>
    /// Добавить данные в словарь.
    /// </summary>
    /// <param name="item">Значение.</param>
    public void Add(KeyValuePair<TKey, IList<TValue>> item)
    {
      // Same appending rule as Add(key, list); the pair's own list is never stored.
      foreach (var value in item.Value)
      {
        AddSingleMap(item.Key, value);
      }
    }

    /// <summary>
    /// Добавить данные в словарь.
    /// </summary>
    /// <param name="key">Ключ.</param>
    /// <param name="item">Значение.</param>
    public void Add(TKey key, TValue item)
    {
      AddSingleMap(key, item);
    }
    #endregion

    #region Method: Clear

    /// <summary>
    /// Очистить словарь.
    /// </summary>
    public void Clear()
    {
      _map.Clear();
    }
    #endregion

    #region Method: Count

    /// <summary>
    /// Кол-во пар в словаре.
    /// </summary>
    public int Count
    {
      // Counts keys, not values: two values under one key give 1.
      get { return _map.Count; }
    }
    #endregion

    #region Method: IsReadOnly

    /// <summary>
    /// Признак неизменяемости словаря. Не поддерживается.
    /// </summary>
    public bool IsReadOnly
    {
      get
      {
        // Any caller that reads this through ICollection gets the exception, so it cannot be used
        // to test whether the dictionary is writable.
        throw new NotSupportedException("This operation is not supported.");
      }
    }
    #endregion

    #region Method: Contains

    /// <summary>
    /// Есть ли в словаре пара ключ-значение.
    /// </summary>
    /// <param name="item">Пара ключ-значение.</param>
    public bool Contains(KeyValuePair<TKey, IList<TValue>> item)
    {
      return _map.ContainsKey(item.Key) && _map.ContainsValue(item.Value);
    }

    /// <summary>
    /// Есть ли в словаре записи по ключу.
    /// </summary>
    /// <param name="key">Ключ.</param>
    public bool ContainsKey(TKey key)
    {
      return _map.ContainsKey(key);
    }
    #endregion

    #region Method: GetEnumerator (generic)

    IEnumerator<KeyValuePair<TKey, IList<TValue>>> IEnumerable<KeyValuePair<TKey, IList<TValue>>>.GetEnumerator()
    {
      return _map.GetEnumerator();
    }
    #endregion

    #region Method: GetEnumerator

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _map.GetEnumerator();
    }
    #endregion

    #region Method: Remove (TKey)

    /// <summary>
    /// Удалить элемент по ключу.
    /// </summary>
    /// <param name="key">Ключ.</param>
    public bool Remove(TKey key)
    {
      return _map.Remove(key);
    }
    #endregion

    #region Method: Remove (KeyValuePair)

    /// <summary>
    /// Удалить пару ключ-значение.
    /// </summary>
    /// <param name="item">Пара ключ-значение.</param>
    public bool Remove(KeyValuePair<TKey, IList<TValue>> item)
    {
      // Only the key is used, so the whole list under it is removed even when it differs from
      // item.Value.
      return Remove(item.Key);
    }
    #endregion

    #region Method: TryGetValue

    /// <summary>
    /// Попытаться получить значения.
    /// </summary>
    /// <param name="key">Ключ.</param>
    /// <param name="value">Список значений по ключу.</param>
    public bool TryGetValue(TKey key, out IList<TValue> value)
    {
      return _map.TryGetValue(key, out value);
    }
    #endregion    

    #region Method: Indexer

    /// <summary>
    /// Доступ к элементу по ключу.
    /// </summary>
    /// <param name="key">Ключ.</param>
    public IList<TValue> this[TKey key]
    {
      get
      {
        // A missing key throws KeyNotFoundException; TryGetValue avoids that.
        return _map[key];
      }
      set
      {
        // Unlike Add, this replaces the whole list and stores the caller's instance, so later
        // changes to that list show up here.
        _map[key] = value;
      }
    }
    #endregion

    #region Property: Keys

    /// <summary>
    /// Коллекция ключей.
    /// </summary>
    public ICollection<TKey> Keys
    {
      get { return _map.Keys; }
    }
    #endregion

    #region Property: Values

    /// <summary>
    /// Коллекция значений.
    /// </summary>
    public ICollection<IList<TValue>> Values
    {
      get { return _map.Values; }
    }
    #endregion

    #region Method: CopyTo

    /// <summary>
    /// Скопировать коллекцию в массив.
    /// </summary>
    /// <param name="array">Массив.</param>
    /// <param name="arrayIndex">Индекс в массиве, с которого начинается копирование.</param>
    public void CopyTo(KeyValuePair<TKey, IList<TValue>>[] array, int arrayIndex)
    {
      ((ICollection<KeyValuePair<TKey, IList<TValue>>>)_map).CopyTo(array, arrayIndex);
    }
    #endregion

    #endregion

    #region Properties

    #region Property: AllValues

    /// <summary>
    /// Все значения без привязки к ключу
    /// </summary>
    public IEnumerable<TValue> AllValues
    {
      get
      {
        // This is evaluated lazily on each enumeration, so it reflects changes made after the
        // property was read; changing the map during enumeration throws.
        return _map.Values.SelectMany(values => values);
      }
    }
    #endregion

    #endregion

    #region Private fields

    private readonly Dictionary<TKey, IList<TValue>> _map = new Dictionary<TKey, IList<TValue>>();

    #endregion

    #region Private methods

    #region Method: AddSingleMap
    
    /// <summary>
    /// Добавить значение по ключу в словарь.
    /// </summary>
    /// <param name="key">Ключ.</param>
    /// <param name="item">Добавляемое значение.</param>
    private void AddSingleMap(TKey key, TValue item)
    {
      IList<TValue> list;
      // The list is created on the first value for a key, so the Add methods never leave a key
      // with an empty list.
      if (!_map.TryGetValue(key, out list))
      {
        list = new List<TValue>();
        _map.Add(key, list);
      }
      // Values are appended in call order and duplicates are kept.
      list.Add(item);
    }
    #endregion

    #endregion
  }
}

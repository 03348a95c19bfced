using System.Collections.Generic;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Словарь, сохраняющий порядок добавления элементов; элементы доступны и по индексу.
    /// </summary>
    public interface IOrderedDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IList<KeyValuePair<TKey, TValue>>
    {
    }
}

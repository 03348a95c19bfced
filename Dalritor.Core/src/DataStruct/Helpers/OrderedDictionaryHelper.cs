using System;
using System.Collections.Generic;

using Dalritor.DataStruct;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    /// Builds OrderedDictionary instances from sequences, keeping the source order.
    /// </summary>
    public static class OrderedDictionaryHelper
    {
	    /// <summary>
        /// Создает на основании последовательности OrderedDictionary&lt;TKey,TValue&gt; согласно указанной функции-селектору ключей.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><c>source</c>, <c>keySelector</c> или <c>elementSelector</c> имеет значение <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException">Функция <c>keySelector</c> создает повторяющийся ключ для двух элементов.</exception>
        public static OrderedDictionary<TKey, TElement> ToOrderedDictionary<TSource, TKey, TElement>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TElement> elementSelector)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (keySelector == null) throw new ArgumentNullException("keySelector");
            if (elementSelector == null) throw new ArgumentNullException("elementSelector");

            var dict = new OrderedDictionary<TKey, TElement>();
            // The source is enumerated only once, and entries keep its order. A duplicate key
            // makes Add throw part way through, as the documented ArgumentException states.
            foreach (var s in source)
                dict.Add(keySelector(s), elementSelector(s));
            return dict;
        }
    }
}

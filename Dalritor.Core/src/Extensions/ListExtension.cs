/*
 * Edits lists in place: removal by predicate or by listed items, value replacement, content
 * replacement, and disposal of items before clearing.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.Extensions
{
    public static class ListExtension
    {
        public static void RemoveWhere<T>(this IList<T> collection, Func<T, bool> condition)
        {
            if (condition == null)
                throw new ArgumentNullException("condition");

            // The index advances only when nothing is removed, since RemoveAt shifts later items
            // down: removing 2 from [1,2,2,3] removes at index 1 twice.
            for (int i = 0; i < collection.Count; )
            {
                if (condition(collection[i]))
                    collection.RemoveAt(i);
                else
                    i++;
            }
        }

        public static void RemoveMany<T>(this IList<T> list, IEnumerable<T> itemsToRemove)
        {
            // Each Remove drops only the first match, so one occurrence is removed per listed
            // item.
            foreach (var item in itemsToRemove)
                list.Remove(item);
        }

        public static void ReplaceAll<T>(this IList<T> list, T oldValue, T newValue)
        {
            for (int index = 0; index < list.Count; index++)
            {
                if (EqualityComparer<T>.Default.Equals(list[index], oldValue))
                    list[index] = newValue;
            }
        }

        public static void CopyFrom<T>(this List<T> list, IEnumerable<T> copyFromList)
        {
            // Clearing first means list.CopyFrom(list) leaves the list empty.
            list.Clear();
            list.AddRange(copyFromList);
        }

        public static void DisposeItemsAndClear<T>(this List<T> list)
        {
            foreach (var item in list)
                (item as IDisposable)?.Dispose();
            list.Clear();
        }
    }
}

/*
 * Adds helpers for ICollection that skip nulls or items already present, or add a whole sequence
 * item by item. The distinct variants use the element type's default equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.Extensions
{
    public static class CollectionExtension
    {
        public static void AddIfNotNull<T>(this ICollection<T> collection, T value) where T : class
        {
            if (value == null)
            {
                return;
            }
            collection.Add(value);
        }

        public static void AddDistinct<T>(this ICollection<T> collection, T value)
        {
            if (!collection.Contains(value))
            {
                collection.Add(value);
            }
        }

        public static void AddRangeDistinct<T>(this ICollection<T> collection, IEnumerable<T> values)
        {
            // Example: collection [1, 2] and values [2, 3, 3] give distinct [2, 3], then Except
            // leaves [3], so the collection ends as [1, 2, 3].
            var distinctValues = values.Distinct();
            if (collection.Empty())
            {
                collection.AddRange(distinctValues);
            }
            else
            {
                // ToList gathers the items before any Add, so the collection is not changed while
                // Except still reads it; Except also drops repeats on its own.
                var valuesToAdd = distinctValues.Except(collection).ToList();
                collection.AddRange(valuesToAdd);
            }
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> itemsToAdd)
        {
            foreach (var itemToAdd in itemsToAdd)
            {
                collection.Add(itemToAdd);
            }
        }
    }
}

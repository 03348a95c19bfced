/*
 * Finds the largest or smallest element of an untyped list by comparing the elements as
 * IComparable and skipping nulls. A null list gives null, and a list with only nulls gives null.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    internal static class ListEvaluator
    {
        public static Object Max(IList<Object> values)
        {
            if (values == null) return null;
            // The first element seeds the result, so an empty list throws. Any element that isn't
            // IComparable makes its cast throw.
            var result = (IComparable) values[0];

            for (int i = 1; i < values.Count; i++)
            {
                // A null result is replaced by the next element, which skips leading nulls; e.g.
                // [null, 3, 7] gives 3 at index 1, then 7 because 3.CompareTo(7) < 0.
                if (result == null)
                    result = (IComparable) values[i];
                else if ((result != null) && (values[i] != null) && (result.CompareTo(values[i]) < 0))
                    result = (IComparable) values[i];
            }
            return result;
        }

        public static Object Min(IList<Object> values)
        {
            if (values == null) return null;
            var result = (IComparable)values[0];

            for (int i = 1; i < values.Count; ++i)
            {
                // Mirrors Max with the comparison reversed; e.g. [5, null, 2] keeps 5 past the
                // null, then picks 2 because 5.CompareTo(2) > 0.
                if (result == null)
                    result = (IComparable) values[i];
                else if ((result != null) && (values[i] != null) && (result.CompareTo(values[i]) > 0))
                    result = (IComparable) values[i];
            }
            return result;
        }
    }
}

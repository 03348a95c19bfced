/*
 * Walks up a detail's Parent chain to find the nearest detail that matches a condition. The typed
 * overload passes a type test to the predicate overload and casts what it returns.
 */
using System;

namespace Dalritor.Toir.Interfaces.Entity
{
    public static class DetailExtensions
    {
        public static T FindParentDetail<T>(this IDetail item) where T:IDetail
        {
            return (T) FindParentDetail(item, detail => detail is T);
        }

        /// <summary>
        /// The starting detail is tested before its parents; a null start or no match returns null.
        /// </summary>
        public static IDetail FindParentDetail(this IDetail item, Func<IDetail, bool> predicate)
        {
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            var detail = item;
            while (detail != null)
            {
                if (predicate(detail))
                {
                    return detail;
                }

                detail = detail.Parent;
            }

            return null;
        }
    }
}

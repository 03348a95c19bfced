/*
 * Wraps a one-argument function so each result is stored in a caller-supplied dictionary and
 * reused for the same key. Both arguments are checked for null when the wrapper is built, not when
 * it is called.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.Extensions
{
    public static class FunctionExtension
    {
        public static Func<TKey, TResult> Memoize<TKey, TResult>(this Func<TKey, TResult> func,
            IDictionary<TKey, TResult> cache)
        {
            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }

            if (cache == null)
            {
                throw new ArgumentNullException(nameof(cache));
            }

            return key =>
            {
                if (cache.TryGetValue(key, out var result))
                {
                    return result;
                }

                result = func(key);
                // A miss stores the result even if it is null or default, so later calls with this
                // key return it without calling func again.
                cache[key] = result;
                return result;
            };
        }
    }
}

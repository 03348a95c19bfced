/*
 * Extension helpers over sequences: iteration, null-or-empty checks, appending and excluding
 * items, chunking, index search, random sampling, merging two sorted sequences, and counting
 * checks that read at most two elements. The methods share no state, and each call stands alone.
 * Most results are lazy LINQ queries or iterator blocks, so their work runs only when the caller
 * enumerates them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Dalritor.Core.Extensions
{
    public static class EnumerableExtension
    {
        /// <summary>
        ///     Выполняет действие над каждым элементом последовательности
        /// </summary>
        /// <param name="source">Исходная последовательность</param>
        /// <param name="action">Действие</param>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var e in source)
                action(e);
        }

        /// <summary>
        ///     Проверяет является ли значение коллекции установленным:
        ///     Не равно null и содержит не null элементы
        ///     Если additionalItemSetChecker не задан - то проверяет только на null
        /// </summary>
        /// <typeparam name="T">Представляет тип элементов коллекции</typeparam> 
        /// <param name="o">Проверяемый объект</param> 
        /// <param name="additionalItemSetChecker">Дополнительный Проверки для элемента</param>
        public static bool IsSet<T>(this IEnumerable<T> o, Func<T, bool> additionalItemSetChecker = null)
        {
            // By default an element counts only when it is non-null; a given checker adds to that
            // test and never replaces it.
            var checkAction = new Func<T, bool>(e => e != null);
            checkAction = additionalItemSetChecker == null
                ? checkAction
                : (e => e != null && additionalItemSetChecker(e));

            // True once any element passes, so [null, x] counts as set, while an empty or all-null
            // collection does not.
            return (o != null) && o.Any(e => checkAction(e));
        }

        public static bool IsSet<T>(this IEnumerable<T> o) => o != null && o.Any();

        /// <summary>
        /// Calls the non-generic Any below, because LINQ's Any needs IEnumerable&lt;T&gt;.
        /// </summary>
        public static bool IsSet(this IEnumerable o) => o != null && o.Any();

        public static bool Empty<T>(this IEnumerable<T> source)
        {
            // Reads at most one element, so it stops early even on a long sequence.
            return source.Any() == false;
        }

        public static IEnumerable<T> Append<T>(this IEnumerable<T> source, params T[] tail)
        {
            // Concat is lazy, so the tail is appended only when the result is enumerated.
            return source.Concat(tail);
        }

        public static IEnumerable<T> Prepend<T>(this IEnumerable<T> source, params T[] head)
        {
            return head.Concat(source);
        }

        public static bool ContainsAny<T>(this IEnumerable<T> source, IEnumerable<T> values)
        {
            // Intersect uses the default equality comparer and stops at the first shared element.
            return source.Intersect(values).Any();
        }

        /// <summary>
        /// Groups elements in order into lists of maxChunkSize; the last list holds the rest, e.g.
        /// five items with size 2 give [a,b], [c,d], [e].
        /// </summary>
        public static IEnumerable<IEnumerable<T>> SplitIntoChunks<T>(this IEnumerable<T> source, int maxChunkSize)
        {
            // This is an iterator method, so the check runs only when enumeration starts, not when
            // the method is called.
            if (maxChunkSize < 1)
            {
                throw new ArgumentOutOfRangeException("source", maxChunkSize, "Размер должен быть больше нуля");
            }
            var list = new List<T>();
            foreach (var x in source)
            {
                list.Add(x);
                if (list.Count >= maxChunkSize)
                {
                    yield return list;
                    // A new list is needed after each yield, because the yielded one now belongs
                    // to the caller and must not be cleared or reused.
                    list = new List<T>();
                }
            }
            if (list.Count > 0)
                yield return list;
        }

        /// <summary>
        /// Returns the zero-based position of the first match, e.g. 2 for "c" in [a, b, c, c], or
        /// defaultIndex if nothing matches.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate, int defaultIndex = -1)
        {
            int i = 0;
            foreach (T x in source)
            {
                if (predicate(x))
                {
                    return i;
                }
                i++;
            }
            return defaultIndex;

        }

        public static IEnumerable<T> Except<T>(this IEnumerable<T> enumerable, params T[] itemsToExcept)
        {
            // The cast makes this bind to LINQ's set-based Except and not call itself again;
            // duplicates in the source are also dropped from the result.
            return enumerable.Except((IEnumerable<T>)itemsToExcept);
        }

        public static bool In<T>(this T obj, params T[] objects)
        {
            return objects.Contains(obj);
        }

        public static bool Any(this IEnumerable source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // The non-generic IEnumerator does not implement IDisposable, so disposal is checked
            // at runtime in finally.
            IEnumerator enumerator = null;
            try
            {
                enumerator = source.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    return true;
                }
            }
            finally
            {
                var disposable = enumerator as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            return false;
        }

        public static IEnumerable<T> GetRandomDistinctElements<T>(this IEnumerable<T> collection, int numberOfElements, System.Random random = null)
        {
            if (random == null)
            {
                random = new System.Random();
            }

            // Each element gets a random key and the elements are sorted by it; the first
            // numberOfElements are taken, so each source position is picked at most once. A count
            // larger than the source returns all elements shuffled. The keys are drawn anew on
            // each enumeration.
            return collection.Select(element => new Tuple<double, T>(random.NextDouble(), element)).OrderBy(tuple => tuple.Item1).Take(numberOfElements).
            Select(tuple => tuple.Item2);
        }

        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> source)
        {
            // Copies the source into a list, so later changes to the source do not show.
            return new ReadOnlyCollection<T>(source.ToList());
        }

        /// <summary>
        /// Both inputs must already be sorted by getValue; a null side yields the other side
        /// unchanged.
        /// </summary>
        public static IEnumerable<T> Merge<T, TValue>(this IEnumerable<T> x, IEnumerable<T> y, Func<T, TValue> getValue, IComparer<TValue> compareValues = null)
        {
            if (x == null && y == null)
                return Enumerable.Empty<T>();

            if (x == null)
                return y;

            if (y == null)
                return x;

            return x.InternalMerge(y, getValue, compareValues ?? Comparer<TValue>.Default);
        }

        /// <summary>
        /// A two-way merge: the smaller current value is yielded each time, and on equal values x
        /// comes first, so x=[1,3], y=[2,3] gives 1, 2, 3 from x, then 3 from y.
        /// </summary>
        private static IEnumerable<T> InternalMerge<T, TValue>(this IEnumerable<T> x, IEnumerable<T> y, Func<T, TValue> getValue, IComparer<TValue> compareValues)
        {

            var xEnumerator = x.GetEnumerator();
            var yEnumerator = y.GetEnumerator();
            T xItem = default(T), yItem = default(T);
            TValue xValue = default(TValue), yValue = default(TValue);

            bool xHasItem = xEnumerator.MoveNext();
            bool yHasItem = yEnumerator.MoveNext();

            if (xHasItem)
            {
                xItem = xEnumerator.Current;
                xValue = getValue(xItem);
            }
            if (yHasItem)
            {
                yItem = yEnumerator.Current;
                yValue = getValue(yItem);
            }

            while (xHasItem && yHasItem)
            {
                if (compareValues.Compare(xValue, yValue) <= 0)
                {
                    yield return xItem;
                    xHasItem = xEnumerator.MoveNext();
                    if (xHasItem)
                    {
                        xItem = xEnumerator.Current;
                        xValue = getValue(xItem);
                    }
                }
                else
                {
                    yield return yItem;
                    yHasItem = yEnumerator.MoveNext();
                    if (yHasItem)
                    {
                        yItem = yEnumerator.Current;
                        yValue = getValue(yItem);
                    }
                }
            }

            // Once one side runs out, the rest of the other side is yielded without calling
            // getValue.
            while (xHasItem)
            {
                xItem = xEnumerator.Current;
                yield return xItem;
                xHasItem = xEnumerator.MoveNext();
            }
            while (yHasItem)
            {
                yItem = yEnumerator.Current;
                yield return yItem;
                yHasItem = yEnumerator.MoveNext();
            }
        }


        public static bool MoreThanOne<TSource>(this IEnumerable<TSource> enumerable)
        {
            using (IEnumerator<TSource> enumerator = enumerable.GetEnumerator())
            {
                // Reads no more than two elements, so an unbounded sequence with at least two
                // items still returns.
                return enumerator.MoveNext() && enumerator.MoveNext();
            }
        }

        public static bool MoreThanOne<TSource>(this IEnumerable<TSource> enumerable, Func<TSource, bool> predicate)
        {
            using (IEnumerator<TSource> enumerator = enumerable.Where(predicate).GetEnumerator())
            {
                return enumerator.MoveNext() && enumerator.MoveNext();
            }
        }

        public static bool OnlyOne<TSource>(this IEnumerable<TSource> enumerable)
        {
            using (IEnumerator<TSource> enumerator = enumerable.GetEnumerator())
            {
                // True only if the first MoveNext succeeds and the second fails, so both empty and
                // two or more give false.
                return enumerator.MoveNext() && !enumerator.MoveNext();
            }
        }

        public static bool OnlyOne<TSource>(this IEnumerable<TSource> enumerable, Func<TSource, bool> predicate)
        {
            using (IEnumerator<TSource> enumerator = enumerable.Where(predicate).GetEnumerator())
            {
                return enumerator.MoveNext() && !enumerator.MoveNext();
            }
        }

        /// <summary>
        /// Wraps the item in a one-element list; a null item gives a list that holds null.
        /// </summary>
        public static IEnumerable<T> ToEnumerable<T>(this T item) => new List<T>() {item};
    }
}

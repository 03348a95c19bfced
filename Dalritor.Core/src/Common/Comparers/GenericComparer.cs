/*
 * Adapts a comparison function to IComparer<T>; Compare returns the function's result unchanged,
 * so its sign convention is the caller's.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.Common.Comparers
{
    /// <summary>
    /// Сравнивает элементы заданной функцией сравнения.
    /// </summary>
    public class GenericComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int> _compare;

        public GenericComparer(Func<T, T, int> compare)
        {
            _compare = compare;
        }

        public int Compare(T x, T y)
        {
            return _compare(x, y);
        }
    }
}

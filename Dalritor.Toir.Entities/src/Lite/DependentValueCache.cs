/*
 * Computes a value from an argument once, on first demand, and keeps it.
 */
using System;

namespace Dalritor.Toir.Entities.Lite
{
    public class DependentValueCache<TArg, TValue>
        where TArg : class
        where TValue: class
    {
        public DependentValueCache(Func<TArg, TValue> func)
        {
            if (func == null) throw new ArgumentNullException(nameof(func));

            _func = func;
        }

        private Func<TArg, TValue> _func;

        public TArg Argument { get; set; }

        private bool   _valueSet;
        private TValue  _value;

        /// <summary>
        /// The first read with a non-null Argument calls the function and caches its result, even a
        /// null one. Example: Argument = A, a read gives f(A); after Argument = B, a read still
        /// gives f(A).
        /// </summary>
        public TValue Value
        {
            get
            {
                if (_valueSet) return _value;

                var arg = Argument;
                if (arg == null) return null;

                _value    = _func(arg);
                _valueSet = true;
                _func = null;
                return _value;
            }
        }
    }
}

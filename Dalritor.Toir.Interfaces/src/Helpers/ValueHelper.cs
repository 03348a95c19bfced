/*
 * Null-tolerant helpers for IValue: sign tests, comparison, min and max, arithmetic, and
 * conversion to and from decimal. Each one delegates to the comparer, zero or converter of the
 * value's own IValueType. CalculateTotals combines a set of dated values into a single result
 * chosen by CounterValueKind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalritor.Toir.Interfaces.Entity; 


namespace Dalritor.Toir.Interfaces.Helpers
{
    public static class ValueHelper
    {        
        /// <summary>
        /// Null is neither positive nor negative; any other value is compared with its type's Zero.
        /// </summary>
        public static bool IsPositive(this IValue value)
        {
            if (value == null)
            {
                return false;
            }

            var zero = value.ValueType.Zero;
            var comparer = value.ValueType.Comparer;

            return comparer.Compare(value, zero) > 0;
        }

        public static bool IsNegative(this IValue value)
        {
            if (value == null)
            {
                return false;
            }

            var zero = value.ValueType.Zero;
            var comparer = value.ValueType.Comparer;

            return comparer.Compare(value, zero) < 0;
        }

        public static int Compare(this IValue x, IValue y)
        {
            if (x == null && y == null)
            {
                return 0;
            }

            // When one side is null, the non-null side's comparer receives the null, so that
            // comparer decides how null orders.
            var vt = (x ?? y).ValueType;
            return vt.Comparer.Compare(x, y);
        }

        public static bool Equals(IValue x, IValue y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            var vt = (x ?? y).ValueType;
            return vt.EqualityComparer.Equals(x, y);
        }        

        public static IValue Min(params IValue[] values)
        {
            IValue res = null;
            // A leading null is replaced by the next element and later nulls are skipped, so
            // Min(null, 5, 3) returns 3; an empty or all-null array returns null, and on a tie the
            // earlier value is kept.
            foreach (var value in values)
            {
                if (res == null)
                {
                    res = value;
                    continue;
                }

                if (value != null && Compare(value, res) < 0)
                {
                    res = value;
                }
            }

            return res;
        }

        public static IValue Max(params IValue[] values)
        {
            IValue res = null;
            foreach (var value in values)
            {
                if (res == null)
                {
                    res = value;
                    continue;
                }

                if (value != null && Compare(value, res) > 0)
                {
                    res = value;
                }
            }

            return res;
        }      
    
        public static IValue Subtract(IValue x, IValue y)
        {
            // A null x gives the negated y, so Subtract(null, 4) is -4; a null y is passed on to
            // x.Subtract.
            if (x != null) return x.Subtract(y);

            if (y != null) return y.Negate();

            return null;
        }

        public static IValue Add(IValue x, IValue y)
        {
            if (x != null) return x.Add(y);

            // A null x returns the y instance itself.
            if (y != null) return y;

            return null;
        }
        
        public static IValue MaybeConvert(this IValueType valueType, decimal? source)
        {
            // Only range and overflow failures are mapped to the type's IncorrectValue; any other
            // exception from the converter propagates.
            try
            {
                return valueType.Converter.Convert(source);
            }
            catch (ArgumentOutOfRangeException)
            {
                return valueType.IncorrectValue;
            }
            catch (OverflowException)
            {
                return valueType.IncorrectValue;
            }
        }

        public static IValue GetValue(decimal? source, IValueType valueType)
        {
            if (valueType == null) throw new ArgumentNullException(nameof(valueType));

            // Unlike the counter overloads, a null source returns null here without calling the
            // converter.
            return !source.HasValue ? 
                null :
                MaybeConvert(valueType, source);
        }

        public static IValue GetValue(decimal? source, ICounter counter)
        {
            // A missing counter, class or value type yields null; a null source is still passed to
            // the converter.
            var valueType = counter?.CounterClass?.ValueType;
            if (valueType == null) return null;

            return MaybeConvert(valueType, source);
        }

        public static IValue GetValue(this decimal? source, ICounterClass counterClass)
        {
            var valueType = counterClass?.ValueType;
            if (valueType == null) return null;

            return MaybeConvert(valueType, source);
        }

        public static decimal? ValueToDecimal(this IValue value)
        {
            return value?.ValueType.Converter.ConvertBack(value);
        }

        /// <summary>
        /// For Increment, all values are summed through Add, so 2 and 3 give 5 and an empty input
        /// gives null. For Total and Remainder, the value with the latest date wins: (10, day 1)
        /// and (15, day 2) give 15.
        /// </summary>
        public static IValue CalculateTotals(IEnumerable<Tuple<IValue, DateTime?>> values, CounterValueKind cellType)
        {
            // перерасчитываем остатки — только наращения и последние общие значения
            switch (cellType)
            {
                case CounterValueKind.Increment:
                    IValue totalIncrements = null;
                    foreach (var w in values)
                    {
                        totalIncrements = Add(totalIncrements, w.Item1);
                    }
                    return totalIncrements;

                case CounterValueKind.Total:
                case CounterValueKind.Remainder:
            
                    // OrderBy is stable and puts null dates first, so among equal dates the one
                    // that comes last in the input is returned.
                    return values.OrderBy(tuple => tuple.Item2).Select(tuple => tuple.Item1).LastOrDefault();

                default:
                    throw new InvalidEnumArgumentException("Invalid CounterValueKind member for cellType");
            }
        }

    }
}

/*
 * Wraps an HoursDuration built from a TimeSpan as an IValue of the "HoursDuration" value type,
 * with arithmetic done on the underlying TimeSpan. Converter reads and writes decimals laid out as
 * hours, then two digits of minutes and two of seconds after the point, while SystemTypeConverter
 * stores the duration as a long tick count, matching ValueType's SystemType of long. The static
 * helper instances must stay declared before ValueType, since static fields initialize in textual
 * order. Equals(IValue) and CompareTo compare TimeSpans, while Equals(object), hashing, the
 * operators and the nested comparers rely on HoursDuration's own members.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Dalritor.DataStruct.Durations;
using Dalritor.Toir.Interfaces.Algorithm;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Value
{
    /// <summary>
    /// Value holding hours duration.
    /// <see cref="_converterInstance"/>
    /// <see cref="_systemTypeConverterInstance"/>
    /// <see cref="ValueType"/>
    /// </summary>
    public sealed class HoursDurationValue : IValue, IEquatable<IValue>, IComparable<IValue> 
    {
        /// <summary>
        /// Comparer
        /// </summary>
        private class Comparer : IComparer<IValue>
        {
            /// <inheritdoc cref="IComparer{T}.Compare"/>
            public int Compare(IValue x, IValue y)
            {
                // Null and foreign IValue types both cast to null and are treated alike below.
                var valueX = x as HoursDurationValue;
                var valueY = y as HoursDurationValue;

                if (valueX == null && valueY == null)
                {
                    return 0;
                }

                if (valueX == null)
                {
                    // Null or foreign values sort before every HoursDurationValue, consistent with
                    // CompareTo returning 1 against them.
                    return -1;
                }

                if (valueY == null)
                {
                    return 1;
                }

                return valueX.Value.CompareTo(valueY.Value);
            }
        }

        /// <summary>
        /// EqualityComparer
        /// </summary>
        private class EqualityComparer : IEqualityComparer<IValue>
        {
            /// <inheritdoc cref="IEqualityComparer{T}.Equals"/>
            public bool Equals(IValue x, IValue y)
            {
                var valueX = x as HoursDurationValue;
                var valueY = y as HoursDurationValue;

                if (valueX == null && valueY == null)
                {
                    // Two null or foreign arguments count as equal, matching GetHashCode returning
                    // 0 for both.
                    return true;
                }

                if (valueX == null)
                {
                    return false;
                }

                if (valueY == null)
                {
                    return false;
                }

                return valueX.Value.Equals(valueY.Value);
            }

            /// <inheritdoc cref="IEqualityComparer{T}.GetHashCode"/>
            public int GetHashCode(IValue obj)
            {
                var value = obj as HoursDurationValue;
                if (value == null)
                {
                    return 0;
                }

                return value.Value.GetHashCode();
            }
        }

        /// <summary>
        /// Converter
        /// </summary>
        private class Converter : IConverter<IValue, decimal?>
        {
            /// <inheritdoc cref="IConverter{T}.Convert"/>
            public IValue Convert(decimal? source)
            {
                if (source == null)
                {
                    return null;
                }

                // Negative input is split as its absolute value and negated at the end, so -1.45
                // becomes minus 1:45:00 instead of flooring toward -2.
                var addedOneExtraTurn = false;
                var workValue = source.Value;
                if (workValue < 0)
                {
                    workValue = Math.Abs(workValue);
                    addedOneExtraTurn = true;
                }

                // Each two-digit group is cut out by flooring the scaled value: 2.3015 gives hours
                // 2, minutes floor(230.15) % 100 = 30 and seconds floor(23015) % 100 = 15, i.e.
                // 2:30:15; digits past the fourth decimal place are dropped.
                var hours = (int)Math.Floor(workValue);
                var minutes = (int)(Math.Floor(workValue*100)%100);
                // Groups above 59 are clamped rather than carried, so 1.75 yields 1:59:00 and
                // 1.0075 yields 1:00:59.
                if (minutes > 59) minutes = 59; // Hack
                var seconds = (int)((Math.Floor(workValue*10000)%100));
                if (seconds > 59) seconds = 59; // Hack

                var timeSpan = new TimeSpan(hours,minutes,seconds);
                if (addedOneExtraTurn)
                    timeSpan = timeSpan.Negate();

                return new HoursDurationValue(new HoursDuration(timeSpan));
            }

            /// <inheritdoc cref="IConverter{T}.ConvertBack"/>
            public decimal? ConvertBack(IValue target)
            {
                var value = target as HoursDurationValue;
                if (value == null)
                {
                    return null;
                }

                // The sign is taken first and the digits built from the absolute duration,
                // mirroring Convert.
                var isNegativ = value.Value.TimeSpan < TimeSpan.Zero;
                var workValue = value.Value.TimeSpan.Duration();

                // Whole hours come from TotalHours, so days fold into hours, while Minutes and
                // Seconds are within-hour parts: 26:05:30 gives 26 + 0.05 + 0.0030 = 26.0530.
                // Milliseconds are lost, so a round trip through Convert truncates to whole
                // seconds.
                return ((int)Math.Floor(workValue.TotalHours) + 0.01m*workValue.Minutes + 0.0001m*workValue.Seconds)*
                       (isNegativ ? -1 : 1);
            }
        }

        /// <summary>
        /// SystemTypeConverter
        /// </summary>
        private class SystemTypeConverter : IConverter<IValue, object>
        {
            /// <inheritdoc cref="IConverter{T}.Convert"/>
            public IValue Convert(object source)
            {
                // The source is read as a tick count; System.Convert.ToInt64 maps null to 0,
                // giving a zero duration, and throws for values it cannot convert.
                return new HoursDurationValue(new HoursDuration(new TimeSpan(System.Convert.ToInt64(source))));
            }

            /// <inheritdoc cref="IConverter{T}.ConvertBack"/>
            public object ConvertBack(IValue target)
            {
                if (target == null)
                {
                    return null;
                }

                // Returns the ticks boxed as long; the cast throws InvalidCastException for
                // another IValue type.
                return ((HoursDurationValue) target).Value.TimeSpan.Ticks;
            }
        }


        /// <summary>
        /// Converter instanse.
        /// </summary>
        private static readonly Converter _converterInstance = new Converter();

        /// <summary>
        /// SystemTypeConverter instanse.
        /// </summary>
        private static readonly SystemTypeConverter _systemTypeConverterInstance = new SystemTypeConverter();

        /// <summary>
        /// Comparer instance
        /// </summary>
        private static readonly Comparer _comparerInstance = new Comparer();

        /// <summary>
        /// EqualityComparer instance
        /// </summary>
        private static readonly EqualityComparer _equalityComparerInstance = new EqualityComparer();

        /// <summary>
        /// Type of hours duration value object.
        /// </summary>
        public static readonly IValueType ValueType = new ValueType(new ValueType.Init
        {
            Name = "HoursDuration",
            Zero = new HoursDurationValue(new HoursDuration(0)),
            Comparer = _comparerInstance,
            EqualityComparer = _equalityComparerInstance,
            Converter = _converterInstance,
            SystemTypeConverter = _systemTypeConverterInstance,
            SystemType = typeof(long)
        });

        /// <summary>
        /// Shared fallback for a null constructor argument. It initializes after ValueType, so
        /// ValueType's Zero passes an explicit HoursDuration; constructing it without an argument
        /// there would store null.
        /// </summary>
        private static readonly HoursDuration _zeroValue = new HoursDuration(0);

        /// <summary>
        /// Hours duration value.
        /// </summary>
        private readonly HoursDuration _value;


        /// <summary>
        /// Constructor.
        /// </summary>
        public HoursDurationValue(HoursDuration value = null)
        {
            // A null argument, including the default, is replaced by the shared zero duration.
            _value = value ?? _zeroValue;
        }


        /// <inheritdoc cref="IEquatable{T}.Equals"/>
        public bool Equals(IValue other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other is HoursDurationValue)
            {
                // Compares the underlying TimeSpans directly, whereas Equals(object) goes through
                // HoursDuration.Equals.
                return ((HoursDurationValue) other)._value.TimeSpan.Equals(_value.TimeSpan);
            }
            else
            {
                return false;
            }
        }

        /// <inheritdoc cref="IComparable{T}.CompareTo"/>
        public int CompareTo(IValue other)
        {
            if (other == null)
            {
                return 1;
            }

            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            // Foreign IValue types rank below this one, so the result is 1 as for null.
            if (!(other is HoursDurationValue))
            {
                return 1;
            }

            return _value.TimeSpan.CompareTo(((HoursDurationValue) other)._value.TimeSpan);
        }

        /// <inheritdoc cref="IValue.ValueType"/>
        IValueType IValue.ValueType => ValueType;

        /// <summary>
        /// Returns value of hours duration.
        /// </summary>
        public HoursDuration Value => _value;


        /// <inheritdoc cref="IValue.Add"/>
        public IValue Add(IValue other)
        {
            if (other == null)
            {
                // Adding null returns this same instance.
                return this;
            }

            var otherValue = other as HoursDurationValue;
            if (otherValue == null)
            {
                throw new ArgumentException("Must be of type HoursDurationValue", nameof(other));
            }

            // TimeSpan addition throws OverflowException if the sum leaves TimeSpan's range.
            return new HoursDurationValue(new HoursDuration(_value.TimeSpan + otherValue._value.TimeSpan));
        }

        /// <inheritdoc cref="IValue.Subtract"/>
        public IValue Subtract(IValue other)
        {
            if (other == null)
            {
                return this;
            }

            var otherValue = other as HoursDurationValue;
            if (otherValue == null)
            {
                throw new ArgumentException("Must be of type HoursDurationValue", nameof(other));
            }

            // The result may be negative, e.g. 1:00:00 minus 1:30:00 gives minus 0:30:00, which
            // Converter.ConvertBack encodes as -0.30.
            return new HoursDurationValue(new HoursDuration(_value.TimeSpan - otherValue._value.TimeSpan));
        }

        /// <inheritdoc cref="IValue.Multiply"/>
        public IValue Multiply(decimal multiplier)
        {
            // Works in whole seconds: TotalSeconds is truncated to int, scaled, then rounded with
            // banker's rounding, so 1:30:00 × 1.5 = 5400 × 1.5 = 8100 s = 2:15:00, and 0:00:05 ×
            // 0.5 = 2.5 rounds to 2 s; any milliseconds are dropped before scaling.
            return new HoursDurationValue(new HoursDuration(new TimeSpan(0,0,(int)(Math.Round((int)_value.TimeSpan.TotalSeconds * multiplier)))));
        }

        /// <inheritdoc cref="IValue.IsZero"/>
        public bool IsZero()
        {
            // Convert.ToInt64 rounds the seconds to the nearest integer with ties to even, so 0.4
            // s and exactly 0.5 s count as zero while 0.6 s does not.
            return System.Convert.ToInt64(_value.TimeSpan.TotalSeconds) == 0;
        }

        /// <inheritdoc cref="IValue.StringPresentation"/>
        public string StringPresentation => _value.ToString(CultureInfo.InvariantCulture);

        /// <inheritdoc cref="object.ToString"/>
        public override string ToString()
        {
            return StringPresentation;
        }

        /// <inheritdoc cref="IValue.Negate"/>
        public IValue Negate()
        {
            return new HoursDurationValue(new HoursDuration(_value.TimeSpan.Negate()));
        }

        private bool Equals(HoursDurationValue other)
        {
            // Private overload used by Equals(object); it relies on HoursDuration.Equals rather
            // than comparing TimeSpans.
            return _value.Equals(other._value);
        }

        /// <inheritdoc cref="object.Equals(object)"/>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The type check guards the cast, so foreign objects give false before reaching the
            // private overload.
            return (obj is HoursDurationValue) && Equals((HoursDurationValue) obj);
        }

        /// <inheritdoc cref="object.GetHashCode"/>
        public override int GetHashCode()
        {
            // Hashing uses HoursDuration.GetHashCode, the same member the nested EqualityComparer
            // uses.
            return _value.GetHashCode();
        }

        /// <inheritdoc cref="object.op_Equality"/>
        public static bool operator ==(HoursDurationValue left, HoursDurationValue right)
        {
            // Binds to the static object.Equals: true for two nulls, false for exactly one,
            // otherwise the Equals(object) override.
            return Equals(left, right);
        }

        /// <inheritdoc cref="object.op_Inequality"/>
        public static bool operator !=(HoursDurationValue left, HoursDurationValue right)
        {
            return !Equals(left, right);
        }

        /// <inheritdoc cref="object.op_GreaterThan"/>
        public static bool operator >(HoursDurationValue left, HoursDurationValue right)
        {
            // Null operands throw ArgumentNullException; the comparison itself is delegated to
            // HoursDuration's relational operators.
            if (left == null)
            {
                throw new ArgumentNullException(nameof(left));
            }

            if (right == null)
            {
                throw new ArgumentNullException(nameof(right));
            }

            return left._value > right._value;
        }

        /// <inheritdoc cref="object.op_LessThan"/>
        public static bool operator <(HoursDurationValue left, HoursDurationValue right)
        {
            if (left == null)
            {
                throw new ArgumentNullException(nameof(left));
            }

            if (right == null)
            {
                throw new ArgumentNullException(nameof(right));
            }

            return left._value < right._value;
        }

        /// <inheritdoc cref="object.op_GreaterThanOrEqual"/>
        public static bool operator >=(HoursDurationValue left, HoursDurationValue right)
        {
            if (left == null)
            {
                throw new ArgumentNullException(nameof(left));
            }

            if (right == null)
            {
                throw new ArgumentNullException(nameof(right));
            }

            return left._value >= right._value;
        }

        /// <inheritdoc cref="object.op_LessThanOrEqual"/>
        public static bool operator <=(HoursDurationValue left, HoursDurationValue right)
        {
            if (left == null)
            {
                throw new ArgumentNullException(nameof(left));
            }

            if (right == null)
            {
                throw new ArgumentNullException(nameof(right));
            }

            return left._value <= right._value;
        }
    }
}

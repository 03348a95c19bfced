/*
 * Wraps a decimal as an IValue of the "Decimal" value type, keeping full precision through every
 * arithmetic operation, including Multiply. The nested comparer, equality comparer and converter
 * classes are created once as static singletons and handed, with a zero instance, to the static
 * ValueType returned by IValue.ValueType. Static fields initialize in textual order, so ValueType
 * has to remain after those four instances to receive them non-null. Converter maps decimal? to
 * and from values with null passing through, while SystemTypeConverter maps boxed system values to
 * decimal. Equality, ordering and hashing use the wrapped decimal, and null or foreign IValue
 * types rank below it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Dalritor.Toir.Interfaces.Algorithm;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Value
{
    /// <summary>
    /// Value holding decimal.
    /// <see cref="_converterInstance"/>
    /// <see cref="_systemTypeConverterInstance"/>
    /// <see cref="ValueType"/>
    /// This class should be sealed, but needs to be inherited for now because of NHibernate mapping whitch is marked as "abstract"
    /// </summary>
    public class DecimalValue : IValue, IEquatable<IValue>, IComparable<IValue>
    {
        /// <summary>
        /// Comparer
        /// </summary>
        private class Comparer : IComparer<IValue>
        {
            /// <inheritdoc cref="IComparer{T}.Compare"/>
            public int Compare(IValue x, IValue y)
            {
                // Null and values of other IValue types both cast to null, so they are handled
                // identically below.
                var valueX = x as DecimalValue;
                var valueY = y as DecimalValue;

                if (valueX == null && valueY == null)
                {
                    return 0;
                }

                // Null or foreign values sort first: comparing null with 5 gives -1, and comparing
                // 5 with null gives 1.
                if (valueX == null)
                {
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
                var valueX = x as DecimalValue;
                var valueY = y as DecimalValue;

                // Two null or foreign arguments count as equal, consistent with GetHashCode
                // returning 0 for both.
                if (valueX == null && valueY == null)
                {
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

                // Scale is ignored, so 3.0 and 3.000 are equal and produce the same hash.
                return valueX.Value.Equals(valueY.Value);
            }

            /// <inheritdoc cref="IEqualityComparer{T}.GetHashCode"/>
            public int GetHashCode(IValue obj)
            {
                var value = obj as DecimalValue;
                if (value == null)
                {
                    // All null and foreign values share hash 0, matching Equals treating them as
                    // equal.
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
                // A null decimal yields a null IValue, not ValueType's zero; ConvertBack mirrors
                // this by returning null for null or foreign values.
                if (source == null)
                {
                    return null;
                }

                return new DecimalValue(source.Value);
            }

            /// <inheritdoc cref="IConverter{T}.ConvertBack"/>
            public decimal? ConvertBack(IValue target)
            {
                var value = target as DecimalValue;
                if (value == null)
                {
                    return null;
                }

                return value.Value;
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
                // System.Convert.ToDecimal maps a null source to 0, a boxed int 7 to 7, and throws
                // for values it cannot convert.
                return new DecimalValue(System.Convert.ToDecimal(source));
            }

            /// <inheritdoc cref="IConverter{T}.ConvertBack"/>
            public object ConvertBack(IValue target)
            {
                if (target == null)
                {
                    return null;
                }

                // The direct cast throws InvalidCastException for a foreign IValue, unlike
                // Converter.ConvertBack, which returns null.
                return ((DecimalValue)target).Value;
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
        /// Type of Decimal value object.
        /// </summary>
        public static readonly IValueType ValueType = new ValueType(new ValueType.Init
        {
            Name = "Decimal",
            Zero = new DecimalValue(0m),
            Comparer = _comparerInstance,
            EqualityComparer = _equalityComparerInstance,
            Converter = _converterInstance,
            SystemTypeConverter = _systemTypeConverterInstance,
            SystemType = typeof(decimal)
        });


        /// <summary>
        /// Decimal value.
        /// </summary>
        private readonly decimal _value;


        /// <summary>
        /// Constructor.
        /// </summary>
        public DecimalValue(decimal value)
        {
            // The value is stored with whatever scale it arrives with; nothing here rounds.
            _value = value;
        }


        /// <inheritdoc cref="IValue.ValueType"/>
        IValueType IValue.ValueType => ValueType;

        /// <summary>
        /// Returns value of decimal.
        /// </summary>
        public decimal Value => _value;


        /// <inheritdoc cref="IValue.Add"/>
        public IValue Add(IValue other)
        {
            // Adding null returns this same instance rather than a new one.
            if (other == null)
            {
                return this;
            }

            var decimalValue = other as DecimalValue;
            if (decimalValue == null)
            {
                // Operands of other value types, including Decimal2Value, are rejected rather than
                // converted.
                throw new ArgumentException("Must be of type DecimalValue", nameof(other));
            }

            // The sum keeps full precision, e.g. 0.1 + 0.25 gives 0.35, and overflow throws
            // OverflowException.
            return new DecimalValue(_value + decimalValue._value);
        }

        /// <inheritdoc cref="IValue.Subtract"/>
        public IValue Subtract(IValue other)
        {
            // As in Add, a null operand leaves the value unchanged and a foreign type throws.
            if (other == null)
            {
                return this;
            }

            var decimalValue = other as DecimalValue;
            if (decimalValue == null)
            {
                throw new ArgumentException("Must be of type DecimalValue", nameof(other));
            }

            return new DecimalValue(_value - decimalValue._value);
        }

        /// <inheritdoc cref="IValue.Multiply"/>
        public IValue Multiply(decimal multiplier)
        {
            // Unlike Decimal2Value, the product is not rounded: 1.25 × 1.5 gives 1.875, and
            // overflow throws OverflowException.
            return new DecimalValue(_value * multiplier);
        }

        /// <inheritdoc cref="IValue.IsZero"/>
        public bool IsZero()
        {
            // Anything within one millionth of zero counts as zero, so 0.0000005 is zero here
            // although it does not equal ValueType's Zero.
            return Math.Abs(_value) < 0.000001m;
        }

        /// <inheritdoc cref="IValue.StringPresentation"/>
        public string StringPresentation => _value.ToString(CultureInfo.InvariantCulture);

        /// <inheritdoc cref="IValue.Negate"/>
        public IValue Negate()
        {
            return new DecimalValue(-_value);
        }

        /// <inheritdoc cref="IEquatable{T}.Equals"/>
        public bool Equals(IValue other)
        {
            // A null other gives false here; == on two nulls still returns true via object.Equals.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only the wrapped decimals are compared, so 4.5 and 4.50 are equal.
            return (other is DecimalValue) && ((DecimalValue)other)._value == _value;
        }

        /// <inheritdoc cref="IComparable{T}.CompareTo"/>
        public int CompareTo(IValue other)
        {
            // A non-null value ranks after null, consistent with Comparer putting null first.
            if (other == null)
            {
                return 1;
            }

            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            // Foreign IValue types also rank below this one, so the result is 1 as for null.
            if (!(other is DecimalValue))
            {
                return 1;
            }

            return _value.CompareTo(((DecimalValue)other)._value);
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

            // Equality is routed through Equals(IValue) after the type check, keeping both
            // overloads consistent with GetHashCode.
            return (obj is DecimalValue) && this.Equals((IValue)obj);
        }

        /// <inheritdoc cref="object.GetHashCode"/>
        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        /// <inheritdoc cref="object.op_Equality"/>
        public static bool operator ==(DecimalValue left, DecimalValue right)
        {
            // This binds to the static object.Equals, which is true for two nulls, false for
            // exactly one, and otherwise calls the Equals(object) override.
            return Equals(left, right);
        }

        /// <inheritdoc cref="object.op_Inequality"/>
        public static bool operator !=(DecimalValue left, DecimalValue right)
        {
            return !Equals(left, right);
        }

        /// <inheritdoc cref="object.op_GreaterThan"/>
        public static bool operator >(DecimalValue left, DecimalValue right)
        {
            // Relational operators throw ArgumentNullException on null operands rather than
            // ranking them as CompareTo does; this check uses the overloaded == above.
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
        public static bool operator <(DecimalValue left, DecimalValue right)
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
        public static bool operator >=(DecimalValue left, DecimalValue right)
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
        public static bool operator <=(DecimalValue left, DecimalValue right)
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


        /// <inheritdoc cref="object.ToString"/>
        public override string ToString()
        {
            // Invariant formatting keeps the stored scale with a period and no group separators,
            // so 1234.50m shows as 1234.50 under any culture.
            return StringPresentation;
        }
    }
}

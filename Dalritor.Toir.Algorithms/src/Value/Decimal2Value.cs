/*
 * Wraps a decimal as an IValue of the "Decimal2" value type, whose Multiply rounds results to two
 * decimal places. The nested comparer, equality comparer and converter classes are created once as
 * static singletons and bundled, with a zero instance, into the static ValueType that
 * IValue.ValueType exposes. ValueType must stay declared after those four fields, because static
 * fields initialize in textual order and it would otherwise receive nulls. Converter maps decimal?
 * to and from values, with null passing through, and SystemTypeConverter maps boxed system values
 * to decimal. Equality, ordering and hashing all work on the wrapped decimal, with null or other
 * IValue types ranked below it.
 */
using System;
using System.Collections.Generic;
using Dalritor.Toir.Interfaces.Algorithm;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Value
{
    /// <summary>
    /// Decimal value with 2 decimal points.
    /// <see cref="_converterInstance"/>
    /// <see cref="_systemTypeConverterInstance"/>
    /// <see cref="ValueType"/>
    /// This class should be sealed, but needs to be inherited for now because of NHibernate mapping whitch is marked as "abstract"
    /// </summary>
    public class Decimal2Value : IValue, IEquatable<IValue>, IComparable<IValue>
    {
        /// <summary>
        /// Comparer
        /// </summary>
        private class Comparer : IComparer<IValue>
        {
            /// <inheritdoc cref="IComparer{T}.Compare"/>
            public int Compare(IValue x, IValue y)
            {
                // Any IValue that is not a Decimal2Value, null included, becomes null here, so the
                // checks below treat foreign and null values alike.
                var valueX = x as Decimal2Value;
                var valueY = y as Decimal2Value;

                if (valueX == null && valueY == null)
                {
                    return 0;
                }

                // Null or foreign values sort before every Decimal2Value: comparing null with 1.00
                // gives -1, and comparing 1.00 with null gives 1.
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
                var valueX = x as Decimal2Value;
                var valueY = y as Decimal2Value;

                // Two null or foreign arguments count as equal, which matches GetHashCode below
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

                // Decimal equality ignores scale, so 1.0 and 1.00 are equal and also hash alike.
                return valueX.Value.Equals(valueY.Value);
            }

            /// <inheritdoc cref="IEqualityComparer{T}.GetHashCode"/>
            public int GetHashCode(IValue obj)
            {
                var value = obj as Decimal2Value;
                if (value == null)
                {
                    // Returning 0 for every null or foreign value keeps hashing consistent with
                    // Equals above, which treats all of them as equal.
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
                // A null decimal maps to a null IValue rather than to ValueType's zero, and
                // ConvertBack likewise maps null or foreign values back to null.
                if (source == null)
                {
                    return null;
                }

                // No rounding happens on conversion; a source of 1.005 is stored with three
                // decimal places.
                return new Decimal2Value(source.Value);
            }

            /// <inheritdoc cref="IConverter{T}.ConvertBack"/>
            public decimal? ConvertBack(IValue target)
            {
                var value = target as Decimal2Value;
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
                // System.Convert.ToDecimal turns a null source into 0 and throws for objects it
                // cannot convert, such as a non-numeric string.
                return new Decimal2Value(System.Convert.ToDecimal(source));
            }

            /// <inheritdoc cref="IConverter{T}.ConvertBack"/>
            public object ConvertBack(IValue target)
            {
                if (target == null)
                {
                    return null;
                }

                // The direct cast throws InvalidCastException for an IValue of another type,
                // whereas Converter.ConvertBack returns null for one.
                return ((Decimal2Value)target).Value;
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
            Name = "Decimal2",
            Zero = new Decimal2Value(0m),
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
        public Decimal2Value(decimal value)
        {
            // The value is stored as given, whatever its scale; only Multiply rounds to two
            // places.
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

            var decimalValue = other as Decimal2Value;
            if (decimalValue == null)
            {
                // Mixing value types, such as adding a DecimalValue, is rejected rather than
                // converted.
                throw new ArgumentException("Must be of type Decimal2Value", nameof(other));
            }

            // The sum keeps full decimal precision, e.g. 1.005 + 2 gives 3.005, and decimal
            // overflow throws OverflowException.
            return new Decimal2Value(_value + decimalValue._value);
        }

        /// <inheritdoc cref="IValue.Subtract"/>
        public IValue Subtract(IValue other)
        {
            // As in Add, a null operand leaves the value unchanged and a foreign type throws.
            if (other == null)
            {
                return this;
            }

            var decimalValue = other as Decimal2Value;
            if (decimalValue == null)
            {
                throw new ArgumentException("Must be of type Decimal2Value", nameof(other));
            }

            return new Decimal2Value(_value - decimalValue._value);
        }

        /// <inheritdoc cref="IValue.Multiply"/>
        public IValue Multiply(decimal multiplier)
        {
            // decimal.Round with no mode uses banker's rounding to two places: 10.00 × 0.125 gives
            // 1.25, while 0.05 × 0.5 = 0.025 rounds to the even 0.02, not 0.03.
            return new Decimal2Value(decimal.Round(_value * multiplier, 2));
        }

        /// <inheritdoc cref="IValue.IsZero"/>
        public bool IsZero()
        {
            // Values within one millionth of zero count as zero, so 0.0000005 is zero here even
            // though Equals against ValueType's Zero reports false.
            return Math.Abs(_value) < 0.000001m;
        }

        /// <inheritdoc cref="IValue.StringPresentation"/>
        public string StringPresentation => _value.ToString("n2");

        /// <inheritdoc cref="IValue.Negate"/>
        public IValue Negate()
        {
            return new Decimal2Value(-_value);
        }

        /// <inheritdoc cref="IEquatable{T}.Equals"/>
        public bool Equals(IValue other)
        {
            // A null other gives false here, while == on two nulls still returns true through
            // object.Equals.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only the decimal is compared, so instances holding 2.50 and 2.5 are equal.
            return (other is Decimal2Value) && ((Decimal2Value)other)._value == _value;
        }

        /// <inheritdoc cref="IComparable{T}.CompareTo"/>
        public int CompareTo(IValue other)
        {
            // A non-null value ranks after null, matching Comparer, which puts null first.
            if (other == null)
            {
                return 1;
            }

            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            // Values of any other IValue type also rank below this one, giving 1 just as for null.
            if (!(other is Decimal2Value))
            {
                return 1;
            }

            return _value.CompareTo(((Decimal2Value)other)._value);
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

            // After the type check, equality goes through Equals(IValue), so both overloads agree
            // with GetHashCode on the wrapped decimal.
            return (obj is Decimal2Value) && this.Equals((IValue)obj);
        }

        /// <inheritdoc cref="object.GetHashCode"/>
        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        /// <inheritdoc cref="object.op_Equality"/>
        public static bool operator ==(Decimal2Value left, Decimal2Value right)
        {
            // The two-argument call binds to the static object.Equals: true for two nulls, false
            // for one null, otherwise the Equals(object) override.
            return Equals(left, right);
        }

        /// <inheritdoc cref="object.op_Inequality"/>
        public static bool operator !=(Decimal2Value left, Decimal2Value right)
        {
            return !Equals(left, right);
        }

        /// <inheritdoc cref="object.op_GreaterThan"/>
        public static bool operator >(Decimal2Value left, Decimal2Value right)
        {
            // Ordering operators reject nulls with ArgumentNullException, unlike CompareTo, which
            // ranks null lowest; this null check uses the overloaded == above.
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
        public static bool operator <(Decimal2Value left, Decimal2Value right)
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
        public static bool operator >=(Decimal2Value left, Decimal2Value right)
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
        public static bool operator <=(Decimal2Value left, Decimal2Value right)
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
            // "n2" formats with the current culture's separators and two decimals, so 1234.567
            // shows as 1,234.57 under an English culture.
            return StringPresentation;
        }
    }
}

/*
 * Wraps an integer quantity as an IValue that is held internally as a decimal. Sums, differences,
 * negations and decimal multiples therefore keep their fraction, and rounding happens only when
 * Value or StringPresentation is read. The static ValueType bundles a zero, a comparer, an
 * equality comparer and two converters, so generic code can handle these values without knowing
 * the concrete class. Add and Subtract accept only another Int32Value or null, and null leaves the
 * value unchanged. Equals, CompareTo and the operators work on the stored decimal, while the
 * nested comparers and converters work on the rounded Value.
 */
namespace Dalritor.Toir.Algorithms.Value
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;

  using Interfaces.Algorithm;
  using Interfaces.Entity;

  public class Int32Value : IValue, IEquatable<IValue>, IComparable<IValue>
  {
    private readonly decimal _value;

    /// <summary>
    /// Static initializers run in textual order, so these instances must stay above ValueType; if
    /// they were moved below it, the Init block would capture nulls.
    /// </summary>
    private static readonly Converter _converterInstance = new Converter();
    private static readonly SystemTypeConverter _systemTypeConverterInstance = new SystemTypeConverter();
    private static readonly Comparer _comparerInstance = new Comparer();
    private static readonly EqualityComparer _equalityComparerInstance = new EqualityComparer();
    public static readonly IValueType ValueType = new ValueType(
      new ValueType.Init
      {
        Name = "Int32",
        Zero = new Int32Value(0),
        Comparer =_comparerInstance,
        EqualityComparer = _equalityComparerInstance,
        Converter = _converterInstance,
        SystemTypeConverter = _systemTypeConverterInstance,
        SystemType = typeof(int)
      });

    public Int32Value(int value)
    {
      _value = value;
    }

    /// <summary>
    /// Keeps fractional input so chained operations round only once at the end: 3 multiplied by 0.5
    /// is stored as 1.5, and adding another 1.5 gives exactly 3.
    /// </summary>
    public Int32Value(decimal value)
    {
      _value = value;
    }

    IValueType IValue.ValueType
    {
      get
      {
        return ValueType;
      }
    }

    public int Value
    {
      get
      {
        // Rounding is delegated to RoundHelper, and this rounded number is what display, the
        // nested comparers and both converters' ConvertBack see.
        return RoundHelper.DecimalToInt32(_value);
      }
    }

    public IValue Add(IValue other)
    {
      // A null argument returns this unchanged, while an IValue of any other type throws rather
      // than being coerced.
      var otherValue = other as Int32Value;
      if (other == null)
      {
        return this;
      }

      if (otherValue == null)
      {
        throw new ArgumentException("Must be of type Int32Value", "other");
      }

      return new Int32Value(_value + otherValue._value);
    }

    public IValue Subtract(IValue other)
    {
      var otherValue = other as Int32Value;

      if (other == null)
      {
        return this;
      }

      if (otherValue == null)
      {
        throw new ArgumentException("Must be of type Int32Value", "other");
      }

      return new Int32Value(_value - otherValue._value);
    }

    public IValue Multiply(decimal multiplier)
    {
      // The product is not rounded here, so 5 multiplied by 0.3 stays 1.5 internally until Value
      // is read.
      return new Int32Value(_value * multiplier);
    }

    public bool IsZero()
    {
      return _value == 0;
    }

    public string StringPresentation
    {
      get
      {
        return Value.ToString(CultureInfo.InvariantCulture);
      }
    }

    public IValue Negate()
    {
      return new Int32Value(-_value);
    }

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

      // Compares the unrounded decimal, so two instances that differ only in their fraction are
      // unequal here.
      return other is Int32Value && ((Int32Value)other)._value == _value;
    }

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

      // An IValue of another type ranks below this one, which is the same answer as for null.
      if (other is Int32Value == false)
      {
        return 1;
      }

      return _value.CompareTo(((Int32Value)other)._value);
    }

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
      
      // Routes through Equals(IValue), so both overloads share the decimal comparison.
      return obj is Int32Value && Equals((IValue)obj);
    }

    public override int GetHashCode()
    {
      // Hashes the stored decimal, matching what Equals compares.
      return _value.GetHashCode();
    }

    public static bool operator ==(Int32Value left, Int32Value right)
    {
      // Inside the class this two-argument call binds to the static object.Equals, which settles
      // nulls on either side before calling the override.
      return Equals(left, right);
    }

    public static bool operator !=(Int32Value left, Int32Value right)
    {
      return !Equals(left, right);
    }

    public static bool operator >(Int32Value left, Int32Value right)
    {
      // Unlike CompareTo, the ordering operators reject null operands instead of ranking them.
      if (left == null)
      {
        throw new ArgumentNullException("left");
      }

      if (right == null)
      {
        throw new ArgumentNullException("right");
      }

      return (left._value > right._value);
    }

    public static bool operator <(Int32Value left, Int32Value right)
    {
      if (left == null)
      {
        throw new ArgumentNullException("left");
      }

      if (right == null)
      {
        throw new ArgumentNullException("right");
      }

      return (left._value < right._value);
    }

    public static bool operator >=(Int32Value left, Int32Value right)
    {
      if (left == null)
      {
        throw new ArgumentNullException("left");
      }

      if (right == null)
      {
        throw new ArgumentNullException("right");
      }

      return (left._value >= right._value);
    }

    public static bool operator <=(Int32Value left, Int32Value right)
    {
      if (left == null)
      {
        throw new ArgumentNullException("left");
      }

      if (right == null)
      {
        throw new ArgumentNullException("right");
      }

      return (left._value <= right._value);
    }

    public override string ToString()
    {
      return StringPresentation;
    }

    private class Comparer : IComparer<IValue>
    {
      /// <summary>
      /// Arguments that are not Int32Value, including null, count as equal to each other and sort
      /// before any Int32Value; real values compare by rounded Value.
      /// </summary>
      public int Compare(IValue x, IValue y)
      {
        var first = x as Int32Value;
        var second = y as Int32Value;

        if (first == null && second == null)
        {
          return 0;
        }
        
        if (first == null)
        {
          return -1;
        }
        
        if (second == null)
        {
          return 1;
        }
        
        return first.Value.CompareTo(second.Value);
      }
    }

    private class EqualityComparer : System.Collections.Generic.IEqualityComparer<IValue>
    {
      /// <summary>
      /// Works on rounded Value, so it can call equal two instances that the instance Equals keeps
      /// apart; GetHashCode below also hashes Value to stay consistent with this method.
      /// </summary>
      public bool Equals(IValue x, IValue y)
      {
        var first = x as Int32Value;
        var second = y as Int32Value;

        if (first == null && second == null)
        {
          return true;
        }

        if (first == null)
        {
          return false;
        }

        if (second == null)
        {
          return false;
        }

        return first.Value.Equals(second.Value);
      }

      public int GetHashCode(IValue obj)
      {
        var value = obj as Int32Value;

        if (value == null)
        {
          return 0;
        }

        return value.Value.GetHashCode();
      }
    }

    private class Converter : IConverter<IValue, decimal?>
    {
      public IValue Convert(decimal? source)
      {
        if (!source.HasValue)
        {
          return null;
        }

        // Math.Round on a decimal rounds midpoints to even, so 2.5 becomes 2 and 3.5 becomes 4;
        // the int cast throws OverflowException outside the int range.
        return new Int32Value((int)Math.Round(source.Value));
      }

      public decimal? ConvertBack(IValue target)
      {
        var int32Value = target as Int32Value;
        if (int32Value == null)
        {
          return null;
        }

        return int32Value.Value;
      }
    }

    private class SystemTypeConverter : IConverter<IValue, object>
    {
      public IValue Convert(object source)
      {
        // Accepts whatever Convert.ToInt32 accepts, such as numeric types or numeric strings, and
        // null gives 0 through that call.
        return new Int32Value(System.Convert.ToInt32(source));
      }

      public object ConvertBack(IValue target)
      {
        if (target == null)
        {
          return null;
        }

        // Casts directly, so target must be an Int32Value, and the boxed int is the rounded Value.
        return ((Int32Value)target).Value;
      }
    }
  }
}

/*
 * Wraps a YearsDuration of years, months, days and a sign flag as an IValue, and registers it
 * through the static ValueType with its comparers and converters. Add and Subtract use fixed rules
 * of 30-day months and 12-month years. AddValueWithStartDate and SubtractValueWithStartDate
 * instead shift a real start date by each operand and take YearsDuration.Difference of the two
 * dates. Add hands mixed-sign cases to Subtract, which normalizes through a signed day count. The
 * decimal converter encodes a duration as years.MMDD, and the system-type converter refuses every
 * non-null conversion.
 */
namespace Dalritor.Toir.Algorithms.Value
{
  using System;
  using System.Collections.Generic;

  using DataStruct.Durations;
  using Interfaces.Algorithm;
  using Interfaces.Entity;

  public sealed class YearsDurationValue : IValue, IEquatable<IValue>, IComparable<IValue>
  {
    private readonly YearsDuration _value;
    /// <summary>
    /// This shared zero is what the constructor substitutes for null input, so _value is never null
    /// after construction.
    /// </summary>
    private static readonly YearsDuration _zeroValue = new YearsDuration(0, 0, 0, false);

    /// <summary>
    /// These fields and _zeroValue must stay above ValueType, because static initializers run in
    /// textual order.
    /// </summary>
    private static readonly Converter _converterInstance = new Converter();
    private static readonly SystemTypeConverter _systemTypeConverterInstance = new SystemTypeConverter();
    private static readonly Comparer _comparerInstance = new Comparer();
    private static readonly EqualityComparer _equalityComparerInstance = new EqualityComparer();

    public static readonly IValueType ValueType = new ValueType(
      new ValueType.Init
      {
        Name = "YearsDuration",
        Zero = new YearsDurationValue(new YearsDuration(0, 0, 0, false)),
        Comparer = _comparerInstance,
        EqualityComparer = _equalityComparerInstance,
        Converter = _converterInstance,
        SystemTypeConverter = _systemTypeConverterInstance,
        SystemType = typeof(YearsDuration)
      });

    public YearsDurationValue(YearsDuration value = null)
    {
      _value = value ?? _zeroValue;
    }

    public static YearsDurationValue FromYearsDuration(YearsDuration yearsDuration)
    {
      // Unlike the constructor, which turns null into zero, this keeps null as null.
      return yearsDuration == null ? null : new YearsDurationValue(yearsDuration);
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

      return other is YearsDurationValue && ((YearsDurationValue)other)._value.Equals(_value);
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

      if (other is YearsDurationValue == false)
      {
        // An IValue of another type ranks below this one, as null does.
        return 1;
      }

      return _value.CompareTo(((YearsDurationValue)other)._value);
    }

    IValueType IValue.ValueType
    {
      get
      {
        return ValueType;
      }
    }

    public YearsDuration Value
    {
      get
      {
        return _value;
      }
    }

    public IValue Add(IValue other)
    {
      var otherValue = other as YearsDurationValue;
      if (other == null)
      {
        return this;
      }

      if (otherValue == null)
      {
        throw new ArgumentException("Must be of type YearsDurationValue", "other");
      }

      // With mixed signs, a + b is rewritten as a - (-b), so Subtract's signed day count handles
      // the borrow and the sign of the result.
      if (_value.Negative != otherValue._value.Negative)
      {
        return Subtract(otherValue.Negate());
      }

      // With the same sign, the magnitudes add and the shared sign is kept, days carrying in 30s
      // and months in 12s: 0y 11m 25d + 0y 1m 10d gives 35 days, which is 5 days with 1 month
      // carried, then 12 + 1 = 13 months, which is 1 month with 1 year carried, so the result is
      // 1y 1m 5d.
      var months = _value.Months + otherValue._value.Months;
      var days = _value.Days + otherValue._value.Days;
      var movedDays = days % 30;
      var movedMonths = (days / 30);
      var recalcMonths = (months + movedMonths) % 12; // Пересчитали месяцы с учётом почти накопленных месяцев за счёт дней
      var movedYears = ((months + movedMonths) / 12); // Добрали накопившиеся месяцы до года
      return new YearsDurationValue(new YearsDuration(_value.Years + otherValue._value.Years + movedYears, recalcMonths, movedDays, _value.Negative));
    }

    public YearsDurationValue AddValueWithStartDate(YearsDurationValue other, DateTime startDate)
    {
      if (other == null)
      {
        return this;
      }

      // Places the other operand after startDate and this value before it, then measures the span
      // between the two dates, so real month lengths around startDate apply instead of Add's
      // 30-day months.
      var summaDate = startDate + other.Value;
      var startDaoDate = startDate + Value.Negate();
      var diff = YearsDuration.Difference(summaDate, startDaoDate);

      return new YearsDurationValue(diff);
    }

    public YearsDurationValue SubtractValueWithStartDate(YearsDurationValue other, DateTime startDate)
    {
      if (other == null)
      {
        return this;
      }

      // Moves both operands back from startDate and measures the span between the resulting dates,
      // so month lengths around startDate affect the result.
      var restDate = startDate + other.Value.Negate();
      var startDaoDate = startDate + Value.Negate();
      var diff = YearsDuration.Difference(restDate, startDaoDate);

      return new YearsDurationValue(diff);
    }

    public IValue Subtract(IValue other)
    {
      var otherValue = other as YearsDurationValue;
      if (other == null)
      {
        return this;
      }

      if (otherValue == null)
      {
        throw new ArgumentException("Must be of type YearsDurationValue", "other");
      }

      // Each duration is flattened to signed days using 30-day months and 360-day years, so the
      // sign and any borrow need no special cases.
      var thisDays = (_value.Years * 30 * 12 + _value.Months * 30 + _value.Days) * (_value.Negative ? -1 : 1);
      var otherDays = (otherValue._value.Years * 30 * 12 + otherValue._value.Months * 30 + otherValue._value.Days) * (otherValue._value.Negative ? -1 : 1);
      var diff = thisDays - otherDays;
      var negative = false;
      if (diff < 0)
      {
        negative = true;
        diff = -diff;
      }
      
      // Splits the magnitude back into fields: 1y 0m 0d - 0y 1m 15d gives 360 - 45 = 315 days,
      // which is 0 years, 10 months and 15 days; a negative difference is stored as the sign flag
      // instead.
      return new YearsDurationValue(new YearsDuration(diff / 360, (diff / 30) % 12, diff % 30, negative));
    }

    public IValue Multiply(decimal multiplier)
    {
      // Each field is scaled separately with no carrying, so 0y 8m 20d times 2 yields 0y 16m 40d;
      // the sign is the stored flag XOR a negative multiplier.
      var absMultiplier = Math.Abs(multiplier);
      var negative = _value.Negative ^ multiplier < 0;
      return new YearsDurationValue(new YearsDuration(
        RoundHelper.DecimalToInt32(_value.Years * absMultiplier),
        RoundHelper.DecimalToInt32(_value.Months * absMultiplier),
        RoundHelper.DecimalToInt32(_value.Days * absMultiplier),
        negative));
    }

    public bool IsZero()
    {
      // The sign flag is ignored here, so a zero carrying the negative flag still counts as zero.
      return _value.Years == 0 && _value.Months == 0 && _value.Days == 0;
    }

    public string StringPresentation
    {
      get
      {
        return YearsDuration.GetDisplayValue(_value);
      }
    }

    public override string ToString()
    {
      return StringPresentation;
    }

    public IValue Negate()
    {
      if (IsZero())
      {
        // Returning a zero as itself keeps negation from flipping the sign flag of a zero.
        return this;
      }

      return new YearsDurationValue(_value.Negate());
    }

    private bool Equals(YearsDurationValue other)
    {
      // This private overload dereferences other without a check and is reached only from
      // Equals(object) after its null and type tests.
      return _value.Equals(other._value);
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

      return obj is YearsDurationValue && Equals((YearsDurationValue)obj);
    }

    public override int GetHashCode()
    {
      return (_value != null ? _value.GetHashCode() : 0);
    }

    public static bool operator ==(YearsDurationValue left, YearsDurationValue right)
    {
      // This two-argument call binds to the static object.Equals, which handles null operands
      // before calling the override.
      return Equals(left, right);
    }

    public static bool operator !=(YearsDurationValue left, YearsDurationValue right)
    {
      return !Equals(left, right);
    }

    public static bool operator >(YearsDurationValue left, YearsDurationValue right)
    {
      // Null operands throw, and the ordering itself comes from the YearsDuration operators.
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

    public static bool operator <(YearsDurationValue left, YearsDurationValue right)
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

    public static bool operator >=(YearsDurationValue left, YearsDurationValue right)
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

    public static bool operator <=(YearsDurationValue left, YearsDurationValue right)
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

    private class Comparer : IComparer<IValue>
    {
      /// <summary>
      /// Arguments that are not YearsDurationValue, null included, count as equal and sort first;
      /// real values compare by their YearsDuration.
      /// </summary>
      public int Compare(IValue x, IValue y)
      {
        var first = x as YearsDurationValue;
        var second = y as YearsDurationValue;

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
      /// Two arguments that are both missing or of another type are equal, and one missing side
      /// makes the pair unequal.
      /// </summary>
      public bool Equals(IValue x, IValue y)
      {
        var first = x as YearsDurationValue;
        var second = y as YearsDurationValue;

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
        var value = obj as YearsDurationValue;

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

        var negative = false;
        var value = source.Value;
        if (value < 0)
        {
          value = Math.Abs(value);
          negative = true;
        }

        // Reads the decimal as years.MMDD: 2.0515 gives 2 years, floor(205.15) % 100 = 5 months
        // and floor(20515) % 100 = 15 days; digits past the fourth decimal place are dropped and a
        // negative input sets the flag.
        var y = (int)Math.Floor(value);
        var m = (int)(Math.Floor(value * 100) % 100);
        var d = (int)(Math.Floor(value * 10000) % 100);

        return new YearsDurationValue(new YearsDuration(y, m, d, negative));
      }

      public decimal? ConvertBack(IValue target)
      {
        var yearsDurationValue = target as YearsDurationValue;

        if (yearsDurationValue == null)
        {
          return null;
        }

        // This is the inverse encoding, so 2y 5m 15d becomes 2 + 0.05 + 0.0015 = 2.0515, negated
        // when the flag is set; a round trip holds only while months and days stay below 100.
        var mult = yearsDurationValue.Value.Negative ? -1 : 1;
        return (yearsDurationValue.Value.Years + 0.01m * yearsDurationValue.Value.Months + 0.0001m * yearsDurationValue.Value.Days) * mult;
      }
    }
    
    private class SystemTypeConverter : IConverter<IValue, object>
    {
      public IValue Convert(object source)
      {
        // Null passes through, and every other input throws, with a message saying that
        // system-type conversion serves simplified arithmetic, which does not fit year/month/day
        // periods.
        if (source == null)
        {
          return null;
        }

        throw new InvalidCastException(
          "Конвертация в системный тип используется с целью упрощённого выполнения математических операций над значением." +
          Environment.NewLine +
          "Над периодами, выраженными в годах/месяцах/днях такие операции проводить не корректно.");
      }

      public object ConvertBack(IValue target)
      {
        // Mirrors Convert: null in gives null out, and any other value throws the same exception.
        if (target == null)
        {
          return null;
        }

        throw new InvalidCastException(
          "Конвертация в системный тип используется с целью упрощённого выполнения математических операций над значением." +
          Environment.NewLine +
          "Над периодами, выраженными в годах/месяцах/днях такие операции проводить не корректно.");
      }
    }
  }
}

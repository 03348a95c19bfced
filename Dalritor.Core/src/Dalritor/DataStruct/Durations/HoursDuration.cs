/*
 * Wraps a TimeSpan as an immutable duration that is shown and edited as hours, minutes and seconds
 * and stored as a whole number of seconds. Values come in through the seconds or TimeSpan
 * constructors, from edit text split on ';', ',' or '.', or from a decimal hour count. The
 * arithmetic operators and Max/Min/Abs build new instances rather than changing one. Equality and
 * ordering compare the underlying TimeSpan. The IConvertible members expose only the second count
 * as Int32, fractional hours as Decimal and the display text as string. A null operand counts as
 * Zero in the arithmetic operators but makes the ordering operators throw.
 */
using System;
using System.ComponentModel;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Durations;
using Dalritor.Core.DataStruct.Exceptions;

namespace Dalritor.DataStruct.Durations
{
    /// <summary>
    ///     Представляет часовую длительность задачи
    /// <para>Можно использовать для хранения оценки времени задачи, плановых и фактических трудозатрат</para>
    /// </summary>
    [Identification(typeof(int))]
    [TypeConverter(typeof(HoursDurationConverter))]
    public class HoursDuration : IEquatable<HoursDuration>, IComparable<HoursDuration>, IValueInDbProvider, IConvertible
    {
        public const string DALRITOR_TYPE_NAME = "HoursDuration";

        /// <summary>
        /// This is the only state. It is set only in the constructors and read by every property,
        /// operator, comparison and conversion, so an instance never changes after creation.
        /// </summary>
        private readonly TimeSpan _timeSpan;

        #region ctors

        public HoursDuration(int seconds)
        {
            // Seconds are taken as given, so values above 59 roll into minutes and hours: 3725
            // gives 1 h 2 min 5 s, and a negative count gives a negative span.
            _timeSpan = new TimeSpan(0, 0, seconds);
        }

        public HoursDuration(TimeSpan timeSpan)
        {
            _timeSpan = timeSpan;
        }

        #endregion

        #region properties

        public TimeSpan TimeSpan
        {
            get { return _timeSpan; }
        }

        public int TotalSeconds
        {
            // Dividing by TicksPerSecond truncates toward zero, so sub-second ticks are dropped.
            // This is the number written to the database and returned by ToInt32.
            get { return (int)(_timeSpan.Ticks / TimeSpan.TicksPerSecond); }
        }

        public int Hours
        {
            // This is total hours, not the 0–23 component, so 30 hours reads as 30. The cast
            // truncates toward zero, so 1 h 59 min gives 1.
            get { return (int)_timeSpan.TotalHours; }
        }

        public int Minutes
        {
            // Only the minute component, 0–59 for positive spans, is returned, which pairs with
            // the total-hours Hours for display. Negative spans give negative components, which is
            // why GetDisplayValue formats the absolute value.
            get { return (int)_timeSpan.Minutes; }
        }

        public int Seconds
        {
            get { return (int)_timeSpan.Seconds; }
        }

        #endregion properties

        #region operators

        public static HoursDuration operator +(HoursDuration x, HoursDuration y)
        {
            // A null side counts as Zero, so null + 2 h yields a new 2 h instance instead of
            // throwing.
            if (x == null)
                x = Zero;
            if (y == null)
                y = Zero;

            return new HoursDuration(x._timeSpan + y._timeSpan);
        }

        public static HoursDuration operator -(HoursDuration x, HoursDuration y)
        {
            // The same null-as-Zero rule applies. The result can be negative: 1 h − 3 h gives −2
            // h, which displays as '- 2 ч'.
            if (x == null)
                x = Zero;
            if (y == null)
                y = Zero;

            return new HoursDuration(x._timeSpan - y._timeSpan);
        }

        public static HoursDuration operator /(HoursDuration x, int y)
        {
            if (x == null)
                x = Zero;

            // Integer tick division truncates toward zero, and a divisor of 0 throws
            // DivideByZeroException. For example, 1 h / 7 is 8 min 34 s plus a fraction of a
            // second that the second-based views drop.
            return new HoursDuration(new TimeSpan(x._timeSpan.Ticks / y));
        }

        public static HoursDuration operator *(HoursDuration x, int y)
        {
            if (x == null)
                x = Zero;

            // Ticks are multiplied, so 1 h 30 min * 3 gives 4 h 30 min.
            return new HoursDuration(new TimeSpan(x._timeSpan.Ticks * y));
        }

        #endregion operators

        #region methods

        /// <summary>
        ///     Пытается распарсить значение длительности
        /// </summary>
        /// <param name="str">Входная строка</param>
        /// <returns>Результат парсинга (null, если не получилось)</returns>
        public static HoursDuration MaybeParseEditDisplayValue(string str)
        {
            try
            {
                if (str == null)
                    return null;

                // '.' and ',' also split, so '1.5' means 1 h 5 min, not an hour and a half, and
                // '2;30;15' gives 2 h 30 min 15 s.
                string[] splitedValues = str.Split(';', ',', '.');
                string hourValue = splitedValues[0];
                string minuteValue = splitedValues.Length >= 2 ? splitedValues[1] : "";
                string secondValue = splitedValues.Length >= 3 ? splitedValues[2] : "";
                // More than three sections is rejected. Missing sections become empty strings,
                // which count as zero below.
                if (splitedValues.Length > 3)
                    return null;

                // Blank or separator-only input such as ',' returns null rather than Zero.
                if (string.IsNullOrWhiteSpace(hourValue) && string.IsNullOrWhiteSpace(minuteValue) && string.IsNullOrWhiteSpace(secondValue))
                    return null;

                int hours;
                // TryParse leaves 0 on failure, so a blank section becomes 0 while a non-numeric
                // one such as 'a' rejects the whole input. The default integer style accepts a
                // sign and surrounding whitespace.
                if (!Int32.TryParse(hourValue, out hours) && !string.IsNullOrWhiteSpace(hourValue))
                    return null;

                // Hours above 500000 are clamped to 500000 before the TimeSpan is built. Negative
                // hours are not clamped.
                if (hours > 500000)
                    hours = 500000;

                int minutes;
                // Minutes and seconds are not limited to 0–59: '0,90' yields 1 h 30 min because
                // TimeSpan carries the excess.
                if (!Int32.TryParse(minuteValue, out minutes) && !string.IsNullOrWhiteSpace(minuteValue))
                    return null;

                int seconds;
                if (!Int32.TryParse(secondValue, out seconds) && !string.IsNullOrWhiteSpace(secondValue))
                    return null;

                // The TimeSpan constructor throws ArgumentOutOfRangeException when the total falls
                // outside TimeSpan's range, and the catch turns that into null.
                return new HoursDuration(new TimeSpan(hours, minutes, seconds));
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }

        public int CompareTo(HoursDuration other)
        {
            // Null is not ordered before instances but throws. The comparison operators follow the
            // same rule.
            if (other == null)
                throw new ArgumentNullException("other");
            if (ReferenceEquals(this, other))
                return 0;
            return _timeSpan.CompareTo(other._timeSpan);
        }

        public override string ToString()
        {
            return GetDisplayValue();
        }

        /// <summary>
        /// Получение значения, отображаемого на UI
        /// </summary>
        /// <returns>Строка с часами и минутами</returns>
        public string GetDisplayValue()
        {
            // Negative spans are formatted from their absolute value with a '- ' prefix, because
            // Minutes and Seconds would otherwise be negative: −90 min gives '- 1 ч 30 мин'.
            if (_timeSpan.Ticks < 0)
                return "- " + Abs(this).GetDisplayValue();

            // Zero minutes and seconds are omitted only at the end. With 1 h 0 min 5 s all three
            // parts are printed.
            if (Minutes == 0 && Seconds == 0)
                return string.Format("{0} ч", Hours);

            if (Seconds == 0)
                return string.Format("{0} ч {1} мин", Hours, Minutes);

            return string.Format("{0} ч {1} мин {2} сек", Hours, Minutes, Seconds);
        }

        public static string GetDisplayValue(HoursDuration hoursDuration)
        {
            // This static form accepts null and returns the fixed 'не задано' text for it.
            return hoursDuration == null ? "не задано" : hoursDuration.GetDisplayValue();
        }

        /// <summary>
        ///     Используется при сохранении в базу данных
        /// </summary>
        /// <returns>Количество секунд</returns>
        public object GetValueForDb()
        {
            // The value is stored as whole seconds, so building it back through the int
            // constructor reproduces the original only when there were no sub-second ticks.
            return TotalSeconds;
        }

        /// <summary>
        ///     Значение часовой длительности, равной нулю 
        /// </summary>
        public static readonly HoursDuration Zero = new HoursDuration(0);

        #endregion methods

        #region Value equality

        public bool Equals(HoursDuration other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Equality compares exact tick counts, so two values that differ only below a second
            // are unequal even though TotalSeconds and the display text agree.
            return _timeSpan.Equals(other._timeSpan);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact type check means an instance of a derived type never equals a base
            // instance holding the same span.
            if (obj.GetType() != GetType())
                return false;
            return Equals((HoursDuration)obj);
        }

        public override int GetHashCode()
        {
            return _timeSpan.GetHashCode();
        }

        public object GetValueInDb()
        {
            // This returns the same second count as GetValueForDb.
            return TotalSeconds;
        }

        public static bool operator ==(HoursDuration left, HoursDuration right)
        {
            // object.Equals(object, object) handles null on either side, so two nulls are equal
            // and null never equals an instance. The null checks inside this class go through
            // here.
            return Equals(left, right);
        }

        public static bool operator !=(HoursDuration left, HoursDuration right)
        {
            return !Equals(left, right);
        }
        #endregion

        
        #region System Static Methods

        public static HoursDuration Max(HoursDuration x, HoursDuration y)
        {
            // Null counts as Zero here, so Max(null, −1 h) returns Zero.
            x = x ?? Zero;
            y = y ?? Zero;
            return new HoursDuration(new TimeSpan(Math.Max(x.TimeSpan.Ticks, y.TimeSpan.Ticks)));
        }

        public static HoursDuration Min(HoursDuration x, HoursDuration y)
        {
            // Unlike Max, a null side is not treated as Zero here. The other argument itself is
            // returned, so Min(null, null) is null.
            if (x == null)
                return y;
            if (y == null)
                return x;
            return new HoursDuration(new TimeSpan(Math.Min(x.TimeSpan.Ticks, y.TimeSpan.Ticks)));
        }

        public static HoursDuration Abs(HoursDuration value)
        {
            // Duration() gives the absolute span, and null yields Zero.
            return value == null ? Zero : new HoursDuration(value.TimeSpan.Duration());
        }

        #endregion System Static Methods
        
        #region extended methods

        /// <summary>
        /// Указывает, является ли длительность ненулевой.
        /// Можно применять для проверки задач, включенных в план для исполнения
        /// </summary>
        public static bool IsNonzero(HoursDuration value)
        {
            return value != null && value.TimeSpan != TimeSpan.Zero;
        }

        /// <summary>
        /// Указывает, является ли длительность ненулевой.
        /// Можно применять для проверки задач, включенных в план для исполнения
        /// </summary>
        public static bool IsNonzero(YearsDuration value)
        {
            // The sign is ignored. A negative YearsDuration always has a nonzero count, because
            // its constructor drops the flag on zero.
            return value != null && (value.Years != 0 || value.Months != 0 || value.Days != 0);
        }

        /// <summary>
        /// Указывает, является ли длительность ненулевой.
        /// Можно применять для проверки задач, включенных в план для исполнения
        /// </summary>
        public static bool IsNonzero<T>(T? value) where T : struct 
        {
            // The value is compared with default(T) through object.Equals, so for int? or
            // TimeSpan? any non-null, non-default value counts as nonzero.
            return value != null && !Equals(value.Value, default(T));
        }
        #endregion extended methods

        #region GridConvert

        /// <summary>
        /// Конвертация значения для показа в гриде
        /// </summary>
        /// <param name="value">Входное значение</param>
        /// <returns>10.05 - для 10 часов 5 минут</returns>
        public static decimal? GridConvertToDecimal(HoursDuration value)
        {
            // Minutes fill the first two decimal places and seconds the next two: 10 h 5 min 30 s
            // gives 10 + 0.05 + 0.0030 = 10.0530. This is a display encoding, not fractional
            // hours; ToDecimal gives those.
            return value != null ? value.Hours + (Decimal)value.Minutes / 100 + (Decimal)value.Seconds / 10000 : (Decimal?)null;
        }

        #endregion GridConvert

        #region Convertion

        public TypeCode GetTypeCode()
        {
            // Int32 is reported because ToInt32 is the numeric conversion that carries the stored
            // second count. Most other conversions throw InvalidCastException.
            return TypeCode.Int32;
        }

        public bool ToBoolean(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public char ToChar(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public sbyte ToSByte(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public byte ToByte(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public short ToInt16(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public ushort ToUInt16(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public int ToInt32(IFormatProvider provider)
        {
            return TotalSeconds;
        }

        public uint ToUInt32(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public long ToInt64(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public ulong ToUInt64(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public float ToSingle(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public double ToDouble(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public decimal ToDecimal(IFormatProvider provider)
        {
            // This gives true fractional hours, unlike the grid form: 1 h 30 min gives 1.5.
            return (decimal)_timeSpan.TotalHours;
        }

        public DateTime ToDateTime(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public string ToString(IFormatProvider provider)
        {
            return ToString();
        }

        public object ToType(Type conversionType, IFormatProvider provider)
        {
            throw new InvalidCastException();
        }
        #endregion Convertion

        #region FromDecimal

        /// <summary>
        /// Получить часовую длительность из десятичного числа - количества часов
        /// </summary>
        /// <param name="value">Количество часов</param>
        /// <returns>Часовая длительность</returns>
        public static HoursDuration FromVzpDecimal(decimal? value)
        {
            if (value == null)
                return null;
            // Hours are converted to seconds, so 1.5 becomes 5400.
            decimal seconds = value.Value * 3600;

            try
            {
                // Math.Round on a decimal rounds half to even, so 4.5 s becomes 4 and 5.5 s
                // becomes 6. The explicit decimal-to-int cast throws OverflowException beyond the
                // int range, and that is rethrown as EntityPropertyValueException with the input
                // in the message.
                return new HoursDuration((int)Math.Round(seconds));
            }
            catch (OverflowException e)
            {
                throw new EntityPropertyValueException(
                    string.Format(Resources.OverflowErrorMessage, value), e);
            }
        }
        #endregion FromDecimal

        #region Comparison Operators

        public static bool operator >(HoursDuration left, HoursDuration right)
        {
            // All four ordering operators throw on a null side instead of ordering null, unlike ==
            // and the arithmetic operators.
            if (left == null)
                throw new ArgumentNullException("left");
            if (right == null)
                throw new ArgumentNullException("right");

            return left.CompareTo(right) > 0;
        }

        public static bool operator <(HoursDuration left, HoursDuration right)
        {
            if (left == null)
                throw new ArgumentNullException("left");
            if (right == null)
                throw new ArgumentNullException("right");

            return left.CompareTo(right) < 0;
        }

        public static bool operator >=(HoursDuration left, HoursDuration right)
        {
            if (left == null)
                throw new ArgumentNullException("left");
            if (right == null)
                throw new ArgumentNullException("right");

            return left.CompareTo(right) >= 0;
        }

        public static bool operator <=(HoursDuration left, HoursDuration right)
        {
            if (left == null)
                throw new ArgumentNullException("left");
            if (right == null)
                throw new ArgumentNullException("right");

            return left.CompareTo(right) <= 0;
        }

        #endregion
    }
}

/*
 * Holds a signed calendar duration as separate year, month and day counts, kept in the ranges
 * 0–999, 0–99 and 0–99 by the constructor, plus a sign flag that is never set on a zero value. The
 * counts are not normalized into one another, so equality, hashing and ordering all work field by
 * field; ordering puts negatives first and reverses the result among them. Text in the form
 * 'years;months;days' (also split on ',' or '.') is read by parsers that either return null or
 * throw on bad input. Values are written as a padded database string or as Russian display text
 * with declined unit words. Calendar helpers add a duration to a DateTime and measure the span
 * between two dates.
 */
using System;
using System.ComponentModel;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Durations;

namespace Dalritor.DataStruct.Durations
{
    /// <summary>
    /// Представляет календарную длительность в годах, месяцах и днях
    /// </summary>
    [Identification(typeof(string))]
    [TypeConverter(typeof(YearsDurationConverter))]
    public class YearsDuration : IEquatable<YearsDuration>, IComparable<YearsDuration>, IValueInDbProvider
    {
        #region Standart

        public const string DALRITOR_TYPE_NAME = "YearsDuration";

        /// <summary>
        /// Обозначает нулевое значение - нет лет, нет месяцев, нет дней
        /// </summary>
        public static readonly YearsDuration Zero = new YearsDuration(0, 0, 0);
        
        /// <summary>
        /// The sign is kept apart from the counts, which are never negative, and it is false
        /// whenever all three counts are zero.
        /// </summary>
        private readonly bool _negative;
        private readonly int _years;
        private readonly int _months;
        private readonly int _days; 
        #endregion

        public YearsDuration(int years, int months, int days, bool negative = false)
        {
            // These ranges fit the widths GetDbValue writes: three digits for years and two each
            // for months and days.
            if (years < 0 || years > 999)
                throw new ArgumentOutOfRangeException("years", years, Resources.YearsDuration_YearsCountErrorMessage);
            if (months < 0 || months > 99)
                throw new ArgumentOutOfRangeException("months", months, Resources.YearsDuration_MonthsCountErrorMessage);
            if (days < 0 || days > 99)
                throw new ArgumentOutOfRangeException("days", days, Resources.YearsDuration_DaysCountErrorMessage);

            _years = years;
            _months = months;
            _days = days;
            // Clearing the flag on an all-zero value keeps a single zero, so new YearsDuration(0,
            // 0, 0, true) equals Zero.
            _negative = (years != 0 || months != 0 || days != 0) && negative;
        }

        public YearsDuration(string dbStringValue)
        {
            // Null, blank or separator-only text leaves every field at its default, which equals
            // Zero.
            if (dbStringValue == null)
                return;
            // Malformed sections throw ArgumentException from ParseDbValue. Counts that parse but
            // are out of range throw ArgumentOutOfRangeException from the checking constructor
            // ParseDbValue calls.
            var parsedDbValue = ParseDbValue(dbStringValue);
            if (parsedDbValue == null)
                return;

            _years = parsedDbValue.Years;
            _months = parsedDbValue.Months;
            _days = parsedDbValue.Days;
            _negative = parsedDbValue.Negative;
        }

        /// <summary>
        /// Пытается распарсить входную строку. Обёртка для совместимости.
        /// </summary>
        /// <param name="str">Входная строка</param>
        /// <returns>Ссылка на объект, или null, если не удалось распарсить</returns>
        public static YearsDuration MaybeParse(string str)
        {
            return MaybeParseDbValue(str);
        }

        /// <summary>
        /// Пытается распарсить входную строку
        /// </summary>
        /// <param name="str">Входная строка</param>
        /// <returns>Ссылка на объект, или null, если не удалось распарсить</returns>
        public static YearsDuration MaybeParseDbValue(string str)
        {
            if (str == null)
                return null;

            bool negative = false;
            // A leading '-' sets the sign and is removed before splitting, so '-001;02;03' reads
            // as a negative 1 year 2 months 3 days. A second '-' is left in place, makes the years
            // negative, and is rejected by the range check below.
            if (str.StartsWith("-"))
            {
                str = str.Remove(0, 1);
                negative = true;
            }

            // '.' and ',' split like ';', so '1.6' is 1 year 6 months, and missing trailing
            // sections count as zero.
            string[] splitedValues = str.Split(';', ',', '.');
            string yearsValue = splitedValues[0];
            string monthsValue = splitedValues.Length >= 2 ? splitedValues[1] : "";
            string daysValue = splitedValues.Length >= 3 ? splitedValues[2] : "";
            if (splitedValues.Length > 3)
                return null;

            if (string.IsNullOrWhiteSpace(yearsValue) && string.IsNullOrWhiteSpace(monthsValue) && string.IsNullOrWhiteSpace(daysValue))
                return null;

            int years;
            // TryParse leaves 0 on failure, so blank sections are zero while non-numeric ones
            // reject the input. The default integer style accepts surrounding whitespace, so the
            // leading space GetDbValue writes for a positive value still parses.
            if (!int.TryParse(yearsValue, out years) && !string.IsNullOrWhiteSpace(yearsValue))
                return null;

            int months;
            if (!int.TryParse(monthsValue, out months) && !string.IsNullOrWhiteSpace(monthsValue))
                return null;

            int days;
            if (!int.TryParse(daysValue, out days) && !string.IsNullOrWhiteSpace(daysValue))
                return null;

            // The ranges are checked here so that out-of-range values return null instead of
            // reaching the constructor's exception.
            if (years < 0 || years > 999)
                return null;
            if (months < 0 || months > 99)
                return null;
            if (days < 0 || days > 99)
                return null;

            return new YearsDuration(years, months, days, negative);
        }

        /// <summary>
        /// Парсит значение из строки
        /// </summary>
        /// <param name="str">Входная строка</param>
        public static YearsDuration ParseDbValue(string str)
        {
            // The splitting and section rules are the same as in MaybeParseDbValue, but bad
            // sections throw ArgumentException and range errors surface from the constructor.
            // Blank input still returns null.
            if (str == null)
                return null;

            bool negative = false;
            if (str.StartsWith("-"))
            {
                str = str.Remove(0, 1);
                negative = true;
            }

            string[] splitedValues = str.Split(';', ',', '.');
            string yearsValue = splitedValues[0];
            string monthsValue = splitedValues.Length >= 2 ? splitedValues[1] : "";
            string daysValue = splitedValues.Length >= 3 ? splitedValues[2] : "";
            if (splitedValues.Length > 3)
                throw new ArgumentException(Resources.YearsDuration_ParseDbValue_MoreThan3Section, "str");

            if (string.IsNullOrWhiteSpace(yearsValue) && string.IsNullOrWhiteSpace(monthsValue) && string.IsNullOrWhiteSpace(daysValue))
                return null;

            int years;
            if (!int.TryParse(yearsValue, out years) && !string.IsNullOrWhiteSpace(yearsValue))
                throw new ArgumentException(Resources.YearsDuration_ParseDbValue_BadYears, "str");

            int months;
            if (!int.TryParse(monthsValue, out months) && !string.IsNullOrWhiteSpace(monthsValue))
                throw new ArgumentException(Resources.YearsDuration_ParseDbValue_BadMonths, "str");

            int days;
            if (!int.TryParse(daysValue, out days) && !string.IsNullOrWhiteSpace(daysValue))
                throw new ArgumentException(Resources.YearsDuration_ParseDbValue_BadDays, "str");

            return new YearsDuration(years, months, days, negative);
        }

        #region Properties

        /// <summary>
        /// Количество лет
        /// </summary>
        public int Years
        {
            get { return _years; }
        }

        /// <summary>
        /// Количество месяцев
        /// </summary>
        public int Months
        {
            get { return _months; }
        }

        /// <summary>
        /// Количество дней
        /// </summary>
        public int Days
        {
            get { return _days; }
        }

        public bool Negative { get { return _negative; } }
        #endregion

        public int CompareTo(YearsDuration other)
        {
            if (other == null)
                throw new ArgumentNullException("other");
            if (ReferenceEquals(this, other))
                return 0;

            // Any negative value ranks below any non-negative one. Zero is never negative, so it
            // sits between the two groups.
            if (_negative && !other._negative)
                return -1;
            if (!_negative && other._negative)
                return 1;
            // Within one sign the counts are compared years first, then months, then days, and the
            // result is flipped for negatives, so −1 year ranks above −2 years. Counts are not
            // normalized, so 0 years 13 months ranks below 1 year 0 months.
            int signModifier = _negative ? -1 : 1;

            int yearsCompare = _years.CompareTo(other._years);
            if (yearsCompare != 0)
                return yearsCompare * signModifier;

            int monthsCompare = _months.CompareTo(other._months);
            if (monthsCompare != 0)
                return monthsCompare * signModifier;

            return _days.CompareTo(other._days) * signModifier;
        }

        public override string ToString()
        {
            return GetDisplayValue();
        }

        #region Display
        
        /// <summary>
        /// Получение значения, отображаемого на UI
        /// </summary>
        public string GetDisplayValue()
        {
            // Years always appear, even at zero, while trailing zero months and days are dropped:
            // 0 years 3 months gives '0 лет 3 месяца'.
            string sign = _negative ? "- " : "";
            var yearsStr = YearsWordForm(Years);
            var monthsStr = MonthsWordForm(Months);
            var daysStr = DaysWordForm(Days);

            if (Months == 0 && Days == 0)
                return $"{sign}{Years} {yearsStr}";
            if (Days == 0)
                return $"{sign}{Years} {yearsStr} {Months} {monthsStr}";
            return $"{sign}{Years} {yearsStr} {Months} {monthsStr} {Days} {daysStr}";
        }

        private static string YearsWordForm(int years)
        {
            return GetWordForm(years, "год", "года", "лет");
        }

        private static string MonthsWordForm(int months)
        {
            return GetWordForm(months, "месяц", "месяца", "месяцев");
        }

        private static string DaysWordForm(int days)
        {
            return GetWordForm(days, "день", "дня", "дней");
        }

        public static string GetWordForm(int number, string singular, string dual, string plural)
        {
            // The word form is chosen from the last two digits: 11–19 take the plural form,
            // otherwise a last digit of 1 takes the singular and 2–4 take the second form. For
            // example 1 год, 3 года, 12 лет, 21 год and 0 лет.
            number = number % 100;
            if (number >= 11 && number <= 19)
                return plural;
            var i = number % 10;
            switch (i)
            {
                case 1: return singular;
                case 2:
                case 3:
                case 4: return dual;
                default: return plural;
            }
        }

        public static string GetDisplayValue(YearsDuration yearsDuration)
        {
            // Null gives the fixed 'не задано' text.
            return yearsDuration == null ? "не задано" : yearsDuration.GetDisplayValue();
        }
        #endregion

        #region DB
        
        /// <summary>
        /// Получение значения для сохранения в БД
        /// </summary>
        /// <returns>Строка для сохранения в БД</returns>
        public string GetDbValue()
        {
            // The format is fixed-width: a leading '-' or a space, years padded to three digits,
            // and months and days to two. For example, 1 year 2 months 3 days gives ' 001;02;03'
            // and its negative gives '-001;02;03'; every parser here reads this form back.
            return $"{(Negative ? "-" : " ")}{_years:D3};{_months:D2};{_days:D2}";
        }

        public static string GetDbValue(YearsDuration yearsDuration)
        {
            // A null duration passes through as null.
            return yearsDuration != null ? yearsDuration.GetDbValue() : null;
        }

        #endregion

        #region Calendar
        /// <summary>
        /// Прибавляет указанную длительность к дате согласно календарю
        /// </summary>
        /// <param name="dateTime">Начальная дата</param>
        /// <param name="duration">Прибавляемая длительность</param>
        /// <returns>Новая дата</returns>
        public static DateTime operator +(DateTime dateTime, YearsDuration duration)
        {
            if (duration == null)
                return dateTime;
            // A negative duration is subtracted in reverse order, days then months then years,
            // mirroring the positive order. The order matters because AddMonths clamps to the
            // month's end, so adding a month then a day to the 30th can land on a different date
            // than adding the day first.
            if (duration.Negative)
                return dateTime.AddDays(-duration.Days).AddMonths(-duration.Months).AddYears(-duration.Years);
            return dateTime.AddYears(duration.Years).AddMonths(duration.Months).AddDays(+duration.Days); 
        }

        public static YearsDuration Abs(YearsDuration value)
        {
            if (value == null)
                return Zero;
            if (value.Negative)
                return new YearsDuration(value.Years, value.Months, value.Days, false);
            // A non-negative value is returned as the same instance, and null yields Zero.
            return value;
        }

        /// <summary>
        /// Вычисляет разницу между двумя датами
        /// </summary>
        /// <param name="end">Конечная дата</param>
        /// <param name="start">Начальная дата</param>
        public static YearsDuration Difference(DateTime end, DateTime start)
        {
            DateTime startDate = start;
            bool negative = false;
            // The dates are swapped so counting always walks forward, and the flag records the
            // order, so an end before the start gives a negative result.
            if (start > end)
            {
                negative = true;
                startDate = end;
                end = start;
            }

            int years = 0;
            // Whole years are counted first by stepping forward from the start. Each step begins
            // at the previous stepped date, so any clamping by AddYears carries forward into the
            // month and day loops.
            var newDateTime = startDate.AddYears(1);
            while (newDateTime <= end)
            {
                years++;
                startDate = newDateTime;
                newDateTime = startDate.AddYears(1);
            }

            int months = 0;
            newDateTime = startDate.AddMonths(1);
            while (newDateTime <= end)
            {
                // The month count stops at 11 so it stays below a year, and any remainder falls to
                // the day loop.
                if (months >= 11)
                    break;
                months++;
                startDate = newDateTime;
                newDateTime = startDate.AddMonths(1);
            }

            int days = 0;
            // The remaining whole days are counted. The time of day takes part in each comparison,
            // so a final partial day is not counted.
            newDateTime = startDate.AddDays(1);
            while (newDateTime <= end)
            {
                days++;
                startDate = newDateTime;
                newDateTime = startDate.AddDays(1);
            }
            return new YearsDuration(years, months, days, negative);
        }

        #endregion

        #region Значемостные методы

        public bool Equals(YearsDuration other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The sign is part of equality, so a nonzero duration never equals its negation.
            return _years == other._years && _months == other._months && _days == other._days && _negative == other._negative;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact type check means an instance of a derived type never equals a base
            // instance with the same counts.
            if (obj.GetType() != GetType())
                return false;
            return Equals((YearsDuration)obj);
        }

        public override int GetHashCode()
        {
            // The sign is left out of the hash, so a value and its negation share a hash code,
            // which still agrees with Equals. The unchecked block lets the multiplication wrap on
            // overflow.
            unchecked
            {
                var hashCode = _years;
                hashCode = (hashCode * 397) ^ _months;
                hashCode = (hashCode * 397) ^ _days;
                return hashCode;
            }
        }

        public object GetValueForDb()
        {
            // The database form is the padded string from GetDbValue.
            return GetDbValue();
        }

        public static bool operator ==(YearsDuration left, YearsDuration right)
        {
            // object.Equals handles nulls, so two nulls are equal and null never equals an
            // instance.
            return Equals(left, right);
        }

        public static bool operator !=(YearsDuration left, YearsDuration right)
        {
            return !Equals(left, right);
        }

        #endregion

        #region Comparison Operators

        public static bool operator >(YearsDuration left, YearsDuration right)
        {
            // All four ordering operators throw on a null side rather than ordering null.
            if (left == null)
                throw new ArgumentNullException("left");
            if (right == null)
                throw new ArgumentNullException("right");

            return left.CompareTo(right) > 0;
        }

        public static bool operator <(YearsDuration left, YearsDuration right)
        {
            if (left == null)
                throw new ArgumentNullException("left");
            if (right == null)
                throw new ArgumentNullException("right");

            return left.CompareTo(right) < 0;
        }

        public static bool operator >=(YearsDuration left, YearsDuration right)
        {
            if (left == null)
                throw new ArgumentNullException("left");
            if (right == null)
                throw new ArgumentNullException("right");

            return left.CompareTo(right) >= 0;
        }

        public static bool operator <=(YearsDuration left, YearsDuration right)
        {
            if (left == null)
                throw new ArgumentNullException("left");
            if (right == null)
                throw new ArgumentNullException("right");

            return left.CompareTo(right) <= 0;
        }

        #endregion

        #region Operators

        public YearsDuration Negate()
        {
            // Zero is returned unchanged so it never carries a negative sign. Any other value
            // yields a new instance with the flag flipped.
            if (Years == 0 && Months == 0 && Days == 0)
                return this;
            return new YearsDuration(Years, Months, Days, !Negative);
        }

        #endregion
    }
}

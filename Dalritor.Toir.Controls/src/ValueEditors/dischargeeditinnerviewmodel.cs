/*
 * Lets a user edit one IValue as separate text fields, laid out by DischargeMeasure: years, months
 * and days; hours, minutes and seconds; hours and minutes; or a single integer, four-place decimal
 * or two-place decimal field. Changing the measure collapses every field, shows those of the new
 * measure and reassigns the current value, so its parts are formatted into the text fields and
 * into labels in the matching Russian word form. Typing into a field of the active measure parses
 * the text and trims it to a digit bound. It then combines the result with the other parts of the
 * current value into a new value and assigns it, which reformats every field of that measure. Text
 * typed into a field of another measure is stored and changes nothing else.
 */
namespace Dalritor.Toir.Controls.ValueEditors
{
    using System.Globalization;
    using System.Threading;
    using System.Windows;

    using DataStruct.Durations;

    using Dalritor.Toir.Algorithms.Value;
    using Dalritor.Toir.Entities.Models.InitialDetailDischargeEditor;
    using Dalritor.Toir.Interfaces.Entity;
    using Wpf.Controls.Core;

    /// <summary>
    /// Edits one IValue through separate text fields, showing only the fields that match
    /// DischargeMeasure and rebuilding the value whenever a field changes.
    /// </summary>
    internal class DischargeEditInnerViewModel : ViewModelBase
    {
        #region Const and readonly fields

        /// <summary>
        /// This and the next three constants are the names passed with change notifications for
        /// DischargeValue, DischargeMeasure, IsReadOnly and ShowBorder; every other property passes
        /// nameof of itself.
        /// </summary>
        public const string DISCHARGE_VALUE_PROPERTY_NAME = "DischargeValue";

        public const string DISCHARGE_MEASURE_PROPERTY_NAME = "DischargeMeasure";

        public const string IS_READ_ONLY_PROPERTY_NAME = "IsReadOnly";

        public const string SHOW_BORDER_PROPERTY_NAME = "ShowBorder";

        /// <summary>
        /// Parsed whole parts are reduced modulo this bound, so at most nine digits are kept:
        /// 1234567890 becomes 234567890.
        /// </summary>
        private const long INTEGER_PART_LENGTH_CUTTER = 1000000000;

        /// <summary>
        /// Whole numbers get the UI culture's group separator and at least one digit, so 1234567
        /// shows as 1,234,567 where the separator is a comma, and 0 shows as 0.
        /// </summary>
        private const string INTEGER_PART_DISPLAY_MASK = "###,###,##0";

        /// <summary>
        /// Always four fractional places: 2.5 shows as 2.5000 where the decimal separator is a
        /// point; extra digits are rounded only in the text, not in the held value.
        /// </summary>
        private const string FRACTIONAL_PART_DISPLAY_MASK = "###,###,##0.0000";

        /// <summary>
        /// Two fractional places, the same precision that ParseDecimal2 rounds typed input to.
        /// </summary>
        private const string FRACTIONAL_PART_2_DISPLAY_MASK = "###,###,##0.00";

        /// <summary>
        /// Used for months, days, minutes and seconds: no grouping and at least one digit, so 0
        /// shows as 0 and 7 as 7.
        /// </summary>
        private const string SMALL_PART_DISPLAY_MASK = "#0";

        #endregion

        #region Fields

        /// <summary>
        /// Only stored and announced for binding; no setter in this class checks it before
        /// rebuilding the value.
        /// </summary>
        private bool _isReadOnly;

        /// <summary>
        /// Starts true; like IsReadOnly it is only stored and announced.
        /// </summary>
        private bool _showBorder = true;

        /// <summary>
        /// Starts as Decimal, and the decimal field is the only one visible before any measure is
        /// assigned.
        /// </summary>
        private DischargeMeasure _dischargeMeasure = DischargeMeasure.Decimal;

        /// <summary>
        /// Each text backing field holds either the formatted part of the current value or the
        /// user's last input; null shows an empty field.
        /// </summary>
        private string _yearsEditText;

        private string _monthsEditText;

        private string _daysEditText;

        private string _hoursEditText;

        private string _minutesEditText;

        private string _secondsEditText;

        private string _integerEditText;

        private string _decimalEditText;

        private string _decimal2EditText;

        /// <summary>
        /// Any IValue may be held here; only the concrete type that matches DischargeMeasure is
        /// formatted into fields, and any other type leaves them empty.
        /// </summary>
        private IValue _dischargeValue;

        /// <summary>
        /// All fields start collapsed except the decimal one, matching the initial Decimal measure.
        /// </summary>
        private Visibility _yearsVisibility = Visibility.Collapsed;

        private Visibility _monthsVisibility = Visibility.Collapsed;

        private Visibility _daysVisibility = Visibility.Collapsed;

        private Visibility _hoursVisibility = Visibility.Collapsed;

        private Visibility _minutesVisibility = Visibility.Collapsed;

        private Visibility _secondsVisibility = Visibility.Collapsed;

        private Visibility _integerVisibility = Visibility.Collapsed;

        /// <summary>
        /// Left at the enum's default, which is Visible, so the decimal field shows from the start.
        /// </summary>
        private Visibility _decimalVisibility;

        private Visibility _decimal2Visibility = Visibility.Collapsed;

        /// <summary>
        /// Labels start in the plural forms that the clearing branches also use, which suit the
        /// empty texts at start.
        /// </summary>
        private string _secondsLableText = "секунд";

        private string _minutesLableText = "минут";

        private string _hoursLableText = "часов";

        private string _daysLableText = "дней";

        private string _monthsLableText = "месяцев";

        private string _yearsLableText = "лет";

        #endregion

        #region Properties

        #region Public

        /// <summary>
        ///     Признак того, что данные доступны только для загрузки
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                SetPropertyValue(ref _isReadOnly, value, IS_READ_ONLY_PROPERTY_NAME);
            }
        }

        public bool ShowBorder
        {
            get
            {
                return _showBorder;
            }
            set
            {
                SetPropertyValue(ref _showBorder, value, SHOW_BORDER_PROPERTY_NAME);
            }
        }

        /// <summary>
        /// Switching the measure does not convert the value: a DecimalValue under Integer leaves
        /// the integer field empty, and the DecimalValue stays as the value until the user types
        /// into the new field.
        /// </summary>
        public DischargeMeasure DischargeMeasure
        {
            get
            {
                return _dischargeMeasure;
            }
            set
            {
                // Nothing is rebuilt when the measure is unchanged, so reassigning the same
                // measure does not reset visibilities or texts.
                if (!SetPropertyValue(ref _dischargeMeasure, value, DISCHARGE_MEASURE_PROPERTY_NAME))
                    return;
                // Every field is hidden first so that only the fields of the new measure end up
                // visible; an unlisted measure leaves all of them hidden.
                SetAllVisibilities(Visibility.Collapsed);
                switch (value)
                {
                    case DischargeMeasure.YearsMonthsDays:
                        YearsVisibility =
                            MonthsVisibility = DaysVisibility = Visibility.Visible;
                        break;
                    case DischargeMeasure.HoursMinutesSeconds:
                        HoursVisibility =
                            MinutesVisibility = SecondsVisibility = Visibility.Visible;
                        break;
                    // Seconds stay collapsed under this measure, so the seconds text is neither
                    // shown nor used to rebuild the value.
                    case DischargeMeasure.HoursMinutes:
                        HoursVisibility = MinutesVisibility = Visibility.Visible;
                        break;
                    case DischargeMeasure.Integer:
                        IntegerVisibility = Visibility.Visible;
                        break;
                    case DischargeMeasure.Decimal:
                        DecimalVisibility = Visibility.Visible;
                        break;
                    case DischargeMeasure.Decimal2:
                        Decimal2Visibility = Visibility.Visible;
                        break;
                }
                // Reassigning the value reruns the formatting below for the new measure, filling
                // the fields that just became visible.
                DischargeValue = DischargeValue;
            }
        }

        /// <summary>
        /// Each edit assigns a new instance built from the parts of the current one; the held
        /// object itself is not modified.
        /// </summary>
        public IValue DischargeValue
        {
            get
            {
                return _dischargeValue;
            }
            set
            {
                // The text fields are updated through their backing fields, not through the public
                // setters, so formatting a value never triggers parsing and rebuilding the value
                // again.
                SetPropertyValue(ref _dischargeValue, value, DISCHARGE_VALUE_PROPERTY_NAME);
                // The result of SetPropertyValue is ignored, so the fields are reformatted even
                // when the same value is assigned again, and the DischargeMeasure setter depends
                // on that.
                switch (DischargeMeasure)
                {
                    case DischargeMeasure.YearsMonthsDays:
                        // A zero or non-matching value clears the fields to empty instead of
                        // showing zeros, and the labels fall back to their plural forms.
                        if (value is YearsDurationValue && !((YearsDurationValue)value).IsZero())
                        {
                            // Each label is picked from the same number that was just formatted,
                            // so 21 years gives год and 3 months gives месяца.
                            var years = ((YearsDurationValue)value).Value.Years;
                            SetPropertyValue(
                                ref _yearsEditText,
                                years.ToString(INTEGER_PART_DISPLAY_MASK, Thread.CurrentThread.CurrentUICulture),
                                nameof(YearsEditText));
                            YearsLableText = ChooseLableText(years, "год", "года", "лет");
                            var months = ((YearsDurationValue)value).Value.Months;
                            SetPropertyValue(
                                ref _monthsEditText,
                                months.ToString(SMALL_PART_DISPLAY_MASK, Thread.CurrentThread.CurrentUICulture),
                                nameof(MonthsEditText));
                            MonthsLableText = ChooseLableText(months, "месяц", "месяца", "месяцев");
                            var days = ((YearsDurationValue)value).Value.Days;
                            SetPropertyValue(
                                ref _daysEditText,
                                days.ToString(SMALL_PART_DISPLAY_MASK, Thread.CurrentThread.CurrentUICulture),
                                nameof(DaysEditText));
                            DaysLableText = ChooseLableText(days, "день", "дня", "дней");
                        }
                        else
                        {
                            SetPropertyValue(ref _yearsEditText, null, nameof(YearsEditText));
                            YearsLableText = "лет";
                            SetPropertyValue(ref _monthsEditText, null, nameof(MonthsEditText));
                            MonthsLableText = "месяцев";
                            SetPropertyValue(ref _daysEditText, null, nameof(DaysEditText));
                            DaysLableText = "дней";
                        }
                        break;
                    case DischargeMeasure.HoursMinutesSeconds:
                    case DischargeMeasure.HoursMinutes:
                        // Seconds are formatted for both hour measures, but with HoursMinutes the
                        // seconds field is hidden.
                        if (value is HoursDurationValue && !((HoursDurationValue)value).IsZero())
                        {
                            var hours = ((HoursDurationValue)value).Value.Hours;
                            var minutes = ((HoursDurationValue)value).Value.Minutes;
                            var seconds = ((HoursDurationValue)value).Value.Seconds;
                            // Hours use the grouping mask; minutes and seconds use the plain one.
                            SetPropertyValue(
                                ref _hoursEditText,
                                hours.ToString(INTEGER_PART_DISPLAY_MASK, Thread.CurrentThread.CurrentUICulture),
                                nameof(HoursEditText));
                            HoursLableText = ChooseLableText(hours, "час", "часа", "часов");
                            SetPropertyValue(
                                ref _minutesEditText,
                                minutes.ToString(SMALL_PART_DISPLAY_MASK, Thread.CurrentThread.CurrentUICulture),
                                nameof(MinutesEditText));
                            MinutesLableText = ChooseLableText(minutes, "минута", "минуты", "минут");
                            SetPropertyValue(
                                ref _secondsEditText,
                                seconds.ToString(SMALL_PART_DISPLAY_MASK, Thread.CurrentThread.CurrentUICulture),
                                nameof(SecondsEditText));
                            SecondsLableText = ChooseLableText(seconds, "секунда", "секунды", "секунд");
                        }
                        else
                        {
                            SetPropertyValue(ref _hoursEditText, null, nameof(HoursEditText));
                            HoursLableText = "часов";
                            SetPropertyValue(ref _minutesEditText, null, nameof(MinutesEditText));
                            MinutesLableText = "минут";
                            SetPropertyValue(ref _secondsEditText, null, nameof(SecondsEditText));
                            SecondsLableText = "секунд";
                        }
                        break;
                    // There is no zero check here, unlike in the duration cases, so an Int32Value
                    // of 0 shows as 0; any other type empties the field.
                    case DischargeMeasure.Integer:
                        SetPropertyValue(
                            ref _integerEditText,
                            value is Int32Value
                                ? ((Int32Value)value).Value.ToString(
                                    INTEGER_PART_DISPLAY_MASK,
                                    Thread.CurrentThread.CurrentUICulture)
                                : null,
                            nameof(IntegerEditText));
                        break;
                    // As with Integer, zero is shown rather than cleared: a DecimalValue of 0
                    // shows as 0.0000, and a Decimal2Value of 0 later shows as 0.00.
                    case DischargeMeasure.Decimal:
                        SetPropertyValue(
                            ref _decimalEditText,
                            value is DecimalValue
                                ? ((DecimalValue)value).Value.ToString(
                                    FRACTIONAL_PART_DISPLAY_MASK,
                                    Thread.CurrentThread.CurrentUICulture)
                                : null,
                            nameof(DecimalEditText));
                        break;
                    case DischargeMeasure.Decimal2:
                        SetPropertyValue(
                            ref _decimal2EditText,
                            value is Decimal2Value
                                ? ((Decimal2Value)value).Value.ToString(
                                    FRACTIONAL_PART_2_DISPLAY_MASK,
                                    Thread.CurrentThread.CurrentUICulture)
                                : null,
                            nameof(Decimal2EditText));
                        break;
                }
            }
        }

        public string YearsEditText
        {
            get
            {
                return _yearsEditText;
            }
            set
            {
                // A false result means the text did not change, so typing the same text again does
                // not rebuild the value.
                if (!SetPropertyValue(ref _yearsEditText, value, nameof(YearsEditText)))
                    return;
                // The text is stored even under another measure, but the value is rebuilt only for
                // years, months and days; the other parts and the sign are copied from the current
                // value, or start at zero when there is none.
                if (DischargeMeasure != DischargeMeasure.YearsMonthsDays)
                    return;
                // Unparsable text yields zero, because TryParse leaves its output at zero on
                // failure.
                var years = ParseYears(value);
                var dischargeValue =
                    DischargeValue as YearsDurationValue ?? new YearsDurationValue(new YearsDuration(0, 0, 0));
                // After ParseYears the years are below one billion in magnitude, so the cast to
                // int cannot overflow. Assigning DischargeValue reformats all three fields and
                // replaces the typed text, so 1234567890 is shown again as 234,567,890. If the
                // rebuilt value's IsZero reports zero, all three fields are cleared instead.
                DischargeValue = new YearsDurationValue(
                    new YearsDuration((int)years, dischargeValue.Value.Months, dischargeValue.Value.Days, dischargeValue.Value.Negative));
                // The label is picked from the already truncated number, so it matches the stored
                // years rather than the typed text.
                YearsLableText = ChooseLableText(years, "год", "года", "лет");
            }
        }

        public string YearsLableText
        {
            get
            {
                return _yearsLableText;
            }
            set
            {
                SetPropertyValue(ref _yearsLableText, value, nameof(YearsLableText));
            }
        }

        public string MonthsEditText
        {
            get
            {
                return _monthsEditText;
            }
            set
            {
                if (!SetPropertyValue(ref _monthsEditText, value, nameof(MonthsEditText)))
                    return;
                if (DischargeMeasure != DischargeMeasure.YearsMonthsDays)
                    return;
                var months = ParseMonths(value);
                // The fallback empty duration is used when the current value is null or of another
                // type, for example right after switching from an hour measure.
                var dischargeValue =
                    DischargeValue as YearsDurationValue ?? new YearsDurationValue(new YearsDuration(0, 0, 0));
                // Years, days and the sign come from the current value, so editing the months
                // alone keeps a negative duration negative.
                DischargeValue = new YearsDurationValue(
                    new YearsDuration(dischargeValue.Value.Years, (int)months, dischargeValue.Value.Days, dischargeValue.Value.Negative));
                MonthsLableText = ChooseLableText(months, "месяц", "месяца", "месяцев");
            }
        }

        public string MonthsLableText
        {
            get
            {
                return _monthsLableText;
            }
            set
            {
                SetPropertyValue(ref _monthsLableText, value, nameof(MonthsLableText));
            }
        }

        public string DaysEditText
        {
            get
            {
                return _daysEditText;
            }
            set
            {
                if (!SetPropertyValue(ref _daysEditText, value, nameof(DaysEditText)))
                    return;
                if (DischargeMeasure != DischargeMeasure.YearsMonthsDays)
                    return;
                // Days are cut to two digits by ParseDays and then combined with the current
                // years, months and sign.
                var days = ParseDays(value);
                var dischargeValue =
                    DischargeValue as YearsDurationValue ?? new YearsDurationValue(new YearsDuration(0, 0, 0));
                DischargeValue = new YearsDurationValue(
                    new YearsDuration(dischargeValue.Value.Years, dischargeValue.Value.Months, (int)days, dischargeValue.Value.Negative));
                DaysLableText = ChooseLableText(days, "день", "дня", "дней");
            }
        }

        public string DaysLableText
        {
            get
            {
                return _daysLableText;
            }
            set
            {
                SetPropertyValue(ref _daysLableText, value, nameof(DaysLableText));
            }
        }

        public string HoursEditText
        {
            get
            {
                return _hoursEditText;
            }
            set
            {
                if (!SetPropertyValue(ref _hoursEditText, value, nameof(HoursEditText)))
                    return;
                // Both hour measures rebuild from the hours, so the seconds of the current value
                // are carried along even when their field is hidden.
                if (DischargeMeasure != DischargeMeasure.HoursMinutes
                    && DischargeMeasure != DischargeMeasure.HoursMinutesSeconds)
                    return;
                // Hours are parsed with the UI culture, so grouped text such as 1,200 reads as
                // 1200 where the group separator is a comma.
                var hours = ParseHours(value);
                // Unlike the year fields, no separate sign argument is passed when the hour value
                // is rebuilt.
                var dischargeValue =
                    DischargeValue as HoursDurationValue ?? new HoursDurationValue(new HoursDuration(0));
                // The hour parts are rebuilt through TimeSpan, which normalises out-of-range
                // parts: 90 minutes typed next to 1 hour becomes 2 hours 30 minutes once the
                // fields are reformatted.
                DischargeValue = new HoursDurationValue(
                    new HoursDuration(
                        new System.TimeSpan((int)hours, dischargeValue.Value.Minutes, dischargeValue.Value.Seconds)));
                // This replaces the label set by the formatting pass with the form for the parsed
                // hours, and that is the form that remains on screen.
                HoursLableText = ChooseLableText(hours, "час", "часа", "часов");
            }
        }

        public string HoursLableText
        {
            get
            {
                return _hoursLableText;
            }
            set
            {
                SetPropertyValue(ref _hoursLableText, value, nameof(HoursLableText));
            }
        }

        public string MinutesEditText
        {
            get
            {
                return _minutesEditText;
            }
            set
            {
                if (!SetPropertyValue(ref _minutesEditText, value, nameof(MinutesEditText)))
                    return;
                if (DischargeMeasure != DischargeMeasure.HoursMinutes
                    && DischargeMeasure != DischargeMeasure.HoursMinutesSeconds)
                    return;
                var minutes = ParseMinutes(value);
                var dischargeValue =
                    DischargeValue as HoursDurationValue ?? new HoursDurationValue(new HoursDuration(0));
                // Hours and seconds are taken from the current value; the cast cannot overflow
                // because ParseMinutes returns less than 100 in magnitude.
                DischargeValue = new HoursDurationValue(
                    new HoursDuration(new System.TimeSpan(dischargeValue.Value.Hours, (int)minutes, dischargeValue.Value.Seconds)));
                MinutesLableText = ChooseLableText(minutes, "минута", "минуты", "минут");
            }
        }

        public string MinutesLableText
        {
            get
            {
                return _minutesLableText;
            }
            set
            {
                SetPropertyValue(ref _minutesLableText, value, nameof(MinutesLableText));
            }
        }

        public string SecondsEditText
        {
            get
            {
                return _secondsEditText;
            }
            set
            {
                if (!SetPropertyValue(ref _secondsEditText, value, nameof(SecondsEditText)))
                    return;
                // Seconds only feed the value under HoursMinutesSeconds; under HoursMinutes the
                // text is kept but ignored.
                if (DischargeMeasure != DischargeMeasure.HoursMinutesSeconds)
                    return;
                var seconds = ParseSeconds(value);
                var dischargeValue =
                    DischargeValue as HoursDurationValue ?? new HoursDurationValue(new HoursDuration(0));
                DischargeValue = new HoursDurationValue(
                    new HoursDuration(new System.TimeSpan(dischargeValue.Value.Hours, dischargeValue.Value.Minutes, (int)seconds)));
                SecondsLableText = ChooseLableText(seconds, "секунда", "секунды", "секунд");
            }
        }

        public string SecondsLableText
        {
            get
            {
                return _secondsLableText;
            }
            set
            {
                SetPropertyValue(ref _secondsLableText, value, nameof(SecondsLableText));
            }
        }

        public string IntegerEditText
        {
            get
            {
                return _integerEditText;
            }
            set
            {
                if (!SetPropertyValue(ref _integerEditText, value, nameof(IntegerEditText)))
                    return;
                // ParseInteger returns less than one billion in magnitude, so the number handed to
                // Int32Value fits an int; 1,234 typed where the group separator is a comma stores
                // 1234.
                if (DischargeMeasure != DischargeMeasure.Integer)
                    return;
                // An unparsable entry stores 0, not an empty value.
                DischargeValue = new Int32Value(ParseInteger(value));
            }
        }

        public string DecimalEditText
        {
            get
            {
                return _decimalEditText;
            }
            set
            {
                if (!SetPropertyValue(ref _decimalEditText, value, nameof(DecimalEditText)))
                    return;
                if (DischargeMeasure != DischargeMeasure.Decimal)
                    return;
                // The text is reformatted straight after, so 12.5 typed where the decimal
                // separator is a point is shown again as 12.5000.
                DischargeValue = new DecimalValue(ParseDecimal(value));
            }
        }

        public string Decimal2EditText
        {
            get
            {
                return _decimal2EditText;
            }
            set
            {
                if (!SetPropertyValue(ref _decimal2EditText, value, nameof(Decimal2EditText)))
                    return;
                if (DischargeMeasure != DischargeMeasure.Decimal2)
                    return;
                // Input is rounded to two places before the value is built, so extra typed digits
                // drop out of both the held value and the redisplayed text.
                DischargeValue = new Decimal2Value(ParseDecimal2(value));
            }
        }

        public Visibility YearsVisibility
        {
            get
            {
                return _yearsVisibility;
            }
            set
            {
                SetPropertyValue(ref _yearsVisibility, value, nameof(YearsVisibility));
            }
        }


        public Visibility MonthsVisibility
        {
            get
            {
                return _monthsVisibility;
            }
            set
            {
                SetPropertyValue(ref _monthsVisibility, value, nameof(MonthsVisibility));
            }
        }

        public Visibility DaysVisibility
        {
            get
            {
                return _daysVisibility;
            }
            set
            {
                SetPropertyValue(ref _daysVisibility, value, nameof(DaysVisibility));
            }
        }

        public Visibility HoursVisibility
        {
            get
            {
                return _hoursVisibility;
            }
            set
            {
                SetPropertyValue(ref _hoursVisibility, value, nameof(HoursVisibility));
            }
        }

        public Visibility MinutesVisibility
        {
            get
            {
                return _minutesVisibility;
            }
            set
            {
                SetPropertyValue(ref _minutesVisibility, value, nameof(MinutesVisibility));
            }
        }

        public Visibility SecondsVisibility
        {
            get
            {
                return _secondsVisibility;
            }
            set
            {
                SetPropertyValue(ref _secondsVisibility, value, nameof(SecondsVisibility));
            }
        }

        public Visibility IntegerVisibility
        {
            get
            {
                return _integerVisibility;
            }
            set
            {
                SetPropertyValue(ref _integerVisibility, value, nameof(IntegerVisibility));
            }
        }

        public Visibility DecimalVisibility
        {
            get
            {
                return _decimalVisibility;
            }
            set
            {
                SetPropertyValue(ref _decimalVisibility, value, nameof(DecimalVisibility));
            }
        }

        public Visibility Decimal2Visibility
        {
            get
            {
                return _decimal2Visibility;
            }
            set
            {
                SetPropertyValue(ref _decimal2Visibility, value, nameof(Decimal2Visibility));
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Private

        /// <summary>
        /// A chained assignment sets each property through its own setter, so each visibility
        /// raises its own change notification; the DischargeMeasure setter calls this before
        /// showing its fields.
        /// </summary>
        private void SetAllVisibilities(Visibility value)
        {
            YearsVisibility = MonthsVisibility = DaysVisibility = HoursVisibility = MinutesVisibility =
                SecondsVisibility = IntegerVisibility = DecimalVisibility = Decimal2Visibility = value;
        }

        private static long ParseYears(string value)
        {
            long years;
            // The TryParse result is ignored. NumberStyles.Number allows a sign, surrounding
            // spaces, comma grouping and a decimal point, but a long parses only when the digits
            // after the point are zeros, so 5.0 gives 5 and 5.5 gives 0.
            long.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out years);
            // Years are parsed with the invariant culture although they are displayed with the UI
            // culture's group separator.
            return years % INTEGER_PART_LENGTH_CUTTER;
        }

        private static long ParseHours(string value)
        {
            long hours;
            // Hours are parsed with the UI culture, matching the culture used to
            // display them.
            long.TryParse(value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out hours);
            // The remainder keeps the sign, so -1234567890 gives -234567890.
            return hours % INTEGER_PART_LENGTH_CUTTER;
        }

        private static long ParseInteger(string value)
        {
            long integer;
            long.TryParse(value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out integer);
            // The bound keeps the result inside the int range that Int32Value needs.
            return integer % INTEGER_PART_LENGTH_CUTTER;
        }

        private static decimal ParseDecimal(string value)
        {
            decimal fractional;
            // The UI culture's decimal and group separators are accepted, so text formatted with
            // that culture parses back to the same number.
            decimal.TryParse(value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out fractional);
            // Only the integer part is reduced, and the sign and fractional digits are kept:
            // 1234567890.5 becomes 234567890.5.
            return fractional % INTEGER_PART_LENGTH_CUTTER;
        }

        private static decimal ParseDecimal2(string value)
        {
            decimal fractional;
            decimal.TryParse(value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out fractional);
            // The value is reduced first and then rounded to two places with decimal.Round's
            // default banker's rounding, so 2.345 becomes 2.34.
            return decimal.Round(fractional % INTEGER_PART_LENGTH_CUTTER, 2);
        }

        private static long ParseMonths(string value)
        {
            long months;
            long.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out months);
            // Only the last two digits are kept, so 123 becomes 23; values up to 99 pass unchanged
            // and are not limited to a month range.
            return months % 100;
        }

        private static long ParseDays(string value)
        {
            long days;
            long.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out days);
            // Days follow the same two-digit rule as months: 45 stays 45 and 145 becomes 45.
            return days % 100;
        }

        private static long ParseMinutes(string value)
        {
            long minutes;
            long.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out minutes);
            // Minutes and seconds follow the same rule, so values from 60 to 99 pass through
            // unchanged and go into the TimeSpan the caller builds.
            return minutes % 100;
        }

        private static long ParseSeconds(string value)
        {
            long seconds;
            long.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out seconds);
            return seconds % 100;
        }

        /// <summary>
        /// Picks the Russian word form for a count: the first form ends in 1, the second in 2 to 4,
        /// the third is the rest and 11 to 19.
        /// </summary>
        private static string ChooseLableText(
            long value,
            string andOne,
            string andTwoOrThreeOrFour,
            string teenOrOther)
        {
            // Worked cases: 5 gives the third form (last digit 5), 22 the second, 101 the first,
            // and 112 the third, because its last two digits are 12.
            var lastDigit = value % 10;
            var lastTwoDigits = value % 100;
            // The teens are checked before the last digit, so 11 gives the third form even though
            // it ends in 1, while 21 gives the first form.
            if (lastTwoDigits >= 11 && lastTwoDigits <= 19)
                return teenOrOther;
            if (lastDigit == 1)
                return andOne;
            if (lastDigit >= 2 && lastDigit <= 4)
                return andTwoOrThreeOrFour;
            // Negative counts leave negative remainders, so they always fall through to this form.
            return teenOrOther;
        }

        #endregion

        #endregion
    }
}

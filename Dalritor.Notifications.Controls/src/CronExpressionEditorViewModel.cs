/*
 * Builds a Quartz cron schedule either from the fields of the selected tab or from free text, and
 * offers it together with a check and a wording of it. Each field and tab setter passes
 * ExpressionPropertyNames to SetPropertyValue beside its own name. CronExpression, IsValid and
 * Description keep no state of their own and are recomputed on each read. CronExpression switches
 * on SelectedTab, and Description first checks the result with Quartz and then words it with
 * CronExpressionDescriptor.
 */
using System;
using System.Linq;
using CronExpressionDescriptor;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Notifications.Controls
{
    /// <summary>
    /// Модель редактора расписания. The schedule is a Quartz cron expression (seconds, minutes,
    /// hours, day of month, month, day of week), built from the fields of the selected tab.
    /// </summary>
    public class CronExpressionEditorViewModel : ViewModelBase
    {
        /// <summary>
        /// These are the values of SelectedTab. CronExpression maps only 0 to 3 to fields; any
        /// other value, 4 included, falls to the default branch and uses the text of Expression.
        /// </summary>
        private const int MinutesTab = 0;
        private const int DailyTab = 1;
        private const int WeeklyTab = 2;
        private const int MonthlyTab = 3;
        private const int ExpressionTab = 4;

        /// <summary>
        /// These are the computed properties that change whenever any input changes, so every
        /// setter hands over this one shared array.
        /// </summary>
        private static readonly string[] ExpressionPropertyNames = { nameof(CronExpression), nameof(Description), nameof(IsValid) };

        private int _selectedTab;
        private string _expression;
        /// <summary>
        /// With these defaults a new editor means every 5 minutes, 00:00 daily, the 1st of the
        /// month and Monday only.
        /// </summary>
        private int _minutesInterval = 5;
        private int _hour;
        private int _minute;
        private int _dayOfMonth = 1;
        private bool _monday = true;
        private bool _tuesday;
        private bool _wednesday;
        private bool _thursday;
        private bool _friday;
        private bool _saturday;
        private bool _sunday;

        public CronExpressionEditorViewModel(string cronExpression)
        {
            // A given schedule is kept as it is, on the tab of the expression text; without one the
            // editor starts on the daily tab.
            _expression = cronExpression;
            // Null and empty both count as no schedule and open the daily tab.
            _selectedTab = string.IsNullOrEmpty(cronExpression) ? DailyTab : ExpressionTab;
        }

        /// <summary>
        /// Номер вкладки: 0 - каждые N минут, 1 - ежедневно, 2 - по дням недели, 3 - ежемесячно,
        /// 4 - выражение.
        /// </summary>
        public int SelectedTab
        {
            get => _selectedTab;
            set => SetPropertyValue(ref _selectedTab, value, nameof(SelectedTab), ExpressionPropertyNames);
        }

        public int MinutesInterval
        {
            get => _minutesInterval;
            set => SetPropertyValue(ref _minutesInterval, value, nameof(MinutesInterval), ExpressionPropertyNames);
        }

        public int Hour
        {
            get => _hour;
            set => SetPropertyValue(ref _hour, value, nameof(Hour), ExpressionPropertyNames);
        }

        public int Minute
        {
            get => _minute;
            set => SetPropertyValue(ref _minute, value, nameof(Minute), ExpressionPropertyNames);
        }

        public int DayOfMonth
        {
            get => _dayOfMonth;
            set => SetPropertyValue(ref _dayOfMonth, value, nameof(DayOfMonth), ExpressionPropertyNames);
        }

        public bool Monday
        {
            get => _monday;
            set => SetPropertyValue(ref _monday, value, nameof(Monday), ExpressionPropertyNames);
        }

        public bool Tuesday
        {
            get => _tuesday;
            set => SetPropertyValue(ref _tuesday, value, nameof(Tuesday), ExpressionPropertyNames);
        }

        public bool Wednesday
        {
            get => _wednesday;
            set => SetPropertyValue(ref _wednesday, value, nameof(Wednesday), ExpressionPropertyNames);
        }

        public bool Thursday
        {
            get => _thursday;
            set => SetPropertyValue(ref _thursday, value, nameof(Thursday), ExpressionPropertyNames);
        }

        public bool Friday
        {
            get => _friday;
            set => SetPropertyValue(ref _friday, value, nameof(Friday), ExpressionPropertyNames);
        }

        public bool Saturday
        {
            get => _saturday;
            set => SetPropertyValue(ref _saturday, value, nameof(Saturday), ExpressionPropertyNames);
        }

        public bool Sunday
        {
            get => _sunday;
            set => SetPropertyValue(ref _sunday, value, nameof(Sunday), ExpressionPropertyNames);
        }

        /// <summary>
        /// Выражение, редактируемое текстом (последняя вкладка).
        /// </summary>
        public string Expression
        {
            get => _expression;
            set => SetPropertyValue(ref _expression, value, nameof(Expression), ExpressionPropertyNames);
        }

        /// <summary>
        /// Расписание в формате cron.
        /// </summary>
        public string CronExpression
        {
            get
            {
                switch (SelectedTab)
                {
                    case MinutesTab:
                        // For example, MinutesInterval 5 gives "0 0/5 * * * ?", which fires at
                        // minute 0, 5, 10 and so on of every hour. Invariant formatting keeps the
                        // numbers free of culture-specific digits or separators.
                        return FormattableString.Invariant($"0 0/{MinutesInterval} * * * ?");
                    case DailyTab:
                        // For example, Hour 9 and Minute 30 give "0 30 9 * * ?". Quartz needs "?"
                        // in either the day-of-month or the day-of-week field, and here it is the
                        // day-of-week field.
                        return FormattableString.Invariant($"0 {Minute} {Hour} * * ?");
                    case WeeklyTab:
                        // For example, Monday and Friday at 9:30 give "0 30 9 ? * MON,FRI". With
                        // no day ticked, the last field is an empty string.
                        return FormattableString.Invariant($"0 {Minute} {Hour} ? * {GetDaysOfWeek()}");
                    case MonthlyTab:
                        return FormattableString.Invariant($"0 {Minute} {Hour} {DayOfMonth} * ?");
                    default:
                        // A null Expression becomes an empty string, so IsValid and Description
                        // always receive a string.
                        return Expression ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Whether Quartz accepts the expression.
        /// </summary>
        public bool IsValid => Quartz.CronExpression.IsValidExpression(CronExpression);

        /// <summary>
        /// Описание расписания словами, или то, что в нем неверно.
        /// </summary>
        public string Description
        {
            get
            {
                var expression = CronExpression;
                try
                {
                    // This throws FormatException for an expression Quartz rejects, so the
                    // describer only ever sees a checked expression.
                    Quartz.CronExpression.ValidateExpression(expression);
                    // Day-of-week numbers start at zero and times use the 24-hour format, as in the
                    // schedule column of the notification rules.
                    return ExpressionDescriptor.GetDescription(expression,
                        new Options { Use24HourTimeFormat = true, DayOfWeekStartIndexZero = true });
                }
                catch (FormatException exception)
                {
                    // In that case the description shows Quartz's reason for rejecting the
                    // expression instead of a wording of it.
                    return exception.Message;
                }
            }
        }

        private string GetDaysOfWeek()
        {
            // The array keeps the days in a fixed Monday-to-Sunday order, so the output does not
            // depend on the order in which the boxes were ticked.
            var days = new[]
            {
                Monday ? "MON" : null, Tuesday ? "TUE" : null, Wednesday ? "WED" : null, Thursday ? "THU" : null,
                Friday ? "FRI" : null, Saturday ? "SAT" : null, Sunday ? "SUN" : null
            };
            // Unticked days are null and are dropped here, so only Sunday gives "SUN" and no
            // ticked day gives "".
            return string.Join(",", days.Where(day => day != null));
        }
    }
}

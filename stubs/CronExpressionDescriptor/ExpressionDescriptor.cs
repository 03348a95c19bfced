// Stand-in for CronExpressionDescriptor.ExpressionDescriptor (CronExpressionDescriptor package, not served here):
// describes a cron expression in English words. Five fields are "minute hour day-of-month month
// day-of-week"; six or seven fields (Quartz style) put seconds first and may end with a year. Each
// field may be *, ?, a value, a list (a,b), a range (a-b) or a step (*/n, a/n, a-b/n); month and
// day names (JAN, MON...) are read too, and so are L, LW, nW (day of month) and nL, n#k (day of week).
// An expression that cannot be read throws FormatException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CronExpressionDescriptor
{
    public static class ExpressionDescriptor
    {
        private static readonly string[] MonthNames =
        {
            "January", "February", "March", "April", "May", "June",
            "July", "August", "September", "October", "November", "December"
        };

        private static readonly string[] DayNames = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };

        private static readonly string[] Ordinals = { "first", "second", "third", "fourth", "fifth" };

        public static string GetDescription(string expression, Options options)
        {
            if (string.IsNullOrWhiteSpace(expression))
                throw new FormatException("The cron expression is empty.");
            options = options ?? new Options();
            string[] fields = expression.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length < 5 || fields.Length > 7)
                throw new FormatException("A cron expression has 5, 6 or 7 fields; '" + expression + "' has " + fields.Length + ".");
            int first = fields.Length == 5 ? 0 : 1;
            string seconds = fields.Length == 5 ? "0" : fields[0];
            var parts = new List<string>
            {
                DescribeTime(seconds, fields[first], fields[first + 1], options),
                DescribeDayOfMonth(fields[first + 2]),
                DescribeDayOfWeek(fields[first + 4], options),
                DescribeMonth(fields[first + 3]),
                fields.Length == 7 ? DescribeYear(fields[6]) : string.Empty
            };
            string description = string.Join(", ", parts.Where(part => part.Length > 0));
            return char.ToUpperInvariant(description[0]) + description.Substring(1);
        }

        private static string DescribeTime(string seconds, string minutes, string hours, Options options)
        {
            int second, minute, hour;
            bool singleSecond = TryValue(seconds, 0, 59, out second);
            bool singleMinute = TryValue(minutes, 0, 59, out minute);
            if (singleSecond && singleMinute && TryValue(hours, 0, 23, out hour))
                return "at " + FormatTime(hour, minute, second, options);
            if (singleSecond && singleMinute && IsList(hours))
                return "at " + JoinWords(ListValues(hours, 0, 23).Select(h => FormatTime(h, minute, second, options)));
            // With minutes "0" and hours "*", as in "0 * * * *", this gives "At 0 minutes past the
            // hour", where the CronExpressionDescriptor library says "Every hour".
            var parts = new List<string>
            {
                DescribeUnit(seconds, 0, 59, "second", "past the minute", skipZero: true),
                !singleSecond && minutes == "*" ? string.Empty : DescribeUnit(minutes, 0, 59, "minute", "past the hour", skipZero: false),
                DescribeHours(hours, options)
            };
            return string.Join(", ", parts.Where(part => part.Length > 0));
        }

        private static string DescribeUnit(string field, int min, int max, string unit, string within, bool skipZero)
        {
            int value;
            if (field == "*")
                return "every " + unit;
            if (TryValue(field, min, max, out value))
                return value == 0 && skipZero ? string.Empty : "at " + value + " " + Plural(unit, value) + " " + within;
            if (field.Contains("/"))
            {
                string[] step = SplitStep(field, min, max);
                string every = "every " + step[1] + " " + Plural(unit, int.Parse(step[1], CultureInfo.InvariantCulture));
                return step[0] == "*" || step[0] == min.ToString(CultureInfo.InvariantCulture)
                    ? every
                    : every + ", starting at " + unit + " " + step[0];
            }
            if (IsRange(field))
            {
                int[] range = RangeValues(field, min, max, null);
                return unit + "s " + range[0] + " through " + range[1] + " " + within;
            }
            return "at " + unit + "s " + JoinWords(ListValues(field, min, max).Select(v => v.ToString(CultureInfo.InvariantCulture))) + " " + within;
        }

        private static string DescribeHours(string field, Options options)
        {
            int value;
            if (field == "*")
                return string.Empty;
            if (TryValue(field, 0, 23, out value))
                return "between " + FormatTime(value, 0, 0, options) + " and " + FormatTime(value, 59, 0, options);
            if (field.Contains("/"))
            {
                string[] step = SplitStep(field, 0, 23);
                string every = "every " + step[1] + " hours";
                return step[0] == "*" || step[0] == "0" ? every : every + ", starting at " + FormatTime(int.Parse(step[0], CultureInfo.InvariantCulture), 0, 0, options);
            }
            if (IsRange(field))
            {
                int[] range = RangeValues(field, 0, 23, null);
                return "between " + FormatTime(range[0], 0, 0, options) + " and " + FormatTime(range[1], 59, 0, options);
            }
            return "during the hours starting at " + JoinWords(ListValues(field, 0, 23).Select(h => FormatTime(h, 0, 0, options)));
        }

        private static string DescribeDayOfMonth(string field)
        {
            int value;
            if (field == "*" || field == "?")
                return string.Empty;
            string upper = field.ToUpperInvariant();
            if (upper == "L")
                return "on the last day of the month";
            if (upper == "LW" || upper == "WL")
                return "on the last weekday of the month";
            if (upper.StartsWith("L-", StringComparison.Ordinal))
            {
                int before = ParseNumber(upper.Substring(2), 1, 30);
                return before + " " + Plural("day", before) + " before the last day of the month";
            }
            if (upper.EndsWith("W", StringComparison.Ordinal))
                return "on the weekday nearest day " + ParseNumber(upper.Substring(0, upper.Length - 1), 1, 31) + " of the month";
            if (TryValue(field, 1, 31, out value))
                return "on day " + value + " of the month";
            if (field.Contains("/"))
            {
                string[] step = SplitStep(field, 1, 31);
                string every = "every " + step[1] + " days";
                return step[0] == "*" || step[0] == "1" ? every : every + ", starting on day " + step[0] + " of the month";
            }
            if (IsRange(field))
            {
                int[] range = RangeValues(field, 1, 31, null);
                return "between day " + range[0] + " and " + range[1] + " of the month";
            }
            return "on days " + JoinWords(ListValues(field, 1, 31).Select(v => v.ToString(CultureInfo.InvariantCulture))) + " of the month";
        }

        private static string DescribeDayOfWeek(string field, Options options)
        {
            if (field == "*" || field == "?")
                return string.Empty;
            int offset = options.DayOfWeekStartIndexZero ? 0 : 1;
            int min = offset;
            int max = 6 + offset + (options.DayOfWeekStartIndexZero ? 1 : 0);
            Func<int, string> dayName = number => DayNames[(number - offset) % 7];
            string upper = field.ToUpperInvariant();
            if (upper.Contains("#"))
            {
                string[] parts = upper.Split('#');
                int day = ParseValue(parts[0], min, max, DayNames);
                int nth = ParseNumber(parts[1], 1, 5);
                return "on the " + Ordinals[nth - 1] + " " + dayName(day) + " of the month";
            }
            if (upper.Length > 1 && upper.EndsWith("L", StringComparison.Ordinal))
                return "on the last " + dayName(ParseValue(upper.Substring(0, upper.Length - 1), min, max, DayNames)) + " of the month";
            if (field.Contains("/"))
            {
                string[] step = SplitStep(field, min, max, DayNames);
                string every = "every " + step[1] + " days of the week";
                return step[0] == "*" ? every : every + ", starting on " + dayName(ParseValue(step[0], min, max, DayNames));
            }
            if (IsRange(field))
            {
                int[] range = RangeValues(field, min, max, DayNames);
                return dayName(range[0]) + " through " + dayName(range[1]);
            }
            return "only on " + JoinWords(ListValues(field, min, max, DayNames).Select(dayName));
        }

        private static string DescribeMonth(string field)
        {
            if (field == "*" || field == "?")
                return string.Empty;
            Func<int, string> monthName = number => MonthNames[number - 1];
            if (field.Contains("/"))
            {
                string[] step = SplitStep(field, 1, 12, MonthNames);
                string every = "every " + step[1] + " months";
                return step[0] == "*" || step[0] == "1" ? every : every + ", " + monthName(ParseValue(step[0], 1, 12, MonthNames)) + " through December";
            }
            if (IsRange(field))
            {
                int[] range = RangeValues(field, 1, 12, MonthNames);
                return monthName(range[0]) + " through " + monthName(range[1]);
            }
            return "only in " + JoinWords(ListValues(field, 1, 12, MonthNames).Select(monthName));
        }

        private static string DescribeYear(string field)
        {
            if (field == "*" || field == "?")
                return string.Empty;
            if (field.Contains("/"))
            {
                string[] step = SplitStep(field, 1970, 2099);
                string every = "every " + step[1] + " years";
                return step[0] == "*" ? every : every + ", starting in " + step[0];
            }
            if (IsRange(field))
            {
                int[] range = RangeValues(field, 1970, 2099, null);
                return range[0] + " through " + range[1];
            }
            return "only in " + JoinWords(ListValues(field, 1970, 2099).Select(v => v.ToString(CultureInfo.InvariantCulture)));
        }

        private static string FormatTime(int hour, int minute, int second, Options options)
        {
            var time = new DateTime(2000, 1, 1, hour, minute, second);
            string format = options.Use24HourTimeFormat ? "HH:mm" : "hh:mm";
            if (second != 0)
                format += ":ss";
            if (!options.Use24HourTimeFormat)
                format += " tt";
            return time.ToString(format, CultureInfo.InvariantCulture);
        }

        private static bool TryValue(string field, int min, int max, out int value)
        {
            value = 0;
            if (field.Length == 0 || !field.All(char.IsDigit))
                return false;
            value = ParseNumber(field, min, max);
            return true;
        }

        private static bool IsList(string field)
        {
            return field.Contains(",") && !field.Contains("/") && !field.Contains("-");
        }

        private static bool IsRange(string field)
        {
            return field.Contains("-") && !field.Contains(",");
        }

        private static int[] RangeValues(string field, int min, int max, string[] names)
        {
            string[] bounds = field.Split('-');
            if (bounds.Length != 2)
                throw new FormatException("'" + field + "' is not a range.");
            return new[] { ParseValue(bounds[0], min, max, names), ParseValue(bounds[1], min, max, names) };
        }

        private static List<int> ListValues(string field, int min, int max, string[] names = null)
        {
            return field.Split(',').Select(item => ParseValue(item, min, max, names)).ToList();
        }

        /// <summary>The start and the step of "start/step"; the start is "*" or a value.</summary>
        private static string[] SplitStep(string field, int min, int max, string[] names = null)
        {
            string[] parts = field.Split('/');
            if (parts.Length != 2)
                throw new FormatException("'" + field + "' is not a step.");
            int step = ParseNumber(parts[1], 1, max);
            string start = parts[0].Split('-')[0];
            if (start != "*")
                start = ParseValue(start, min, max, names).ToString(CultureInfo.InvariantCulture);
            return new[] { start, step.ToString(CultureInfo.InvariantCulture) };
        }

        /// <summary>A number, or a name whose first three letters match one of names (counted from min).</summary>
        private static int ParseValue(string text, int min, int max, string[] names)
        {
            if (names != null && text.Length >= 3 && char.IsLetter(text[0]))
            {
                int index = Array.FindIndex(names, name => name.StartsWith(text.Substring(0, 3), StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                    throw new FormatException("'" + text + "' is not a known name.");
                return index + min;
            }
            return ParseNumber(text, min, max);
        }

        private static int ParseNumber(string text, int min, int max)
        {
            int value;
            if (!int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value) || value < min || value > max)
                throw new FormatException("'" + text + "' is not a number from " + min + " to " + max + ".");
            return value;
        }

        private static string Plural(string unit, int count)
        {
            return count == 1 ? unit : unit + "s";
        }

        private static string JoinWords(IEnumerable<string> words)
        {
            List<string> list = words.ToList();
            return list.Count == 1 ? list[0] : string.Join(", ", list.Take(list.Count - 1)) + " and " + list[list.Count - 1];
        }
    }
}

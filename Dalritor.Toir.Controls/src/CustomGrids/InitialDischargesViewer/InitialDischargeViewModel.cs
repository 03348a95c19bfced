/*
 * Wraps one DannieRuchnie record for display as a grid row, exposing its counter name and its two
 * Narabotka values as text. The format is chosen once, in the constructor, from the Tip_dannih
 * string reached through Entity.Schetchik, and Convert applies it each time Sne or Ppr is read.
 */
using System;
using System.Globalization;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Controls.CustomGrids.InitialDischargesViewer
{
    public class InitialDischargeViewModel
    {
        private const string SECONDS_STR = " сек";
        private const string MINUTES_STR = " мин ";
        private const string HOURS_STR = " ч ";
        private const string DAYS_STR = " дней";
        private const string MONTHS_STR = " месяцев ";
        private const string YEARS_STR = " лет ";

        /// <summary>
        /// Read once, so a later change to the counter's Tip_dannih does not change how this
        /// instance formats values.
        /// </summary>
        private readonly string _dataType;

        public InitialDischargeViewModel(DannieRuchnie discharge)
        {
            Entity = discharge;
            _dataType = Entity.Schetchik.Spravochnik_schetchikov.Edinica_izmereniya.Tip_dannih;
        }

        public DannieRuchnie Entity { get; }

        public string CounterName => Entity.Counter.Name;

        public string Sne => Convert(Entity.Narabotka_SNE);

        public string Ppr => Convert(Entity.Narabotka_PPR);

        /// <summary>
        /// A null value gives an empty string in every supported case; an unsupported _dataType
        /// throws, but only when Sne or Ppr is read, not in the constructor.
        /// </summary>
        private string Convert(decimal? value)
        {
            switch (_dataType)
            {
                case "Часы/Минуты":
                case "Часы/Минуты/Секунды":
                    if (!value.HasValue)
                    {
                        return string.Empty;
                    }
                    // Digits are packed into the decimal: 1.2345 becomes 12345, then " сек" is
                    // appended, the minutes marker is inserted before the last two digits and the
                    // hours marker before the two digits in front of those, giving "1 ч 23 мин 45
                    // сек"; with only two digits, as in 45, "0 мин " and "0 ч " are prefixed
                    // instead.
                    decimal hours = value.Value * 10000;
                    string val = hours.ToString("F0");
                    int len = val.Length;
                    val = val + SECONDS_STR;
                    val = len <= 2 ? "0 мин " + val : val.Insert(val.Length - (SECONDS_STR.Length + 2), MINUTES_STR);
                    val = len <= 4 ? "0 ч " + val : val.Insert(val.Length - (SECONDS_STR.Length + 2 + MINUTES_STR.Length + 2), HOURS_STR);
                    return val;
                case "Года/Месяцы/Дни":
                    if (!value.HasValue)
                    {
                        return "";
                    }
                    // Uses the same digit splitting as the time case: 2.0315 becomes 20315 and
                    // ends up as "2 лет 03 месяцев 15 дней".
                    decimal days = value.Value * 10000;
                    val = days.ToString("F0");
                    len = val.Length;
                    val = val + DAYS_STR;
                    val = len <= 2 ? "0 месяцев " + val : val.Insert(val.Length - (DAYS_STR.Length + 2), MONTHS_STR);
                    val = len <= 4 ? "0 лет " + val : val.Insert(val.Length - (DAYS_STR.Length + 2 + MONTHS_STR.Length + 2), YEARS_STR);
                    return val;
                case "Целочисленное":
                case "Десятичное":
                    // Invariant culture keeps the decimal point the same whatever the user's
                    // locale is.
                    return value?.ToString(NumberFormatInfo.InvariantInfo) ?? "";
                case "Десятичное (2)":
                    if (value.HasValue)
                    {
                        // "n2" uses the current culture, so the group separator and decimal mark
                        // follow the user's locale, always with two decimals.
                        return value.Value.ToString("n2");
                    }
                    return "";
                default:
                    throw new NotSupportedException("_dataType = " + _dataType);
            }
        }
    }
}

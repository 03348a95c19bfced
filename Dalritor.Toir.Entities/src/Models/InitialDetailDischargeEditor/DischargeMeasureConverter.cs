/*
 * Maps the displayed discharge measure captions to DischargeMeasure values.
 */
namespace Dalritor.Toir.Entities.Models.InitialDetailDischargeEditor
{
    public class DischargeMeasureConverter
    {
        /// <summary>
        /// Matching is exact and case-sensitive. A non-string, null or unknown value returns null
        /// rather than throwing.
        /// </summary>
        public DischargeMeasure? Convert(object value)
        {
            switch (value as string)
            {
                case "Года/Месяцы/Дни":
                    return DischargeMeasure.YearsMonthsDays;
                case "Часы/Минуты/Секунды":
                    return DischargeMeasure.HoursMinutesSeconds;
                case "Часы/Минуты":
                    return DischargeMeasure.HoursMinutes;
                case "Целочисленное":
                    return DischargeMeasure.Integer;
                case "Десятичное":
                    return DischargeMeasure.Decimal;
                case "Десятичное (2)":
                    return DischargeMeasure.Decimal2;
                default:
                    return null;
            }
        }
    }
}

/*
 * Pairs each DischargeMeasure name with a fixed integer.
 */
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Models.InitialDetailDischargeEditor
{
    public static class DischargeMeasureData
    {
        /// <summary>
        /// Builds a new dictionary on every read, so changes made by a caller are lost. Keys are
        /// enum names, e.g. "Decimal" maps to 4.
        /// </summary>
        public static Dictionary<string, int> Items => new Dictionary<string, int>
        {
            { DischargeMeasure.Decimal.ToString(), 4 },
            { DischargeMeasure.Decimal2.ToString(), 5 },
            { DischargeMeasure.Integer.ToString(), 3 },
            { DischargeMeasure.HoursMinutes.ToString(), 2 },
            { DischargeMeasure.HoursMinutesSeconds.ToString(), 1 },
            { DischargeMeasure.YearsMonthsDays.ToString(), 0 },
        };
    }
}

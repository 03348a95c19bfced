namespace Dalritor.Toir.Entities.Models.InitialDetailDischargeEditor
{
    /// <summary>
    /// Размерности показателя.
    /// </summary>
    public enum DischargeMeasure
    {
        /// <summary>
        /// ГОД МЕС ДН
        /// </summary>
        YearsMonthsDays = 0,

        /// <summary>
        /// ЧАС МИН СЕК
        /// </summary>
        HoursMinutesSeconds = 1,

        /// <summary>
        /// ЧАС МИН
        /// </summary>
        HoursMinutes = 2,

        /// <summary>
        /// Целое
        /// </summary>
        Integer = 3,

        /// <summary>
        /// Десятичное с точностью 1.
        /// </summary>
        Decimal = 4,

        /// <summary>
        /// Десятичное с точностью 2.
        /// </summary>
        Decimal2 = 5,
    }
}

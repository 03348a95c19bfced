using System;

namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация о формате для ColorScale условия форматирования
    /// </summary>
    [Serializable]
    public class ColorScaleFormatInfo
    {
        /// <summary>
        /// Цвет минимального значения
        /// </summary>
        public int ColorMin
        {
            // Colours are stored as int values rather than brush objects, so the settings
            // serialize as plain numbers.
            get;
            set;
        }

        /// <summary>
        /// Цвет среднего значения
        /// </summary>
        public int? ColorMiddle
        {
            // Null leaves the scale with two colours; a value adds a middle stop between ColorMin
            // and ColorMax.
            get;
            set;
        }


        /// <summary>
        /// Цвет максимального значения
        /// </summary>
        public int ColorMax
        {
            get;
            set;
        }
    }
}

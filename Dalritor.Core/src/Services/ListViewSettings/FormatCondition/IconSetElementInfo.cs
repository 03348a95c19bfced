using System;
using Dalritor.Core.DataStruct.ListViews.FormatCondition;

namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация о IconSet элементе
    /// </summary>
    [Serializable]
    public class IconSetElementInfo
    {
        /// <summary>
        /// Иконка условия форматирования. Свойство заполняется на стороне Web  и отправляется на стороне Server для апи
        /// </summary>
        public string IconBase64
        {
            // Base64 icon supplied by the Web client and passed on to the server API.
            get;
            set;
        }


        /// <summary>
        /// Граничное значение
        /// </summary>
        public double Threshold
        {
            // How this number is read, as a percent or as a raw value, is set by
            // IconSetFormatInfo.ElementThresholdType.
            get;
            set;
        }


        /// <summary>
        /// Тип сравнения
        /// </summary>
        public ThresholdComparisonType ThresholdComparisonType
        {
            // Sets whether the value must be greater than, or greater than or equal to, Threshold.
            get;
            set;
        }
    }
}

using System;
namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация об ColorScale условии форматирования
    /// </summary>
    [Serializable]
    public class ColorScaleFormatConditionInfo : IndicatorFormatConditionBaseInfo
    {
        /// <summary>
        /// Информация о формате для ColorScale условия форматирования
        /// </summary>
        public ColorScaleFormatInfo Format
        {
            // Colour scale settings that go with the min/max bounds inherited from the indicator
            // base.
            get;
            set;
        }
    }
}

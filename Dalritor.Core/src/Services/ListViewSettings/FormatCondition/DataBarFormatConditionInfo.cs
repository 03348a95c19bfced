using System;
namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация об DataBar условии форматирования
    /// </summary>
    [Serializable]
    public class DataBarFormatConditionInfo : IndicatorFormatConditionBaseInfo
    {
        /// <summary>
        /// Информация о формате для DataBar условия форматирования
        /// </summary>
        public DataBarFormatInfo Format
        {
            // Data bar settings that go with the min/max bounds inherited from the indicator base.
            get;
            set;
        }
    }
}

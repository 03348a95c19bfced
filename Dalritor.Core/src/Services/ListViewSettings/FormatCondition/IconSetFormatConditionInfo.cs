using System;
namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация об IconSet условии форматирования
    /// </summary>
    [Serializable]
    public class IconSetFormatConditionInfo : IndicatorFormatConditionBaseInfo
    {
        /// <summary>
        /// Представление информации для IconSet условия форматирования
        /// </summary>
        public IconSetFormatInfo Format
        {
            // Icon set settings that go with the bounds inherited from the indicator base.
            get;
            set;
        }
    }
}

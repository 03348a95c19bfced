using System;
using Dalritor.Core.DataStruct.ListViews.FormatCondition;

namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Iнформация о формате IconSet условия форматирования
    /// </summary>
    [Serializable]
    public class IconSetFormatInfo
    {
        /// <summary>
        /// Тип предоставления значений для границ ElementInfo
        /// </summary>
        public ConditionalFormattingValueType ElementThresholdType
        {
            // One threshold type is shared by every element in Elements.
            get;
            set;
        }


        /// <summary>
        /// Массив элементов для условия форматирования IconSet
        /// </summary>
        public IconSetElementInfo[] Elements
        {
            // Each element pairs an icon with the threshold at which it starts to apply.
            get;
            set;
        }
    }
}

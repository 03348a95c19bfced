using System;
using Dalritor.Core.DataStruct.ListViews.FormatCondition;

namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация об TopBottomRule условии форматирования
    /// </summary>
    [Serializable]
    public class TopBottomRuleFormatConditionInfo : ExpressionConditionBaseInfo
    {
        /// <summary>
        /// Tip поля для условия
        /// </summary>
        public TopBottomRule Rule
        {
            // Chooses top or bottom, by count or by percent.
            get;
            set;
        }

        /// <summary>
        /// Пороговое значение
        /// </summary>
        public double Threshold
        {
            // Count or percent of values to highlight, depending on Rule.
            get;
            set;
        }
    }
}

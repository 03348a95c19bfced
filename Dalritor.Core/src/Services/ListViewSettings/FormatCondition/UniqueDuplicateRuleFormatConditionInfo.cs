using System;
using Dalritor.Core.DataStruct.ListViews.FormatCondition;

namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация об UniqueDuplicateRule условии форматирования
    /// </summary>
    [Serializable]
    public class UniqueDuplicateRuleFormatConditionInfo : ExpressionConditionBaseInfo
    {
        /// <summary>
        /// Тип поля для условия
        /// </summary>
        public UniqueDuplicateRule Rule
        {
            // Highlights either the unique values or the duplicated values in the column.
            get;
            set;
        }
    }
}

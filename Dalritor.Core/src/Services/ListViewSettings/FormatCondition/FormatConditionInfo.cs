using System;
using Dalritor.Core.DataStruct.ListViews.FormatCondition;

namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация об Format условии форматирования
    /// </summary>
    [Serializable]
    public class FormatConditionInfo : ExpressionConditionBaseInfo
    {
        /// <summary>
        /// Значение что выбирается в качестве одного из оснавных условий (ConditionRule.Between или ConditionRule.NotBetween)
        /// </summary>
        public string Value1
        {
            // Only the Between and NotBetween rules use both Value1 and Value2, as the lower and
            // upper bound; the values are kept as strings.
            get;
            set;
        }

        /// <summary>
        /// Значение что выбирается в качестве одного из оснавных условий (ConditionRule.Between или ConditionRule.NotBetween)
        /// </summary>
        public string Value2
        {
            get;
            set;
        }


        /// <summary>
        /// Правило
        /// </summary>
        public ConditionRule ValueRule
        {
            // Decides how Value1 and Value2 are compared with the field value.
            get;
            set;
        }
    }
}

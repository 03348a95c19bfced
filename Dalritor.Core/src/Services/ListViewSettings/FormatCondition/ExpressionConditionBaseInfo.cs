using System;

namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация об абстрактном классе с ConditionRule
    /// </summary>
    [Serializable]
    public abstract class ExpressionConditionBaseInfo : FormatConditionBaseInfo
    {
        /// <summary>
        /// Формат
        /// </summary>
        public FormatInfo Format
        {
            // Shared visual format applied to rows or cells that match the rule in the derived
            // class.
            get;
            set;
        }
    }
}

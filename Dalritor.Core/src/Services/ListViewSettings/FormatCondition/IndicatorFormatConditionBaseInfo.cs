using System;
namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация об представлении абстрактных свойств для условий форматирования
    /// </summary>
    [Serializable]
    public abstract class IndicatorFormatConditionBaseInfo : FormatConditionBaseInfo
    {
        /// <summary>
        /// Максимальное значение
        /// </summary>
        public object MaxValue
        {
            // Typed as object so that either a number or an expression can be stored; null leaves
            // the bound unset.
            get;
            set;
        }


        /// <summary>
        /// Минимальное значение
        /// </summary>
        public object MinValue
        {
            get;
            set;
        }


        /// <summary>
        /// Выражение что бы исключить строку из расчета
        /// </summary>
        public string SelectiveExpression
        {
            // Rows matching this expression are left out when the range is worked out.
            get;
            set;
        }
    }
}

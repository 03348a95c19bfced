using System;
namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация об абстрактных свойствах для условий форматирования
    /// </summary>
    [Serializable]
    public abstract class FormatConditionBaseInfo
    {
        /// <summary>
        /// Выражение для выбора записи в на которые будет действовать форматирование
        /// </summary>
        public string Expression
        {
            // Filter that selects the records the formatting applies to.
            get;
            set;
        }


        /// <summary>
        /// Имя столбца, к котрому будет привязано условие форматирования
        /// </summary>
        public string FieldName
        {
            // Column the condition is bound to; with ApplyToRow set, the format covers the whole
            // row instead of this cell.
            get;
            set;
        }


        /// <summary>
        /// Признак того, что данное условие форматирования активно/не активно
        /// </summary>
        public bool IsEnabled
        {
            // Disabled conditions stay in the settings and are only switched off.
            get;
            set;
        }


        /// <summary>
        /// Имя предоставленного форматирования
        /// </summary>
        public string PredefinedFormatName
        {
            // Name of a predefined format, as an alternative to a custom format.
            get;
            set;
        }


        /// <summary>
        /// Применить к строке
        /// </summary>
        public bool ApplyToRow
        {
            get;
            set;
        }
    }
}

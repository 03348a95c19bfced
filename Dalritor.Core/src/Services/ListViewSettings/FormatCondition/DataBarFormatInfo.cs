using System;
using System.Xml.Serialization;
using Dalritor.Core.Common.Serialization;

namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация о формате для DataBar условия форматирования
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(LinearGradientBrushInfo))]
    public class DataBarFormatInfo
    {
        /// <summary>
        /// Цвет границы
        /// </summary>
        public int? BorderBrush
        {
            // Null means no separate border colour is stored.
            get;
            set;
        }


        /// <summary>
        /// Цвет границы для отримательных значений
        /// </summary>
        public int? BorderBrushNegative
        {
            get;
            set;
        }


        /// <summary>
        /// Цвет индикатора
        /// </summary>
        public object Fill
        {
            // Typed as object so that either a plain colour or a LinearGradientBrushInfo can be
            // stored; the XmlInclude on the class lets XmlSerializer write the gradient type.
            get;
            set;
        }


        /// <summary>
        /// Цвет индикатора для отрицательных значений
        /// </summary>
        public object FillNegative
        {
            // Same storage rules as Fill, used for values below zero.
            get;
            set;
        }
    }
}

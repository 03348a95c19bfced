using System;
using System.Windows;
namespace Dalritor.Core.Services.ListViewSettings.FormatCondition
{
    /// <summary>
    /// Информация об формате
    /// </summary>
    [Serializable]
    public class FormatInfo
    {
        /// <summary>
        /// Цвет фона
        /// </summary>
        public int? Background
        {
            // Null leaves the background as it is, so only the set properties take effect.
            get;
            set;
        }


        /// <summary>
        /// Шрифт
        /// </summary>
        public string FontFamily
        {
            get;
            set;
        }


        /// <summary>
        /// Размер шрифта
        /// </summary>
        public double FontSize
        {
            // Non-nullable, so an unset size serializes as 0.
            get;
            set;
        }


        /// <summary>
        /// Стиль шрифта
        /// </summary>
        public string FontStyle
        {
            // Font style and weight are kept as strings so the class serializes without
            // WPF-specific types.
            get;
            set;
        }


        /// <summary>
        /// Жирность шрифта
        /// </summary>
        public string FontWeight
        {
            get;
            set;
        }


        /// <summary>
        /// Цвет текста
        /// </summary>
        public int? Foreground
        {
            get;
            set;
        }


        /// <summary>
        /// Иконка условия форматирования. Свойство заполняется на стороне Web 
        /// </summary>
        public string IconBase64
        {
            // Filled in on the Web side and not computed here.
            get;
            set;
        }


        /// <summary>
        /// Описание декорации
        /// </summary>
        public TextDecorationLocation[] TextDecorations
        {
            // Several decorations, for example underline and strikethrough, can be combined.
            get;
            set;
        }
    }
}

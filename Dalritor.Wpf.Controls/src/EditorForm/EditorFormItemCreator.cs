using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm
{
    /// <summary>
    ///     Обработчик элемента формы.
    /// </summary>
    public abstract class EditorFormItemCreator
    {
        /// <summary>
        ///     Префикс элемента.
        /// </summary>
        public abstract string Prefix { get; }

        /// <summary>
        ///     Создание элемента по свойствам, прочитанным из Xml.
        /// </summary>
        /// <param name="e">Свойства элемента.</param>
        /// <param name="context">ВМ элемента.</param>
        /// <param name="isOnTabbedControl">Элемент расположен на вкладке.</param>
        /// <returns>Созданный элемент.</returns>
        public abstract UIElement ReadFromXml(Dictionary<string, string> e, LayoutItemViewModel context,
            bool isOnTabbedControl);

        /// <summary>
        ///     Чтение свойств элемента из Xml.
        /// </summary>
        /// <param name="e">Xml данные об элементе.</param>
        /// <returns>Свойства элемента.</returns>
        public abstract Dictionary<string, string> ReadPropertiesFromXml(LayoutControlReadElementFromXMLEventArgs e);
    }
}

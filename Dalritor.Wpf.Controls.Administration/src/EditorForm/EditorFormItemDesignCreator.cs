using System.Collections.Generic;
using System.Xml.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;

namespace Dalritor.Wpf.Controls.EditorForm
{
    /// <summary>
    /// Базовый класс создания элемента в компоновке
    /// </summary>
    public abstract class EditorFormItemDesignCreator
    {
        /// <summary>
        /// Префикс, по которому сохраняется читается элемент
        /// </summary>
        public abstract string Prefix { get; }

        /// <summary>
        /// Создает представление кнопки, для добавления элемента
        /// </summary>
        public abstract BarItem GetBarItem();

        /// <summary>
        /// Создает элемент компоновки
        /// </summary>
        public abstract LayoutItem GetNewItem(EntityType type);

        /// <summary>
        /// Создает новую модель представления для дезайнера
        /// </summary>
        public abstract ViewModelBase GetDesignContext(LayoutItemDesignViewModel context, EntityType type);

        /// <summary>
        /// Чтение элемента компоновки из Xml компоновки
        /// </summary>
        public abstract void ReadControlDesignFromXml(LayoutControlReadElementFromXMLEventArgs e, ViewModelBase editorContext, LayoutItemDesignViewModel context, EntityType type);

        /// <summary>
        /// Запись элемента компоновки в Xml
        /// </summary>
        public abstract void WriteToXml(LayoutControlWriteElementToXMLEventArgs e, ViewModelBase editorContext);

        /// <summary>
        /// С помощью десериализованной фомы, создаем 
        /// </summary>
        public abstract LayoutItemEditorDesignViewModel GetEmptyDesignViewModel(LayoutItemDesignViewModel layoutItemDesign, EntityType entityType, XElement element,
            List<ValidationModelResult> controlsErrors);
    }
}

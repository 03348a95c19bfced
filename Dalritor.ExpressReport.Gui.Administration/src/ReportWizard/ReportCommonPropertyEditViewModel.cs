namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    using System.Linq;
    using System.Windows;

    using Dalritor.Wpf.Controls.Controls;

    using Core.Common.Collections;
    using Core.DataStruct;
    using Core.DataStruct.EntityFilter;
    using Core.DataStruct.Helpers;
    using Core.DataStruct.Meta;

    /// <summary>
    /// Класс модели ViewModel для отчета. Описывает логику работы общих свойств.
    /// </summary>
    public class ReportCommonPropertyEditViewModel : ReportEntityEditViewModel
    {
        /// <summary>
        /// Свойство.
        /// </summary>
        private readonly CombinedEntityPropertyInfo _property;

        /// <summary>
        /// Отчет.
        /// </summary>
        private readonly ExpressReport _report;

        /// <summary>
        /// Имя для связи.
        /// </summary>
        private readonly string _relationName;

        /// <summary>
        /// Тип контекста данных.
        /// </summary>
        private readonly EntityTypeContext _thisTypeContext;

        /// <summary>
        /// Описание типа.
        /// </summary>
        private readonly ExpressReportTypeData _originalTypeData;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="propertyView">Модель для описания свойств.</param>
        /// <param name="report">Отчет.</param>
        /// <param name="reportWizardFormFactory">Фабрика для создания форм.</param>
        public ReportCommonPropertyEditViewModel(ReportCommonPropertyViewModel propertyView, ExpressReport report,
            IReportWizardFormFactory reportWizardFormFactory, IUIApplicationService uiService)
            : base(propertyView.Property.PropertyType.IsArrayType() ? ReportDataCategory.ArrayProperty : ReportDataCategory.ReferenceProperty, null, false, reportWizardFormFactory, uiService)
        {
            this._report = report;
            this._originalTypeData = propertyView.TypeData;
            this._property = propertyView.Property;
            this._relationName = propertyView.RelationName;
            this._thisTypeContext = propertyView.ThisTypeContext;
            this.Name = propertyView.Property.Caption;
            EntityType dataType = propertyView.Property.GetFinalPropertyInfo().GetDataType();
            // The type list holds only the property's own data type, so Type is fixed; the
            // controls for name, type and array stay disabled.
            this.PossibleTypes.ReplaceContents(dataType);
            this.Type = this.PossibleTypes.First();
            this.IsArray = propertyView.Property.GetFinalPropertyInfo().IsArrayTypeProperty();
            this.TypeData.SetTypeData(propertyView.TypeData, dataType, this._thisTypeContext, propertyView.TypeData.Report, this.DataCategory, this.IsNew);
        }

        /// <summary>
        /// Метод, который возвращает общее свойство.
        /// </summary>
        /// <returns>Представление общего свойства.</returns>
        public ReportCommonPropertyViewModel GetCommonPropertyViewModel()
        {

            // Like the catalog editor, a missing relation name takes the next RelationNameIndex on
            // each call, including calls from HasChanges.
            return new ReportCommonPropertyViewModel(this._property, this._thisTypeContext, this.TypeData.GetTypeData())
                   {
                       RelationName = !string.IsNullOrEmpty(this._relationName) ? this._relationName : "__relation_" + this._report.RelationNameIndex++,
                   };
        }

        /// <summary>
        /// Возвращает или задает имя окна.
        /// </summary>
        public override string Title
        {
            get
            {
                // Any category other than ReferenceProperty, meaning an array property, gets the
                // array window title.
                return DataCategory != ReportDataCategory.ReferenceProperty ? Administration.Properties.Resources.ReportCommonArrayPropertyWindow_Title : Administration.Properties.Resources.ReportCommonPropertyWindow_Title;
            }
        }

        /// <summary>
        /// Возвращает или задает доступность имени.
        /// </summary>
        public override bool IsNameEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Доступность типа.
        /// </summary>
        public override bool IsTypeEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Доступность массива.
        /// </summary>
        public override bool IsArrayEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Видимость массива.
        /// </summary>
        public override Visibility IsArrayVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Метод для проверки.
        /// </summary>
        /// <returns>Ошибка или нет.</returns>
        public override string Validate()
        {
            string error = base.Validate();
            if (error != null)
            {
                return error;
            }

            return null;
        }

        /// <summary>
        /// Есть ли изменения?
        /// </summary>
        public override bool HasChanges
        {
            get
            {
                ExpressReportTypeData newTypeData = this.GetCommonPropertyViewModel().TypeData;
                // Only the type data is compared; name, type and relation name are fixed in this
                // editor.
                return newTypeData.HasChanges(this._originalTypeData);
            }
        }
    }
}

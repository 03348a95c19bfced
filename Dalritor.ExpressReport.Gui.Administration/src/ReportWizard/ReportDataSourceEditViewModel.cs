namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using Dalritor.Wpf.Controls.Controls;

    using Core.DataStruct;
    using Core.DataStruct.Meta;
    using Core.DataStruct.Services;

    /// <summary>
    /// Класс модели ViewModel для отчета. Описывает логику работы источника данных.
    /// </summary>
    public class ReportDataSourceEditViewModel : ReportEntityEditViewModel
    {
        /// <summary>
        /// Отчет.
        /// </summary>
        private readonly ExpressReport _report;

        /// <summary>
        /// Оригинальная модель для представления источника данных.
        /// </summary>
        private readonly ExpressReportDataSource _originalDataSource;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="dataSourceView">Описание источника данных.</param>
        /// <param name="invalidNames">Запрещенные имена.</param>
        /// <param name="isNew">Новый или старый.</param>
        /// <param name="reportWizardFormFactory">Фабрика для создания форм.</param>
        /// <param name="dataStructService">Описание функций для списка допустимых типов.</param>
        public ReportDataSourceEditViewModel(ReportDataSourceViewModel dataSourceView, HashSet<string> invalidNames, bool isNew,
            IReportWizardFormFactory reportWizardFormFactory,
            IUIApplicationService uiService,
            IDataStructService dataStructService)
            : base(ReportDataCategory.Type, invalidNames, isNew, reportWizardFormFactory, uiService)
        {
            this._report = dataSourceView.DataSource.Report;
            this._originalDataSource = dataSourceView.DataSource;
            // Same type filter as the catalog editor: reference types that are not system only and
            // not arrays, by caption.
            this.PossibleTypes.ReplaceContents(dataStructService.GetModel().GetEntityTypes().Where(t => !t.IsSystemOnly() && t.IsReferenceType && t.SystemType != typeof(Core.DataStruct.Arrays.IArrayType<>)).OrderBy(t => t.GetCaption()));
            // An unknown or empty type name falls back to the first listed type, or null if none.
            this.Type = this.PossibleTypes.FirstOrDefault(t => t.Name == dataSourceView.DataSource.TypeName) ?? this.PossibleTypes.FirstOrDefault();
            // A data source has no owner context, so null is passed in place of a type context.
            this.TypeData.SetTypeData(dataSourceView.DataSource.TypeData, this.Type, null, this._report, this.DataCategory, isNew);
            // New data sources take the type caption as name; existing ones keep the saved name.
            this.Name = isNew ? this.Type?.GetCaption() ?? string.Empty : dataSourceView.DataSource.Name;
        }

        /// <summary>
        /// Метод после описания типов.
        /// </summary>
        /// <param name="mustUpdateName">Обновлять ли имя.</param>
        protected override void AfterTypeSet(bool mustUpdateName)
        {
            base.AfterTypeSet(mustUpdateName);
            // A type change renames the data source only when the base class asks for it.
            if (mustUpdateName && this.Type != null)
            {
                this.Name = this.Type.GetCaption();
            }
        }

        /// <summary>
        /// Метод для получения описания источника данных.
        /// </summary>
        /// <returns>Описание источника данных.</returns>
        public ReportDataSourceViewModel GetDataSourceViewModel()
        {
            var dataSource = new ExpressReportDataSource(this._report)
            {
                Name = this.Name,
                TypeName = this.Type.Name,
                TypeData = this.TypeData.GetTypeData()
            };
            return new ReportDataSourceViewModel(dataSource);
        }

        /// <summary>
        /// Возвращает или задает имя окна.
        /// </summary>
        public override string Title
        {
            get
            {
                return this.IsNew ? Administration.Properties.Resources.ReportDataSourceWindow_TitleAdd : Administration.Properties.Resources.ReportDataSourceWindow_Title;
            }
        }

        /// <summary>
        /// Возвращает или задает доступность кнопки ОК.
        /// </summary>
        public override bool IsOkEnabled
        {
            get
            {
                return base.IsOkEnabled && this.Type != null;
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

            if (this.Type == null)
            {
                return Administration.Properties.Resources.ReportEntityEditWindow_TypeIsNotSpecified;
            }

            // At least one common or expression property must be selected for the data source.
            if (this.TypeData.CommonProperties.All(p => !p.IsSelected) && this.TypeData.ExpressionProperties.All(p => !p.IsSelected))
            {
                return Administration.Properties.Resources.DataSourceEditorForm_NoPropertiesSelected;
            }

            return null;
        }

        /// <summary>
        /// Текст ошибки при повторении имени.
        /// </summary>
        public override string DuplicateNameMessage
        {
            get
            {
                return Administration.Properties.Resources.DataSourceEditorForm_DataSourceNameIsUsed;
            }
        }

        /// <summary>
        /// Есть ли изменения?
        /// </summary>
        public override bool HasChanges
        {
            get
            {
                ExpressReportDataSource newDataSource = this.GetDataSourceViewModel().DataSource;

                // Если в поле Type выпадает по умолчанию первое в списке значение, то эти поля изначально не инициализируются. Необходимо это учитывать для того, чтобы при добавлении новых можно было применить изменения и выйти.
                if (this.IsNew && this.PossibleTypes.Any() && newDataSource.TypeName == this.PossibleTypes[0].Name)
                {
                    newDataSource.TypeName = this._originalDataSource.TypeName;
                    newDataSource.TypeData.ChildTypes = this._originalDataSource.TypeData.ChildTypes;
                }

                return newDataSource.HasChanges(this._originalDataSource);
            }
        }
    }
}

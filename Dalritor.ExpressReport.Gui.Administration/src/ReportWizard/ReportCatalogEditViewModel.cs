namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Dalritor.Wpf.Controls.Controls;

    using Core.Common.Collections;
    using Core.DataStruct;
    using Core.DataStruct.CustomModel;
    using Dalritor.Core.DataStruct.EntityFilter;
    using Core.DataStruct.Helpers;
    using Core.DataStruct.Meta;
    using Core.DataStruct.Services;
    using Dalritor.Core.DataStruct.Editors.Expressions;

    /// <summary>
    /// Класс модели ViewModel для отчета. Описывает логику работы каталога.
    /// </summary>
    public class ReportCatalogEditViewModel : ReportEntityEditViewModel
    {
        /// <summary>
        /// Возможные связи свойств.
        /// </summary>
        public ObservableList<IRuntimePropertyInfo> PossibleLinksProperties { get; } = new ObservableList<IRuntimePropertyInfo>();

        /// <summary>
        /// Выражение для парсинга.
        /// </summary>
        private readonly IExpressionParsing _expressionParsing;

        /// <summary>
        /// Преобразование выражения для отображения.
        /// </summary>
        private readonly IExpressionConverter _expressionConverter;

        /// <summary>
        /// Имя для связи.
        /// </summary>
        private readonly string _relationName;

        /// <summary>
        /// Класс отчета.
        /// </summary>
        private readonly ExpressReport _report;

        /// <summary>
        /// Оригинальный каталог.
        /// </summary>
        private readonly ExpressReportCatalog _originalCatalog;

        /// <summary>
        /// Тип контекста типа каталога.
        /// </summary>
        private readonly EntityTypeContext _ownerTypeContext;

        /// <summary>
        /// Переменная для флажка.
        /// </summary>
        private readonly bool _isSimpleLinkChecked;

        /// <summary>
        /// Переменная для очередности.
        /// </summary>
        private bool _isSimpleLink;

        /// <summary>
        /// Переменная для свойства связи.
        /// </summary>
        private IRuntimePropertyInfo _linkProperty;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="catalogView">Информация о каталоге.</param>
        /// <param name="report">Отчет.</param>
        /// <param name="invalidNames">Имена.</param>
        /// <param name="isNew">Новый каталог или нет.</param>
        /// <param name="reportWizardFormFactory">Фабрика для создания форм.</param>
        /// <param name="dataStructService">Сервис для получения информации о модели.</param>
        /// <param name="expressionParsing">Выражение для парсинга.</param>
        /// <param name="expressionConverter">Конвертирование выражений.</param>
        public ReportCatalogEditViewModel(
            ReportCatalogViewModel catalogView, ExpressReport report, HashSet<string> invalidNames,
            bool isNew,
            IReportWizardFormFactory reportWizardFormFactory,
            IUIApplicationService uiService,
            IDataStructService dataStructService,
            IExpressionParsing expressionParsing,
            IExpressionConverter expressionConverter)
            : base(ReportDataCategory.Catalog, invalidNames, isNew, reportWizardFormFactory, uiService)
        {
            this._expressionParsing = expressionParsing;
            this._expressionConverter = expressionConverter;
            this._report = report;
            this._originalCatalog = catalogView.Catalog;
            this._ownerTypeContext = catalogView.Catalog.DataSourceEntityTypes;
            this._relationName = catalogView.Catalog.RelationName;
            // Only reference types that are not system only and not array types can be chosen,
            // sorted by caption.
            this.PossibleTypes.ReplaceContents(dataStructService.GetModel().GetEntityTypes().Where(t => !t.IsSystemOnly() && t.IsReferenceType && t.SystemType != typeof(Core.DataStruct.Arrays.IArrayType<>)).OrderBy(t => t.GetCaption()));
            // A catalog with an unknown or empty type name falls back to the first possible type,
            // or null if the list is empty.
            this.Type = this.PossibleTypes.FirstOrDefault(t => t.Name == catalogView.Catalog.TypeName)
                ?? this.PossibleTypes.FirstOrDefault();
            // Link candidates are properties of business types that point to the owner type or a
            // type inheriting from it.
            this.PossibleLinksProperties.ReplaceContents(this.GetReferences(dataStructService, this._ownerTypeContext.This));
            // The saved link matches on both property name and declaring type name, since the same
            // property name can occur on several types.
            this.LinkProperty = this.PossibleLinksProperties.FirstOrDefault(p => p.Name == catalogView.Catalog.PropertyName && p.ReflectedType.Name == catalogView.Catalog.TypeName)
                ?? this.PossibleLinksProperties.FirstOrDefault();
            // TypeData must be set up before IsSimpleLink, because the IsSimpleLink setter writes
            // Name from CatalogType.
            this.TypeData.SetTypeData(catalogView.Catalog.TypeData, this.CatalogType, this._ownerTypeContext, report, this.DataCategory, isNew);
            // New catalogs start in link mode; existing ones are in link mode only if a property
            // name was saved.
            this.IsSimpleLink = isNew || !string.IsNullOrEmpty(catalogView.Catalog.PropertyName);
            // Set after the first IsSimpleLink assignment, so the initial call does not replace
            // the Type and LinkProperty restored above.
            this._isSimpleLinkChecked = true;
            // Set last so that an existing catalog keeps its saved name even though earlier
            // setters may have overwritten Name with a caption.
            this.Name = isNew ? this.CatalogType?.GetCaption() ?? string.Empty : catalogView.Catalog.Name;
        }


        /// <summary>
        /// Получение свойств, ссылающихся на тип сущности.
        /// </summary>
        /// <param name="dataStructService">Сервис для реализации Ассистента.</param>
        /// <param name="entityType">Тип сущности.</param>
        /// <returns>Свойства, ссылающиеся на тип сущности.</returns>
        private IRuntimePropertyInfo[] GetReferences(IDataStructService dataStructService, EntityType entityType)
        {
            if (entityType == null)
            {
                // Without an owner type there is nothing to link to, so the link list stays empty.
                return new IRuntimePropertyInfo[] { };
            }

            return dataStructService.GetModel().GetBusinessTypes().Cast<EntityType>()
                    .SelectMany(type => type.GetProperties())
                    .Where(prop => prop.GetChildTypes().Any(propType => propType.SelfOrInheritsFrom(entityType)))
                    .OrderBy(prop => prop.ReflectedType.GetCaption() + "." + prop.GetCaption())
                    .ToArray();
        }

        /// <summary>
        /// Возвращает или задает Тип каталога.
        /// </summary>
        private EntityType CatalogType
        {
            // In link mode the catalog type is the type that declares the link property, not the
            // selected Type.
            get { return this.IsSimpleLink ? this.LinkProperty?.ReflectedType : this.Type; }
        }

        /// <summary>
        /// Возвращает или задает состояние флажка.
        /// </summary>
        public bool IsSimpleLink
        {
            get { return this._isSimpleLink; }
            set
            {
                // On a real switch, the other mode's selection is synced so the same type stays
                // chosen: the link moves to a property of the current Type, or Type takes the
                // link's declaring type.
                if (this._isSimpleLink != value && this._isSimpleLinkChecked)
                {
                    if (value)
                    {
                        this.LinkProperty = this.PossibleLinksProperties.FirstOrDefault(p => p.ReflectedType == this.Type)
                                            ?? this.PossibleLinksProperties.FirstOrDefault();
                    }
                    else
                    {
                        this.Type = this.LinkProperty?.ReflectedType ?? this.PossibleTypes.FirstOrDefault();
                    }
                }
                // Raises the visibility names too, because TypeVisibility and LinkVisibility
                // depend only on this flag.
                this.SetPropertyValue(ref this._isSimpleLink, value, new[] { "IsSimpleLink", "Type", "LinkProperty", "TypeVisibility", "LinkVisibility" });
                if (this.CatalogType != null)
                {
                    // Switching mode always renames the catalog to the caption of the new catalog
                    // type, even if the user typed a name.
                    this.Name = this.CatalogType.GetCaption();
                }
            }
        }

        /// <summary>
        /// Возвращает или задает связь свойства.
        /// </summary>
        public IRuntimePropertyInfo LinkProperty
        {
            get { return this._linkProperty; }
            set
            {
                // Checked before the change: the name is updated only if it was empty or still
                // equal to the caption of the previous link's type, so a user-typed name is kept.
                bool updateCatalogName = string.IsNullOrEmpty(this.Name) || this._linkProperty == null || this.Name == this._linkProperty.ReflectedType.GetCaption();
                this.SetPropertyValue(ref this._linkProperty, value, new[] { "LinkProperty", "IsOkEnabled" });
                // TypeData is null-checked because this setter runs during construction.
                this.TypeData?.SetType(this.CatalogType, this.IsArray);
                if (updateCatalogName && this.CatalogType != null)
                {
                    this.Name = this.CatalogType.GetCaption();
                }
            }
        }

        /// <summary>
        /// Метод после описания типа.
        /// </summary>
        /// <param name="mustUpdateName">Нужно обновить имя?</param>
        protected override void AfterTypeSet(bool mustUpdateName)
        {
            base.AfterTypeSet(mustUpdateName);
            // The catalog version renames from CatalogType, so in link mode the name follows the
            // link's declaring type.
            if (mustUpdateName && this.CatalogType != null)
            {
                this.Name = this.CatalogType.GetCaption();
            }
        }

        /// <summary>
        /// Метод, который возвращает каталог.
        /// </summary>
        /// <returns>Каталог.</returns>
        public ReportCatalogViewModel GetCatalogViewModel()
        {
            var catalog = new ExpressReportCatalog
            {
                Name = this.Name,
                TypeName = this.IsSimpleLink ? this.LinkProperty?.ReflectedType.Name : this.Type.Name,
                PropertyName = this.IsSimpleLink ? this.LinkProperty?.Name : string.Empty,
                TypeData = this.TypeData.GetTypeData(),
                DataSourceEntityTypes = this._ownerTypeContext,
                RelationName = string.IsNullOrEmpty(this._relationName) ? "__relation_" + this._report.RelationNameIndex++ : this._relationName
            };
            return new ReportCatalogViewModel(catalog, this._expressionParsing, this._expressionConverter);
        }

        /// <summary>
        /// Возвращает или задает имя окна.
        /// </summary>
        public override string Title
        {
            get
            {
                return this.IsNew ? Administration.Properties.Resources.ReportCatalogWindow_TitileAdd : Administration.Properties.Resources.ReportCatalogWindow_Titile;
            }
        }

        /// <summary>
        /// Возвращает или задает видимость для Типа.
        /// </summary>
        public override Visibility TypeVisibility
        {
            get
            {
                return this.IsSimpleLink ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Возвращает или задает видимость для связи.
        /// </summary>
        public override Visibility LinkVisibility
        {
            get
            {
                return this.IsSimpleLink ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Видимость флажка.
        /// </summary>
        public override Visibility IsSimpleLinkVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Возвращает или задает доступность кнопки ОК.
        /// </summary>
        public override bool IsOkEnabled
        {
            get
            {
                // OK needs the selection that belongs to the current mode: a link in link mode, a
                // type otherwise.
                return base.IsOkEnabled && ((this.IsSimpleLink && this.LinkProperty != null) || (!this.IsSimpleLink && this.Type != null));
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

            if ((this.IsSimpleLink && this.LinkProperty == null) || (!this.IsSimpleLink && this.Type == null))
            {
                return Administration.Properties.Resources.ReportEntityEditWindow_LinkIsNotSpecified;
            }

            // At least one common or expression property must be selected for the catalog.
            if (this.TypeData.CommonProperties.All(p => !p.IsSelected) && this.TypeData.ExpressionProperties.All(p => !p.IsSelected))
            {
                return Administration.Properties.Resources.CatalogEditorForm_NoPropertiesSelected;
            }

            return null;
        }

        /// <summary>
        /// Текст ошибки при повторении имени.
        /// </summary>
        public override string DuplicateNameMessage
        {
            get { return Administration.Properties.Resources.CatalogEditorForm_CatalogNameIsUsed; }
        }

        /// <summary>
        /// Есть ли Изменения.
        /// </summary>
        public override bool HasChanges
        {
            get
            {
                ExpressReportCatalog newCatalog = this.GetCatalogViewModel().Catalog;

                // Если в поле Link выпадает по умолчанию первое в списке значение, то эти поля изначально не инициализируются. Необходимо это учитывать для того, чтобы при добавлении новых можно было применить изменения и выйти.
                if (this.IsNew && this.IsSimpleLink && this.PossibleLinksProperties.Any() && newCatalog.TypeName == this.PossibleLinksProperties[0].ReflectedType.Name && newCatalog.PropertyName == this.PossibleLinksProperties[0].Name)
                {
                    newCatalog.TypeName = this._originalCatalog.TypeName;
                    newCatalog.PropertyName = this._originalCatalog.PropertyName;
                    newCatalog.TypeData.ChildTypes = this._originalCatalog.TypeData.ChildTypes;
                }

                return newCatalog.HasChanges(this._originalCatalog);
            }
        }
    }
}

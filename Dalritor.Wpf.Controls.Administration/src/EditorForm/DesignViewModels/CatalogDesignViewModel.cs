/*
 * Design-time model for a grid list placed in an editor-form layout item, edited through a
 * property grid where members marked Browsable(false) stay hidden. Choosing the record type,
 * either directly or through the Type wrapper, drives everything else: the available list-view
 * settings, the reference properties offered as parent links, the default list view and the filter
 * converter are all rebuilt from it. Wrapper properties build a fresh view model on every read and
 * unwrap it on write. The GetUsed methods report, as tab-indented lines joined by newlines, where
 * a given type, property or list view is referenced by this list, and return null when nothing
 * matches.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;
using Dalritor.Wpf.Controls.EditorForm.Interfaces;
using Dalritor.Wpf.Controls.Properties;

#pragma warning disable 1591

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels
{
    /// <summary>
    /// Registers itself as its layout item's editor model and is read back through the lookup
    /// methods that report type, property and list-view usages.
    /// </summary>
    public class CatalogDesignViewModel : LayoutItemEditorDesignViewModel, IEntitiesCollectionDesignViewModel
    {
        #region Поля

        /// <summary>
        /// The form's record type. It is the second half of every EntityTypeContext built here, and
        /// its model supplies the boolean result type for the filter converter.
        /// </summary>
        private readonly EntityType _parentType;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;

        private EntityType _entityType;
        private ListViewSettings _listViewSettings;
        private bool _loadAsync;
        private bool _loadImmediately;
        private ShowFilterPanelMode _showFilterPanelMode;
        private bool _showSearchPanelFindButton;
        private FindMode _searchPanelFindMode;
        private ShowSearchPanelMode _showSearchPanelMode;
        private GridViewStyle _gridViewStyle;
        private double _height;
        private IRuntimePropertyInfo _parentProperty;
        private bool _loadMannualy;
        private string _displayCount;
        private bool _showSettings;
        /// <summary>
        /// Filter starts as the text form of the empty expression rather than null, so the usage
        /// lookups always have a string to parse.
        /// </summary>
        private string _filter = Expression.Empty.ToString();
        private ExpressionSystemToDisplayConverter _filterConverter;

        #endregion

        #region .ctor

        /// <summary>
        /// Height and LoadAsync go through their setters, so change notifications fire. Every other
        /// flag keeps its type default, and the record type stays null, which leaves SettingsList
        /// and EntityPropertyList empty until a type is chosen.
        /// </summary>
        public CatalogDesignViewModel(LayoutItemDesignViewModel parentViewModel, EntityType parentType,
            List<EntityTypeViewModel> entityTypeViewModels, IListViewSettingsService listViewSettingsService, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter)
        {
            EntityTypes = new ObservableList<EntityTypeViewModel>(entityTypeViewModels);
            _parentType = parentType;
            _listViewSettingsService = listViewSettingsService;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            parentViewModel.EditorDesignViewModel = this;
            Height = 200;
            LoadAsync = true;
        }

        #endregion
        
        [Browsable(false)]
        public ObservableList<EntityTypeViewModel> EntityTypes { get; }

        [Browsable(false)]
        public ObservableList<ListViewDesignViewModel> SettingsList { get; } = new ObservableList<ListViewDesignViewModel>();

        [Browsable(false)]
        public ObservableList<EntityPropertyViewModel> EntityPropertyList { get; } = new ObservableList<EntityPropertyViewModel>();

        [Browsable(false)]
        public EntityType EntityType
        {
            get => _entityType;
            // The steps after SetPropertyValue run on every assignment, so even re-assigning the
            // same type clears the chosen list view and falls back to the service's default.
            set
            {
                // Type is notified as well, because its getter wraps this field.
                SetPropertyValue(ref _entityType, value, nameof(EntityType), nameof(Type));

                // The old list view belongs to the previous type, so it is dropped before the new
                // list is built.
                ListViewSettings = null;
                SettingsList.Clear();

                // With no type, the settings stay cleared, while EntityPropertyList and
                // FilterConverter keep whatever they held before.
                if (_entityType == null)
                    return;

                SettingsList.AddRange(_listViewSettingsService.GetSettings(value).Select(v => new ListViewDesignViewModel(v)));
                // The collection instance never changes, so the notification is raised explicitly
                // to make bindings re-read it.
                OnPropertyChanged(nameof(SettingsList));

                EntityPropertyList.Clear();
                // Only properties whose type is a reference type are kept, sorted by caption, and
                // each is wrapped for display.
                EntityPropertyList.AddRange(_entityType.GetProperties().Where(p => p.PropertyType.IsReferenceType).OrderBy(it => it.Caption).Select(p => new EntityPropertyViewModel(p)));

                // This runs after SettingsList is refilled, and its setter also notifies
                // ListViewFromSettings and the four Allow and Show flags.
                ListViewSettings = _listViewSettingsService.GetDefaultSettings(value);
                // The converter is built for the new type together with the form's type, with a
                // boolean result type taken from the form type's model.
                FilterConverter = new ExpressionSystemToDisplayConverter(new EntityTypeContext(_entityType, _parentType), ExpressionType.GetBooleanType(_parentType.Model), _expressionConverter);
            }
        }

        [Browsable(false)]
        public ExpressionSystemToDisplayConverter FilterConverter
        {
            get => _filterConverter;
            set => SetPropertyValue(ref _filterConverter, value, nameof(FilterConverter));
        }

        [Category("Поведение")]
        [Description("Задает тип сущностей, отображаемых в гриде.")]
        [DisplayName("Тип сущностей")]
        [PropertyGridEditor(TemplateKey = "EntityTypes")]
        public EntityTypeViewModel Type
        {
            // A new wrapper is built on each read, even when no type is set. On write, a null
            // value throws, because its Type is read without a null check.
            get => new EntityTypeViewModel(_entityType);
            set => EntityType = value.Type;
        }

        [Browsable(false)]
        public ListViewSettings ListViewSettings
        {
            get => _listViewSettings;
            // The derived names are notified together, because their getters all read from this
            // value.
            set => SetPropertyValue(ref _listViewSettings, value, nameof(ListViewSettings), nameof(ListViewFromSettings), nameof(AllowGrouping), nameof(AllowSorting), nameof(AllowFilter), nameof(ShowGroupPanel));
        }

        [Category("Отображение")]
        [Description("Задает для списка используемую списочную форму. Предварительно должен быть указан тип сущностей. Может быть выбрана в том числе и запрограммированная списочная форма.")]
        [DisplayName("Списочная форма")]
        [PropertyGridEditor(TemplateKey = "ListViewFormList")]
        public ListViewDesignViewModel ListViewFromSettings
        {
            get => new ListViewDesignViewModel(_listViewSettings);
            // Choosing nothing clears the list view instead of throwing.
            set => ListViewSettings = value?.ViewFormSettings;
        }

        /// <summary>
        /// This and the next three flags fall back to true when no list view, or no view inside it,
        /// is set.
        /// </summary>
        [Browsable(false)]
        public bool AllowGrouping => ListViewSettings?.View?.AllowGrouping ?? true;

        [Browsable(false)]
        public bool AllowSorting => ListViewSettings?.View?.AllowSorting ?? true;

        [Browsable(false)]
        public bool AllowFilter => ListViewSettings?.View?.AllowColumnFiltering ?? true;
        
        [Browsable(false)]
        public bool ShowGroupPanel => ListViewSettings?.View?.ShowGroupPanel ?? true;

        [Category("Поведение")]
        [Description("Задает видимость панели настроек списка, содержащей поля для фильтрации колонок и количество отображаемых записей")]
        [DisplayName("Режим показа панель настроек")]
        public bool ShowSettings
        {
            get => _showSettings;
            set => SetPropertyValue(ref _showSettings, value, nameof(ShowSettings));
        }

        [Category("Поведение")]
        [LocalizedDescription(typeof(Resources), nameof(Resources.CatalogDesign_Filter_Description))]
        [LocalizedDisplayName(typeof(Resources), nameof(Resources.CatalogDesign_Filter_DisplayName))]
        [PropertyGridEditor(TemplateKey = "FilterTemplate")]
        public string Filter
        {
            get => _filter;
            set => SetPropertyValue(ref _filter, value, nameof(Filter));
        }

        [Category("Поведение")]
        [Description("Указывает, синхронно или асинхронно грузятся данные в список относительно самого приложения. В списочных формах, использующих сложные источники данных, например подзапросы, может быть проигнорирован и грузиться всегда синхронно. По-умолчанию - true.")]
        [DisplayName("Грузить данные асинхронно")]
        public bool LoadAsync
        {
            get => _loadAsync;
            set => SetPropertyValue(ref _loadAsync, value, nameof(LoadAsync));
        }

        [Category("Поведение")]
        [Description(
            "\u200BУказывает, что данные в список должны начать грузиться сразу после открытия формы редактирования. Если выставлен в False, то данные в список начнут грузиться только в тот момент, когда пользователь впервые увидит список. Т е для списков на закрытых вкладках и свернутых группах загрузка не начнется. Имеет смысл выставлть в true для тяжелых списков, к которым пользователь скорее всего захочет получить доступ, и которые при этом в стартовый момент не видны. По-умолчанию - false.")]
        [DisplayName("Грузить данные немедленно")]
        public bool LoadImmediately
        {
            get => _loadImmediately;
            set => SetPropertyValue(ref _loadImmediately, value, nameof(LoadImmediately));
        }

        [Category("Поведение")]
        [Description("Устанавливает режим показа панели Фильтрации. Возможные значения:  Default - отображается только в тот момент, когда пользователь задал какой либо фильтр, Never - никогда не показывать, ShowAlways - показывать всегда.\u200B")]
        [DisplayName("Режим показа панели фильтрации")]
        public ShowFilterPanelMode ShowFilterPanelMode
        {
            get => _showFilterPanelMode;
            set => SetPropertyValue(ref _showFilterPanelMode, value, nameof(ShowFilterPanelMode));
        }

        [Category("Поведение")]
        [Description("Задает видимость кнопки поиска в панели Поиска.")]
        [DisplayName("Показывать кнопку поиска")]
        public bool ShowSearchPanelFindButton
        {
            get => _showSearchPanelFindButton;
            set => SetPropertyValue(ref _showSearchPanelFindButton, value, nameof(ShowSearchPanelFindButton));
        }

        [Category("Поведение")]
        [Description("Устанавливает режим работы панели Поиска. Возможные значения: Always - записи ищутся в режиме real-time, по мере вводом пользователя поискового запроса, FindClick\u200B - поиск происходит только при нажатии кнопки Поиск.")]
        [DisplayName("Режим работы панели поиска")]
        public FindMode SearchPanelFindMode
        {
            get => _searchPanelFindMode;
            set => SetPropertyValue(ref _searchPanelFindMode, value, nameof(SearchPanelFindMode));
        }

        [Category("Поведение")]
        [Description("Устанавливает видимость панели Поиска. Возможные значения: Always - всегда показывать, пользователь не может её скрыть, Default - показывается при нажатии Ctrl+F, может быть скрыта, поисковый запрос может быть очищен нажатием ESC, повторное нажатие ESC приведет к закрытию панели Поиска, Never\u200B - скрыта и не может быть открыта пользователем.")]
        [DisplayName("Режим видимости панели поиска")]
        public ShowSearchPanelMode ShowSearchPanelMode
        {
            get => _showSearchPanelMode;
            set => SetPropertyValue(ref _showSearchPanelMode, value, nameof(ShowSearchPanelMode));
        }

        [Category("Поведение")]
        [Description("Устанавливает тип отображения записей в гриде. Возможные значения: Table - таблица, вид по умолчанию, Card - карточки, TreeView\u200B - в виде дерева. При отображении деревом ОБЯЗАТЕЛЬНО должно быть заполнен параметр Ссылка на родителя")]
        [DisplayName("Тип отображаемого списка")]
        public GridViewStyle GridViewStyle
        {
            get => _gridViewStyle;
            set => SetPropertyValue(ref _gridViewStyle, value, nameof(GridViewStyle));
        }

        [Browsable(false)]
        public IRuntimePropertyInfo ParentProperty
        {
            get => _parentProperty;
            // The wrapper's name is notified too, so the property grid refreshes the displayed
            // parent link.
            set => SetPropertyValue(ref _parentProperty, value, nameof(ParentProperty), nameof(ParentPropertyViewModel));
        }

        [Category("Поведение")]
        [Description("Задает свойство, по которому строится иерархия сущностей. Учитывается только при отображении в виде дерева. Ссылочное свойство должно ссылаться на сущности того же типа, что и отображаемые в списке.")]
        [DisplayName("Ссылка на родителя")]
        [PropertyGridEditor(TemplateKey = "ParentPropertyTemplate")]
        public EntityPropertyViewModel ParentPropertyViewModel
        {
            get => new EntityPropertyViewModel(_parentProperty);
            // A null selection clears the parent link.
            set => ParentProperty = value?.Property;
        }

        [Category("Отображение")]
        [Description("Задает максимальную высоту списка. Высота должна быть указана ОБЯЗАТЕЛЬНО, т к чем выше грид, тем медленее он работает.\u200B")]
        [DisplayName("Максимальная высота")]
        [PropertyGridEditor(TemplateKey = "Double")]
        public double Height
        {
            get => _height;
            set => SetPropertyValue(ref _height, value, nameof(Height));
        }

        [Category("Поведение")]
        [Description("Позволяет указать, грузятся ли данные в список только по запросу пользователя")]
        [DisplayName("Грузить данные по запросу пользователя")]
        public bool LoadMannualy
        {
            get => _loadMannualy;
            set => SetPropertyValue(ref _loadMannualy, value, nameof(LoadMannualy));
        }

        [Category("Поведение")]
        [Description("Задает кол-во записей, которые будут отображаться в списке (Все, 50, 1000)")]
        [DisplayName("Отображаемое количество записей")]
        [PropertyGridEditor(TemplateKey = "DisplayCountTemplate")]
        public string DisplayCount
        {
            get => _displayCount;
            set => SetPropertyValue(ref _displayCount, value, nameof(DisplayCount));
        }

        public override string ToString()
        {
            // A missing part yields an empty segment, so with nothing set the result is just ":".
            return EntityType?.GetCaption() + ":" + ListViewSettings?.Caption;
        }

        /// <summary>
        /// Checks three places in turn: the displayed type, the parsed filter and the parent link's
        /// type. For example, a type that is both displayed and used in the filter yields two lines
        /// separated by a newline.
        /// </summary>
        public override string GetUsedType(EntityType type, EntityType formType, IEntityManager entityManager)
        {
            var result = new List<string>();

            if (EntityType == type)
                result.Add("\t\t\tТип отображаемых сущностей");

            var context = new EntityTypeContext(EntityType, formType);
            // The filter text is parsed again on every call. A null parse result counts as no
            // filter.
            var filterExpression = _expressionParsing.Parse(Filter);
            if (filterExpression != null && filterExpression.GetUsedTypes(context, entityManager).Contains(type))
                result.Add("\t\t\tФильтр");

            if (ParentProperty != null && ParentProperty.PropertyType == type)
                result.Add("\t\t\tСсылка на родителя");

            return result.Any() ? $"{string.Join(System.Environment.NewLine, result)}" : null;
        }

        public override string GetUsedProperty(IRuntimePropertyInfo property, EntityType formType, IEntityManager entityManager)
        {
            var result = new List<string>();

            // Properties are matched by name and declaring type, not by instance identity. The
            // same rule is used for the filter's properties below.
            if (ParentProperty != null && ParentProperty.Name == property.Name && ParentProperty.DeclaringType == property.DeclaringType)
                result.Add("\t\t\tСсылка на родителя");

            var context = new EntityTypeContext(EntityType, formType);
            var filterExpression = _expressionParsing.Parse(Filter);
            if (filterExpression != null && filterExpression.GetUsedProperties(context, entityManager).Keys.Any(it => it.Name == property.Name && it.DeclaringType == property.DeclaringType))
                result.Add("\t\t\tФильтр");

            return result.Any() ? $"{string.Join(System.Environment.NewLine, result)}" : null;
        }

        public override string GetDisplayName()
        {
            // GetCaption gives an empty caption when no record type is set.
            return $"Список: '{EntityType.GetCaption()}'";
        }

        /// <summary>
        /// Matches when the names are equal and either both settings have the same record type, or
        /// this list's type inherits from the given settings' type and those settings apply to all
        /// child types or list this type's name. For example, settings named "Main" for a base type
        /// with UsedForAllChildTypes set match a list of a derived type using "Main".
        /// </summary>
        public override string GetUsedListViewSettings(ListViewSettings listViewSettings)
        {
            if (ListViewSettings != null && ListViewSettings.Name == listViewSettings.Name &&
                (ListViewSettings.EntityType == listViewSettings.EntityType || (ListViewSettings.EntityType.InheritsFrom(listViewSettings.EntityType) &&
                (listViewSettings.UsedForAllChildTypes || (listViewSettings.ChildTypes != null && listViewSettings.ChildTypes.Contains(ListViewSettings.EntityType.Name))))))
            {
                return "\t\t\tСписочная форма";
            }
            return null;
        }
    }
}

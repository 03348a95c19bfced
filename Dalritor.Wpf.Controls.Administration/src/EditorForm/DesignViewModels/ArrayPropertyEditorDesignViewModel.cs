/*
 * Holds the design-time settings of a list editor for an array-typed entity property, and answers
 * the designer's usage queries about it. The constructor takes the array's element type as
 * EntityType. It copies the supplied list forms and properties into observable lists. It also
 * builds a caption-sorted list of the element type's properties for choosing a display property.
 * Attributed properties appear in a property grid, and each setter raises change notifications
 * through SetPropertyValue. _listViewSettings, _parentProperty and _displayProperty each back
 * several exposed properties, so their setters notify every dependent name. The three GetUsed
 * overrides add labels for this editor's parent property, display property and list form to the
 * base class's answers.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;
using Dalritor.Wpf.Controls.EditorForm.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels
{
    public class ArrayPropertyEditorDesignViewModel : EditorLayoutDesignViewModel, IEntitiesCollectionDesignViewModel, ISelectFromEntitiesSourceViewModel
    {
        #region Properties
        [Browsable(false)]
        public ObservableList<ListViewDesignViewModel> SettingsList { get; }
        [Browsable(false)]
        public ObservableList<EntityPropertyViewModel> EntityPropertyList { get; }
        [Browsable(false)]
        public ObservableList<EntityPropertyViewModel> DisplayEntityPropertyList { get; }
        [Browsable(false)]
        public string ListViewSettingsName
        {
            get { return _listViewSettings?.Name; }
            // Takes the first entry whose ViewFormSettings.Name equals the value. If two forms
            // share a name, the later one is unreachable by name. An unknown or null name finds no
            // entry and sets ListViewSettings to null, clearing the selection.
            set { ListViewSettings = SettingsList.FirstOrDefault(s => s.ViewFormSettings.Name == value)?.ViewFormSettings; }
        }
        [Browsable(false)]
        public ListViewSettings ListViewSettings
        {
            get { return _listViewSettings; }
            set
            {
                // ListViewFromSettings, ListViewSettingsName and the four Allow/Show flags are all
                // computed from _listViewSettings. Raising their names here is the only way bound
                // views learn that they changed. Dropping a name from this list leaves that
                // binding showing a stale value.
                SetPropertyValue(ref _listViewSettings, value, nameof(ListViewSettings), nameof(ListViewFromSettings), nameof(ListViewSettingsName), nameof(AllowGrouping), nameof(AllowSorting),
                    nameof(AllowFilter), nameof(ShowGroupPanel));
            }
        }
        [Browsable(false)]
        public EntityType EntityType { get; set; }
        [Category("Отображение")]
        [Description("Задает для списка используемую списочную форму. Предварительно должен быть указан тип сущностей. Может быть выбрана в том числе и запрограммированная списочная форма.")]
        [DisplayName("Списочная форма")]
        [PropertyGridEditor(TemplateKey = "ListViewFormList")]
        public ListViewDesignViewModel ListViewFromSettings
        {
            // Every read builds a fresh wrapper around the current settings, including when no
            // form is selected (the wrapper then holds null). Two reads never return the same
            // instance.
            get { return new ListViewDesignViewModel(_listViewSettings); }
            // Only the wrapped ViewFormSettings is kept; the wrapper object itself is discarded
            // after the assignment.
            set { ListViewSettings = value.ViewFormSettings; }
        }
        [Browsable(false)]
        public bool AllowGrouping => ListViewSettings?.View?.AllowGrouping == null || ListViewSettings.View.AllowGrouping == true;
        [Browsable(false)]
        public bool AllowSorting => ListViewSettings?.View?.AllowSorting == null || ListViewSettings.View.AllowSorting == true;
        [Browsable(false)]
        public bool AllowFilter => ListViewSettings?.View?.AllowColumnFiltering == null || ListViewSettings.View.AllowColumnFiltering == true;
        [Browsable(false)]
        public bool ShowGroupPanel => ListViewSettings?.View?.ShowGroupPanel == null || ListViewSettings.View.ShowGroupPanel == true;
        [Category("Поведение")]
        [Description("Задает видимость панели настроек списка, содержащей поля для фильтрации колонок и количество отображаемых записей")]
        [DisplayName("Режим показа панель настроек")]
        public bool ShowSettings { get { return _showSettings; } set { SetPropertyValue(ref _showSettings, value, nameof(ShowSettings)); } }
        [Category("Поведение")]
        [Description("Устанавливает режим показа панели Фильтрации. Возможные значения:  Default - отображается только в тот момент, когда пользователь задал какой либо фильтр, Never - никогда не показывать, ShowAlways - показывать всегда.")]
        [DisplayName("Режим показа панели фильтрации")]
        public ShowFilterPanelMode ShowFilterPanelMode { get { return _showFilterPanelMode; } set { SetPropertyValue(ref _showFilterPanelMode, value, nameof(ShowFilterPanelMode)); } }
        [Category("Поведение")]
        [Description("Задает видимость кнопки поиска в панели Поиска.")]
        [DisplayName("Показывать кнопку поиска")]
        public bool ShowSearchPanelFindButton { get { return _showSearchPanelFindButton; } set { SetPropertyValue(ref _showSearchPanelFindButton, value, nameof(ShowSearchPanelFindButton)); } }
        [Category("Поведение")]
        [Description("Устанавливает режим работы панели Поиска. Возможные значения: Always - записи ищутся в режиме real-time, по мере вводом пользователя поискового запроса, FindClick\u200B - поиск происходит только при нажатии кнопки Поиск.")]
        [DisplayName("Режим работы панели поиска")]
        public FindMode SearchPanelFindMode { get { return _searchPanelFindMode; } set { SetPropertyValue(ref _searchPanelFindMode, value, nameof(SearchPanelFindMode)); } }
        [Category("Поведение")]
        [Description("Устанавливает видимость панели Поиска. Возможные значения: Always - всегда показывать, пользователь не может её скрыть, Default - показывается при нажатии Ctrl+F, может быть скрыта, поисковый запрос может быть очищен нажатием ESC, повторное нажатие ESC приведет к закрытию панели Поиска, Never\u200B - скрыта и не может быть открыта пользователем.")]
        [DisplayName("Режим работы панели поиска")]
        public ShowSearchPanelMode ShowSearchPanelMode { get { return _showSearchPanelMode; } set { SetPropertyValue(ref _showSearchPanelMode, value, nameof(ShowSearchPanelMode)); } }
        [Category("Поведение")]
        [Description("Устанавливает тип отображения записей в гриде. Возможные значения: Table - таблица, вид по умолчанию, Card - карточки, TreeView\u200B - в виде дерева. При отображении деревом ОБЯЗАТЕЛЬНО должно быть заполнен параметр Ссылка на родителя")]
        [DisplayName("Тип отображаемого списка")]
        public GridViewStyle GridViewStyle { get { return _gridViewStyle; } set { SetPropertyValue(ref _gridViewStyle, value, nameof(GridViewStyle)); } }
        [Category("Поведение")]
        [Description("Задает, отображается кнопка сброса значения.")]
        [DisplayName("Показывать кнопку очистки")]
        public bool ShowClear { get { return _showClear; } set { SetPropertyValue(ref _showClear, value, nameof(ShowClear)); } }
        [Category("Поведение")]
        [Description("Задает, отображается ли кнопка добавл\u200Bения новой записи в список. При  нажатии на кнопку открывается карточка редактирования новой записи. После создания новой записи, она автоматически будет подставлена как текущее значение свойства.")]
        [DisplayName("Показывать кнопку добавления")]
        public bool ShowAdd { get { return _showAdd; } set { SetPropertyValue(ref _showAdd, value, nameof(ShowAdd)); } }
        /// <summary>
        /// Hidden from the property grid, unlike the neighbouring Show flags. It can only be set
        /// through code or bindings.
        /// </summary>
        [Browsable(false)]
        public bool ShowEdit { get { return _showEdit; } set { SetPropertyValue(ref _showEdit, value, nameof(ShowEdit)); } }
        [Category("Поведение")]
        [Description("Задает, отображается ли кнопка обновления списка доступных записей.")]
        [DisplayName("Показывать кнопку обновления")]
        public bool ShowRefresh { get { return _showRefresh; } set { SetPropertyValue(ref _showRefresh, value, nameof(ShowRefresh)); } }
        [Category("Поведение")]
        [Description("Показывает, поддерживается ли real-time поиск нужной записи по мере набором пользователя строки внутри контрола. Также показывает, поддерживается ли поиск в уже открытом списке.\u200B\u200B\u200B")]
        [DisplayName("Разрешен ли поиск")]
        public bool SearchEnabled { get { return _searchEnabled; } set { SetPropertyValue(ref _searchEnabled, value, nameof(SearchEnabled)); } }
        [Category("Поведение")]
        [Description("Указывает, синхронно или асинхронно грузятся данные в список относительно самого приложения. В списочных формах, использующих сложные источники данных, например подзапросы, может быть проигнорирован и грузиться всегда синхронно. По-умолчанию - true.")]
        [DisplayName("Грузить данные асинхронно")]
        public bool LoadAsync { get { return _loadAsync; } set { SetPropertyValue(ref _loadAsync, value, nameof(LoadAsync)); } }
        [Category("Поведение")]
        [Description("Указывает, что данные в список должны начать грузиться сразу после открытия формы редактирования. Если выставлен в False, то данные в список начнут грузиться только в тот момент, когда пользователь впервые увидит список. Т е для списков на закрытых вкладках и свернутых группах загрузка не начнется. Имеет смысл выставлть в true для тяжелых списков, к которым пользователь скорее всего захочет получить доступ, и которые при этом в стартовый момент не видны. По-умолчанию - false.")]
        [DisplayName("Грузить данные немедленно")]
        public bool LoadImmediately { get { return _loadImmediately; } set { SetPropertyValue(ref _loadImmediately, value, nameof(LoadImmediately)); } }
        [Category("Отображение")]
        [Description("Задает максимальную высоту списка. Высота должна быть указана ОБЯЗАТЕЛЬНО, т к чем выше грид, тем медленее он работает.\u200B")]
        [DisplayName("Максимальная высота")]
        public double Height { get { return _height; } set { SetPropertyValue(ref _height, value, nameof(Height)); } }
        [Category("Поведение")]
        [Description("Если выставлен в true, то значение 'Списочная форма' игнорируется. Вместо этого отображается иконка сущности и значение того свойства, которое указано в параметре 'Свойство для отображения'. Аналог старого простого списка.")]
        [DisplayName("Показывать только отображаемое свойство")]
        public bool ShowOnlyDisplayProperty { get { return _showOnlyDisplayProperty; } set { SetPropertyValue(ref _showOnlyDisplayProperty, value, nameof(ShowOnlyDisplayProperty)); } }
        [Category("Поведение")]
        [Description("Если параметр задан как false, то список доступных записей будет выпадающим контролом, иначе - будет открываться в отдельном модальном окне.")]
        [DisplayName("Показывать в отдельном окне")]
        public bool ShowInWindow { get { return _showInWindow; } set { SetPropertyValue(ref _showInWindow, value, nameof(ShowInWindow)); } }
        [Browsable(false)]
        public IRuntimePropertyInfo ParentProperty
        {
            get { return _parentProperty; }
            // ParentPropertyViewModel is derived from _parentProperty, so its name is raised too.
            // Without it, the grid's parent-property editor would keep showing the old value.
            set { SetPropertyValue(ref _parentProperty, value, nameof(ParentProperty), nameof(ParentPropertyViewModel)); }
        }
        [Category("Поведение")]
        [Description("Задает свойство, по которому строится иерархия сущностей. Если свойство задано, то список автоматически отобразится иерархичным, в виде дерева. Ссылочное свойство должно ссылаться на сущности того же типа, что и отображаемые в списке.\u200B")]
        [DisplayName("Ссылка на родителя")]
        [PropertyGridEditor(TemplateKey = "ParentPropertyTemplate")]
        public EntityPropertyViewModel ParentPropertyViewModel
        {
            // Each read wraps the stored property in a new EntityPropertyViewModel; no stored
            // property gives null.
            get { return _parentProperty != null ? new EntityPropertyViewModel(_parentProperty) : null; }
            set
            {
                // Only the wrapped Property is stored. Assigning null clears the parent property
                // and also notifies ParentPropertyViewModel, through ParentProperty's setter.
                if (value != null)
                    ParentProperty = value.Property;
                else
                    ParentProperty = null;
            }
        }
        [Browsable(false)]
        public IRuntimePropertyInfo DisplayProperty
        {
            get { return _displayProperty; }
            // Raises DisplayPropertyViewModel as well, because that wrapper is rebuilt from
            // _displayProperty on every read.
            set { SetPropertyValue(ref _displayProperty, value, nameof(DisplayProperty), nameof(DisplayPropertyViewModel)); }
        }
        [Browsable(false)]
        public RelayCommand EditOrViewCommand { get; }
        [Browsable(false)]
        public RelayCommand RefreshCommand { get; }
        [Browsable(false)]
        public RelayCommand AddCommand { get; }
        [Browsable(false)]
        public RelayCommand SelectCommand { get; }
        [Category("Поведение")]
        [Description("Задает то свойство, которое будет отображаться в списке при условии что параметр 'Показывать только отображаемое свойство'\u200B выставлен в true.\u200B")]
        [DisplayName("Свойство для отображения")]
        [PropertyGridEditor(TemplateKey = "DisplayPropertyTemplate")]
        public EntityPropertyViewModel DisplayPropertyViewModel
        {
            // Each read creates a fresh wrapper; with no display property the result is null
            // rather than an empty wrapper.
            get { return _displayProperty != null ? new EntityPropertyViewModel(_displayProperty) : null; }
            set
            {
                // Only the wrapped Property is stored; assigning null clears the display property
                // through DisplayProperty's setter.
                if (value != null)
                    DisplayProperty = value.Property;
                else
                    DisplayProperty = null;
            }
        }
        [Category("Поведение")]
        [Description("Позволяет указать, грузятся ли данные в список только по запросу пользователя")]
        [DisplayName("Грузить данные по запросу пользователя")]
        public bool LoadMannualy { get { return _loadMannualy; } set { SetPropertyValue(ref _loadMannualy, value, nameof(LoadMannualy)); } }
        [Category("Поведение")]
        [Description("Задает кол-во записей, которые будут отображаться в списке (Все, 50, 1000)")]
        [DisplayName("Отображаемое количество записей")]
        [PropertyGridEditor(TemplateKey = "DisplayCountTemplate")]
        public string DisplayCount { get { return _displayCount; } set { SetPropertyValue(ref _displayCount, value, nameof(DisplayCount)); } }
        private DevExpress.Xpf.Grid.ShowFilterPanelMode _showFilterPanelMode;
        private bool _showSearchPanelFindButton;
        private FindMode _searchPanelFindMode;
        private DevExpress.Xpf.Grid.ShowSearchPanelMode _showSearchPanelMode;
        /// <summary>
        /// Single source for the selected list form. Write it through ListViewSettings so that the
        /// dependent names are notified.
        /// </summary>
        private ListViewSettings _listViewSettings;
        private GridViewStyle _gridViewStyle;
        private double _height;
        private IRuntimePropertyInfo _parentProperty;
        private bool _showClear;
        private bool _showAdd;
        private bool _searchEnabled;
        private bool _loadAsync;
        private bool _showEdit;
        private bool _showRefresh;
        private bool _loadImmediately;
        private bool _showOnlyDisplayProperty;
        private bool _showInWindow;
        private IRuntimePropertyInfo _displayProperty;
        private bool _showSettings;
        private bool _loadMannualy;
        private string _displayCount;
        #endregion
        public ArrayPropertyEditorDesignViewModel(LayoutItemDesignViewModel parentViewModel, IRuntimePropertyInfo entityPropertyInfo, List<ListViewDesignViewModel> settingsList, List<EntityPropertyViewModel> propertiesList, string prefix, string prefixCaption) :
            base(parentViewModel, entityPropertyInfo, prefix, prefixCaption)
        {
            // The element type is read from the array property's metadata. Every
            // entity-type-dependent list below is therefore based on the element type.
            var type = MetaPropertyHelper.GetArrayElementType(entityPropertyInfo);
            EntityType = type;
            // The incoming lists are copied into new observable collections, so adding to or
            // removing from them later does not change the caller's lists.
            SettingsList = new ObservableList<ListViewDesignViewModel>(settingsList);
            EntityPropertyList = new ObservableList<EntityPropertyViewModel>(propertiesList);
            // Properties are sorted by Caption and then wrapped one by one. The list is a snapshot
            // taken at construction time and is never rebuilt when EntityType is reassigned.
            DisplayEntityPropertyList = new ObservableList<EntityPropertyViewModel>(type.GetProperties(true, null).OrderBy(it => it.Caption).Select(p => new EntityPropertyViewModel(p)));
            // Only Height gets a non-default start value here. Every other setting starts at its
            // type's default: false, the enum's zero value, or null.
            Height = 200;
        }
        public override string GetUsedType(EntityType type, EntityType formType, IEntityManager entityManager)
        {
            // Starts from the base class's answer, then adds this editor's own uses of the type.
            var typePropertyUsing = base.GetUsedType(type, formType, entityManager);
            var propertyUsingList = new List<string>();
            // A property counts as using the type when its PropertyType compares equal with ==. A
            // property of a derived or base type does not match.
            if (ParentProperty is object && ParentProperty.PropertyType == type)
                propertyUsingList.Add("\t\t\tСсылка на родителя");
            if (DisplayProperty is object && DisplayProperty.PropertyType == type)
                propertyUsingList.Add("\t\t\tОтображаемое свойство");
            if (!string.IsNullOrEmpty(typePropertyUsing) || propertyUsingList.Any())
            {
                // string.Format turns a null base answer into an empty string, so the
                // concatenation below never starts from null.
                var result = string.Format("{0}", typePropertyUsing);
                // The separator is added only when both parts have content. With an empty base
                // answer, the result starts directly with the first label and has no leading blank
                // line.
                if (!string.IsNullOrEmpty(typePropertyUsing) && propertyUsingList.Any())
                    result = result + System.Environment.NewLine;
                // The labels are joined with newlines and keep their three leading tabs. Base "X"
                // plus both matches gives "X", a newline, the parent label, a newline and the
                // display-property label.
                if (propertyUsingList.Any())
                    result = result + string.Join(System.Environment.NewLine, propertyUsingList);
                return result;
            }
            else
                return null;
        }
        public override string GetUsedProperty(IRuntimePropertyInfo property, EntityType formType, IEntityManager entityManager)
        {
            // Same merge scheme as GetUsedType, but each candidate is matched against a specific
            // property.
            var propertyUsing = base.GetUsedProperty(property, formType, entityManager);
            var propertyUsingList = new List<string>();
            // The match uses Name plus DeclaringType instead of reference identity. Two separate
            // info objects that describe the same declared property still count as a use. A
            // same-named property declared on another type does not.
            if (ParentProperty is object && ParentProperty.Name == property.Name && ParentProperty.DeclaringType == property.DeclaringType)
                propertyUsingList.Add("\t\t\tСсылка на родителя");
            // The same Name and DeclaringType test, applied to the display property.
            if (DisplayProperty is object && DisplayProperty.Name == property.Name && DisplayProperty.DeclaringType == property.DeclaringType)
                propertyUsingList.Add("\t\t\tОтображаемое свойство");
            if (!string.IsNullOrEmpty(propertyUsing) || propertyUsingList.Any())
            {
                var result = string.Format("{0}", propertyUsing);
                // The newline is inserted only between a non-empty base answer and this editor's
                // labels.
                if (!string.IsNullOrEmpty(propertyUsing) && propertyUsingList.Any())
                    result = result + System.Environment.NewLine;
                if (propertyUsingList.Any())
                    result = result + string.Join(System.Environment.NewLine, propertyUsingList);
                // With no base text and no matches, the else branch returns null.
                return result;
            }
            else
                return null;
        }
        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the condition reads: the names are equal, and
        /// either the entity types are equal or the selected form's type inherits from the queried
        /// type and the queried settings cover it. Coverage means UsedForAllChildTypes is set or
        /// ChildTypes lists the type's name. For example, queried settings "Main" for type Base
        /// with ChildTypes ["Derived"] match a selected "Main" whose EntityType is Derived. The
        /// comparison uses the selected form's EntityType, not this editor's EntityType property.
        /// </summary>
        public override string GetUsedListViewSettings(ListViewSettings listViewSettings)
        {
            // A null ListViewSettings short-circuits to false, so an editor with no selected form
            // reports no use.
            if (ListViewSettings is object && ListViewSettings.Name == listViewSettings.Name && (ListViewSettings.EntityType == listViewSettings.EntityType
                || ListViewSettings.EntityType.InheritsFrom(listViewSettings.EntityType) && (listViewSettings.UsedForAllChildTypes || listViewSettings.ChildTypes is object && listViewSettings.ChildTypes.Contains(ListViewSettings.EntityType.Name))))
                return "\t\t\tСписочная форма";
            else
                return null;
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels
{
	/// <summary>
	/// Design-time settings for an editor bound to a reference property. Commands are never
	/// assigned here, so they stay null in this class.
	/// </summary>
	public class ReferencePropertyEditorDesignViewModel : EditorLayoutDesignViewModel, ISelectFromEntitiesSourceViewModel
	{
		private bool _showClear;
		private bool _showAdd;
		private bool _showEdit;
		private ListViewDesignViewModel _listViewSettings;
		private bool _searchEnabled;
		private bool _loadAsync;
		private bool _loadImmediately;
		private IRuntimePropertyInfo _parentProperty;
		private bool _showRefresh;
		private IRuntimePropertyInfo _displayProperty;
		private bool _showOnlyDisplayProperty;
		private bool _showInWindow;
		private bool _loadMannualy;
		private string _displayCount;
		private bool _showSettings;

		[Browsable(false)]
		public ObservableList<ListViewDesignViewModel> SettingsList { get; }
		[Browsable(false)]
		public ObservableList<EntityPropertyViewModel> EntityPropertyList { get; }
		[Browsable(false)]
		public ObservableList<EntityPropertyViewModel> DisplayEntityPropertyList { get; }
		

		public ReferencePropertyEditorDesignViewModel(LayoutItemDesignViewModel parentViewModel, IRuntimePropertyInfo entityPropertyInfo, List<ListViewDesignViewModel> settingsList, List<EntityPropertyViewModel> propertiesList, string prefix, string prefixCaption) 
			: base(parentViewModel, entityPropertyInfo, prefix, prefixCaption)
		{
			// Copies the passed lists into observable lists. Later changes to the caller's lists
			// are not seen here.
			SettingsList = new ObservableList<ListViewDesignViewModel>(settingsList);
			EntityPropertyList = new ObservableList<EntityPropertyViewModel>(propertiesList);
			// The display property choices come from the referenced data type, not from
			// propertiesList. They are sorted by caption for the picker.
			DisplayEntityPropertyList =
				new ObservableList<EntityPropertyViewModel>(MetaPropertyHelper.GetDataType(entityPropertyInfo)
					.GetProperties(true)
					.OrderBy(it => it.Caption)
					.Select(p => new EntityPropertyViewModel(p)));

			// Defaults to the type's presentation property, so the editor shows something even
			// before the designer picks a display property.
			DisplayProperty = EntityTypeHelper.GetPresentationProperty(MetaPropertyHelper.GetDataType(entityPropertyInfo));
			// Defaults: clear, edit, search and async loading on. Add, refresh, load immediately,
			// window mode and the rest stay false.
			ShowClear = true;
			ShowEdit = true;
			SearchEnabled = true;
			LoadAsync = true;
		}

		/// <summary>
		/// Задает, отображается кнопка сброса значения.
		/// </summary>
		[Category("Поведение")]
		[Description("Задает, отображается кнопка сброса значения.")]
		[DisplayName("Показывать кнопку очистки")]
		public bool ShowClear
		{
			get { return _showClear; }
			set { SetPropertyValue(ref _showClear, value, nameof(ShowClear)); }
		}

		/// <summary>
		/// Задает, отображается ли кнопка добавления новой записи в список. При 
		/// нажатии на кнопку открывается карточка редактирования новой записи. После
		/// создания новой записи, она автоматически будет подставлена как текущее значение
		/// свойства.
		/// </summary>
		[Category("Поведение")]
		[Description("Задает, отображается ли кнопка добавления новой записи в список. При  " +
				"нажатии на кнопку открывается карточка редактирования новой записи. После " +
				"создания новой записи, она автоматически будет подставлена как текущее значение " +
				"свойства.")]
		[DisplayName("Показывать кнопку добавления")]
		public bool ShowAdd
		{
			get { return _showAdd; }
			set { SetPropertyValue(ref _showAdd, value, nameof(ShowAdd)); }
		}

		/// <summary>
		/// Задает, отображается ли кнопка редактирования текущей выбранной записи. При
		/// нажатии на кнопку открывается карточка редактирования текущей записи.
		/// </summary>
		[Category("Поведение")]
		[Description("Задает, отображается ли кнопка редактирования текущей выбранной записи. При " +
				"нажатии на кнопку открывается карточка редактирования текущей записи.")]
		[DisplayName("Показывать кнопку редактирования")]
		public bool ShowEdit
		{
			get { return _showEdit; }
			set { SetPropertyValue(ref _showEdit, value, nameof(ShowEdit)); }
		}

		/// <summary>
		/// Задает, отображается ли кнопка обновления списка доступных записей.
		/// </summary>
		[Category("Поведение")]
		[Description("Задает, отображается ли кнопка обновления списка доступных записей.")]
		[DisplayName("Показывать кнопку обновления")]
		public bool ShowRefresh
		{
			get { return _showRefresh; }
			set { SetPropertyValue(ref _showRefresh, value, nameof(ShowRefresh)); }
		}

		/// <summary>
		/// Задает для списка используемую списочную форму. Нельзя выбирать запрограммированные
		/// списочные формы, так как они чаще всего не поддерживают выбор записи.
		/// </summary>
		[Category("Отображение")]
		[Description("Задает для списка используемую списочную форму. Нельзя выбирать запрограммированные " +
				"списочные формы, так как они чаще всего не поддерживают выбор записи.")]
		[DisplayName("Списочная форма")]
		[PropertyGridEditor(TemplateKey = "ListViewFormList")]
		public ListViewDesignViewModel ListViewSettings
		{
			get { return _listViewSettings; }
			// Raises a change for ListViewSettingsName too, because that value is derived from
			// this one and has no field of its own.
			set { SetPropertyValue(ref _listViewSettings, value, new[] { nameof(ListViewSettings), nameof(ListViewSettingsName) }); }
		}
		
		[Browsable(false)]
		public string ListViewSettingsName
		{
			// Returns null when no list form is chosen. If ViewFormSettings is null on the chosen
			// form, this throws.
			get { return _listViewSettings?.ViewFormSettings.Name; }
			set
			{
				// Looks up the form by name among SettingsList. An unknown or null name clears the
				// selection. With duplicate names, the first match wins.
				var vm = SettingsList.FirstOrDefault(s => s.ViewFormSettings.Name == value);

				ListViewSettings = vm;
			}
		}

		/// <summary>
		/// Показывает, поддерживается ли real-time поиск нужной записи по мере набором пользователя
		/// строки внутри контрола. Также показывает, поддерживается ли поиск в уже открытом списке.
		/// </summary>
		[Category("Поведение")]
		[Description("Показывает, поддерживается ли real-time поиск нужной записи по мере набором пользователя " +
				"строки внутри контрола. Также показывает, поддерживается ли поиск в уже открытом списке.")]
		[DisplayName("Разрешен ли поиск")]
		public bool SearchEnabled
		{
			get { return _searchEnabled; }
			set { SetPropertyValue(ref _searchEnabled, value, nameof(SearchEnabled)); }
		}

		/// <summary>
		/// Указывает, синхронно или асинхронно грузятся данные в список относительно самого приложения.
		/// В списочных формах, использующих сложные источники данных, например подзапросы,
		/// может быть проигнорирован и грузиться всегда синхронно. По-умолчанию - true.
		/// </summary>
		[Category("Поведение")]
		[Description("Указывает, синхронно или асинхронно грузятся данные в список относительно самого приложения. " +
				"В списочных формах, использующих сложные источники данных, например подзапросы, " +
				"может быть проигнорирован и грузиться всегда синхронно. По-умолчанию - true.")]
		[DisplayName("Грузить данные асинхронно")]
		public bool LoadAsync
		{
			get { return _loadAsync; }
			set { SetPropertyValue(ref _loadAsync, value, nameof(LoadAsync)); }
		}

		/// <summary>
		/// Указывает, что данные в список должны начать грузиться сразу после открытия формы
		/// редактирования. Если выставлен в False, то данные в список начнут грузиться только в тот
		/// момент, когда пользователь впервые увидит список. То есть для списков на закрытых вкладках
		/// и свернутых группах загрузка не начнется. Имеет смысл выставлть в true для тяжелых списков,
		/// к которым пользователь скорее всего захочет получить доступ, и которые при этом в стартовый
		/// момент не видны. По-умолчанию - false.
		/// </summary>
		[Category("Поведение")]
		[Description("Указывает, что данные в список должны начать грузиться сразу после открытия формы " +
				"редактирования. Если выставлен в False, то данные в список начнут грузиться только в тот " +
				"момент, когда пользователь впервые увидит список. То есть для списков на закрытых вкладках " +
				"и свернутых группах загрузка не начнется. Имеет смысл выставлть в true для тяжелых списков, " +
				"к которым пользователь скорее всего захочет получить доступ, и которые при этом в стартовый " +
				"момент не видны. По-умолчанию - false.")]
		[DisplayName("Грузить данные немедленно")]
		public bool LoadImmediately
		{
			get { return _loadImmediately; }
			set { SetPropertyValue(ref _loadImmediately, value, nameof(LoadImmediately)); }
		}

		/// <summary>
		/// Если выставлен в true, то значение 'Списочная форма' игнорируется. Вместо этого отображается
		/// иконка сущности и значение того свойства, которое указано в параметре 'Свойство для отображения'.
		/// Аналог старого простого списка.
		/// </summary>
		[Category("Поведение")]
		[Description("Если выставлен в true, то значение 'Списочная форма' игнорируется. Вместо этого отображается " +
				"иконка сущности и значение того свойства, которое указано в параметре 'Свойство для отображения'. " +
				"Аналог старого простого списка.")]
		[DisplayName("Показывать только отображаемое свойство")]
		public bool ShowOnlyDisplayProperty
		{
			get { return _showOnlyDisplayProperty; }
			set { SetPropertyValue(ref _showOnlyDisplayProperty, value, nameof(ShowOnlyDisplayProperty)); }
		}

		/// <summary>
		/// Если параметр задан как false, то список доступных записей будет выпадающим контролом, иначе - будет открываться
		/// в отдельном модальном окне.
		/// </summary>
		[Category("Поведение")]
		[Description("Если параметр задан как false, то список доступных записей будет выпадающим контролом, иначе - будет открываться " +
				"в отдельном модальном окне.")]
		[DisplayName("Показывать в отдельном окне")]
		public bool ShowInWindow
		{
			get { return _showInWindow; }
			set { SetPropertyValue(ref _showInWindow, value, nameof(ShowInWindow)); }
		}

		[Browsable(false)]
		public IRuntimePropertyInfo ParentProperty
		{
			get { return _parentProperty; }
			// Also notifies ParentPropertyViewModel, which is rebuilt from this field on every
			// read.
			set { SetPropertyValue(ref _parentProperty, value, new[] { nameof(ParentProperty), nameof(ParentPropertyViewModel) }); }
		}
		
		/// <summary>
		/// Задает свойство, по которому строится иерархия сущностей. Если свойство задано, то список
		/// автоматически отобразится иерархичным, в виде дерева. Ссылочное свойство должно ссылаться
		/// на сущности того же типа, что и отображаемые в списке.​
		/// </summary>
		[Category("Поведение")]
		[Description("Задает свойство, по которому строится иерархия сущностей. Если свойство задано, то список " +
				"автоматически отобразится иерархичным, в виде дерева. Ссылочное свойство должно ссылаться " +
				"на сущности того же типа, что и отображаемые в списке.\u200B")]
		[DisplayName("Ссылка на родителя")]
		[PropertyGridEditor(TemplateKey = "ParentPropertyTemplate")]
		public EntityPropertyViewModel ParentPropertyViewModel
		{
			get
			{
				if (_parentProperty == null)
					return null;
				// A new wrapper is made on each get. Bindings compare by whatever equality
				// EntityPropertyViewModel defines, not by instance.
				return new EntityPropertyViewModel(_parentProperty);
			}
			set
			{
				if (value != null)
				{
					// A null wrapper clears the property; otherwise only the wrapped Property is
					// kept.
					ParentProperty = value.Property;
				}
				else
				{
					ParentProperty = null;
				}
			}
		}

		[Browsable(false)]
		public IRuntimePropertyInfo DisplayProperty
		{
			get { return _displayProperty; }
			// Also notifies DisplayPropertyViewModel, which is derived from this field.
			set { SetPropertyValue(ref _displayProperty, value, new[] { nameof(DisplayProperty), nameof(DisplayPropertyViewModel) }); }
		}
		
		[Browsable(false)]
		public RelayCommand EditOrViewCommand { get; }

		[Browsable(false)]
		public RelayCommand RefreshCommand { get; }

		[Browsable(false)]
		public RelayCommand AddCommand { get; }

		[Browsable(false)]
		public RelayCommand SelectCommand { get; }

		/// <summary>
		/// Задает то свойство, которое будет отображаться в списке при условии
		/// что параметр 'Показывать только отображаемое свойство'​ выставлен в true.
		/// </summary>
		[Category("Поведение")]
		[Description("Задает то свойство, которое будет отображаться в списке при условии " +
				"что параметр 'Показывать только отображаемое свойство'\u200B выставлен в true.")]
		[DisplayName("Свойство для отображения")]
		[PropertyGridEditor(TemplateKey = "DisplayPropertyTemplate")]
		public EntityPropertyViewModel DisplayPropertyViewModel
		{
			get
			{
				if (_displayProperty == null)
					return null;
				// A new wrapper on each get, the same as ParentPropertyViewModel.
				return new EntityPropertyViewModel(_displayProperty);
			}
			set
			{
				if (value != null)
				{
					DisplayProperty = value.Property;
				}
				else
				{
					DisplayProperty = null;
				}
			}
		}

		/// <summary>
		/// Позволяет указать, грузятся ли данные в список только по запросу пользователя
		/// </summary>
		[Category("Поведение")]
		[Description("Позволяет указать, грузятся ли данные в список только по запросу пользователя")]
		[DisplayName("Грузить данные по запросу пользователя")]
		public bool LoadMannualy
		{
			get { return _loadMannualy; }
			set { SetPropertyValue(ref _loadMannualy, value, nameof(LoadMannualy)); }
		}

		/// <summary>
		/// Задает кол-во записей, которые будут отображаться в списке (Все, 50, 1000)
		/// </summary>
		[Category("Поведение")]
		[Description("Задает кол-во записей, которые будут отображаться в списке (Все, 50, 1000)")]
		[DisplayName("Отображаемое количество записей")]
		[PropertyGridEditor(TemplateKey = "DisplayCountTemplate")]
		public string DisplayCount
		{
			get { return _displayCount; }
			set { SetPropertyValue(ref _displayCount, value, nameof(DisplayCount)); }
		}
		
		/// <summary>
		/// Задает видимость панели настроек списка, содержащей поля для фильтрации колонок и количество
		/// отображаемых записей
		/// </summary>
		[Category("Поведение")]
		[Description("Задает видимость панели настроек списка, содержащей поля для фильтрации колонок и количество " +
		             "отображаемых записей")]
		[DisplayName("Режим показа панель настроек")]
		public bool ShowSettings
		{
			get { return _showSettings; }
			set { SetPropertyValue(ref _showSettings, value, nameof(ShowSettings)); }
		}

		/// <summary>
		/// Adds the parent and display property uses to the base report for the given type, one
		/// tab-indented line each. Returns null when nothing uses the type, so callers can skip
		/// this editor. A base null is treated as empty.
		/// </summary>
		public override string GetUsedType(EntityType type, EntityType formType, IEntityManager entityManager)
		{
			var baseUsedType = base.GetUsedType(type, formType, entityManager) ?? "";
			var listUsedTypes = new List<string>();
			// The match is exact on PropertyType; subtypes of type are not counted.
			if (ParentProperty != null && ParentProperty.PropertyType == type)
				listUsedTypes.Add($"{"\t\t\t"}Ссылка на родителя");
			
			if (DisplayProperty != null && DisplayProperty.PropertyType == type)
				listUsedTypes.Add($"{"\t\t\t"}Отображаемое свойство");
			
			if (!string.IsNullOrEmpty(baseUsedType) || listUsedTypes.Any())
			{
				var result = $"{baseUsedType}";
				// A newline goes between the parts only when both exist, so the result never
				// starts or ends with an empty line.
				if (!string.IsNullOrEmpty(baseUsedType) && listUsedTypes.Any())
					result += Environment.NewLine;
				if (listUsedTypes.Any())
					result += string.Join(Environment.NewLine, listUsedTypes);
				
				return result;
			}

			return null;
		}
		
		/// <summary>
		/// Same layout as GetUsedType. A property matches by name plus declaring type, not by
		/// instance, since the stored property may be a different object for the same member.
		/// </summary>
		public override string GetUsedProperty(IRuntimePropertyInfo property, EntityType formType, IEntityManager entityManager)
		{
			var baseProperty = base.GetUsedProperty(property, formType, entityManager);
			var listUsedProperties = new List<string>();
			if (ParentProperty != null &&
			    ParentProperty.Name == property.Name &&
			    ParentProperty.DeclaringType == property.DeclaringType)
				listUsedProperties.Add($"{"\t\t\t"}Ссылка на родителя");
			
			if (DisplayProperty != null &&
			    DisplayProperty.Name == property.Name &&
			    DisplayProperty.DeclaringType == property.DeclaringType)
				listUsedProperties.Add($"{"\t\t\t"}Отображаемое свойство");
			
			if (!string.IsNullOrEmpty(baseProperty) || listUsedProperties.Any())
			{
				// The interpolation turns a null base into an empty string before appending.
				var result = $"{baseProperty}";
				if (!string.IsNullOrEmpty(baseProperty) && listUsedProperties.Any())
					result += Environment.NewLine;
				if (listUsedProperties.Any())
					result += string.Join(Environment.NewLine, listUsedProperties);
				
				return result;
			}

			return null;
		}

		/// <summary>
		/// Reports "list form" usage when the chosen form has the same name and either the same
		/// entity type, or a derived type that the given settings cover. They cover it when they
		/// apply to all child types, or when the child type's name is in ChildTypes. With mixed
		/// &amp;&amp; and ||, &amp;&amp; binds tighter, so the child-type check applies only to the
		/// inheritance branch.
		/// </summary>
		public override string GetUsedListViewSettings(ListViewSettings listViewSettings)
		{
			if (ListViewSettings != null &&
			    ListViewSettings.ViewFormSettings != null &&
			    ListViewSettings.ViewFormSettings.Name == listViewSettings.Name &&
			    (ListViewSettings.ViewFormSettings.EntityType == listViewSettings.EntityType ||
			     ListViewSettings.ViewFormSettings.EntityType.InheritsFrom(listViewSettings.EntityType) &&
			     (listViewSettings.UsedForAllChildTypes ||
			      listViewSettings.ChildTypes != null && listViewSettings.ChildTypes.Contains(ListViewSettings.ViewFormSettings.EntityType.Name))))
				return $"{'\t'}{'\t'}{"\t"}Списочная форма";
			
			return null;
		}
	}
}

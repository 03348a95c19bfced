/*
 * Builds WPF editor forms for entities and shows them as tabs or dialogs. A form comes either from
 * a stored XML layout for the entity type or, when none exists, from property editors generated
 * from type metadata and grouped by category. Stored layout strings are loaded once into a
 * per-type cache, which SaveLayout and DeleteLayout keep in step with the repository. Registered
 * control creators (matched by property) and item creators (matched by name prefix) are used both
 * when generating forms and when reading XML. Items on unselected tabs or in collapsed groups get
 * deferred init actions, which run when weak tab-change or group-expand events reach
 * ReceiveWeakEvent.
 */
namespace Dalritor.Wpf.Controls.EditorForm
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Xml;
	using Dalritor.Common.Resource.Properties;
	using Dalritor.Core;
	using Dalritor.Core.Common;
	using Dalritor.Core.Common.UI;
	using Dalritor.Core.Components;
	using Dalritor.Core.DataStruct;
	using Dalritor.Core.DataStruct.Activities.Validation;
	using Dalritor.Core.DataStruct.CustomModel;
	using Dalritor.Core.DataStruct.Editors;
	using Dalritor.Core.DataStruct.EF;
	using Dalritor.Core.DataStruct.EntityCollections;
	using Dalritor.Core.DataStruct.EntityFilter;
	using Dalritor.Core.DataStruct.EntityTypeTriggers;
	using Dalritor.Core.DataStruct.Helpers;
	using Dalritor.Core.DataStruct.Meta;
	using Dalritor.Core.DataStruct.Services;
	using Dalritor.Core.DataStruct.StructureProvider;
	using Dalritor.Core.Extensions;
	using Dalritor.Core.Security;
	using Dalritor.ModelServices;
	using Dalritor.Wpf.Controls.AppCommands;
	using Dalritor.Wpf.Controls.Controls;
	using Dalritor.Wpf.Controls.Controls.Helpers;
	using Dalritor.Wpf.Controls.DataStruct.Commands;
	using Dalritor.Wpf.Controls.DataStruct.Interfaces;
	using Dalritor.Wpf.Controls.EditorForm.ViewModels;
	using Dalritor.Wpf.Controls.Extensions;
	using Dalritor.Wpf.Controls.Grid;
	using Dalritor.Wpf.Controls.Helpers;
	using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
	using global::DevExpress.Xpf.Core;
	using global::DevExpress.Xpf.Core.Native;
	using global::DevExpress.Xpf.Editors;
	using global::DevExpress.Xpf.Editors.Settings;
	using global::DevExpress.Xpf.Grid;
	using global::DevExpress.Xpf.LayoutControl;
	using GroupBox = global::DevExpress.Xpf.LayoutControl.GroupBox;

	/// <summary>
	/// Генератор формы редактирования сущностей
	/// </summary>
	public class EditorFormWpfFactory : IDesignerFormService, IEditorFormFactory, IWeakEventListener
	{
		/// <summary>
		/// Control creators kept in registration order. Every lookup takes the first match, so a
		/// creator registered earlier wins over later ones that accept the same property.
		/// RegisterCreator never adds a second creator with the same Name.
		/// </summary>
		private readonly List<EditorFormControlCreator> _registeredControlsCreator = new List<EditorFormControlCreator>();
		/// <summary>
		/// Item creators kept in registration order. RegisterItem keeps one creator per Prefix, and
		/// GetRegisteredItemForPrefix returns the first creator whose prefix starts the item name.
		/// </summary>
		private readonly List<EditorFormItemCreator> _registeredItemCreators = new List<EditorFormItemCreator>();

		private readonly ISecurityService _securityService;
		private readonly IExpressionEvaluator _expressionEvaluator;
		private readonly IEntitiesGridFactory _entitiesGridFactory;
		private readonly IEntityManager _entityManager;
		private readonly IUIApplicationService _uiApplicationService;
		private readonly IDataStructService _dataStructService;
		private readonly IExpressionParsing _expressionParsing;
		private readonly IEditorsRepository _editorsRepository;
		private readonly IViewersRepository _viewersRepository;
		private readonly IUIEntityManager _uiEntityManager;
		private readonly IEditorFormContextFactory _formRepository;
		private readonly IModelLogService _modelLogService;
		private readonly IAppCommandService _appCommandService;
		private readonly IExpressionConverter _expressionConverter;
		private readonly ITriggersService _triggersService;
		private readonly IExpressionValidator _expressionValidator;

		/// <summary>
		/// Null until CachedForms is first read. After that it maps each entity type to the layout
		/// string of its latest stored version.
		/// </summary>
		private Dictionary<EntityType, string> _cachedForms;
		private Dictionary<EntityType, string> CachedForms
		{
			get
			{
				// The cache is filled only once. After that, the only changes come from SaveLayout
				// and DeleteLayout, so repository changes made by other means after the first read
				// are not seen here.
				if (_cachedForms == null)
				{
					using (IEditorFormContext context = _formRepository.CreateContext())
					{
						// ToList materialises the latest versions before the context is disposed.
						// Forms whose EntityTypeId has no type in the current model are dropped,
						// so no key is null. ToDictionary throws if two forms resolve to the same
						// entity type.
						_cachedForms = context.GetLastVersions().ToList()
						                      .Where(form => _dataStructService.GetModel().GetEntityType(form.EntityTypeId) != null)
						                      .ToDictionary(form => _dataStructService.GetModel().GetEntityType(form.EntityTypeId), form => form.EditorFormString);
					}
				}
				return _cachedForms;
			}
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="securityService">Сервис безопасности</param>
		/// <param name="expressionEvaluator">Вычислитель выражений</param>
		/// <param name="entitiesGridFactory">Фабрика для создания гридов отображения сущностей</param>
		/// <param name="entityManager">Менеджер для работы с сущностями</param>
		/// <param name="uiApplicationService">Ui-сервис приложения</param>
		/// <param name="dataStructService">Сервис для работы со структурой данных приложения</param>
		/// <param name="expressionParsing">Сервис для парсинга выражений из строки</param>
		/// <param name="editorsRepository">Репозиторий для работы с редакторами</param>
		/// <param name="viewersRepository">Репозиторий для работы с просмотрщиками</param>
		/// <param name="uiEntityManager">Ui-менеджер для работы c сущностями</param>
		/// <param name="formRepository">Репозиторий для работы с формами редактирования</param>
		/// <param name="modelLogService">Сервис логгирования изменений в модели</param>
		/// <param name="appCommandService">Сервис определения правил для закрытия формы</param>
		/// <param name="expressionConverter">Сервис для конвертирования выражений</param>
		/// <param name="triggersService">Сервис для выполнения триггеров</param>
		/// <param name="expressionValidator">Сервис для валидации выражений</param>
		public EditorFormWpfFactory(ISecurityService securityService, IExpressionEvaluator expressionEvaluator, IEntitiesGridFactory entitiesGridFactory, 
									IEntityManager entityManager, IUIApplicationService uiApplicationService, IDataStructService dataStructService, 
									IExpressionParsing expressionParsing, IEditorsRepository editorsRepository, IViewersRepository viewersRepository, 
									IUIEntityManager uiEntityManager, IEditorFormContextFactory formRepository, IModelLogService modelLogService,
									IAppCommandService appCommandService, IExpressionConverter expressionConverter, ITriggersService triggersService,
									IExpressionValidator expressionValidator)
		{
			// The constructor only stores the services; the cache and both creator lists start
			// empty, and creators must be registered before forms are built.
			_securityService = securityService;
			_expressionEvaluator = expressionEvaluator;
			_entitiesGridFactory = entitiesGridFactory;
			_entityManager = entityManager;
			_uiApplicationService = uiApplicationService;
			_dataStructService = dataStructService;
			_expressionParsing = expressionParsing;
			_editorsRepository = editorsRepository;
			_viewersRepository = viewersRepository;
			_uiEntityManager = uiEntityManager;
			_formRepository = formRepository;
			_modelLogService = modelLogService;
			_appCommandService = appCommandService;
			_expressionConverter = expressionConverter;
			_triggersService = triggersService;
			_expressionValidator = expressionValidator;
		}

		/// <summary>
		/// Получить выполнитель генератора по умолчанию
		/// </summary>
		/// <param name="entityType">Тип</param>
		/// <returns>Выполнитель генератора</returns>
		public EditorFormControlCreator GetDefaultRegisteredCreatorForType(EntityType entityType)
		{
			// ReSharper disable once AssignNullToNotNullAttribute
			return _registeredControlsCreator.FirstOrDefault(c => c.CanUseForType(entityType));
		}

		/// <summary>
		/// Получить выполнитель генератора для типа
		/// </summary>
		/// <param name="propertyInfo">Информация о типе свойства</param>
		/// <param name="name">Имя типа</param>
		/// <returns>Выполнитель генератора</returns>
		public EditorFormControlCreator GetRegisteredCreatorForType(IRuntimePropertyInfo propertyInfo, string name)
		{
			// Two conditions must both hold: the creator accepts the property and its Name equals
			// the given name exactly. A null or unknown name yields null, and
			// Form_ReadElementFromXML then falls back to the first accepting creator.
			return _registeredControlsCreator.FirstOrDefault(c => c.CanUseForProperty(propertyInfo) && c.Name == name);
		}

		/// <summary>
		/// Получить выполнителей генератора для типа
		/// </summary>
		/// <param name="propertyInfo">Информация о типе свойства</param>
		/// <returns>Выполнитель генератора</returns>
		public List<EditorFormControlCreator> GetRegisteredCreatorsForType(IRuntimePropertyInfo propertyInfo)
		{
			// Returns every creator that accepts the property, in registration order. The first
			// one in this list is used as the default editor for the property.
			return _registeredControlsCreator.Where(c => c.CanUseForProperty(propertyInfo)).ToList();
		}

		/// <summary>
		/// Регистрация генератора
		/// </summary>
		/// <param name="creator">Генератор</param>
		public void RegisterCreator(EditorFormControlCreator creator)
		{
			// The first creator registered under a name is kept, and a later creator with the same
			// name is ignored without any error.
			if (_registeredControlsCreator.Any(c => c.Name == creator.Name))
			{
				return;
			}

			_registeredControlsCreator.Add(creator);
		}

		/// <summary>
		/// Получить создатель для предиката
		/// </summary>
		/// <param name="name">Имя</param>
		/// <returns>Создатель</returns>
		public EditorFormItemCreator GetRegisteredItemForPrefix(string name)
		{
			// Uses a plain StartsWith test, so an item named P_1 matches a creator whose prefix is
			// P. If several registered prefixes start the name, the creator registered first is
			// returned.
			return _registeredItemCreators.FirstOrDefault(c => name.StartsWith(c.Prefix));
		}

		/// <summary>
		/// Зарегистрировать создатель для предиката
		/// </summary>
		/// <param name="creator">Создатель</param>
		public void RegisterItem(EditorFormItemCreator creator)
		{
			// Keeps one creator per prefix; a repeated prefix is ignored and the creator already
			// registered stays in use.
			if (_registeredItemCreators.Any(c => c.Prefix == creator.Prefix))
			{
				return;
			}

			_registeredItemCreators.Add(creator);
		}

		/// <summary>
		/// Получить все зарегистрированные создатели для предиктов
		/// </summary>
		/// <returns>Создатели</returns>
		public List<EditorFormItemCreator> GetAllEditorFormItemCreators()
		{
			// Returns the live list itself, so anything a caller adds or removes changes what this
			// factory matches.
			return _registeredItemCreators;
		}

		/// <summary>
		/// Получить форму редактирования для сущности
		/// </summary>
		/// <param name="entity">Сущность</param>
		/// <param name="parentControl">Родительский контрол, на котором отображается форма</param>
		/// <param name="isReadOnly">True, если только для чтения</param>
		/// <param name="customEditorForm">Прототип формы редактирования (для кастомных форм)</param>
		/// <returns></returns>
		public LayoutControl GetEditorForm(IEntity entity, IRefreshableControl parentControl, bool isReadOnly = false, string customEditorForm = null)
		{
			// A custom or stored layout is tried first. When no layout string is found,
			// GetEditorFormDefinition returns null and a generated form is built that includes
			// array and file properties.
			return GetEditorFormDefinition(entity, isReadOnly, customEditorForm, parentControl) ??
				   GetStandardEditorFormDefinition(entity, isReadOnly, parentControl, true);
		}

		/// <summary>
		/// Получить стандартную форму редактирования для сущности
		/// </summary>
		/// <param name="entity">Сущность</param>
		/// <param name="parentControl">Родительский контрол, на котором отображается форма</param>
		/// <param name="isReadOnly">True, если только для чтения</param>
		/// <returns></returns>
		public LayoutControl GetStandardEditorForm(IEntity entity, IRefreshableControl parentControl, bool isReadOnly = false)
		{
			// Passes false, so array and file properties are left out of the generated form.
			return GetStandardEditorFormDefinition(entity, isReadOnly, parentControl, false);
		}

        /// <summary>
        /// Wraps a ready layout view model into an edit-control view model with editing allowed,
        /// using the factory's services and the given validation and save flags.
        /// </summary>
        public EntityEditControlViewModel GetEditorViewModel(IEntity entity, string controlName, string title, IRefreshableControl parentControl, 
            LayoutControlViewModel childViewModel, FormDataType formType, bool needValidation = true, bool needSave = true)
        {
            return new EntityEditControlViewModel(entity, title, true, parentControl, _uiApplicationService, _expressionEvaluator, _expressionParsing,
                childViewModel, _uiEntityManager, _expressionConverter, formType, _expressionValidator, needValidation, needSave); 
        }
		/// <summary>
		/// Получить форму для типа, если же указанного типа не существует:
		/// 1. Если установлен признак deepSearch = true, то пытаемся искать форму для родителя
		/// 2. Не нашли форму - возвращаем null
		/// </summary>
		/// <param name="type">Тип, для которого необходимо прочитать форму редактирования</param>
		/// <param name="deepSearch">Признак deepSearch = true</param>
		/// <returns>Форма редактирования</returns>
		public string GetFormString(EntityType type, bool deepSearch = false)
		{
			string value;
			// The lookup uses the exact type first, so a form stored for a derived type wins over
			// any form stored for its base types.
			if (CachedForms.TryGetValue(type, out value))
			{
				return value;
			}
			// Walks up BaseEntityType one level per call. For example, if C derives from B and B
			// from A, and only A has a form, the lookups miss on C, miss on B and return the
			// string stored for A.
			if (deepSearch && type.BaseEntityType != null)
			{
				return GetFormString(type.BaseEntityType, true);
			}
			// Null when nothing is cached for the type and no base type matched, or when
			// deepSearch is false and the exact type misses.
			return null;
		}

		/// <summary>
		/// Удалить форму редактирования для указанного типа
		/// </summary>
		/// <param name="type">Тип, для которого удаляем форму</param>
		public void DeleteLayout(EntityType type)
		{
			using (IEditorFormContext context = _formRepository.CreateContext())
			{
				// Removes the latest stored version inside a context, together with the model
				// tags, the current user and the local time, and then commits.
				context.DeleteLastVersion(type.Id, _dataStructService.GetModel().Tags, _securityService.GetCurrentUserName(), DateTime.Now);
				context.SaveChanges();
			}
			// The cache entry is dropped only after SaveChanges returns. Remove on a type that is
			// not cached does nothing.
			CachedForms.Remove(type);
			_modelLogService.AddLogAction(LogAction.Edit, type, "Удалена форма редактирования для типа " + type.GetCaption());
		}
		
		/// <summary>
		/// Сохранить форму редактирования для указанного типа
		/// </summary>
		/// <param name="type">Тип, для которого сохраняем форму</param>
		/// <param name="stringLayout">Форма редактирования</param>
		public void SaveLayout(EntityType type, string stringLayout, IEnumerable<string> tags, DateTime now)
		{
			// The user name is read once, before the context opens, and is stamped on the saved
			// version.
			string userName = _securityService.GetCurrentUserName();
			using (IEditorFormContext context = _formRepository.CreateContext())
			{
				EditorForms form;
				string cashForm;
				// Whether the type is already cached decides between two paths: a new version of
				// the last stored form, or a brand-new record tied to the type id.
				if (CachedForms.TryGetValue(type, out cashForm))
				{
					// The new version is derived from the last stored version for the type, and
					// only its layout string is replaced.
					form = context.GetNewVersion(context.GetLastVersion(type.Id));
					form.EditorFormString = stringLayout;
					CachedForms[type] = stringLayout;
				}
				else
				{
					// A new record needs the entity type id, because that id is how CachedForms
					// maps it back to a type on the next load.
					form = context.GetNew();
					form.EntityTypeId = type.Id;
					form.EditorFormString = stringLayout;
					CachedForms.Add(type, stringLayout);
				}
				form.ModifiedAt = now;
				form.ModifiedBy = userName;
				// Tags are joined with semicolons, so {x, y} is stored as x;y and an empty
				// sequence as an empty string.
				form.Tag = string.Join(";", tags);
				// Both paths add the form explicitly before SaveChanges, so the versioned copy and
				// the new record are persisted the same way.
				context.Add(form);
				context.SaveChanges();
			}
			// Every save is logged as an edit of the type, whether it created a new record or a
			// new version.
			_modelLogService.AddLogAction(LogAction.Edit, type, "Изменена форма редактирования для типа " + type.GetCaption());
		}

		/// <summary>
		/// Создает экземпляр формы редактирования для сущности on-fly
		/// </summary>
		/// <param name="entity">Сущность</param>
		/// <param name="isReadOnly">True, если только для чтения</param>
		/// <param name="parentControl">Родительский контрол, на котором отображается форма</param>
		/// <param name="showArraysAndLargeObjects">True, если показывать массивы и файлы</param>
		/// <returns>Форма редактирования сущности</returns>
		private LayoutControl GetStandardEditorFormDefinition(IEntity entity, bool isReadOnly, IRefreshableControl parentControl, bool showArraysAndLargeObjects)
		{
			EntityType type = entity.EntityType;

			LayoutControl result = new LayoutControl
			{
				Orientation = Orientation.Vertical
			};
			// Marks the root as a validation container, so errors in child editors feed its
			// HasValidationError state.
			result.SetValue(ValidationService.IsValidationContainerProperty, true);
			// Binds the helper property to the control's own validation flag, so code that watches
			// HasValidationErrors on the form sees child errors.
			result.SetBinding(HasValidationErrorsHelper.HasValidationErrorsProperty,
				new Binding
				{
					RelativeSource = RelativeSource.Self,
					Path = new PropertyPath(ValidationService.HasValidationErrorProperty),
				});

			// One root view model serves the whole generated tree. Every group and item view model
			// below is chained to it as a parent.
			LayoutControlViewModel controlContext = new LayoutControlViewModel(entity, parentControl, _expressionEvaluator, _triggersService, _entityManager, isReadOnly);
			result.DataContext = controlContext;
			// All children are created between BeginLoad and EndLoad, while the model is in its
			// loading state. EndLoad must run only once the whole tree exists.
			controlContext.BeginLoad();

			// An empty prefix makes top-level items use bare property names, while embedded
			// properties extend the prefix as they recurse.
			LayoutGroup entityForm = GetEntityForm(type, "", entity, controlContext, showArraysAndLargeObjects);
			result.Children.Add(entityForm);
			
			controlContext.EndLoad();

			return result;
		}

		/// <summary>
		/// Получает список всех свойств для типа
		/// </summary>
		/// <param name="entityType">Тип сущности</param>
		/// <param name="entityPropertyName">Полное имя свойства</param>
		/// <param name="entity">Сущность</param>
		/// <param name="viewModel">Модель формы редактирования</param>
		/// <returns>Группа LayoutGroup</returns>
		private LayoutGroup GetEntityForm(EntityType entityType, string entityPropertyName, IEntity entity, BaseLayoutViewModel viewModel, bool showArraysAndLargeObject)
		{
            // сортируем и отсеиваем свойства
		    IEnumerable<IRuntimePropertyInfo> allProperties = entityType.GetSortedNotSystemProperties(_securityService).Where(p => showArraysAndLargeObject || (!MetaPropertyHelper.IsArrayTypeProperty(p) && !MetaPropertyHelper.IsFileProperty(p)));

			// The outer group only stacks the category boxes vertically and stretches to fill the
			// form.
			LayoutGroup result = new LayoutGroup()
			{
				Orientation = Orientation.Vertical,
				HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
			// Each group view model takes its parent's view model, so item paths and entity access
			// resolve through the chain up to the root LayoutControlViewModel.
			var resultViewModel = new LayoutGroupViewModel(viewModel);
			result.DataContext = resultViewModel;
			SetLayoutGroupBindings(result);

			result.View = LayoutGroupView.Group;
			result.Orientation = Orientation.Vertical;
			// A new group box starts whenever a property's category differs from the previous
			// property's. Sorted input keeps a category in one box only if its properties are
			// adjacent; for example, categories A, A, B, A give three boxes: A, B, A.
			string currentCategory = "";
			LayoutGroup currentGroup = null;
			LayoutGroupViewModel currentGroupModel = null;

			foreach (var property in allProperties)
			{
				var category = property.GetCategory();
				// The null test forces a box for the first property even when its category equals
				// the initial empty string.
				if (category != currentCategory || currentGroup == null)
				{
					currentGroup = new LayoutGroup
					{
						Header = category,
						HorizontalAlignment = HorizontalAlignment.Stretch,
						IsCollapsible = true
					};
					currentGroupModel = new LayoutGroupViewModel(resultViewModel);
					currentGroup.DataContext = currentGroupModel;
					SetLayoutGroupBindings(currentGroup);

					currentGroup.View = LayoutGroupView.GroupBox;
					currentGroup.Orientation = Orientation.Vertical;
					currentCategory = category;
					result.Children.Add(currentGroup);
				}
				// Embedded properties recurse with the prefix extended by the property name and a
				// dot. With prefix "" and property Address, the nested editors are built with
				// prefix "Address.", so a City editor binds to Address.City.
				if (property.IsEmbeddedProperty())
				{
					currentGroup.Children.Add(GetEntityForm(property.GetDataType(), entityPropertyName + property.Name + ".", entity, currentGroupModel, showArraysAndLargeObject));
				}
				else
				{
					// Non-embedded properties each get one labelled item whose view model is a
					// child of the current category box's model.
					currentGroup.Children.Add(GetDefaultPropertyEditor(entityPropertyName, property, entity, currentGroupModel));
				}
			}

			return result;
		}

		/// <summary>
		/// Получение поля для отображения свойства
		/// </summary>
		/// <param name="prefix">Префикс полного имени поля</param>
		/// <param name="entityPropertyInfo">Информация о типе свойства</param>
		/// <returns>Поле отображения имени свойства</returns>
		private static LayoutItem GetLayoutItemForProperty(string prefix, IRuntimePropertyInfo entityPropertyInfo)
		{
			// Dots in the prefix become underscores, because WPF element names cannot contain
			// dots. For example, "Address." plus City gives Address_City, and a null prefix gives
			// just City.
			LayoutItem item = new LayoutItem
			{
				// ReSharper disable once AssignNullToNotNullAttribute
				Name = prefix?.Replace(".", "_") + entityPropertyInfo.Name,
				Label = entityPropertyInfo.Caption,
				AddColonToLabel = true
			};
			// A tooltip is set only for a non-blank description, so items without a description
			// show none.
			if (!string.IsNullOrWhiteSpace(entityPropertyInfo.Description))
			{
				item.ToolTip = entityPropertyInfo.Description;
			}
			// These bindings resolve against the LayoutItemViewModel that the caller assigns as
			// DataContext after this method returns.
			item.SetBinding(LayoutItem.IsRequiredProperty, new Binding("Mandatory"));
			item.SetBinding(UIElement.VisibilityProperty, new Binding("IsVisible") { Converter = new BooleanToVisibilityConverter() });
			return item;
		}

		/// <summary>
		/// Получение поля для отображения свойства
		/// </summary>
		/// <param name="prefix">Префикс полного имени поля</param>
		/// <param name="entityPropertyInfo">Информация о типе свойства</param>
		/// <param name="entity">Сущность</param>
		/// <param name="groupViewModel">Модель группы, в которой находится поле</param>
		/// <returns>Поле отображения имени свойства</returns>
		public LayoutItem GetDefaultPropertyEditor(string prefix, IRuntimePropertyInfo entityPropertyInfo, IEntity entity, BaseLayoutViewModel groupViewModel)
		{
			// Builds the labelled item first, then sets its DataContext to a view model addressed
			// by the full dotted path.
			LayoutItem result = GetLayoutItemForProperty(prefix, entityPropertyInfo);
			// The path is the prefix plus the property name, for example Address.City. This path
			// is how the item model finds the property value under the group model.
			LayoutItemViewModel itemModel = new LayoutItemViewModel(_expressionParsing, groupViewModel, prefix + entityPropertyInfo.Name);
			result.DataContext = itemModel;

			// Array properties get the array view model first, even if they are also reference
			// types. Other reference types get the reference editor model, and everything else
			// gets the plain editor model.
			EditorLayoutViewModel childModel = !entityPropertyInfo.PropertyType.IsArrayType() ? 
				(entityPropertyInfo.PropertyType.IsReferenceType ? GetReferencePropertyEditorLayoutViewModel(itemModel, entityPropertyInfo, prefix) :
																   GetEditorLayoutViewModel(itemModel, entityPropertyInfo, prefix)) :
																   GetArrayPropertyEditorLayoutViewModel(itemModel, entityPropertyInfo, prefix);

            // Only the first creator that accepts the property builds the control.
            List<EditorFormControlCreator> creators = _registeredControlsCreator.Where(c => c.CanUseForProperty(entityPropertyInfo)).ToList();
			// With no matching creator, the item keeps its label but gets no content.
			if (!creators.Any())
			{
				return result;
			}

			FrameworkElement editor = creators.First().CreateControl(entityPropertyInfo, childModel, entity, prefix);
			// The read-only metadata string is parsed into an expression. It is assigned only when
			// it is non-null and non-empty, so otherwise the item model keeps its own default.
			Expression isReadOnlyExpression = _expressionParsing.Parse(entityPropertyInfo.GetValue<string>(EntityMemberInfo.ReadOnlyStringMetaProperty));
			if (isReadOnlyExpression != null && !isReadOnlyExpression.IsEmpty())
			{
				itemModel.IsReadOnlyExpression = isReadOnlyExpression;
			}
			// The same rule applies to the browsable metadata, which drives the item's IsVisible
			// binding.
			Expression isVisibleExpression = _expressionParsing.Parse(entityPropertyInfo.GetValue<string>(EntityMemberInfo.BrowsableMetaProperty));
			if (isVisibleExpression != null && !isVisibleExpression.IsEmpty())
			{
				itemModel.IsVisibleExpression = isVisibleExpression;
			}
			// System properties, properties with reserved system names, calculated properties and
			// properties the user may not edit are forced read-only.
			if (MetaPropertyHelper.IsSystem(entityPropertyInfo) || BaseStructureProvider.SystemPropertiesNames.Contains(entityPropertyInfo.Name) ||
				entityPropertyInfo.IsCalculatedProperty() || !_securityService.IsSecurityAllowed(entityPropertyInfo, SecurityRightTypes.Edit))
			{
				// The binding is cleared first, so it cannot override the fixed read-only value.
				// Only BaseEdit editors get the flag set; other control types keep their own
				// state.
				editor.ClearBinding(BaseEdit.IsReadOnlyProperty);
				if (editor is BaseEdit)
				{
					(editor as BaseEdit).IsReadOnly = true;
				}
			}
			// The editor goes through the item model's Content, and the item binds to that, so
			// later code that replaces Content swaps the visible control.
			itemModel.Content = editor;
			result.SetBinding(LayoutItem.ContentProperty, new Binding("Content"));
			return result;
		}

		private LayoutControl GetEditorFormDefinition(IEntity entity, bool isReadOnly, string customEditorForm, IRefreshableControl parentControl)
		{
			EntityType type = entity.EntityType;

			// A non-empty custom form string takes precedence. Otherwise the layout is searched
			// through the type and its base types.
			string formString = !string.IsNullOrEmpty(customEditorForm) ? customEditorForm : GetFormString(type, true);

			// Null tells GetEditorForm to build the generated form instead.
			if (string.IsNullOrWhiteSpace(formString))
			{
				return null;
			}

			CustomizableLayoutControl result = new CustomizableLayoutControl
			{
				Name = "Form",
				Orientation = Orientation.Vertical,
				AllowBringChildIntoView = false
			};
			// A dedicated name scope makes RegisterName store names on this control, so items from
			// different forms cannot clash.
			NameScope.SetNameScope(result, new NameScope());
			result.SetValue(ValidationService.IsValidationContainerProperty, true);
			result.SetBinding(HasValidationErrorsHelper.HasValidationErrorsProperty,
				new Binding
				{
					RelativeSource = RelativeSource.Self,
					Path = new PropertyPath(ValidationService.HasValidationErrorProperty),
				});

			// Every non-system property, flattened through embedded types that no creator handles,
			// is offered as an available item. Each item is registered by name so the XML reader
			// can find the items it places.
			result.AvailableItems.AddRange(GetAllAvailableLayoutItemsForType(type));
			foreach (var availableItem in result.AvailableItems)
			{
				result.RegisterName(availableItem.Name, availableItem);
			}
			// The handler is attached only while ReadFromXML runs and detached right after. It
			// attaches view models and editors to each element as that element is read.
			result.ReadElementFromXML += Form_ReadElementFromXML;

			LayoutControlViewModel controlContext = new LayoutControlViewModel(entity, parentControl, _expressionEvaluator, _triggersService, _entityManager, isReadOnly);
			result.DataContext = controlContext;
			// Reading happens between BeginLoad and EndLoad, so every view model created by the
			// handler joins the tree while it is loading.
			controlContext.BeginLoad();
			// With XmlResolver set to null, the reader resolves no external resources referenced
			// by the layout string.
			XmlTextReader reader = new XmlTextReader(new StringReader(formString)) { XmlResolver = null };
			result.ReadFromXML(reader);
            result.ReadElementFromXML -= Form_ReadElementFromXML;
            reader.Close();

			controlContext.EndLoad();

			return result;
		}

		private void AddAvailableItem(LayoutControl layout, LayoutItem layoutItem)
		{
			layout.AvailableItems.Add(layoutItem);
			layout.RegisterName(layoutItem.Name, layoutItem);
		}

		private void Form_ReadElementFromXML(object sender, LayoutControlReadElementFromXMLEventArgs e)
		{
			// The root element carries the AdditionalControls list, separated by semicolons. A
			// value like A;;B yields A and B. Only names whose start matches a registered item
			// creator prefix become available items that the layout can place.
			if (e.Element is LayoutControl)
			{
				LayoutControl parentControl = sender as LayoutControl;
				string[] additionalControlNames = e.Xml.GetAttribute("AdditionalControls").Split(";", StringSplitOptions.RemoveEmptyEntries);
				foreach (var name in additionalControlNames)
				{
					if (_registeredItemCreators.Any(c => name.StartsWith(c.Prefix)))
					{
						var layoutItem = new LayoutItem { Name = name };
						AddAvailableItem(parentControl, layoutItem);
					}
				}

				return;
			}

			// Walks up the Parent chain to the nearest LayoutGroup, whose DataContext becomes the
			// parent view model. An element with no such group gets no view model at all.
			DependencyObject localHierarchCursor = e.Element.Parent;
			while (!(localHierarchCursor is LayoutGroup) && localHierarchCursor is FrameworkElement)
			{
				localHierarchCursor = (localHierarchCursor as FrameworkElement).Parent;
			}

			LayoutGroup localParentContainer = localHierarchCursor as LayoutGroup;
			if (localParentContainer == null)
			{
				return;
			}

			// The element counts as hidden when its nearest group, or any group above it up to the
			// LayoutControl, is a tab group or a collapsed group box. Hidden elements defer
			// building their controls.
			bool isOnTabbedControl = localParentContainer.View == LayoutGroupView.Tabs || (localParentContainer.View == LayoutGroupView.GroupBox && localParentContainer.IsCollapsed);

			// The loop starts from the group already found and stops at the first hidden ancestor
			// or at the LayoutControl.
			while (!isOnTabbedControl && (!(localHierarchCursor is LayoutControl) && localHierarchCursor is FrameworkElement))
			{
				localHierarchCursor = (localHierarchCursor as FrameworkElement).Parent;

				if (localHierarchCursor is LayoutGroup)
				{
					if ((localHierarchCursor as LayoutGroup).View == LayoutGroupView.Tabs ||
						((localHierarchCursor as LayoutGroup).View == LayoutGroupView.GroupBox && (localHierarchCursor as LayoutGroup).IsCollapsed))
					{
						isOnTabbedControl = true;
					}
				}
			}

			if (e.Element is LayoutGroup) // группа
			{
				LayoutGroup group = e.Element as LayoutGroup;
				
				// The cast requires the parent group's DataContext to be a BaseLayoutViewModel,
				// which holds for groups already processed by this handler or by
				// SetLayoutGroupBindings callers.
				var parentViewModel = (BaseLayoutViewModel) localParentContainer.DataContext;
				var viewModel= new LayoutGroupViewModel(parentViewModel);
				group.DataContext = viewModel;
				SetLayoutGroupBindings(group);
                // Group settings are read while the reader is still positioned on this element,
                // which is the only time its attributes are available.
                ReadLayoutGroupFromXml(group, e.Xml, viewModel.Entity.EntityType);

                // Only the selected tab is measured, which keeps unselected tabs from forcing
                // their content to be built.
                group.MeasureSelectedTabChildOnly = true;

                // допустимо ли свойство видимости группы?
			    viewModel.IsVisibleExpression = _expressionParsing.Parse(e.Xml.GetAttribute("IsVisible"));

				// допустимо ли свойство доступа к группе?
				viewModel.IsReadOnlyExpression = _expressionParsing.Parse(e.Xml.GetAttribute("IsReadOnly"));
                
                // это выражение?
                string useExpressionLabel = e.Xml.GetAttribute("UseExpressionLabel");
                // The expression label is used only when the flag parses as true. bool.Parse
                // accepts true or false in any case and throws on any other text. The Header then
                // binds to the evaluated label text instead of the static header.
                if (!string.IsNullOrEmpty(useExpressionLabel) && bool.Parse(useExpressionLabel))
                {
                    string expressionLabel = e.Xml.GetAttribute("ExpressionLabel");
                    Expression expression = _expressionParsing.Parse(expressionLabel);
                    viewModel.ExpressionLabel = expression;
                    group.SetBinding(LayoutGroup.HeaderProperty, new Binding("ExpressionLabelContent"));
                }
                // The background is read from a XAML string and pushed through the view model,
                // which SetLayoutGroupBindings binds one way to the panel.
                Brush background = (Brush)e.Xml.GetAttribute("Background").ReadObjectFromXamlString();
                viewModel.Background = background;

				// Tab groups listen for a change of the selected tab. Collapsible group boxes
				// listen for expansion only when they start collapsed. In both cases the weak
				// event managers keep the groups from holding the factory alive.
				if (group.View == LayoutGroupView.Tabs)
				{
					GroupSelectedTabChildChangedEventManager.AddListener(group, this);
				}
				else if (group.View == LayoutGroupView.GroupBox && group.IsCollapsed && group.IsCollapsible)
				{
					GroupExpandedEventManager.AddListener(group, this);
				}

				// Every collapsible group box gets a double-click toggle between its normal and
				// minimised states.
				if (group.View == LayoutGroupView.GroupBox && group.IsCollapsible)
				{
					group.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent,
						 new MouseButtonEventHandler((o, mouseEvents) =>
						 {								
							 // Single clicks pass through untouched, so only a second click within
							 // the double-click timing toggles the box.
							 if (mouseEvents.ClickCount < 2) return;
							 GroupBox groupBox = mouseEvents.Source as GroupBox;
							 if (groupBox == null) return;
 							 // Clicks whose original source has no Container ancestor are ignored.
 							 if (LayoutHelper.FindParentObject<Container>(mouseEvents.OriginalSource as DependencyObject) == null) return;
 
							 if (groupBox.State == GroupBoxState.Normal)
							 {
								 groupBox.State = GroupBoxState.Minimized;
							 }
							 else
							 {
								 groupBox.State = GroupBoxState.Normal;
							 }

							 // Marking the event handled stops the double click from reaching the
							 // controls inside the box.
							 mouseEvents.Handled = true;
						 }));
				}
			}
			else // элемент 
			{
				// Elements other than groups and layout items get nothing attached.
				LayoutItem item = e.Element as LayoutItem;
				if (item == null)
				{
					return;
				}

				// получаем информацию о свойствах сущности
				var propName = e.Xml.GetAttribute("PropertyName");
				// The item model uses the PropertyName attribute as its path under the nearest
				// group's view model, for example Address.City.
				var itemModel = new LayoutItemViewModel(_expressionParsing, (BaseLayoutViewModel)localParentContainer.DataContext, propName);
                item.DataContext = itemModel;
                item.SetBinding(LayoutItem.IsRequiredProperty, new Binding("Mandatory"));
				item.SetBinding(LayoutItem.ContentProperty, new Binding("Content"));
				item.SetBinding(UIElement.VisibilityProperty, new Binding("IsVisible") { Converter = new BooleanToVisibilityConverter() });				

				// Static item settings are applied before the label expression, so a bound
				// expression label replaces the plain Label read from the XML.
				ReadLayoutItemFromXml(e, item);								

				Expression isVisibleExpression = _expressionParsing.Parse(e.Xml.GetAttribute("IsVisible"));
				Expression isReadOnlyExpression = _expressionParsing.Parse(e.Xml.GetAttribute("IsReadOnly"));
                string useExpressionLabel = e.Xml.GetAttribute("UseExpressionLabel");
                if (!string.IsNullOrEmpty(useExpressionLabel) && bool.Parse(useExpressionLabel))
                {
                    string expressionLabel = e.Xml.GetAttribute("ExpressionLabel");
                    Expression expression = _expressionParsing.Parse(expressionLabel);
                    itemModel.ExpressionLabel = expression;
                    item.SetBinding(LayoutItem.LabelProperty, new Binding("ExpressionLabelContent"));
                }
				itemModel.IsVisibleExpression = isVisibleExpression;
                itemModel.IsReadOnlyExpression = isReadOnlyExpression;
				// An item whose name starts with a registered prefix is built by its item creator,
				// which skips the property lookup entirely.
				EditorFormItemCreator itemCreator = GetRegisteredItemForPrefix(item.Name);

				// если предикат
				if (itemCreator != null)
				{
					// Parameters are read now, because the event arguments and reader position are
					// valid only during this event, while building the control may be deferred.
					var paramsDictionary = itemCreator.ReadPropertiesFromXml(e);

					// ReSharper disable once ConvertToLocalFunction
					Action init = () =>
					{
						UIElement elem = itemCreator.ReadFromXml(paramsDictionary, itemModel, isOnTabbedControl);
						itemModel.Content = elem;
					};
					// A hidden item stores the init action on its model.
					// SearchTabForDeferedLoadingControls runs it once the item becomes visible.
					if (isOnTabbedControl)
					{
						itemModel.InitAction = init;
					}
					else
					{
						init();
					}
					return;
				}

				// An item that no item creator claims and that has no property name stays without
				// content.
				if (string.IsNullOrEmpty(propName))
				{
					return;
				}

				// The property is resolved by its possibly dotted path on the root entity's type.
				IRuntimePropertyInfo propertyInfo = itemModel.Entity.EntityType.GetProperty(propName);

				// только для чтения
				if (isVisibleExpression == null || isVisibleExpression == Expression.Empty)
				{
					itemModel.IsVisibleExpression = _expressionParsing.Parse(propertyInfo.GetValue<string>(EntityMemberInfo.BrowsableMetaProperty));
				}
				if (isReadOnlyExpression == null || isReadOnlyExpression == Expression.Empty)
				{
					itemModel.IsReadOnlyExpression = _expressionParsing.Parse(propertyInfo.GetValue<string>(EntityMemberInfo.ReadOnlyStringMetaProperty));
				}

				// создаем соотвествующий тип контрола для свойства
				string[] parts = propName.Split(".", StringSplitOptions.RemoveEmptyEntries);
				// Splits off the last segment to get the prefix. Address.City gives parts Address
				// and City, so the prefix is "Address."; Name gives a single part and the prefix
				// "".
				string prefix = parts.Length == 1 ? "" : string.Join(".", parts.Take(parts.Length - 1)) + ".";

				// Uses the creator named by the EditorType attribute when it accepts the property,
				// and otherwise the first accepting creator.
				EditorFormControlCreator editorCreator = GetRegisteredCreatorForType(propertyInfo, e.Xml.GetAttribute("EditorType")) ??
				                                         GetRegisteredCreatorsForType(propertyInfo).FirstOrDefault();

				// With no creator for the property, the item stays without content.
				if (editorCreator == null)
				{
					return;
				}
				// The editor view model is created during the read, and it may come from the XML,
				// while the control itself may be created later.
				EditorLayoutViewModel editorContext = editorCreator.GetEditorLayoutViewModel(e, itemModel, propertyInfo, prefix);

				// ReSharper disable once ConvertToLocalFunction
				Action initEditor = () =>
				{

					// Controls with a deferred-load view model are told whether they start
					// visible. On a hidden tab or collapsed group they start not visible, and
					// SearchTabForDeferedLoadingControls flips them later.
					FrameworkElement editor = editorCreator.CreateControl(propertyInfo, editorContext, itemModel.Entity, prefix);
					(editor.DataContext as IDeferredLoadControlModel)?.SetVisibleToUser(!isOnTabbedControl);

					// если данные не могут изменяться
					if (propertyInfo.IsSystem() || BaseStructureProvider.SystemPropertiesNames.Contains(propertyInfo.Name) ||
					 	propertyInfo.IsCalculatedProperty() || !_securityService.IsSecurityAllowed(propertyInfo, SecurityRightTypes.Edit))
					{
						// This is the same forced read-only rule as in GetDefaultPropertyEditor:
						// the binding is removed first, so the fixed value is not overwritten.
						editor.ClearBinding(BaseEdit.IsReadOnlyProperty);
						if (editor is BaseEdit)
						{
							(editor as BaseEdit).IsReadOnly = true;
						}
					}

					itemModel.Content = editor;
				};
				// Hidden items defer building their control. Visible items build it immediately.
				if (isOnTabbedControl)
				{
					itemModel.InitAction = initEditor;
				}
			    else
			    {
                    initEditor();
			    }
			}
		}


		/// <summary>
		/// Чтение настроек группы из XML
		/// </summary>
		/// <param name="group">Элемент layout-а</param>
		/// <param name="xml">Xml-ридер</param>
		/// <param name="type">Тип сущности</param>
		public void ReadLayoutGroupFromXml(LayoutGroup group, XmlReader xml, EntityType type)
		{
			// The ID is turned into a system name before it is used as the element name.
			string id = xml.GetAttribute("ID");
			if (!string.IsNullOrWhiteSpace(id))
			{
				group.Name = NameGeneratorUtility.CorrectSystemName(id);
			}
			string isCollapsible = xml.GetAttribute("IsCollapsible");
			if (!string.IsNullOrWhiteSpace(isCollapsible))
			{
				// Each attribute is applied only when it is present. Parse calls throw on
				// malformed text, which aborts reading the form.
				group.IsCollapsible = bool.Parse(isCollapsible);
			}
			string isCollapsed = xml.GetAttribute("IsCollapsed");
			if (!string.IsNullOrWhiteSpace(isCollapsed))
			{
				group.IsCollapsed = bool.Parse(isCollapsed);
			}
			string orientation = xml.GetAttribute("Orientation");
			if (!string.IsNullOrWhiteSpace(orientation))
			{
				// Enum.Parse with this overload matches member names with case sensitivity.
				group.Orientation = (Orientation)Enum.Parse(typeof(Orientation), orientation);
			}
			string view = xml.GetAttribute("View");
			if (!string.IsNullOrWhiteSpace(view))
			{
				group.View = (LayoutGroupView)Enum.Parse(typeof(LayoutGroupView), view);
			}
			// Header is always assigned, and it becomes null when the attribute is missing.
			group.Header = xml.GetAttribute("Header");
			if (!string.IsNullOrWhiteSpace(xml.GetAttribute("ItemLabelsAlignment")))
			{
				group.ReadPropertyFromXML(xml, LayoutGroup.ItemLabelsAlignmentProperty, "ItemLabelsAlignment", typeof(LayoutItemLabelsAlignment));
			}
			string itemSpace = xml.GetAttribute("ItemSpace");
			if (!string.IsNullOrWhiteSpace(itemSpace))
			{
				// double.Parse uses the current culture, so the decimal separator in stored
				// layouts must match it.
				group.ItemSpace = double.Parse(itemSpace);
			}

			if (!string.IsNullOrWhiteSpace(xml.GetAttribute("Height")))
			{
				group.ReadPropertyFromXML(xml, FrameworkElement.HeightProperty, "Height", typeof(double));
			}
			// A height of 0 means automatic size. Height 0 becomes NaN, whether it came from the
			// XML or was the group's existing value.
			if (group.Height == 0)
			{
				group.Height = Double.NaN;
			}
			if (!string.IsNullOrWhiteSpace(xml.GetAttribute("Width")))
			{
				group.ReadPropertyFromXML(xml, FrameworkElement.WidthProperty, "Width", typeof(double));
			}
			if (group.Width == 0)
			{
				// Width follows the same rule: a width of 0 becomes NaN, so the group sizes
				// itself.
				group.Width = Double.NaN;
			}
			if (!string.IsNullOrWhiteSpace(xml.GetAttribute("MaxHeight")))
			{
				group.ReadPropertyFromXML(xml, FrameworkElement.MaxHeightProperty, "MaxHeight", typeof(double));
			}
			if (!string.IsNullOrWhiteSpace(xml.GetAttribute("MaxWidth")))
			{
				group.ReadPropertyFromXML(xml, FrameworkElement.MaxWidthProperty, "MaxWidth", typeof(double));
			}
			if (!string.IsNullOrWhiteSpace(xml.GetAttribute("MinHeight")))
			{
				group.ReadPropertyFromXML(xml, FrameworkElement.MinHeightProperty, "MinHeight", typeof(double));
			}
			if (group.MinHeight < 1)
			{
				// Minimum sizes are raised to at least 1. A stored MinHeight of 0, or no value at
				// all, ends up as 1.
				group.MinHeight = 1;
			}
			if (!string.IsNullOrWhiteSpace(xml.GetAttribute("MinWidth")))
			{
				group.ReadPropertyFromXML(xml, FrameworkElement.MinWidthProperty, "MinWidth", typeof(double));
			}
			if (group.MinWidth < 1)
			{
				// MinWidth is clamped to at least 1 in the same way.
				group.MinWidth = 1;
			}
			if (!string.IsNullOrWhiteSpace(xml.GetAttribute("Padding")))
			{
				group.ReadPropertyFromXML(xml, LayoutControlBase.PaddingProperty, "Padding", typeof(Thickness));
			}
			if (!string.IsNullOrWhiteSpace(xml.GetAttribute("AllowHorizontalSizing")))
			{
				group.ReadPropertyFromXML(xml, LayoutControl.AllowHorizontalSizingProperty, "AllowHorizontalSizing", typeof(bool));
			}
			if (!string.IsNullOrWhiteSpace(xml.GetAttribute("AllowVerticalSizing")))
			{
				group.ReadPropertyFromXML(xml, LayoutControl.AllowVerticalSizingProperty, "AllowVerticalSizing", typeof(bool));
			}
		}

		/// <summary>
		/// Чтение настроек элемента из XML
		/// </summary>
		/// <param name="e">Xml-ридер</param>
		/// <param name="item">Элемент layout-а</param>
		public void ReadLayoutItemFromXml(LayoutControlReadElementFromXMLEventArgs e, LayoutItem item)
		{
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("AddColonToLabel")))
			{
				// Each attribute is applied only when present. Unlike groups, items get no NaN or
				// minimum-size adjustment.
				item.ReadPropertyFromXML(e.Xml, LayoutItem.AddColonToLabelProperty, "AddColonToLabel", typeof(bool));
			}
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("ElementSpace")))
			{
				item.ReadPropertyFromXML(e.Xml, LayoutItem.ElementSpaceProperty, "ElementSpace", typeof(double));
			}
			// Label is always overwritten, and it becomes null when the attribute is missing.
			item.Label = e.Xml.GetAttribute("Label");
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("LabelHorizontalAlignment")))
			{
				item.ReadPropertyFromXML(e.Xml, LayoutItem.LabelHorizontalAlignmentProperty, "LabelHorizontalAlignment", typeof(HorizontalAlignment));
			}
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("LabelVerticalAlignment")))
			{
				item.ReadPropertyFromXML(e.Xml, LayoutItem.LabelVerticalAlignmentProperty, "LabelVerticalAlignment", typeof(VerticalAlignment));
			}
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("LabelPosition")))
			{
				item.ReadPropertyFromXML(e.Xml, LayoutItem.LabelPositionProperty, "LabelPosition", typeof(LayoutItemLabelPosition));
			}

			string horizontalAlignment = e.Xml.GetAttribute("HorizontalAlignment");
			if (!string.IsNullOrWhiteSpace(horizontalAlignment))
			{
				// Alignment names must match the WPF enum member names exactly.
				item.HorizontalAlignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), horizontalAlignment);
			}
			string verticalAlignment = e.Xml.GetAttribute("VerticalAlignment");
			if (!string.IsNullOrWhiteSpace(verticalAlignment))
			{
				item.VerticalAlignment = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), verticalAlignment);
			}
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("AllowHorizontalSizing")))
			{
				item.ReadPropertyFromXML(e.Xml, LayoutControl.AllowHorizontalSizingProperty, "AllowHorizontalSizing", typeof(bool));
			}
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("AllowVerticalSizing")))
			{
				item.ReadPropertyFromXML(e.Xml, LayoutControl.AllowVerticalSizingProperty, "AllowVerticalSizing", typeof(bool));
			}
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("Height")))
			{
				item.ReadPropertyFromXML(e.Xml, FrameworkElement.HeightProperty, "Height", typeof(double));
			}
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("Width")))
			{
				item.ReadPropertyFromXML(e.Xml, FrameworkElement.WidthProperty, "Width", typeof(double));
			}
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("MaxHeight")))
			{
				item.ReadPropertyFromXML(e.Xml, FrameworkElement.MaxHeightProperty, "MaxHeight", typeof(double));
			}
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("MaxWidth")))
			{
				item.ReadPropertyFromXML(e.Xml, FrameworkElement.MaxWidthProperty, "MaxWidth", typeof(double));
			}
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("MinHeight")))
			{
				item.ReadPropertyFromXML(e.Xml, FrameworkElement.MinHeightProperty, "MinHeight", typeof(double));
			}
			if (!string.IsNullOrWhiteSpace(e.Xml.GetAttribute("MinWidth")))
			{
				item.ReadPropertyFromXML(e.Xml, FrameworkElement.MinWidthProperty, "MinWidth", typeof(double));
			}
		}

		/// <summary>
		/// Если элемент layout-а стал видимым пользователю (не находится на невыбранной вкладке
		/// или в свернутой группе), инициализирует его отложенно загружаемые элементы
		/// </summary>
		/// <param name="element">Элемент layout-а</param>
		private static void ChangeVisibilityOfChildElements(FrameworkElement element)
		{
			// Walks up from the element toward the LayoutControl, tracking in visibleElement the
			// child that was passed through. It gives up if any tab group on the way selects a
			// different child or any group box on the way is collapsed.
			FrameworkElement visibleElement = element;
			DependencyObject localHierarchCursor = element.Parent;

			while (localHierarchCursor is FrameworkElement)
			{
				if (localHierarchCursor is LayoutControl)
				{
					break;
				}
				if (localHierarchCursor is LayoutGroup)
				{
					// For example, an element inside tab T2 of a tab group whose selected child is
					// T1 stays hidden, so its deferred items are not initialised.
					if (((LayoutGroup)localHierarchCursor).View == LayoutGroupView.Tabs && !Equals(((LayoutGroup)localHierarchCursor).SelectedTabChild, visibleElement) ||
					    ((LayoutGroup)localHierarchCursor).View == LayoutGroupView.GroupBox && ((LayoutGroup)localHierarchCursor).IsCollapsed)
					{
						return;
					}
				}
				visibleElement = localHierarchCursor as FrameworkElement;
				localHierarchCursor = ((FrameworkElement)localHierarchCursor).Parent;
			}

			// Reached only when no ancestor hides the element, so only visible branches are
			// initialised.
			SearchTabForDeferedLoadingControls(element);
		}

		/// <summary>
		/// Итерационный метод для поиска элемента layout-а, реализующего интерфейс IDeferredLoadControlModel
		/// </summary>
		/// <param name="element">Элемент layout-а</param>
		private static void SearchTabForDeferedLoadingControls(FrameworkElement element)
		{
			// Recurses through panel children, skips collapsed group boxes and follows only the
			// selected child of tab groups. A null selected child matches neither cast and does
			// nothing.
			Panel panel = element as Panel;
			if (panel != null)
			{
				foreach (var child in panel.Children.OfType<FrameworkElement>())
				{
					if (!(child is LayoutGroup && ((LayoutGroup) child).View == LayoutGroupView.GroupBox && ((LayoutGroup) child).IsCollapsed))
					{
						if (!(child is LayoutGroup && ((LayoutGroup) child).View == LayoutGroupView.Tabs))
						{
							SearchTabForDeferedLoadingControls(child);
						}
						else
						{
							SearchTabForDeferedLoadingControls((child as LayoutGroup).SelectedTabChild);
						}
					}
				} 
			}
			else
			{
				LayoutItem item = element as LayoutItem;
				if (item != null)
				{
					var model = item.DataContext as LayoutItemViewModel;
					// The init action runs once and is then cleared, so showing the tab again does
					// not rebuild the control.
					if (model?.InitAction != null)
					{
						model.InitAction();
						model.InitAction = null;
					}
					
					// Both the control and its DataContext are told they are now visible, which
					// covers either place the deferred-load contract is implemented.
					FrameworkElement control = item.Content as FrameworkElement;
					if (control != null)
					{
						(control as IDeferredLoadControlModel)?.SetVisibleToUser(true);
						(control.DataContext as IDeferredLoadControlModel)?.SetVisibleToUser(true);
					}
				}
			}
		}

		/// <summary>
		/// Установка обязательных для каждой группы привязок
		/// </summary>
		/// <param name="mainContainer">Группа, для которой необходимо установить привязки</param>
		private static void SetLayoutGroupBindings(LayoutGroup mainContainer)
		{
			// Every group binds to its view model in the same way. Height and Width are two-way,
			// so sizes set by the model and changes from the layout both flow through. Background
			// is one-way, from the model only.
			mainContainer.SetBinding(UIElement.VisibilityProperty, new Binding("IsVisible") { Converter = new BooleanToVisibilityConverter() });
			mainContainer.SetBinding(UIElement.IsEnabledProperty, new Binding("IsEnabled"));
			mainContainer.SetBinding(FrameworkElement.HeightProperty, new Binding("Height") { Mode = BindingMode.TwoWay });
			mainContainer.SetBinding(FrameworkElement.WidthProperty, new Binding("Width") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(Panel.BackgroundProperty, new Binding("Background") { Mode = BindingMode.OneWay });
        }

		/// <summary>
		/// The plain editor model is addressed by the full dotted path, which is the prefix plus
		/// the property name.
		/// </summary>
		private EditorLayoutViewModel GetEditorLayoutViewModel(BaseLayoutViewModel parentViewModel, IRuntimePropertyInfo property, string prefix)
		{
			return new EditorLayoutViewModel(parentViewModel, prefix + property.Name);
		}

		private ReferencePropertyEditorViewModel GetReferencePropertyEditorLayoutViewModel(BaseLayoutViewModel parentViewModel, IRuntimePropertyInfo property, string prefix)
		{
			// The reference editor model gets this factory so it can open forms and selection
			// lists for referenced entities.
			return new ReferencePropertyEditorViewModel(parentViewModel, prefix + property.Name, _securityService, this, 
														_entityManager, _expressionParsing, _uiApplicationService, _expressionEvaluator);
		}

		private ArrayPropertyEditorViewModel GetArrayPropertyEditorLayoutViewModel(BaseLayoutViewModel parentViewModel, IRuntimePropertyInfo property, string prefix)
		{
			// The array editor model also gets this factory, which lets it build forms for the
			// array's elements.
			return new ArrayPropertyEditorViewModel(parentViewModel, prefix + property.Name, this, _entityManager, _expressionParsing, _expressionEvaluator);
		}

		/// <summary>
		/// Получить все доступные элементы layout-а для типа
		/// </summary>
		/// <param name="entityType">Тип сущности</param>
		/// <param name="entityPropertyName">Полное имя свойства</param>
		/// <returns>Список всех доступных элементов layout-а для типа</returns>
		private List<LayoutItem> GetAllAvailableLayoutItemsForType(EntityType entityType, string entityPropertyName = "")
		{
			var result = new List<LayoutItem>();

			// Names built here must match the names used in stored layouts, because ReadFromXML
			// places available items by name.
			foreach (var entityPropertyInfo in entityType.GetSortedNotSystemProperties(_securityService))
			{
				// Embedded properties are flattened into their own properties only when no creator
				// handles them as a whole. Otherwise they become a single item.
				if (entityPropertyInfo.IsEmbeddedProperty() && !_registeredControlsCreator.Where(c => c.CanUseForProperty(entityPropertyInfo)).ToList().Any())
				{
					result.AddRange(GetAllAvailableLayoutItemsForType(entityPropertyInfo.GetDataType(), entityPropertyName + entityPropertyInfo.Name + "."));
					continue;
				}

				// Dots become underscores, as in GetLayoutItemForProperty, so the embedded path
				// Address.City yields the item name Address_City.
				LayoutItem item = new LayoutItem { Name = entityPropertyName.Replace(".", "_") + entityPropertyInfo.Name };
				string description = entityPropertyInfo.GetDescription();
				if (!string.IsNullOrWhiteSpace(description))
				{
					item.ToolTip = description;
				}
				result.Add(item);
			}

			return result;
		}

		/// <summary>
		/// Отображение формы редактирования/просмотра
		/// </summary>
		/// <param name="entityContext">Параметры формы редактирования</param>
		/// <param name="allowEdit">True, если форма с возможностью редактирования</param>
		/// <param name="entity">Сущность</param>
		/// <returns>True, если пользователь указал, что данные актуальны, иначе false</returns>
		public bool VisualizeEntity(IEntityCommandContext entityContext, bool allowEdit, IEntity entity)
		{
			// делаем проверку на то, чтобы 1 и тот же объект не открывался на редактирование и просмотр одновременно
			string idEdit = ControlHelper.GetEntityEditControlId(entity);
			// Edit and view tabs have separate ids per entity, and the requested mode picks which
			// id the new tab will use.
			string idView = ControlHelper.GetEntityViewControlId(entity);
			string desiredId = allowEdit ? idEdit : idView;

			// Duplicate checks apply only to tab display. Dialogs are modal and skip them.
			if (!entityContext.ShowDialog)
			{
				// If the same mode is already open for this entity, that tab is brought forward
				// and nothing new is opened.
				if (_uiApplicationService.IsControlShowed(desiredId))
				{
					_uiApplicationService.ActivateControl(desiredId);
					return false;
				}

				// The editor is not opened while a viewer of the same entity is open, and the
				// reverse holds too. The other tab is activated and a message explains why.
				if (allowEdit && _uiApplicationService.IsControlShowed(idView))
				{
					_uiApplicationService.ActivateControl(idView);
					_uiApplicationService.ShowMessageDialog(Properties.Resources.EditorForm_ViewerOpenedAlready, Properties.Resources.EditorForm_Editing);
					return false;
				}
				if (!allowEdit && _uiApplicationService.IsControlShowed(idEdit))
				{
					_uiApplicationService.ActivateControl(idEdit);
					_uiApplicationService.ShowMessageDialog(Properties.Resources.EditorForm_EditorOpenedAlready, Properties.Resources.EditorForm_Viewing);
					return false;
				}
			}

			string title;
			// The title is the custom title when one is given. Otherwise it is the entity's text,
			// or DisplayName [UID] when that text is empty.
			if (!string.IsNullOrEmpty(entityContext.CustomTitle))
			{
				title = entityContext.CustomTitle;
			}
			else
			{
				string entityViewModelName = entity.ToString();
				string id = !string.IsNullOrEmpty(entityViewModelName)
								? entityViewModelName
								: string.Format("{0} [{1}]", entity.EntityType.DisplayName, entity.UID);
				// New entities of non-additional types are titled as adding plus the type caption.
				// All others are titled as editing or viewing plus the id from above.
				title = entity.IsNew && !entity.EntityType.IsAdditionalEntityType() ? string.Format("{0} ", Properties.Resources.EditorForm_Adding) + entity.EntityType.GetCaption()
				: allowEdit ? string.Format("{0} ", Properties.Resources.EditorForm_Editing) + id
				: string.Format("{0} ", Properties.Resources.EditorForm_Viewing) + id;
			}
			ImageSource image = entityContext.CustomIcon ?? UIObjectInfo.GetInfo(entity).Icon;
			// OnRead triggers flagged for the requested mode run on this one entity before
			// anything is shown, including when a custom editor or viewer takes over.
			_triggersService.GetAllTriggersForTypeWithInheritance(entity.EntityType)
							.OfType<IOnReadTrigger>()
							.Where(it => (allowEdit && it.Edit) || (!allowEdit && it.Read))
							.ForEach(it => it.RunTriggerActions(entity.EntityType, new List<IEntity> { entity}, _expressionEvaluator, _entityManager));

			// проверяем открываем ли в форме редактирования или просмотрщике
			if (allowEdit)
			{
				// The first registered custom editor for the type replaces the generated form
				// completely.
				IRuntimeEditor editor = _editorsRepository.GetEditors(entity.EntityType).FirstOrDefault();
				if (editor != null)
				{
					var add = entityContext as EntityAddCommandContext;
					// Only add contexts pass an expression to the custom editor. All other
					// contexts pass Expression.Empty.
					var expression = add != null ? add.Expression : Expression.Empty;
					UIElement element = editor.GetEditor(entity, expression, entityContext.ParentRefreshableControl);
					if (element == null)
					{
						return false;
					}
					// The dialog is shown again until GetEditResult allows leaving. For example, a
					// validation error returns false and the editor reappears with its current
					// data.
					while (true)
					{
						bool dialogResult;
						if (element is Window)
						{
							// A Window is shown as a WPF dialog, and only a true result counts as
							// confirmation.
							dialogResult = _uiApplicationService.ShowWpfDialog(element as Window) == true;
						}
						else
						{
							dialogResult = _uiApplicationService.ShowDialog(
								element,
								title,
								ButtonsType.StartThree,
								true,
								false,
								icon: image,
								appCommandService: _appCommandService) == DalritorDialogResult.Yes;
						}

						bool isDataValid;
						// Once leaving is allowed, isDataValid tells the caller whether the entity
						// was confirmed and not rolled back.
						if (GetEditResult(entityContext, dialogResult, entity, out isDataValid))
						{
							return isDataValid;
						}
					}
				}
			}
			else
			{
				// The first registered custom viewer replaces the read-only generated form.
				IRuntimeViewer viewer = _viewersRepository.GetViewers(entity.EntityType).FirstOrDefault();
				if (viewer != null)
				{
					UIElement element = viewer.GetViewer(entity);
					if (element == null)
					{
						return false;
					}
					if (element is Window)
					{
						return _uiApplicationService.ShowWpfDialog(element as Window) == true;
					}
					if (entityContext.ShowDialog)
					{ 
						return _uiApplicationService.ShowDialog(element, title, ButtonsType.Close, true, false, icon: image, appCommandService: _appCommandService) == DalritorDialogResult.Yes;
					}
					// A viewer shown as a tab returns false at once, because there is no user
					// answer to report.
					_uiApplicationService.ShowControlOnTab(desiredId, element, title, true, image, true);
					return false;
				}
			}

			LayoutControl layout;
			// The edit control is created before the form, because it is the parent control passed
			// into the form builders.
			EntityEditControl mainControl = new EntityEditControl();
			// The form is read-only when editing is not allowed. A stored or custom layout is
			// tried before the generated one.
			layout = GetEditorForm(entity, mainControl, !allowEdit, entityContext.CustomEditorForm);

			// Both form builders set a LayoutControlViewModel as the DataContext, so this cast
			// holds for either path.
			LayoutControlViewModel model = (LayoutControlViewModel)layout.DataContext;
            // The warning expression is passed only when the context asks for warnings on failed
            // expressions; otherwise null is passed.
            EntityEditControlViewModel editControlModel = new EntityEditControlViewModel(entity, entityContext.CustomTitle, allowEdit,
				entityContext.ParentRefreshableControl, _uiApplicationService, _expressionEvaluator, _expressionParsing, model,
                _uiEntityManager, _expressionConverter, entityContext.FormDataType, _expressionValidator, entityContext.NeedValidate, entityContext.NeedSave,
                entityContext.WarningOnExpressionFailed ? entityContext.Expression : null, entityContext.OnBeforeSave);
			mainControl.DataContext = editControlModel;

            // Grid row 1 of the edit control's layout container holds the form.
            layout.SetValue(Grid.RowProperty, 1);
            mainControl.LayoutContainer.Children.Add(layout);

			// показываем диалог или на вкладку
			if (entityContext.ShowDialog)
			{
				mainControl.ShowMainCategoryAsDefault = true;
				while (true)
				{
					// Buttons depend on the context. NeedRevert with NeedSave shows three buttons,
					// NeedRevert alone shows yes and no, and otherwise only OK is shown. Only the
					// Yes result counts as confirmation.
					bool dialogResult = _uiApplicationService.ShowDialog(
						mainControl,
						title,
						entityContext.NeedRevert ? (entityContext.NeedSave ? ButtonsType.StartThree : ButtonsType.YesNo) : ButtonsType.Ok,
						true,
						false,
						icon: image,
						appCommandService: _appCommandService) == DalritorDialogResult.Yes;

					bool isDataValid;
					if (GetEditResult(entityContext, dialogResult, entity, out isDataValid))
					{
						return isDataValid;
					}
				}
			}
			
			// Tabs are not modal, so this path always returns false.
			_uiApplicationService.ShowControlOnTab(desiredId, mainControl, title, true, image, true);
			return false;
		}

		/// <summary>
		/// Показать окно выбора сущностей из репозитория
		/// </summary>
		/// <param name="entitiesRepository">Репозиторий</param>
		/// <param name="selectMode">Режим выбора</param>
		/// <param name="selectedValues">Выбранные значения</param>
		/// <param name="displayProperty">Отображаемое свойство</param>
		/// <param name="parentPropertyInfo">Свойство для родительской сущности</param>
		/// <param name="showOnlyDisplayProperty">Показывать только отображаемое свойства</param>
		/// <param name="searchEnabled">Искать ли грид при вводе текста в окошко поиска</param>
		/// <param name="loadManually">True, если грид будет загружаться ручным нажатием кнопки "Применить", иначе - false</param>
		/// <param name="showSettings">True - показывать grid с настройками, false - не показывать</param>
		/// <param name="loadImmediately">Загружать грид сразу или нет</param>
		/// <param name="customTitle">Заголовок формы</param>
		/// <returns>Выбранные сущности или null, если при выборе что-то пошло не так</returns>
		public EntitySelection SelectEntitiesFromList(IEntitiesRepository<IEntity> entitiesRepository, MultiSelectMode selectMode, IEnumerable<IEntity> selectedValues, 
													  IRuntimePropertyInfo displayProperty, IRuntimePropertyInfo parentPropertyInfo, bool showOnlyDisplayProperty,
													  bool searchEnabled, bool loadManually, bool showSettings, bool loadImmediately, string customTitle = null)
		{
			// The parent property reaches the grid model only in the compact display-property
			// mode.
			var viewModel = _entitiesGridFactory.CreateEntitiesGridViewModel(entitiesRepository, entitiesRepository.SupportAsync, loadImmediately, displayProperty, 
				showOnlyDisplayProperty ? parentPropertyInfo : null);
			viewModel.SelectionMode = selectMode;
			viewModel.AllowSetCurrentData = false;
			viewModel.SettingsPanelVisible = showSettings;
			viewModel.LoadManually = loadManually;
			// Shows the repository's Top limit, or a fixed text when no limit is set.
			viewModel.MaxCountStr = entitiesRepository.Settings.Top?.ToString() ?? "Все";
			var gridControl = _entitiesGridFactory.CreateStandardGrid(entitiesRepository, viewModel);

			if (showOnlyDisplayProperty)
			{
				// With a parent property, the compact mode shows a tree, nesting rows by ParentUid
				// under Uid and expanding every node.
				if (parentPropertyInfo != null)
				{
					gridControl.MainEntitiesGridControl.View = new TreeListView
					{
						ParentFieldName = "ParentUid",
						KeyFieldName = "Uid",
						AllowBestFit = true,
						AutoWidth = true,
						AllowEditing = false,
						AutoExpandAllNodes = true
					};
				}
				// для исключения возможности произвести наполнение в списке из подчиненного грида
				gridControl.MainEntitiesGridControl.CurrentListView = null;

				// The compact mode replaces all columns with just an image column and a name
				// column captioned with the display property.
				gridControl.MainEntitiesGridControl.Columns.Clear();
				gridControl.MainEntitiesGridControl.Columns.Add(new GridColumn
				{
					Name = "Image",
					FieldName = "Image",
					Header = "",
					FixedWidth = true,
					Width = 20,
					EditSettings = new ImageEditSettings { Stretch = System.Windows.Media.Stretch.None }
				});
				gridControl.MainEntitiesGridControl.Columns.Add(new GridColumn
				{
					Name = "Name",
					FieldName = "Name",
					Header = displayProperty.Caption
				});
			}

			// добавляем сохранение выделенных элементов
			gridControl.ViewModel.SelectedItems.Clear();
			if (selectedValues != null)
			{
				// Preselects the given values after clearing the grid's current selection, so no
				// earlier selection remains.
				gridControl.ViewModel.SelectItems(selectedValues);
			}

			if (searchEnabled)
			{
				// Turns on always-visible search and filter panels, so the user can narrow the
				// list before choosing.
				gridControl.MainEntitiesGridControl.View.ShowFilterPanelMode = ShowFilterPanelMode.ShowAlways;
				gridControl.MainEntitiesGridControl.View.ShowSearchPanelFindButton = true;
				gridControl.MainEntitiesGridControl.View.SearchPanelFindMode = DevExpress.Xpf.Editors.FindMode.Always;
				gridControl.MainEntitiesGridControl.View.ShowSearchPanelMode = ShowSearchPanelMode.Always;
			}

			var result = _uiApplicationService.ShowDialog(
				gridControl,
				customTitle ?? "Выберите из списка",
				ButtonsType.StartThree,
				true,
				false,
				false,
				icon: ImageResourceHelper.GetImage("Image/new_dalritor/List_select_16.png", "Dalritor.Common.Resource"));

			// Yes returns a successful selection with the grid's selected items. Any other answer
			// returns a failed selection with null.
			return result == DalritorDialogResult.Yes ? new EntitySelection(true, gridControl.ViewModel.SelectedItems) : new EntitySelection(false, null);
		}

		/// <summary>
		/// Обработка результата после редактирования сущности
		/// </summary>
		/// <param name="entityContext">Параметры контекста сущности</param>
		/// <param name="result">True, если сказано сохранять, иначе - false</param>
		/// <param name="entity">Сущность</param>
		/// <param name="visualizeEntity">Указывает, что необходимо отобразить View сущности</param>
		/// <returns>True - если можно выйти из EditForm, false - если пользователь отказался выходить или валидация выявила ошибки</returns>
		private bool GetEditResult(IEntityCommandContext entityContext, bool result, IEntity entity, out bool visualizeEntity)
		{
			// проверяем результат --> нужно ли сохраняться?
			if (result)
			{
				// если не новый и не изменен и не удален --> выходим со всеми PositiveResult (т.е. dataContext.MainEntity true)
				if (!entity.IsChanged && !entity.IsNew || entity.IsDeleted)
				{
					// Precedence makes this (not changed and not new) or deleted. Such an entity
					// needs no save, so the dialog closes and is reported as confirmed.
					visualizeEntity = true;
					return true;
				}

                // Validation runs only when the context asks for it. Errors and warnings are
                // gathered in the broken-rule arguments.
                if (entityContext.NeedValidate)
				{					
					BrokenRuleArgs brokenRuleResult = new BrokenRuleArgs();
					if (!entity.Validate(_expressionEvaluator, _expressionParsing, _expressionConverter, _expressionValidator, brokenRuleResult))
					{
						// ошибка --> информируем, что данные не могут быть сохранены
						if (brokenRuleResult.IsError)
						{
							// An error blocks leaving. The false return makes the caller show the
							// dialog again.
							_uiApplicationService.ShowError(brokenRuleResult.Description);
							visualizeEntity = false;
							return false;
						}
						// предупреждение --> информируем, и спрашиваем нужно ли сохраниться
						if (brokenRuleResult.IsWarning)
						{
							string message = brokenRuleResult.Description + Environment.NewLine + Resources.Validation_ContinueSaving;
							DalritorDialogResult answer = _uiApplicationService.ShowMessageDialog(message, Resources.Validation_ContinueSaving, ButtonsType.YesNo,
																							 IconType.Question);
							// A warning lets saving go on only if the user answers Yes or Ignore.
							// Any other answer reopens the dialog. A failed validation that is
							// neither an error nor a warning goes straight on to save.
							if (answer != DalritorDialogResult.Yes && answer != DalritorDialogResult.Ignore)
							{
								visualizeEntity = false;
								return false;
							}
						}
					}
				}

				if (entityContext.NeedSave)
				{
					// Saving happens only when the context asks for it, and the context's refresh
					// flag is passed along.
					_uiEntityManager.SaveEntity(entity, entityContext.NeedRefresh);
				}
				visualizeEntity = true;
				return true;
			}
			// если нет, то отменяем всё (entity.RejectChanges)
			entity.RejectChanges();
			visualizeEntity = false;
			return true;
		}

		/// <summary>
		/// Обработчик слабых событий
		/// </summary>
		/// <param name="managerType">Тип менеджера слабого события</param>
		/// <param name="sender">Контрол, породивший событие</param>
		/// <param name="e">Параметры события</param>
		/// <returns>True - если событие обработано, false - если событие не обработано</returns>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			// For a group expansion, the expanded group itself is checked for visibility and its
			// children initialised.
			if (managerType == typeof(GroupExpandedEventManager))
			{
				var layoutGroup = sender as LayoutGroup;
				if (layoutGroup != null)
				{
					ChangeVisibilityOfChildElements(layoutGroup);
				}
				return true;
			}

			// For a tab change, the newly selected tab child is checked for visibility and
			// initialised.
			if (managerType == typeof(GroupSelectedTabChildChangedEventManager))
			{
				var valChangedEventArgs = e as ValueChangedEventArgs<FrameworkElement>;
				if (valChangedEventArgs != null)
				{
					ChangeVisibilityOfChildElements(valChangedEventArgs.NewValue);
				}
				return true;
			}

			// Events from any other manager are reported as not handled.
			return false;
		}
	}
}

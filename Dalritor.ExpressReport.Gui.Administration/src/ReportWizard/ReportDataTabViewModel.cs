/*
 * Backs the wizard page where one report data selection is configured: the entity type and child
 * types to read, filter, row count, sort rules, extra properties, catalogs, recursion and, for a
 * report parameter, its default value. A caller first invokes one of the SetTypeData overloads.
 * Each goes through SetType, which rebuilds the child-type tree, the property tree and the
 * expression contexts, and then through SetTypeDataInternal, which loads the saved settings.
 * GetTypeData later packs the edited state into a new ExpressReportTypeData. The page-active and
 * grid-focus flags set by the view decide which list the shared Add, Edit and Remove commands act
 * on, and each change to them goes through UpdateCommands so captions and command states refresh.
 * Editing happens in modal dialogs, and a cancelled dialog leaves the state unchanged.
 */
namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
	using System;
	using System.CodeDom;
	using System.Linq;
	using System.Collections.Generic;
	using DevExpress.Xpf.Ribbon;
	using System.Windows;

	using Dalritor.Core.DataStruct;
	using Dalritor.Core.Common.Common;
	using Dalritor.Core.DataStruct.Activities.Validation;
	using Dalritor.Core.DataStruct.Arrays;
	using Dalritor.Core.DataStruct.CustomModel;
	using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
	using Dalritor.Core.DataStruct.Editors.Expressions;
	using Dalritor.Core.DataStruct.EntityFilter;
	using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
	using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers;
	using Dalritor.Core.DataStruct.Helpers;
	using static Dalritor.Core.DataStruct.RetrieveOptions;
	using Dalritor.Core.DataStruct.Services;
	using Dalritor.Core.Common.Collections;
	using Dalritor.Core.Common.Interfaces;
	using Dalritor.ExpressionEditor;
	using Dalritor.Wpf.Controls.Controls;
	using Dalritor.Wpf.Controls.Converters;
	using Dalritor.Wpf.Controls.DataStruct.Commands;
	using Dalritor.Wpf.Controls.DataStruct.Expressions;
	using Dalritor.Wpf.Controls.Core;
	using Dalritor.Wpf.Controls.Dialogs.Model;
	using Dalritor.Wpf.Controls.Grid;
	using Dalritor.Wpf.Controls.DataStruct.Interfaces;
	using Dalritor.Core.Components;
	using CommonResource = Dalritor.Common.Resource.Properties.Resources;
	using PropertiesResources = Dalritor.ExpressReport.Gui.Administration.Properties.Resources;

	/// <summary>
	/// Модель представления для страницы выборки данных.
	/// </summary>
	public class ReportDataTabViewModel : ViewModelBase
	{
		/// <summary>
		/// Holds only the root node of the child-type tree, replaced in SetType; the nodes below it
		/// are reached through ChildTypesMap.
		/// </summary>
		public ObservableList<ReportChildTypeViewModel> ChildTypes { get; } = new ObservableList<ReportChildTypeViewModel>();

		/// <summary>
		/// Every node of the child-type tree, keyed by EntityType.Name and rebuilt by
		/// FillChildTypesMap. The selection read from this map is what feeds the type context and
		/// GetTypeData.
		/// </summary>
		public Dictionary<string, ReportChildTypeViewModel> ChildTypesMap { get; } = new Dictionary<string, ReportChildTypeViewModel>();

		public ObservableList<ReportSortViewModel> Sort { get; } = new ObservableList<ReportSortViewModel>();

		/// <summary>
		/// Top-level rows of the property tree only; nested rows live in each row's Children and
		/// are reached through CommonPropertiesMap.
		/// </summary>
		public ObservableList<ReportCommonPropertyViewModel> CommonProperties { get; } = 
			new ObservableList<ReportCommonPropertyViewModel>();

		/// <summary>
		/// Rows at every depth, keyed by dotted path relative to the selected type. CheckAll,
		/// UncheckAll, SetTypeDataInternal and GetTypeData work on this map, so nested rows count
		/// as well.
		/// </summary>
		public Dictionary<string, ReportCommonPropertyViewModel> CommonPropertiesMap { get; } = 
			new Dictionary<string, ReportCommonPropertyViewModel>();

		/// <summary>
		/// Computed properties of the selection; GetTypeData appends them after the selected common
		/// properties.
		/// </summary>
		public ObservableList<ReportExpressionPropertyViewModel> ExpressionProperties { get; } = 
			new ObservableList<ReportExpressionPropertyViewModel>();

		public ObservableList<ReportCatalogViewModel> Catalogs { get; } = 
			new ObservableList<ReportCatalogViewModel>();

		public ObservableList<ReportRecursionPathViewModel> RecursionPaths { get; } = 
			new ObservableList<ReportRecursionPathViewModel>();

		private readonly IExpressionParsing _expressionParsing;
		private readonly IExpressionEditorFactory _expressionEditorFactory;
		private readonly IEntityManager _entityManager;
		private readonly IExpressReportCreator _expressReportCreator;

		private readonly IDataStructService _dataStructService;
		private readonly IEntitiesGridFactory _entitiesGridFactory;
		private readonly IListViewSettingsService _listViewSettingsService;
		private readonly IEntityCommandFactory _entityCommandFactory;
		private readonly IUIApplicationService _uiService;
		private readonly IReportWizardFormFactory _reportWizardFormFactory;
		private readonly IExpressionConverter _expressionConverter;
		private readonly IEntityIconTable _entityIconTable;
		private readonly IExpressionValidator _expressionValidator;

		/// <summary>
		/// Report being edited; it is put into each new ExpressReportTypeData created here, so
		/// nested data carries the same report.
		/// </summary>
		private ExpressReport _report;
		/// <summary>
		/// Set only by the parameter overload of SetTypeData. When it is non-null, SetType and
		/// ChildTypeSelectionChanged also rebuild the parameters type and the default-value
		/// converter, and the default-value editors read its Key.
		/// </summary>
		private ReportParameterEditViewModel _parameter;
		/// <summary>
		/// Context of the enclosing selection; null for parameter data, where SetType instead roots
		/// the context at the selected type with the parameters type.
		/// </summary>
		private EntityTypeContext _ownerTypeContext;
		/// <summary>
		/// Context whose This is the selected type. It is mutable so ChildTypeSelectionChanged can
		/// replace its child types in place, and it is the DataSourceEntityTypes object given to
		/// new properties and catalogs.
		/// </summary>
		private MutableEntityTypeContext _thisTypeContext;

		/// <summary>
		/// Entity type built from the report's parameters; the default-value context and the root
		/// formula context are based on it.
		/// </summary>
		private EntityType _reportParametersType;
		private EntityTypeContext _reportParametersTypeContext;

		/// <summary>
		/// Invoked after the common-property selection changes through EditCommonProperty, CheckAll
		/// or UncheckAll; it may be left null.
		/// </summary>
		public Action OnSelectionChanged;

		private string _defaultValue;
		private bool _isMandatory;
		private string _expression;
		private int _count;
		private string _filter;

		private ReportSortViewModel _currentSort;
		private ReportCommonPropertyViewModel _currentCommonProperty;
		private ReportExpressionPropertyViewModel _currentExpressionProperty;
		private ReportCatalogViewModel _currentCatalog;

		private bool _recursion;
		private string _recursionCondition;
		private ReportRecursionPathViewModel _currentRecursionPath;

		private bool _isRefOptionsEnabled;

		/// <summary>
		/// Set by the view as tabs are switched; each setter calls UpdateCommands because the
		/// command predicates and CurrentEditCaption read these flags.
		/// </summary>
		private bool _isDefaultValuePageActive;
		private bool _isFormulaPageActive;
		private bool _isRestrictionsPageActive;
		private bool _isHierarchyPageActive;
		private bool _isSortPageActive;
		private bool _isPropertiesPageActive;
		private bool _isCatalogsPageActive;
		private bool _isRecursionPathsPageActive;

		/// <summary>
		/// Focus of the two grids on the properties page; it decides whether Add, Edit and Remove
		/// act on common or on expression properties.
		/// </summary>
		private bool _isCommonPropertiesGridFocused;
		private bool _isExpressionPropertiesGridFocused;

		/// <summary>
		/// Display converters for the stored expression strings, each bound to the context the
		/// expression is written in.
		/// </summary>
		private ExpressionSystemToDisplayConverter _defaultValueExpressionConverter;
		private ExpressionSystemToDisplayConverter _filterExpressionConverter;
		private ExpressionSystemToDisplayConverter _formulaExpressionConverter;

		public ReportDataTabViewModel(
			IReportWizardFormFactory reportWizardFormFactory,
			IExpressionParsing expressionParsing,
			IExpressionEditorFactory expressionEditorFactory,
			IEntityManager entityManager,
			IExpressReportCreator expressReportCreator,
			IDataStructService dataStructService,
			IEntitiesGridFactory entitiesGridFactory,
			IListViewSettingsService listViewSettingsService,
			IEntityCommandFactory entityCommandFactory,
			IUIApplicationService uiService,
			IExpressionConverter expressionConverter,
			IEntityIconTable entityIconTable,
			IExpressionValidator expressionValidator)
		{
			_expressionParsing = expressionParsing;
			_expressionEditorFactory = expressionEditorFactory;
			_entityManager = entityManager;
			_expressReportCreator = expressReportCreator;
			_dataStructService = dataStructService;
			_entitiesGridFactory = entitiesGridFactory;
			_listViewSettingsService = listViewSettingsService;
			_entityCommandFactory = entityCommandFactory;
			_uiService = uiService;
			_expressionConverter = expressionConverter;
			_reportWizardFormFactory = reportWizardFormFactory;
			_entityIconTable = entityIconTable;
			_expressionValidator = expressionValidator;

			// Add, Edit, Remove and the two move commands are gated by the Is*Enabled predicates,
			// which UpdateCommands re-queries; the commands below have no predicate and can always
			// execute.
			AddCommand = new RelayCommand(Add, () => IsAddEnabled);
			EditCommand = new RelayCommand(Edit, () => IsEditEnabled);
			RemoveCommand = new RelayCommand(Remove, () => IsRemoveEnabled);
			MoveUpCommand = new RelayCommand(MoveUp, () => IsMoveUpEnabled);
			MoveDownCommand = new RelayCommand(MoveDown, () => IsMoveDownEnabled);
			CheckAllCommand = new RelayCommand(CheckAll);
			UncheckAllCommand = new RelayCommand(UncheckAll);
			EditDefaultValueCommand = new RelayCommand(EditDefaultValue);
			EditDefaultValueElementsCommand = new RelayCommand(EditDefaultValueElements);
			EditFilterCommand = new RelayCommand(EditFilter);
			EditExpressionCommand = new RelayCommand(EditExpression);
			EditRecursionConditionCommand = new RelayCommand(EditRecursionCondition);

			// The array-elements editor stays hidden until SetType sees an array parameter.
			DefaultValueElementsVisibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Установить тип - основной объект выборки
		/// </summary>
		/// <param name="thisType">тип</param>
		/// <param name="isArray">прнизнак - является ли тип массивом</param>
		public void SetType(EntityType thisType, bool isArray)
		{
			// Captured before the context is replaced, to decide whether settings tied to the old
			// type's child types must be dropped.
			var oldThisType = _thisTypeContext?.This;

			// Reference options are offered only for types that are not simple entity types.
			IsRefOptionsEnabled = !DalritorEntityTypeHelper.IsSimpleEntityType(thisType);

			// Если тип изменился, очищаем настройки, зависящие от состава дочерних типов
			if (oldThisType != thisType)
			{
				// A new root node rebuilds the child-type tree and map, every child type starts
				// selected, and sort rules are cleared because they name properties of the old
				// type. With the same type the selection, sort rules and Filter are kept.
				Filter = string.Empty;
				var rootType = new ReportChildTypeViewModel(thisType, ChildTypeSelectionChanged);
				ChildTypes.ReplaceContents(rootType);
				FillChildTypesMap(rootType);

				foreach (var pair in ChildTypesMap)
				{
					pair.Value.IsSelected = true;
				}
				Sort.Clear();
			}
			// These settings are reset on every call, changed type or not. Callers apply saved
			// values afterwards, which is why the SetTypeData overloads set DefaultValue and
			// Expression only after SetType.
			Expression = string.Empty;
			Count = 0;
			Catalogs.Clear();
			Recursion = false;
			RecursionCondition = string.Empty;
			RecursionPaths.Clear();
			// Parameter data only: the parameters type is rebuilt from the current parameter view
			// model, the default-value converter is retargeted at the parameter's expression type,
			// and the default value is cleared.
			if (_parameter != null)
			{
				var parameterPropertyInfo = _parameter.GetParameterViewModel().Parameter;

				_reportParametersType = FakeReportEntityType.GetEntityType(_report, parameterPropertyInfo, _expressReportCreator);
				_reportParametersTypeContext = EntityTypeContext.CreateWithParameters(_reportParametersType, _reportParametersType);

				DefaultValueExpressionConverter = new ExpressionSystemToDisplayConverter(
					_reportParametersTypeContext,
					parameterPropertyInfo.GetPropertyExpressionType(_dataStructService.GetModel()),
					_expressionConverter);

				DefaultValue = string.Empty;
				// DefaultValueElementsVisibility has no notifying setter, so the change is
				// announced by hand.
				DefaultValueElementsVisibility = isArray ? Visibility.Visible : Visibility.Collapsed;
				OnPropertyChanged(nameof(DefaultValueElementsVisibility));
			}

			// Without an owner the context is rooted at the selected type with the parameters type
			// and the currently selected child types; with an owner it extends the owner's
			// context. It must be assigned before the converters below and FillCommonProperties,
			// all of which read _thisTypeContext.
			_thisTypeContext = _ownerTypeContext == null
				? MutableEntityTypeContext.CreateWithParameters(thisType, _reportParametersType, 
					ChildTypesMap.Values.Where(ct => ct.IsSelected).Select(ct => ct.Type).ToArray())
				: new MutableEntityTypeContext(thisType, _ownerTypeContext);

			// Filters are boolean expressions evaluated over the selected type.
			FilterExpressionConverter = new ExpressionSystemToDisplayConverter(
				_thisTypeContext, 
				ExpressionType.GetBooleanType(_dataStructService.GetModel()),
				_expressionConverter);

			// Formulas must produce a value of the selected type and are written in the owner's
			// context, or in the parameters context when there is no owner.
			FormulaExpressionConverter = new ExpressionSystemToDisplayConverter(
				_ownerTypeContext ?? _reportParametersTypeContext, 
				ExpressionType.EntityType(_thisTypeContext.This),
				_expressionConverter);

			// The property tree is rebuilt for the new context; expression properties are cleared
			// and come back only from saved data in SetTypeDataInternal.
			FillCommonProperties(thisType);
			ExpressionProperties.Clear();
		}

		/// <summary>
		/// Loads a report parameter's selection. _parameter and a null owner are set before SetType
		/// so it takes the parameter branch; DefaultValue and IsMandatory are applied after SetType
		/// because it clears the default.
		/// </summary>
		public void SetTypeData(
			ReportParameterEditViewModel parameter, 
			ExpressReportTypeData typeData,
			string defaultValue,
			bool isMandatory,
			ExpressReport report,
			ReportDataCategory dataCategory,
			bool isNew)
		{
			_report = report;
			_parameter = parameter;
			_ownerTypeContext = null;

			var thisType = _parameter.Type;
			SetType(thisType, _parameter.IsArray);

			DefaultValue = defaultValue;
			IsMandatory = isMandatory;

			SetTypeDataInternal(thisType, typeData, dataCategory, isNew);
		}

		/// <summary>
		/// Loads a nested selection of thisType within ownerTypes. With no parameter, SetType skips
		/// the default-value setup and builds the context from the owner.
		/// </summary>
		public void SetTypeData(
			ExpressReportTypeData typeData,
			EntityType thisType,
			EntityTypeContext ownerTypes,
			ExpressReport report,
			ReportDataCategory dataCategory,
			bool isNew)
		{
			_report = report;
			_parameter = null;
			_reportParametersType = _report.ParametersReportEntityType;

			_ownerTypeContext = ownerTypes;

			SetType(thisType, false);

			SetTypeDataInternal(thisType, typeData, dataCategory, isNew);
		}

		/// <summary>
		/// Loads the data of an expression property whose result type is resultType. The formula
		/// text is set after SetType, which clears it, and the other settings are loaded from a
		/// fresh ExpressReportTypeData rather than saved data.
		/// </summary>
		public void SetTypeData(
			ExpressReportExpressionProperty property,
			EntityType resultType,
			EntityTypeContext ownerTypes,
			ExpressReport report,
			ReportDataCategory dataCategory,
			bool isNew)
		{
			_report = report;
			_parameter = null;
			_reportParametersType = _report.ParametersReportEntityType;

			_ownerTypeContext = ownerTypes;

			SetType(resultType, false);
			Expression = property.Expression;

			SetTypeDataInternal(_thisTypeContext.This, new ExpressReportTypeData { Report = _report }, dataCategory, isNew);
		}

		private void SetTypeDataInternal(EntityType thisType, ExpressReportTypeData typeData, ReportDataCategory dataCategory, bool isNew)
		{
			// Only a common parameter calls the first tab a default value; every other category
			// shows it as a formula tab.
			DefaultValueTabHeader = dataCategory == ReportDataCategory.CommonParameter
				? PropertiesResources.Report_DefaultValue : PropertiesResources.Report_Formula;
			// ReportDataCategory is used as bit flags here: a tab is visible when its bit is set
			// in dataCategory.
			DefaultValueTabVisibility = (dataCategory & ReportDataCategory.DefaultValueTab) != 0
				? Visibility.Visible : Visibility.Collapsed;
			ExpressionTabVisibility = (dataCategory & ReportDataCategory.ExpressionProperty) != 0
				? Visibility.Visible : Visibility.Collapsed;
			PropertiesTabVisibility = (dataCategory & ReportDataCategory.PropertiesTab) != 0
				? Visibility.Visible : Visibility.Collapsed;
			RestrictionsTabVisibility = (dataCategory & ReportDataCategory.RestrictionsTab) != 0
				? Visibility.Visible : Visibility.Collapsed;
			HierarchyTabVisibility = (dataCategory & ReportDataCategory.RestrictionsTab) != 0
				? Visibility.Visible : Visibility.Collapsed;
			SortTabVisibility = (dataCategory & ReportDataCategory.SortTab) != 0
				? Visibility.Visible : Visibility.Collapsed;
			CatalogsTabVisibility = (dataCategory & ReportDataCategory.PropertiesTab) != 0
				? Visibility.Visible : Visibility.Collapsed;
			RecursionTabVisibility = (dataCategory & ReportDataCategory.RecursionTab) != 0
				? Visibility.Visible : Visibility.Collapsed;

			// The tab properties are plain auto-properties, so each change is announced to the
			// view here.
			OnPropertyChanged(nameof(DefaultValueTabHeader));
			OnPropertyChanged(nameof(DefaultValueTabVisibility));
			OnPropertyChanged(nameof(ExpressionTabVisibility));
			OnPropertyChanged(nameof(PropertiesTabVisibility));
			OnPropertyChanged(nameof(RestrictionsTabVisibility));
			OnPropertyChanged(nameof(HierarchyTabVisibility));
			OnPropertyChanged(nameof(SortTabVisibility));
			OnPropertyChanged(nameof(CatalogsTabVisibility));
			OnPropertyChanged(nameof(RecursionTabVisibility));

			// Filter and Count come from typeData in every case, replacing what SetType reset.
			Filter = typeData.Filter;
			Count = typeData.Count;

			// For existing data the saved child-type list decides selection: a type is checked
			// only if its name appears in that list. New data keeps whatever SetType left, which
			// is all selected when the type changed.
			if (!isNew)
			{
				foreach (var pair in ChildTypesMap)
				{
					pair.Value.IsSelected = typeData.ChildTypes.Any(t => t.TypeName == pair.Key);
				}
				if (_parameter != null)
				{
					// Existing parameters rebuild the default-value context from
					// OriginalParameter, whereas SetType used the edited parameter view model.
					var parameterPropertyInfo = _parameter.OriginalParameter;

					_reportParametersType =
						FakeReportEntityType.GetEntityType(_report, parameterPropertyInfo, _expressReportCreator);
					_reportParametersTypeContext =
						EntityTypeContext.CreateWithParameters(_reportParametersType, _reportParametersType);

					DefaultValueExpressionConverter = new ExpressionSystemToDisplayConverter(
						_reportParametersTypeContext,
						parameterPropertyInfo.GetPropertyExpressionType(_dataStructService.GetModel()),
						_expressionConverter);
				}
			}

			// Saved sort rules whose property is not found on thisType are dropped; saved rules on
			// two properties of which only one still exists give a single row.
			Sort.ReplaceContents(typeData.Sort
				.Where(s => thisType.GetProperty(s.PropertyName) != null)
				.Select(s => new ReportSortViewModel(new CombinedEntityPropertyInfo(thisType, s.PropertyName), s.Order)));

			// Saved common properties mark and fill the matching row by path. Keys missing from
			// the rebuilt tree are ignored, so they are absent from the next GetTypeData.
			foreach (var property in typeData.Properties.OfType<ExpressReportCommonProperty>())
			{
				if (CommonPropertiesMap.ContainsKey(property.Key))
				{
					CommonPropertiesMap[property.Key].IsSelected = true;
					CommonPropertiesMap[property.Key].TypeData = property.TypeData;
					CommonPropertiesMap[property.Key].RelationName = property.RelationName;
				}
			}

			// Expression properties, catalogs and recursion paths are wrapped in new view models,
			// replacing whatever the lists held.
			ExpressionProperties.ReplaceContents(typeData.Properties
				.OfType<ExpressReportExpressionProperty>()
				.Select(p => new ReportExpressionPropertyViewModel(p, _expressionConverter)));

			Catalogs.ReplaceContents(typeData.Catalogs
				.Select(c => new ReportCatalogViewModel(c, _expressionParsing, _expressionConverter)));

			Recursion = typeData.Recursion;
			RecursionCondition = typeData.RecursionCondition;
			RecursionPaths.ReplaceContents(typeData.RecursionPaths.Select(r => new ReportRecursionPathViewModel(r)));
		}

		#region WhatData

		/// <summary>
		/// Clears first so nodes of a previous type do not linger, then walks the tree depth-first
		/// from the root.
		/// </summary>
		private void FillChildTypesMap(ReportChildTypeViewModel rootType)
		{
			ChildTypesMap.Clear();
			InternalFillChildTypesMap(rootType);
		}

		private void InternalFillChildTypesMap(ReportChildTypeViewModel rootType)
		{
			// Dictionary.Add throws on a repeated key, so each type name may occur only once in
			// the tree.
			ChildTypesMap.Add(rootType.Type.Name, rootType);
			foreach (var child in rootType.Children)
			{
				InternalFillChildTypesMap(child);
			}
		}

		/// <summary>
		/// Rows are created with _thisTypeContext, so SetType calls this only after assigning the
		/// context.
		/// </summary>
		private void FillCommonProperties(EntityType thisType)
		{
			CommonProperties.Clear();
			CommonPropertiesMap.Clear();
			InternalFillCommonProperties(thisType, thisType, string.Empty, CommonProperties);
		}

		/// <summary>
		/// Walks curType's properties in caption order and builds paths relative to thisType: a
		/// property Address found under path Customer gets the path "Customer.Address". Each row
		/// goes into the given list, which below the top level is the parent row's Children, and
		/// into the flat map. Only properties whose type is an additional entity type are descended
		/// into.
		/// </summary>
		private void InternalFillCommonProperties(EntityType thisType, EntityType curType, string path, ObservableList<ReportCommonPropertyViewModel> list)
		{
			foreach (var property in curType.GetProperties().OrderBy(p => p.GetCaption()))
			{
				var newPath = string.IsNullOrEmpty(path) ? property.Name : path + "." + property.Name;
				var propertyView = new ReportCommonPropertyViewModel(
					new CombinedEntityPropertyInfo(thisType, newPath), _thisTypeContext, new ExpressReportTypeData { Report = _report });
				list.Add(propertyView);
				CommonPropertiesMap.Add(newPath, propertyView);
				if (property.PropertyType.IsAdditionalEntityType())
				{
					InternalFillCommonProperties(thisType, property.PropertyType, newPath, propertyView.Children);
				}
			}
		}

		/// <summary>
		/// Builds a new snapshot of the page: selected child types by name, sort rules by property
		/// name and order, selected common properties at any depth followed by all expression
		/// properties, then catalogs and recursion settings. Each common property gets the page's
		/// own _thisTypeContext object as DataSourceEntityTypes.
		/// </summary>
		public ExpressReportTypeData GetTypeData()
		{
			return new ExpressReportTypeData
			{
				Report = _report,
				Filter = Filter,
				Count = Count,
				ChildTypes = new List<ExpressReportChildType>(
					ChildTypesMap.Where(it => it.Value.IsSelected)
						.Select(it => new ExpressReportChildType {TypeName = it.Key, Model = _dataStructService.GetModel()})),
				Sort = new List<ExpressReportSortProperty>(
					Sort.Select(it => new ExpressReportSortProperty {PropertyName = it.Property.Name, Order = it.Order})),
				Properties = new List<ExpressReportProperty>(
					CommonPropertiesMap.Where(it => it.Value.IsSelected)
						.Select(it => new ExpressReportCommonProperty()
						{
							Key = it.Key,
							DataSourceEntityTypes = _thisTypeContext,
							TypeData = it.Value.TypeData,
							RelationName = it.Value.RelationName
						})
						.Concat<ExpressReportProperty>(ExpressionProperties.Select(it => it.Property))),
				Catalogs = new List<ExpressReportCatalog>(
					Catalogs.Select(it => it.Catalog)),
				Recursion = Recursion,
				RecursionCondition = RecursionCondition,
				RecursionPaths = new List<ExpressReportRecursionPath>(
					RecursionPaths.Select(it => it.RecursionPath))
			};
		}

		#endregion

		#region BasicData

		/// <summary>
		/// Значение по умолчанию
		/// </summary>
		public string DefaultValue
		{
			get { return _defaultValue; }
			// null is stored as an empty string; EditDefaultValue and EditDefaultValueElements
			// parse this text.
			set { SetPropertyValue(ref _defaultValue, value ?? string.Empty); }
		}

		/// <summary>
		/// Обязательный ли параметр выборки
		/// </summary>
		public bool IsMandatory
		{
			get { return _isMandatory; }
			set { SetPropertyValue(ref _isMandatory, value); }
		}

		/// <summary>
		/// Выражение формулы
		/// </summary>
		public string Expression
		{
			get { return _expression; }
			set { SetPropertyValue(ref _expression, value); }
		}

		public int Count
		{
			get { return _count; }
			set { SetPropertyValue(ref _count, value); }
		}

		/// <summary>
		/// Полное выражение фильтра
		/// </summary>
		public string Filter
		{
			get { return _filter; }
			// null is stored as an empty string, which SetType also writes when the type changes.
			set {SetPropertyValue(ref _filter, value ?? string.Empty); }
		}

		#endregion

		#region ChildTypes

		/// <summary>
		/// Callback handed to the root child-type node in SetType. It pushes the current selection
		/// into the live context, and the ?. covers calls made before the first SetType has built
		/// one. For parameter data the parameters type and default-value converter are rebuilt as
		/// in SetType.
		/// </summary>
		private void ChildTypeSelectionChanged()
		{
			_thisTypeContext?.SetChildTypes(0, ChildTypesMap.Values.Where(ct => ct.IsSelected).Select(ct => ct.Type).ToArray());
			if (_parameter != null)
			{
				var parameterPropertyInfo = _parameter.GetParameterViewModel().Parameter;

				_reportParametersType = FakeReportEntityType.GetEntityType(_report, parameterPropertyInfo, _expressReportCreator);
				_reportParametersTypeContext = EntityTypeContext.CreateWithParameters(_reportParametersType, _reportParametersType);

				DefaultValueExpressionConverter = new ExpressionSystemToDisplayConverter(
					_reportParametersTypeContext,
					parameterPropertyInfo.GetPropertyExpressionType(_dataStructService.GetModel()),
					_expressionConverter);
			}
		}

		#endregion

		#region Sort

		public ReportSortViewModel CurrentSort
		{
			get { return _currentSort; }
			set
			{
				// Setting the current item refreshes the commands, because edit, remove and move
				// availability depend on it.
				SetPropertyValue(ref _currentSort, value);
				UpdateCommands();
			}
		}

		#endregion

		#region Properties

		public ReportCommonPropertyViewModel CurrentCommonProperty
		{
			get { return _currentCommonProperty; }
			set
			{
				SetPropertyValue(ref _currentCommonProperty, value);
				UpdateCommands();
			}
		}

		public ReportExpressionPropertyViewModel CurrentExpressionProperty
		{
			get { return _currentExpressionProperty; }
			set
			{
				SetPropertyValue(ref _currentExpressionProperty, value);
				UpdateCommands();
			}
		}

		#endregion

		#region Catalog

		public ReportCatalogViewModel CurrentCatalog
		{
			get { return _currentCatalog; }
			set
			{
				SetPropertyValue(ref _currentCatalog, value);
				UpdateCommands();
			}
		}

		#endregion

		#region Recursion

		public bool Recursion
		{
			get { return _recursion; }
			set
			{
				// IsAddEnabled, IsEditEnabled and IsRemoveEnabled require Recursion on the
				// recursion-paths page, so toggling it refreshes the commands.
				SetPropertyValue(ref _recursion, value);
				UpdateCommands();
			}
		}

		/// <summary>
		/// Условие рекурсии
		/// </summary>
		public string RecursionCondition
		{
			get { return _recursionCondition; }
			set { SetPropertyValue(ref _recursionCondition, value); }
		}

		/// <summary>
		/// Путь рекурсии
		/// </summary>
		public ReportRecursionPathViewModel CurrentRecursionPath
		{
			get { return _currentRecursionPath; }
			set
			{
				SetPropertyValue(ref _currentRecursionPath, value);
				UpdateCommands();
			}
		}

		#endregion

		/// <summary>
		/// Признак доступности иконок спец. настроек выборки
		/// </summary>
		public bool IsRefOptionsEnabled
		{
			get { return _isRefOptionsEnabled; }
			set { SetPropertyValue(ref _isRefOptionsEnabled, value); }
		}

		/// <summary>
		/// These properties raise no notification of their own; SetType and SetTypeDataInternal
		/// announce their changes explicitly.
		/// </summary>
		public string DefaultValueTabHeader { get; set; }
		public Visibility DefaultValueTabVisibility { get; set; }
		public Visibility ExpressionTabVisibility { get; set; }
		public Visibility PropertiesTabVisibility { get; set; }
		public Visibility RestrictionsTabVisibility { get; set; }
		public Visibility HierarchyTabVisibility { get; set; }
		public Visibility SortTabVisibility { get; set; }
		public Visibility CatalogsTabVisibility { get; set; }
		public Visibility RecursionTabVisibility { get; set; }
		public Visibility DefaultValueElementsVisibility { get; set; }

		/// <summary>
		/// Tests the page flags in a fixed order and returns the first match, so if two flags were
		/// true at once the earlier one wins; with none active the caption is empty.
		/// </summary>
		public string CurrentEditCaption
		{
			get
			{
				if (IsDefaultValuePageActive)
					return DefaultValueTabHeader;
				if (IsFormulaPageActive)
					return PropertiesResources.Report_Formula;
				if (IsRestrictionsPageActive)
					return PropertiesResources.Report_Restrictions;
				if (IsPropertiesPageActive)
					return PropertiesResources.Report_Properties;
				if (IsHierarchyPageActive)
					return PropertiesResources.Report_Hierarchy;
				if (IsSortPageActive)
					return PropertiesResources.Report_Sort;
				if (IsCatalogsPageActive)
					return PropertiesResources.Report_Catalogs;
				if (IsRecursionPathsPageActive)
					return PropertiesResources.Report_RecursionPaths;
				return string.Empty;
			}
		}

		public RibbonPageCategory RibbonPageCategory { get; set; }

		/// <summary>
		/// Refresh for everything derived from page flags and selections: raises PropertyChanged
		/// for the computed properties, which have no setters, and makes the gated commands
		/// re-query CanExecute.
		/// </summary>
		public void UpdateCommands()
		{
			OnPropertyChanged(nameof(IsAdditionalGroupVisible));
			OnPropertyChanged(nameof(CurrentEditCaption));
			OnPropertyChanged(nameof(IsAddEnabled));
			OnPropertyChanged(nameof(IsEditEnabled));
			OnPropertyChanged(nameof(IsRemoveEnabled));

			AddCommand.OnCanExecuteChanged();
			EditCommand.OnCanExecuteChanged();
			RemoveCommand.OnCanExecuteChanged();
			MoveUpCommand.OnCanExecuteChanged();
			MoveDownCommand.OnCanExecuteChanged();
			CheckAllCommand.OnCanExecuteChanged();
			UncheckAllCommand.OnCanExecuteChanged();
		}

		/// <summary>
		/// True on the sort page or with the common-properties grid focused, the two views the move
		/// commands and the check/uncheck commands act on.
		/// </summary>
		public bool IsAdditionalGroupVisible => IsSortPageActive || IsCommonPropertiesGridFocused;

		public bool IsDefaultValuePageActive
		{
			get { return _isDefaultValuePageActive; }
			set
			{
				SetPropertyValue(ref _isDefaultValuePageActive, value);
				UpdateCommands();
			}
		}

		public bool IsFormulaPageActive
		{
			get { return _isFormulaPageActive; }
			set
			{
				SetPropertyValue(ref _isFormulaPageActive, value);
				UpdateCommands();
			}
		}

		public bool IsRestrictionsPageActive
		{
			get { return _isRestrictionsPageActive; }
			set
			{
				SetPropertyValue(ref _isRestrictionsPageActive, value);
				UpdateCommands();
			}
		}

		public bool IsHierarchyPageActive
		{
			get { return _isHierarchyPageActive; }
			set
			{
				SetPropertyValue(ref _isHierarchyPageActive, value);
				UpdateCommands();
			}
		}

		public bool IsSortPageActive
		{
			get { return _isSortPageActive; }
			set
			{
				SetPropertyValue(ref _isSortPageActive, value);
				UpdateCommands();
			}
		}

		public bool IsPropertiesPageActive
		{
			get { return _isPropertiesPageActive; }
			set
			{
				SetPropertyValue(ref _isPropertiesPageActive, value);
				UpdateCommands();
			}
		}

		public bool IsCatalogsPageActive
		{
			get { return _isCatalogsPageActive; }
			set
			{
				SetPropertyValue(ref _isCatalogsPageActive, value);
				UpdateCommands();
			}
		}

		public bool IsRecursionPathsPageActive
		{
			get { return _isRecursionPathsPageActive; }
			set
			{
				SetPropertyValue(ref _isRecursionPathsPageActive, value);
				UpdateCommands();
			}
		}

		public bool IsCommonPropertiesGridFocused
		{
			get { return _isCommonPropertiesGridFocused; }
			set
			{
				SetPropertyValue(ref _isCommonPropertiesGridFocused, value);
				UpdateCommands();
			}
		}

		public bool IsExpressionPropertiesGridFocused
		{
			get { return _isExpressionPropertiesGridFocused; }
			set
			{
				SetPropertyValue(ref _isExpressionPropertiesGridFocused, value);
				UpdateCommands();
			}
		}

		public bool IsAddEnabled
		{
			get
			{
				// && binds tighter than ||, so the last term needs both the recursion-paths page
				// and Recursion. Common properties have no add, since their rows come from the
				// type's own properties.
				return IsSortPageActive
					|| IsExpressionPropertiesGridFocused
					|| IsCatalogsPageActive
					|| IsRecursionPathsPageActive && Recursion;
			}
		}

		public bool IsEditEnabled
		{
			get
			{
				// A common property is editable only when its row allows it; the other lists need
				// just a current item.
				return (IsSortPageActive && CurrentSort != null)
					|| (IsCommonPropertiesGridFocused && CurrentCommonProperty != null && CurrentCommonProperty.AllowEdit)
					|| (IsExpressionPropertiesGridFocused && CurrentExpressionProperty != null)
					|| (IsCatalogsPageActive && CurrentCatalog != null)
					|| (IsRecursionPathsPageActive && Recursion && CurrentRecursionPath != null);
			}
		}

		public bool IsRemoveEnabled
		{
			get
			{
				// Common properties cannot be removed; they are unchecked instead.
				return (IsSortPageActive && CurrentSort != null)
					|| (IsExpressionPropertiesGridFocused && CurrentExpressionProperty != null)
					|| (IsCatalogsPageActive && CurrentCatalog != null)
					|| (IsRecursionPathsPageActive && Recursion && CurrentRecursionPath != null);
			}
		}

		/// <summary>
		/// Команда добавления.
		/// </summary>
		public RelayCommand AddCommand { get; }

		/// <summary>
		/// Команда редактирования текущей записи.
		/// </summary>
		public RelayCommand EditCommand { get; }

		/// <summary>
		/// Команда удаления текущей записи.
		/// </summary>
		public RelayCommand RemoveCommand { get; }

		/// <summary>
		/// Добавить элемент на активной странице.
		/// </summary>
		private void Add()
		{
			// Plain ifs, not else-ifs: if more than one flag were set, each matching handler would
			// run in turn.
			if (IsSortPageActive)
			{
				AddSort();
			}
			if (IsExpressionPropertiesGridFocused)
			{
				AddExpressionProperty();
			}
			if (IsCatalogsPageActive)
			{
				AddCatalog();
			}
			if (IsRecursionPathsPageActive)
			{
				AddRecursionPath();
			}
		}

		/// <summary>
		/// Редактировать текущий элемент на активной странице.
		/// </summary>
		private void Edit()
		{
			// Same dispatch as Add; each handler receives the current item of its list.
			if (IsSortPageActive)
			{
				EditSort(CurrentSort);
			}
			if (IsCommonPropertiesGridFocused)
			{
				EditCommonProperty(CurrentCommonProperty);
			}
			if (IsExpressionPropertiesGridFocused)
			{
				EditExpressionProperty(CurrentExpressionProperty);
			}
			if (IsCatalogsPageActive)
			{
				EditCatalog(CurrentCatalog);
			}
			if (IsRecursionPathsPageActive)
			{
				EditRecursionPath(CurrentRecursionPath);
			}
		}

		/// <summary>
		/// Удалить текущий элемент на активной странице.
		/// </summary>
		private void Remove()
		{
			// Each branch reads the current item's Name before asking for confirmation, so it
			// relies on IsRemoveEnabled having found a current item. After removal the neighbour
			// chosen by RemoveItem becomes current.
			if (IsSortPageActive && _uiService.ShowRemovalConfirmation(CurrentSort.Name,
				PropertiesResources.Report_SortRule, PropertiesResources.Report_SortRules))
			{
				CurrentSort = RemoveItem(Sort, CurrentSort);
			}
			if (IsExpressionPropertiesGridFocused && _uiService.ShowRemovalConfirmation(CurrentExpressionProperty.Name,
				PropertiesResources.Report_ExpressionProperty, PropertiesResources.Report_ExpressionProperties))
			{
				CurrentExpressionProperty = RemoveItem(ExpressionProperties, CurrentExpressionProperty);
			}
			if (IsCatalogsPageActive && _uiService.ShowRemovalConfirmation(CurrentCatalog.Name,
				PropertiesResources.Report_Catalog, PropertiesResources.Report_Catalogs))
			{
				CurrentCatalog = RemoveItem(Catalogs, CurrentCatalog);
			}
			if (IsRecursionPathsPageActive && _uiService.ShowRemovalConfirmation(CurrentRecursionPath.Name,
				PropertiesResources.Report_RecursionPath, PropertiesResources.Report_RecursionPaths))
			{
				CurrentRecursionPath = RemoveItem(RecursionPaths, CurrentRecursionPath);
			}
		}

		/// <summary>
		/// Public entry points that do not go through the command predicates, so each repeats its
		/// own null check.
		/// </summary>
		public void EditCurrentSort()
		{
			if (CurrentSort != null)
			{
				EditSort(CurrentSort);
			}
		}

		public void EditCurrentCommonProperty()
		{
			// AllowEdit is checked here as in IsEditEnabled, since this path skips the command.
			if (CurrentCommonProperty != null && CurrentCommonProperty.AllowEdit)
			{
				EditCommonProperty(CurrentCommonProperty);
			}
		}

		public void EditCurrentExpressionProperty()
		{
			if (CurrentExpressionProperty != null)
			{
				EditExpressionProperty(CurrentExpressionProperty);
			}
		}

		public void EditCurrentCatalog()
		{
			if (CurrentCatalog != null)
			{
				EditCatalog(CurrentCatalog);
			}
		}

		public void EditCurrentRecursionPath()
		{
			if (CurrentRecursionPath != null)
			{
				EditRecursionPath(CurrentRecursionPath);
			}
		}

		#region Конкретные обработчики функций Add, Edit и Remove

		private void AddSort()
		{
			// A null result means the chooser was closed without a choice. A new rule gets order
			// value 1 and becomes current.
			var property = PropertyChoosingForm.ChooseProperty(_thisTypeContext.This, null, _uiService);
			if (property == null)
				return;

			Sort.Add(new ReportSortViewModel(property, 1));
			CurrentSort = Sort.Last();
		}

		private void EditSort(ReportSortViewModel sortView)
		{
			// The row at the same index is replaced, keeping its position; the new row gets order
			// value 1 as in AddSort, not sortView.Order.
			var property = PropertyChoosingForm.ChooseProperty(_thisTypeContext.This, sortView.Property, _uiService);
			if (property == null)
				return;
			var ind = Sort.IndexOf(sortView);
			Sort[ind] = new ReportSortViewModel(property, 1);
			CurrentSort = Sort[ind];
		}

		private static TType RemoveItem<TType>(ObservableList<TType> list, TType item)
			where TType : ViewModelBase
		{
			// Returns the item that moved into the removed slot, or the new last item. Removing B
			// from [A, B, C] (index 1) leaves [A, C] and returns C; removing C (index 2) leaves
			// [A, B], 2 is not below 2, so B is returned; an emptied list yields null.
			var ind = list.IndexOf(item);
			list.Remove(item);
			return ind < list.Count ? list[ind] : list.LastOrDefault();
		}

		private void EditCommonProperty(ReportCommonPropertyViewModel propertyView)
		{
			// The edit dialog gets an empty nested selection when the row has none yet.
			if (propertyView.TypeData == null)
			{
				propertyView.TypeData = new ExpressReportTypeData { Report = _report };
			}
			var viewModel = _reportWizardFormFactory.CreateReportCommonPropertyEditViewModel(propertyView, _report);
			var form = _reportWizardFormFactory.CreateEditWindow(viewModel);
			if (_uiService.ShowDialog(form, viewModel.Title) != DalritorDialogResult.OK)
			{
				return;
			}
			var resultViewModel = viewModel.GetCommonPropertyViewModel();
			// The row stays selected only if the nested data still has properties: clearing all of
			// them in the dialog unchecks it.
			CommonPropertiesMap[propertyView.Key].IsSelected = resultViewModel.TypeData.Properties.Any();
			CommonPropertiesMap[propertyView.Key].TypeData = resultViewModel.TypeData;
			CommonPropertiesMap[propertyView.Key].RelationName = resultViewModel.RelationName;

			OnSelectionChanged?.Invoke();
		}

		private void AddExpressionProperty()
		{
			// A new GUID gives a unique key, string is the initial result type and the page
			// context becomes the data source; the property is added only if the dialog is
			// accepted.
			var exprPropInfo = new ExpressReportExpressionProperty
			{
				Key = Guid.NewGuid().ToString(),
				TypeName = typeof(string).Name,
				DataSourceEntityTypes = _thisTypeContext
			};
			var propertyView = InternalEditExpressionProperty(new ReportExpressionPropertyViewModel(exprPropInfo, _expressionConverter), true);
			if (propertyView == null)
			{
				return;
			}
			ExpressionProperties.Add(propertyView);
			CurrentExpressionProperty = propertyView;
		}

		private void EditExpressionProperty(ReportExpressionPropertyViewModel propertyView)
		{
			var resultView = InternalEditExpressionProperty(propertyView, false);
			if (resultView == null)
			{
				return;
			}
			// The returned view model replaces the old one at the same index, so order is kept and
			// the new object becomes current.
			var ind = ExpressionProperties.IndexOf(propertyView);
			ExpressionProperties[ind] = resultView;
			CurrentExpressionProperty = resultView;
		}

		private ReportExpressionPropertyViewModel InternalEditExpressionProperty(ReportExpressionPropertyViewModel propertyView, bool isNew)
		{
			// The dialog receives the names already taken by other expression properties and by
			// top-level common properties, without the edited property's own name so it can keep
			// it. With names Total and Name, editing Total passes only Name.
			var viewModel = _reportWizardFormFactory.CreateReportExpressionPropertyEditViewModel(propertyView, _report,
				new HashSet<string>(ExpressionProperties.Select(p => p.Name).Concat(CommonProperties.Select(p => p.Name)).Where(s => s != propertyView.Name)),
				isNew);
			var form = _reportWizardFormFactory.CreateEditWindow(viewModel);
			if (_uiService.ShowDialog(form, viewModel.Title) != DalritorDialogResult.OK)
			{
				return null;
			}
			return viewModel.GetPropertyViewModel();
		}

		private void AddCatalog()
		{
			// A new catalog starts with an empty nested selection and the page context as data
			// source.
			var catalogInfo = new ExpressReportCatalog { TypeData = new ExpressReportTypeData { Report = _report }, DataSourceEntityTypes = _thisTypeContext };
			var catalogView = InternalEditCatalog(new ReportCatalogViewModel(catalogInfo, _expressionParsing, _expressionConverter), true);
			if (catalogView == null)
			{
				return;
			}
			Catalogs.Add(catalogView);
			CurrentCatalog = catalogView;
		}

		private void EditCatalog(ReportCatalogViewModel catalogView)
		{
			var resultView = InternalEditCatalog(catalogView, false);
			if (resultView == null)
			{
				return;
			}
			// The accepted view model replaces the old one in place and becomes current.
			var ind = Catalogs.IndexOf(catalogView);
			Catalogs[ind] = resultView;
			CurrentCatalog = resultView;
		}

		private ReportCatalogViewModel InternalEditCatalog(ReportCatalogViewModel catalogView, bool isNew)
		{
			// Only other catalogs' names are passed as taken, again leaving out the edited
			// catalog's own name.
			var viewModel = _reportWizardFormFactory.CreateReportCatalogEditViewModel(catalogView, _report, 
				new HashSet<string>(Catalogs.Select(c => c.Name).Where(s => s != catalogView.Name)), isNew);
			var form = _reportWizardFormFactory.CreateEditWindow(viewModel);
			if (_uiService.ShowDialog(form, viewModel.Title) != DalritorDialogResult.OK)
			{
				return null;
			}
			return viewModel.GetCatalogViewModel();
		}

		private void AddRecursionPath()
		{
			// A null result from the path editor means nothing was chosen; the path is relative to
			// the selected type.
			var tuples = RecursionPathEditorForm.EditPath(_thisTypeContext.This, null, _uiService);
			if (tuples == null)
				return;

			var propertyView = new ReportRecursionPathViewModel(tuples, _thisTypeContext.This);
			RecursionPaths.Add(propertyView);
			CurrentRecursionPath = propertyView;
		}

		private void EditRecursionPath(ReportRecursionPathViewModel pathView)
		{
			var tuples = RecursionPathEditorForm.EditPath(_thisTypeContext.This, pathView.GetPath(), _uiService);
			if (tuples == null)
				return;

			var pathViewNew = new ReportRecursionPathViewModel(tuples, _thisTypeContext.This);
			// The new path row replaces the old one at the same index and becomes current.
			var index = RecursionPaths.IndexOf(pathView);
			RecursionPaths[index] = pathViewNew;
			CurrentRecursionPath = pathViewNew;
		}

		#endregion

		#region MoveUpDown

		/// <summary>
		/// Команда подъема элемента вверх.
		/// </summary>
		public RelayCommand MoveUpCommand { get; }

		/// <summary>
		/// Команда опускания элемента вниз.
		/// </summary>
		public RelayCommand MoveDownCommand { get; }

		public void MoveUp()
		{
			// Swaps the current rule with its predecessor; at index 2 it swaps with index 1 and
			// the same rule stays current at 1. It needs an index above 0, which IsMoveUpEnabled
			// checks before the command runs.
			var index = this.Sort.IndexOf(CurrentSort);
			var viewModel = this.Sort[index - 1];
			this.Sort[index - 1] = this.Sort[index];
			this.Sort[index] = viewModel;
			CurrentSort = this.Sort[index - 1];
			UpdateCommands();
		}

		public void MoveDown()
		{
			// Mirror of MoveUp: needs an index below Sort.Count - 1, which IsMoveDownEnabled
			// checks.
			var index = this.Sort.IndexOf(CurrentSort);
			var viewModel = this.Sort[index + 1];
			this.Sort[index + 1] = this.Sort[index];
			this.Sort[index] = viewModel;
			CurrentSort = this.Sort[index + 1];
			UpdateCommands();
		}

		public bool IsMoveUpEnabled
		{
			// IndexOf returns -1 when CurrentSort is not in Sort, which fails the test against 0.
			get { return CurrentSort != null && Sort.Count > 0 && Sort.IndexOf(CurrentSort) > 0; }
		}

		public bool IsMoveDownEnabled
		{
			get { return CurrentSort != null && Sort.Count > 0 && Sort.IndexOf(CurrentSort) < Sort.Count - 1; }
		}

		#endregion

		#region Check / Uncheck

		/// <summary>
		/// Команда перевода допполей в состояние "включено".
		/// </summary>
		public RelayCommand CheckAllCommand { get; }

		/// <summary>
		/// Команда перевода допполей в состояние "выключено".
		/// </summary>
		public RelayCommand UncheckAllCommand { get; }

		private void CheckAll()
		{
			// Iterates the map rather than CommonProperties, so nested rows are checked too.
			foreach (var pair in CommonPropertiesMap)
			{
				pair.Value.IsSelected = true;
			}
			OnSelectionChanged?.Invoke();
		}

		private void UncheckAll()
		{
			// Likewise clears rows at every depth.
			foreach (var pair in CommonPropertiesMap)
			{
				pair.Value.IsSelected = false;
			}
			OnSelectionChanged?.Invoke();
		}

		#endregion 

		#region Default value and formula

		/// <summary>
		/// Команда редактирования значения по умолчанию.
		/// </summary>
		public RelayCommand EditDefaultValueCommand { get; }

		private void EditDefaultValue()
		{
			var defaultValue = DefaultValue;
			// The cast and _parameter.Key need parameter data; _parameter and the matching
			// _reportParametersType are set only by the parameter overload of SetTypeData.
			var paramPropInfo = (FakeReportEntityPropertyInfo) _reportParametersType.GetProperty(_parameter.Key);
			// An array parameter whose default is a list expression is turned into a constant
			// holding the resolved entities, so the editor opens on an array constant;
			// DefaultValue itself changes only after a valid edit.
			if (_expressionParsing.Parse(DefaultValue) is MultyListExpression multyConstant && paramPropInfo.ExpressParameter.IsArray)
			{
				var entityList = new ListArrayType(paramPropInfo.GetDataType());
				entityList.AddRange(FakeReportEntityPropertyInfo.ConstantListToEntities(paramPropInfo, multyConstant, _entityManager));
				defaultValue = new ConstantExpression(entityList).ToString();
			}

            // Virtual parameters are edited as general expressions and others as default values;
            // properties are hidden and array constants may be edited only for array parameters.
            using (var editor = _expressionEditorFactory.CreateExpressionEditorControl(_reportParametersTypeContext, false, paramPropInfo.ExpressParameter.IsVirtual))
			{
				editor.IsDefaultValueExpression = !paramPropInfo.ExpressParameter.IsVirtual;
				editor.PropertyInfo = paramPropInfo;
				editor.IsPropertiesHidden = true;
				var expressionType = paramPropInfo.ExpressParameter.GetPropertyExpressionType(_dataStructService.GetModel());
                editor.ReturnType = expressionType;
                editor.AllowEditArrayConstant = paramPropInfo.ExpressParameter.IsArray;
				editor.SetExpression(defaultValue);
                var isGood = false;
                string newExpressionString = null;
                // Re-shows the dialog until the text parses against the parameters context and the
                // parameter's expression type, or the dialog ends without OK; each failed round
                // shows an error.
                while (true)
                {
                    if (editor.ShowDialog(DefaultValueTabHeader) != DalritorDialogResult.OK)
                    {
                        return;
                    }
                    newExpressionString = editor.ExpressionString;
                    isGood = true;
                    _expressionParsing.Parse(
                        newExpressionString, _reportParametersTypeContext, expressionType, _expressionValidator, out isGood);
                    if (!isGood)
                    {
                        _uiService.ShowError(CommonResource.ExpressionError_Incorrect);
                    }
                    else
                    {
                        break;
                    }
                }
                DefaultValue = newExpressionString;
            }
		}

		/// <summary>
		/// Команда редактирования элементов массива по умолчанию.
		/// </summary>
		public RelayCommand EditDefaultValueElementsCommand { get; }

		private void EditDefaultValueElements()
		{
			// Collects the current default into a ReportArrayType from one of three forms: a
			// constant holding an entity array, a list expression resolved through the entity
			// manager, or a constant wrapper whose value is fetched and cast to an entity array.
			// Any other form starts with an empty array.
			var expression = _expressionParsing.Parse(DefaultValue);
			var paramPropInfo = _reportParametersType.GetProperty(_parameter.Key);

			var resultArray = new ReportArrayType(paramPropInfo);
			var constantExpression = expression as ConstantExpression;
			if (constantExpression?.Value is IArrayType<IEntity> array)
			{
				resultArray.AddRange(array);
			}
			else if (expression is MultyListExpression)
			{
				resultArray.AddRange(FakeReportEntityPropertyInfo.ConstantListToEntities(paramPropInfo, expression as MultyListExpression, _entityManager));
			}
			else if (constantExpression?.Value is IConstantExpressionWrapper wrapper)
			{
				resultArray.AddRange((IArrayType<IEntity>) wrapper.GetValue(_entityManager, _dataStructService.GetModel(), _entityIconTable));
			}

			// The grid lists resultArray with the default list settings of the parameter's data
			// type.
			var grid = _entitiesGridFactory.CreateGridForArray(resultArray,
				_listViewSettingsService.GetDefaultSettings(paramPropInfo.GetDataType(), true, true), null,
				MetaPropertyHelper.GetDataType(paramPropInfo).GetProperty("Name"), null,
				null, _entityCommandFactory);
			if (_uiService.ShowDialog(grid, PropertiesResources.Report_ArrayElements) != DalritorDialogResult.OK)
			{
				return;
			}
			// After OK, resultArray is written back as the text of a constant expression.
			DefaultValue = new ConstantExpression(resultArray).ToString();
		}

		/// <summary>
		/// Команда редактирования формулы.
		/// </summary>
		public RelayCommand EditExpressionCommand { get; }

		private void EditExpression()
		{
			// The formula is written in the owner's context and must yield the selected type.
			using (var editor = _expressionEditorFactory.CreateExpressionEditorControl(_ownerTypeContext, false, true))
			{
				editor.ReturnType = ExpressionType.EntityType(_thisTypeContext.This);
				editor.SetExpression(Expression);
				// Only Cancel discards the edit; any other dialog result stores the editor's text.
				if (editor.ShowDialog(PropertiesResources.Report_Formula) == DalritorDialogResult.Cancel)
					return;
				Expression = editor.ExpressionString;
			}
		}

		/// <summary>
		/// Команда редактирования фильтра.
		/// </summary>
		public RelayCommand EditFilterCommand { get; }

		private void EditFilter()
		{
			// Filters are boolean expressions over the selected type's context; as in
			// EditExpression, only Cancel discards the edit.
			using (var editor = _expressionEditorFactory.CreateExpressionEditorControl(_thisTypeContext, false, true))
			{
				editor.ReturnType = ExpressionType.GetBooleanType(_dataStructService.GetModel());
				editor.SetExpression(Filter);
				if (editor.ShowDialog(PropertiesResources.Report_Filter) == DalritorDialogResult.Cancel)
					return;
				Filter = editor.ExpressionString;
			}
		}

		/// <summary>
		/// Команда редактирования условия рекурсии.
		/// </summary>
		public RelayCommand EditRecursionConditionCommand { get; }

		private void EditRecursionCondition()
		{
			// The recursion condition is a boolean expression over the selected type, edited like
			// the filter.
			using (var editor = _expressionEditorFactory.CreateExpressionEditorControl(_thisTypeContext, false, true))
			{
				editor.ReturnType = ExpressionType.GetBooleanType(_dataStructService.GetModel());
				editor.SetExpression(RecursionCondition);
				if (editor.ShowDialog(PropertiesResources.Report_RecursionCondition) == DalritorDialogResult.Cancel)
					return;
				RecursionCondition = editor.ExpressionString;
			}
		}

		#endregion

		/// <summary>
		/// Replaced by SetType, SetTypeDataInternal and ChildTypeSelectionChanged whenever the
		/// parameters context is rebuilt.
		/// </summary>
		public ExpressionSystemToDisplayConverter DefaultValueExpressionConverter
		{
			get { return _defaultValueExpressionConverter; }
			set { SetPropertyValue(ref _defaultValueExpressionConverter, value); }
		}
		
		/// <summary>
		/// Replaced only by SetType, together with the formula converter.
		/// </summary>
		public ExpressionSystemToDisplayConverter FilterExpressionConverter
		{
			get { return _filterExpressionConverter; }
			set { SetPropertyValue(ref _filterExpressionConverter, value); }
		}

		public ExpressionSystemToDisplayConverter FormulaExpressionConverter
		{
			get { return _formulaExpressionConverter; }
			set { SetPropertyValue(ref _formulaExpressionConverter, value); }
		}
	}
}

/*
 * Supplies the list-view settings page of the entity type editor and validates the stored list
 * views of the whole model. GetEditorWithViewModel builds a ListViewSettingsViewModel from the
 * injected services and binds it as the DataContext of a new form. Validate walks every entity
 * type and each of its non-predefined settings, recursing into nested detail views. It reports
 * missing properties, calculated-column types and formulas, and tree parent properties. Each
 * result carries a path of group names and the setting's Name. RemoveEntityType deletes the
 * settings whose entity type is exactly the removed one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;

using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Dependency;
using Dalritor.Core.Extensions;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Dalritor.Wpf.Controls.Security;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
	public class ListViewSettingsPage : IEntityTypeEditorPage
	{
		#region Fields

		private readonly IListViewSettingsService _listViewSettingsService;
		private readonly IUIApplicationService _uiService;
		private readonly IEntityManager _entityManager;
		private readonly IDataStructService _dataStructService;
		private readonly IExpressionEditorFactory _expressionEditorFactory;
		private readonly IExpressionEvaluator _expressionEvaluator;
		private readonly IExpressionParsing _expressionParsing;
		private readonly IExpressionConverter _expressionConverter;
		private readonly ILongOperationExecutor _longOperationExecutor;
		private readonly IConfigurationService _configurationService;
		private readonly IDalritorDependencyService _dalritorDependencyService;
		private readonly IExpressionValidator _expressionValidator;
		
		#endregion

		public ListViewSettingsPage(IListViewSettingsService listViewSettingsService, IUIApplicationService uiService, IEntityManager entityManager,
			IDataStructService dataStructService, IExpressionEditorFactory expressionEditorFactory, IExpressionEvaluator expressionEvaluator,
			IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, ILongOperationExecutor longOperationExecutor,
			IConfigurationService configurationService, IDalritorDependencyService dalritorDependencyService, IExpressionValidator expressionValidator)
		{
			_listViewSettingsService = listViewSettingsService;
			_uiService = uiService;
			_entityManager = entityManager;
			_dataStructService = dataStructService;
			_expressionEditorFactory = expressionEditorFactory;
			_expressionEvaluator = expressionEvaluator;
			_expressionParsing = expressionParsing;
			_expressionConverter = expressionConverter;
			_longOperationExecutor = longOperationExecutor;
			_configurationService = configurationService;
			_dalritorDependencyService = dalritorDependencyService;
			_expressionValidator = expressionValidator;
		}

		#region IEntityTypeEditorPage

		/// <summary>
		/// Has no setter and is never assigned here, so it stays 0.
		/// </summary>
		public int Order { get; }
		
		public string Name { get; set; }
		
		public string DisplayName { get; set; }
		
		public ImageSource Image { get; set; }
		
		public Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel> GetEditorWithViewModel(EntityType type, EntityTypeEditorViewModel parentViewModel)
		{
			var viewModel = new ListViewSettingsViewModel(type, _listViewSettingsService, _uiService, _entityManager, _dataStructService, _expressionEditorFactory, _expressionEvaluator, _expressionParsing, _expressionConverter, _longOperationExecutor, _configurationService, _dalritorDependencyService, _expressionValidator);
			var editorPage = new ListViewSettingsEditorForm { DataContext = viewModel };
			return new Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel>(editorPage, viewModel);
		}

		public object GetSoid()
		{
			return SecurityObject.EditFormListsSO;
		}

		public IEnumerable<ValidationModelResult> Validate()
		{
			var result = new List<ValidationModelResult>();
			// Result paths start here, for example ["Списки", "Списки типа: X", caption], and grow
			// with detail-view names in InnerValidate.
			var ancestors = new[] {"Списки"};
			var entityTypeEditorPages = _dataStructService.GetModel().GetEntityTypes();
			foreach (var entityType in entityTypeEditorPages)
			{
				var currentTypePrefix = ancestors.Append(string.Format("Списки типа: {0}", entityType.DisplayName)).ToArray();
				foreach (var setting in _listViewSettingsService.GetSettings(entityType, true)
					.Where(it => !it.IsPredefined))
				{
					// Append returns a new sequence and leaves currentTypePrefix unchanged for the
					// next setting.
					var settingPrefix = currentTypePrefix.Append(setting.Caption);
					if (setting.View != null)
					{
						result.AddRange(InnerValidate(setting.View, setting.Name, settingPrefix));
					}
					else
					{
						// A setting without a view gets this single error and no further checks.
						result.Add(new ValidationModelResult(ValidationResultLevel.Error, "Отсутствует макет списка", settingPrefix, setting.Name));
					}
				}
			}
			return result;
		}

		public bool IsAllowedForType(EntityType type)
		{
			// Value entity types get no list-view page.
			return !type.IsValueEntityType();
		}

		/// <summary>
		/// Collects errors for one view and recurses into its DetailView chain. Every result keeps
		/// the top-level setting name as its id, so nested errors point to the same setting.
		/// </summary>
		private static IEnumerable<ValidationModelResult> InnerValidate(ListView view, string listViewId, IEnumerable<string> parentGroup)
		{
			var result = new List<ValidationModelResult>();
			var group = parentGroup.ToArray();
			foreach (var property in view.Properties)
			{
				if (!property.IsCalculated)
				{
					// A non-calculated column is an error when its property or that property's
					// type cannot be resolved.
					if (property.PropertyInfo?.PropertyType == null)
					{
						result.Add(new ValidationModelResult(ValidationResultLevel.Error, "Не существует свойство '" + property.PropertyPathName + "'(" + property.Header + ")", group, listViewId));
					}
				}

				// A calculated column can give two errors, one for an unresolved result type and
				// one for a missing formula.
				if (property.IsCalculated && property.CalcExpressionResultType == null)
				{
					result.Add(new ValidationModelResult(ValidationResultLevel.Error, "Не существует типа '" + property.CalcExpressionResultTypeName + " для вычисляемого свойства '" + property.Header + "'", group, listViewId));
				}

				if (property.IsCalculated && property.CalcExpression == null)
				{
					result.Add(new ValidationModelResult(ValidationResultLevel.Error, string.Format("Некорректная формула для вычисляемого свойства '{0}'", property.Header), group, listViewId));
				}
			}


			if (view.DetailView != null)
			{
				// Even when the detail view's type is missing, its columns are still checked
				// below.
				if (view.DetailView.EntityType == null)
				{
					result.Add(new ValidationModelResult(ValidationResultLevel.Error, "Не существует типа, выбранного для вложенного грида", group, listViewId));
				}
				// A detail view without a caption appears in the path as "Подтаблица".
				var detailName = view.DetailView.Caption.IsNullOrEmpty() ? "Подтаблица" : view.DetailView.Caption;
				result.AddRange(InnerValidate(view.DetailView, listViewId, group.Append(detailName)));
			}

			if (view.ViewType == GridViewStyle.Tree)
			{
				// An empty parent name and a name that does not resolve to a final property give
				// different errors.
				if (view.ParentPropertyName.IsNullOrEmpty())
				{
					result.Add(new ValidationModelResult(ValidationResultLevel.Error, "Для списка выбран вид 'Дерево', но не выбрано родительское свойство", group, listViewId));
				} else if (view.ParentPropertyInfo?.GetFinalPropertyInfo() == null)
				{
					result.Add(new ValidationModelResult(ValidationResultLevel.Error, "Не существует родительское свойство '" + view.ParentPropertyName + "'", group, listViewId));
				}
			}
			return result;
		}

		public ValidationOnSaveResult ValidateOnSave(out IEnumerable<ValidationModelResult> messages)
		{
			// No checks run on save; the result is always OK with an empty list of messages.
			messages = new ValidationModelResult[0];
			return ValidationOnSaveResult.OK;
		}
		public BarItem EditCommandItem { get; }

		public TreeListColumn ModelStructureColumn { get; }

		public Tuple<string, object> GetModelStructureColumnInfo(EntityType entityType)
		{
			// This page supplies no model-structure column data.
			return null;
		}
		
		public void RemoveEntityType(EntityType currentItemEntityType)
		{
			// The filter keeps only settings of exactly this type, so settings of other types that
			// the service returns stay. Each deletion uses the model's tags and the current local
			// time.
			var settings = _listViewSettingsService.GetSettings(currentItemEntityType, false).Where(it => it.EntityType == currentItemEntityType);
			foreach (var setting in settings)
			{
				_listViewSettingsService.DeleteSetting(setting, _dataStructService.GetModel().Tags, DateTime.Now);
			}
		}

		
		#endregion
	}
}

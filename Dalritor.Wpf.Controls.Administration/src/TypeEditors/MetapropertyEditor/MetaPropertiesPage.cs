/*
 * Editor page that adds the metaproperties tab to the entity type editor and checks the whole
 * model before saving. GetEditorWithViewModel builds a new MetapropertyEditorViewModel from the
 * injected services and makes it the DataContext of a new MetapropertyEditor view, then returns
 * the two as a pair. Validate collects the model's own results plus two checks made here.
 * ValidateOnSave turns those results into one save verdict. The page is offered for every entity
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.LongOperation;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.TypeEditors;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor {
	public class MetaPropertiesPage: IEntityTypeEditorPage {
		private readonly IDataStructService _dataStructService;
		private readonly IUIApplicationService _uiApplicationService;
		private readonly IExpressionEditorFactory _expressionEditorFactory;
		private readonly IExpressionParsing _expressionParsing;
		private readonly ILongOperationExecutor _longOperationExecutor;
		private readonly ISecurityService _securityService;
		private readonly IDesignerFormService _designerFormService;
		private readonly ISqlAdapter _sqlAdapter;
		private readonly IEntityIconTable _entityIconTable;
		private readonly IExpressionConverter _expressionConverter;
		private readonly IWpfContextMenuService _wpfContextMenuService;
		private readonly IExpressionValidator _expressionValidator;

		public int Order { get; }
		public string Name { get; set; } = "Metaproperties";
		public string DisplayName { get; set; } = "Метасвойства";
		public ImageSource Image { get; set; } = ImageResourceHelper.GetImage("Image/new_dalritor/activate_32.png", "Dalritor.Common.Resource");

		public MetaPropertiesPage (IDataStructService dataStructService, IUIApplicationService uiApplicationService, IExpressionEditorFactory expressionEditorFactory,
			IExpressionParsing expressionParsing, ILongOperationExecutor longOperationExecutor, ISecurityService securityService, IDesignerFormService designerFormService,
			ISqlAdapter sqlAdapter, IEntityIconTable entityIconTable, IExpressionConverter expressionConverter, IWpfContextMenuService wpfContextMenuService, IExpressionValidator expressionValidator) {
			_dataStructService = dataStructService;
			_uiApplicationService = uiApplicationService;
			_expressionEditorFactory = expressionEditorFactory;
			_expressionParsing = expressionParsing;
			_longOperationExecutor = longOperationExecutor;
			_securityService = securityService;
			_designerFormService = designerFormService;
			_sqlAdapter = sqlAdapter;
			_entityIconTable = entityIconTable;
			_expressionConverter = expressionConverter;
			_wpfContextMenuService = wpfContextMenuService;
			_expressionValidator = expressionValidator;
		}

		/// <summary>в этом методе возвращаем кортеж из редактора и его ViewModel</summary>
		public Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel> GetEditorWithViewModel(EntityType type, EntityTypeEditorViewModel parentViewModel) {
			// A new view model and view are built on each call, so separate editor instances share
			// no page state.
			var viewModel = new MetapropertyEditorViewModel(type, 
				parentViewModel, 
				_dataStructService, 
				_uiApplicationService, 
				_expressionEditorFactory, 
				_longOperationExecutor,
				_securityService,
				_designerFormService,
				_sqlAdapter,
				_entityIconTable,
				_expressionConverter,
				_wpfContextMenuService);

			var view = new MetapropertyEditor() {
				DataContext = viewModel
			};

			return new Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel>(view, viewModel);
		}

		public object GetSoid() {
			return SecurityObject.MetaPropertiesSO;
		}

		public IEnumerable<ValidationModelResult> Validate() {
			var result = new List<ValidationModelResult>();
			// This is the root of the path shown with each result; results for a single type
			// extend it.
			var modelPath = new [] { "Модель" };
			var model = _dataStructService.GetModel();
			// The model-level results come first in the list, before the duplicate-name and array
			// checks.
			result.AddRange(model.Validate(_expressionParsing, _expressionValidator));
			var leafTypes = _dataStructService.GetModel().GetLeafTypes();
			foreach (var leafType in leafTypes) {
				// This walks the leaf type with all its base types and groups their properties by
				// system name. Any group with more than one member means a name repeats along the
				// hierarchy. For example, a base and a derived type that both declare "Code" give
				// one group of two and one warning.
				var propsGroups = leafType.GetBaseTypesAndSelf().SelectMany(it => it.GetProperties()).GroupBy(it => it.Name).Where(gr => gr.Count() > 1);
				// Append yields a new sequence, so modelPath keeps its single element for the
				// array errors further down.
				var typePath = modelPath.Append($"Тип {leafType.DisplayName}").ToArray();
				foreach (var propsGroup in propsGroups) {
					// Each duplicate is listed as 'type caption'.'property caption', and the
					// warning is tied to the leaf type's Name.
					result.Add(new ValidationModelResult(ValidationResultLevel.Warning, $"Несколько свойств имеют одинаковое системное имя '{propsGroup.Key}' в рамках иерерахии ({string.Join(",", propsGroup.Select(it => $"'{it.ReflectedType.GetCaption()}'.'{it.GetCaption()}'"))})", typePath, leafType.Name));
				}
			}
			// Going by the predicate, this keeps only the types for which IsSimpleEntityType is
			// false.
			var simpleTypes = _dataStructService.GetModel().GetEntityTypes().Where(t => !t.IsSimpleEntityType());
			foreach (var type in simpleTypes) {
				var arrayProps =
					type.GetProperties().Where(p => p.IsArrayTypeProperty());
				foreach (var arrayProp in arrayProps) {
					// An array property with no element type is reported as an Error, so
					// ValidateOnSave returns Error; its path stays at the model root.
					if (arrayProp.GetArrayElementType() == null) {
						result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"У свойства-массива '{arrayProp.GetCaption()}' в типе '{type.GetCaption()}' не указан тип элементов", modelPath, arrayProp.Name));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returning true offers this page for every entity type.
		/// </summary>
		public bool IsAllowedForType(EntityType type) {
			return true;
		}

		public ValidationOnSaveResult ValidateOnSave(out IEnumerable<ValidationModelResult> messages) {
			// ToArray runs Validate only once, so the emptiness check, the level check and the
			// returned messages all see the same results. For example, two warnings and one error
			// give Error, and two warnings alone give Warning.
			var validations = Validate().ToArray();
			// No messages gives OK; any error gives Error; only warnings gives Warning.
			var result = validations.Empty()
				? ValidationOnSaveResult.OK
				: validations.Any(vr => vr.Level == ValidationResultLevel.Error)
					? ValidationOnSaveResult.Error
					: ValidationOnSaveResult.Warning;
			// Callers receive every result, warnings included, whatever the verdict is.
			messages = validations;
			return result;
		}

		public BarItem EditCommandItem { get; }
		public TreeListColumn ModelStructureColumn { get; }
		public Tuple<string,object> GetModelStructureColumnInfo (EntityType entityType){
			return null;
		}

		public void RemoveEntityType(EntityType currentItemEntityType)
		{
		}
	}
}

/*
 * Validates every express report from the report manager and turns each problem into a
 * ValidationModelResult carrying the report's UID and a group chain such as Отчеты → Отчет 'name'
 * → section. Validate checks the document-name expression, the optional custom WPF parameters
 * form, each parameter and each data source, then hands a data source's type data to
 * InnerValidate. InnerValidate recurses through nested property type data and catalogs, passing an
 * EntityTypeContext down so nested filters and expressions resolve against their enclosing types.
 * Every type lookup goes through the model returned by the data-structure service. The page's
 * other editor methods return fixed values or null, or do nothing.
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

using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Security;
using Dalritor.ExpressionEditor;
using Dalritor.ExpressReport;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.TypeEditors;

namespace Dalritor.ExpressReport.Gui.Administration
{
	public class ExpressReportPage : IEntityTypeEditorPage
	{
		public int Order { get; } = 300;

		public string Name { get; set; } = "ExpressReport";

		public string DisplayName { get; set; } = "Отчеты";

		public ImageSource Image { get; set; } = ImageResourceHelper.GetImage("Image/new_dalritor/activate_32.png", "Dalritor.Common.Resource");
		

		/// <summary>
		/// Injected collaborators used only by validation; the expression parser and validator are
		/// passed together into every parse call.
		/// </summary>
		private readonly IReportManager _reportManager;
		private readonly IExpressionParsing _expressionParsing;
		private readonly IDataStructService _dataStructService;
		private readonly IListViewSettingsService _listViewSettingsService;
		private readonly IDesignerEntityFormService _designerEntityFormService;
		private readonly IExpressionValidator _expressionValidator;

		public ExpressReportPage(IReportManager reportManager, IExpressionParsing expressionParsing, IDataStructService dataStructService, IListViewSettingsService listViewSettingsService, IDesignerEntityFormService designerEntityFormService, IExpressionValidator expressionValidator)
		{
			_reportManager = reportManager;
			_expressionParsing = expressionParsing;
			_dataStructService = dataStructService;
			_listViewSettingsService = listViewSettingsService;
			_designerEntityFormService = designerEntityFormService;
			_expressionValidator = expressionValidator;
		}

		public Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel> GetEditorWithViewModel(EntityType type, EntityTypeEditorViewModel parentViewModel)
		{
			return null;
		}

		public object GetSoid()
		{
			return SecurityObject.ReportsEditorSO;
		}



		/// <summary>
		/// Builds one flat list of findings for all reports, nested by group chain rather than by
		/// structure, so callers can tell reports apart only by the chain and the UID string in
		/// Object.
		/// </summary>
		public IEnumerable<ValidationModelResult> Validate()
		{
			var res = new List<ValidationModelResult>();
			// One helper serves the whole run and is reused for each report's custom form.
			var pageHelper = new EditorFormPageHelper(_designerEntityFormService, _expressionParsing, _listViewSettingsService, _expressionValidator);
			List<Dalritor.ExpressReport.ExpressReport> list =  _reportManager.GetExpressReports();
			var rootGroup = new[] {"Отчеты" };
			
			foreach (var expressReport in list)
			{
				// Union also drops duplicates, so for a report named A the chain is ["Отчеты",
				// "Отчет 'A'"].
				var reportGroup = rootGroup.Union(new[] { $"Отчет '{expressReport.Name}'" }).ToList();
				var context = new EntityTypeContext(expressReport.ParametersReportEntityType);
				var exprErrors = new List<ExpressionError>();
				// The document name is parsed as a string-typed expression against the report's
				// parameters entity type, so it may refer to parameter values.
				_expressionParsing.Parse(expressReport.DocumentName, context, ExpressionType.GetStringType(_dataStructService.GetModel()), exprErrors, _expressionValidator);
				foreach (var error in exprErrors)
				{
					res.Add(new ValidationModelResult(error.Level, error.Message, reportGroup, expressReport.UID.ToString()));
				}


				// Проверки формы, если она существует
				if (!string.IsNullOrEmpty(expressReport.CustomParametersFormWpf))
				{
					var validateResults = new List<ValidationModelResult>();
					// ReadXML fills validateResults with findings whose chains are relative to the
					// form, which the loop below prefixes.
					pageHelper.ReadXML(expressReport.ParametersReportEntityType, expressReport.CustomParametersFormWpf, validateResults);

					validateResults.ForEach(it =>
					{
						// For a form finding with chain ["X"], the result becomes ["Отчеты",
						// "Отчет 'A'", "Форма отчета", "X"]; Union drops any label already in the
						// prefix.
						it.ValidationGroupChain = reportGroup.Append("Форма отчета").Union(it.ValidationGroupChain);
						it.Object = expressReport.UID.ToString();
					});
					res.AddRange(validateResults);
				}

				
				var paramGroup = reportGroup.Append("Параметры отчета").ToArray();
				foreach (var parameter in expressReport.Parameters)
				{
					// The parameters entity type serves both as the current type and as the
					// parameters source, so a default value can refer to other parameters.
					var parameterContext = EntityTypeContext.CreateWithParameters(expressReport.ParametersReportEntityType, expressReport.ParametersReportEntityType);
					// The error list is shared across parses, and clearing it keeps earlier errors
					// from being reported again under this parameter.
					exprErrors.Clear();
					_expressionParsing.Parse(parameter.DefaultValue, parameterContext, parameter.GetPropertyExpressionType(_dataStructService.GetModel()),
						exprErrors, _expressionValidator);
					foreach (var error in exprErrors)
					{
						res.Add(new ValidationModelResult(error.Level, error.Message, paramGroup.Union(new[] { $"Параметр:{parameter.Name}" }), expressReport.UID.ToString()));
					}
					// An unknown parameter type skips every later check for this parameter, since
					// they all need the resolved type.
					if (_dataStructService.GetModel().GetEntityType(parameter.TypeName) == null)
					{
						res.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Несуществующий тип параметра '{parameter.TypeName}'",
							paramGroup.Union(new[] { $"Параметр:{parameter.Name}" }), expressReport.UID.ToString()));
					}
					else
					{
						// Only the first unresolved child type is reported, even when several are
						// missing.
						var wrongChildTypes = parameter.TypeData.ChildTypes.FirstOrDefault(it => _dataStructService.GetModel().GetEntityType(it.TypeName) == null);
						if (wrongChildTypes != null)
						{
							res.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Несуществующие дочерние типы'{wrongChildTypes.TypeName}'",
								paramGroup.Union(new[] { $"Параметр:{parameter.Name} " }), expressReport.UID.ToString()));
						}

						// The filter context is the parameter's own type nested in a context of
						// the parameters entity type, plus the resolved child types; it stays null
						// when a child type is missing.
						EntityTypeContext inContext;
						if (wrongChildTypes != null)
						{
							inContext = null;
						}
						else
						{
							var currentType = _dataStructService.GetModel().GetEntityType(parameter.TypeName);
							var inParentContext = new EntityTypeContext(expressReport.ParametersReportEntityType);
							inContext = new EntityTypeContext(currentType, inParentContext, parameter.TypeData.ChildTypes?.Select(it => _dataStructService.GetModel().GetEntityType(it.TypeName)).ToArray());
						}
						exprErrors.Clear();

						if (inContext != null)
						{
							// The filter is parsed only with a complete context; the sort check
							// below still runs without one.
							_expressionParsing.ParseFilter(parameter.TypeData.Filter, inContext, exprErrors, _expressionValidator);
							foreach (var error in exprErrors)
							{
								res.Add(new ValidationModelResult(error.Level, error.Message, paramGroup.Union(new[] { $"Параметр:{parameter.Name} " }), expressReport.UID.ToString()));
							}
						}
						foreach (var sortProperty in parameter.TypeData.Sort)
						{
							// The type lookup cannot return null here, because the branch is
							// reached only when the parameter type resolved.
							var prop = _dataStructService.GetModel().GetEntityType(parameter.TypeName).GetProperty(sortProperty.PropertyName);
							if (prop == null)
							{
								res.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Несуществующее свойство в сортировке параметра '{sortProperty.PropertyName}'",
									paramGroup.Union(new[] { $"Параметр:{parameter.Name} " }), expressReport.UID.ToString()));
							}
						}
					}
				}

				var dataSourceGroup = reportGroup.Append("Источник данных отчета").ToArray();
				foreach (var dataSource in expressReport.DataSources)
				{
					// A data source with an unknown type is reported once and its type data is not
					// examined.
					if (_dataStructService.GetModel().GetEntityType(dataSource.TypeName) == null)
					{
						res.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Несуществующий тип в источнике данных:'{dataSource.TypeName}'",
							dataSourceGroup, expressReport.UID.ToString()));
					}
					else
					{
						// A null context tells InnerValidate this is the top level, where
						// parameters must be visible.
						res.AddRange(InnerValidate(dataSource.TypeData, expressReport, _dataStructService.GetModel().GetEntityType(dataSource.TypeName), null, dataSourceGroup.Append($"Источник данных:'{dataSource.TypeName}'")));
					}
				}
			}

			return res;
		}

		/// <summary>
		/// The page applies only to types that the helper treats as business entity types.
		/// </summary>
		public bool IsAllowedForType(EntityType type)
		{
			return DalritorEntityTypeHelper.IsBusinessEntityType(type);
		}

		/// <summary>
		/// Returns OK with an empty message array, so this page raises nothing at save time.
		/// </summary>
		public ValidationOnSaveResult ValidateOnSave(out IEnumerable<ValidationModelResult> messages)
		{
			messages = new ValidationModelResult[0];
			return ValidationOnSaveResult.OK;
		}

		/// <summary>
		/// Recursive check of one level of report type data; findings from nested levels are merged
		/// into the returned list. Context is null only at a data source's top level.
		/// </summary>
		private IEnumerable<ValidationModelResult> InnerValidate(ExpressReportTypeData typeData, Dalritor.ExpressReport.ExpressReport expressReport, EntityType currentType,	EntityTypeContext context, IEnumerable<string> parentValidationGroup)
		{
			var validationGroup = parentValidationGroup.ToArray();
			var res = new List<ValidationModelResult>();

			// As with parameters, only the first missing child type is reported, and it blocks
			// building a context for this level.
			var wrongChildTypes = typeData.ChildTypes.FirstOrDefault(it => _dataStructService.GetModel().GetEntityType(it.TypeName) == null);
			if (wrongChildTypes != null)
			{
				res.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Несуществующий тип '{wrongChildTypes.TypeName}' в дочерних типах",
					validationGroup, expressReport.UID.ToString()));
			}

			EntityTypeContext inContext;
			if (wrongChildTypes != null)
			{
				inContext = null;
			}
			else
			{
				// Nested levels chain onto the enclosing context so filters can reach outer types;
				// the top level instead gets a context that also exposes the report parameters.
				inContext = context != null ? new EntityTypeContext(currentType, context, typeData.ChildTypes?.Select(it => currentType.Model.GetEntityType(it.TypeName)).ToArray()) : 
					EntityTypeContext.CreateWithParameters(currentType, expressReport.ParametersReportEntityType, typeData.ChildTypes?.Select(it => currentType.Model.GetEntityType(it.TypeName)).ToArray());
			
			}
			var exprErrors = new List<ExpressionError>();

			if (inContext != null)
			{
				_expressionParsing.ParseFilter(typeData.Filter, inContext, exprErrors, _expressionValidator);
				foreach (var error in exprErrors)
				{
					res.Add(new ValidationModelResult(error.Level, error.Message, validationGroup.Append("Фильтр"), expressReport.UID.ToString()));
				}
			}

			// Sort property names are checked against currentType directly, so this runs even when
			// no context could be built.
			foreach (var sortProperty in typeData.Sort)
			{
				var prop = currentType.GetProperty(sortProperty.PropertyName);
				if (prop == null)
				{
					res.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Несуществующее свойство '{sortProperty.PropertyName}' в настройках сортировки",
						validationGroup, expressReport.UID.ToString()));
				}
			}

			var propertyValidationGroup = validationGroup.Append("Свойства").ToArray();
			foreach (var property in typeData.Properties)
			{
				// Only common properties carrying their own type data descend a level; the
				// recursion uses the property's data type and needs a valid context at this level.
				if (property is ExpressReportCommonProperty commonProperty && commonProperty.TypeData != null)
				{
					var propMeta = currentType.GetProperty(property.Key);
					if (propMeta == null)
					{
						res.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Несуществующее свойство '{property.Key}'",
							propertyValidationGroup, expressReport.UID.ToString()));
					}
					else
					{
						if (inContext != null)
						{
							res.AddRange(InnerValidate(commonProperty.TypeData, expressReport, propMeta.GetDataType(), inContext, propertyValidationGroup.Append($"Свойство:{propMeta.Caption}")));
						}
					}
				}
				else if (property is ExpressReportExpressionProperty expressionProperty)
				{
					// An unknown type is reported, but parsing below still runs whenever this
					// level has a context.
					var type = _dataStructService.GetModel().GetEntityType(expressionProperty.TypeName);
					if (type == null)
					{
						res.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Свойство:{property.Name} - несуществующий тип свойства '{expressionProperty.TypeName}'",
							propertyValidationGroup, expressReport.UID.ToString()));
					}

					exprErrors.Clear();
					if (inContext != null)
					{
						_expressionParsing.Parse(expressionProperty.Expression, inContext, ExpressionType.EntityType(type), exprErrors, _expressionValidator);
						foreach (var error in exprErrors)
						{
							// Parse errors are grouped under this level's chain plus the property
							// name, without the "Свойства" step used for type errors.
							res.Add(new ValidationModelResult(error.Level, error.Message, validationGroup.Union(new[] { $"Свойство:{property.Name}" }), expressReport.UID.ToString()));
						}
					}
				}
			}

			// Each catalog gets its own group; with an unknown type, neither the back-reference
			// nor the nested type data is checked.
			foreach (var catalog in typeData.Catalogs)
			{
				var catalogValidationGroup = validationGroup.Append($"Каталог:{catalog.Name}").ToArray();
				if (_dataStructService.GetModel().GetEntityType(catalog.TypeName) == null)
				{
					res.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Несуществующий тип каталога '{catalog.TypeName}'",
						catalogValidationGroup, expressReport.UID.ToString()));
				}
				else
				{
					// An empty PropertyName skips the back-reference check; otherwise the name
					// must be a property of the catalog type.
					if (!string.IsNullOrEmpty(catalog.PropertyName) && _dataStructService.GetModel().GetEntityType(catalog.TypeName).GetProperty(catalog.PropertyName) == null)
					{
						res.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Несуществующая обратная ссылка каталога '{catalog.PropertyName}'",
							catalogValidationGroup, expressReport.UID.ToString()));
					}
					if (inContext != null)
					{
						// The catalog's type data is validated as a nested level under the current
						// context.
						res.AddRange(InnerValidate(catalog.TypeData, expressReport, _dataStructService.GetModel().GetEntityType(catalog.TypeName), inContext, catalogValidationGroup));
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Get-only and unassigned in this class, so both properties stay null.
		/// </summary>
		public BarItem EditCommandItem { get; }
		public TreeListColumn ModelStructureColumn { get; }
		/// <summary>
		/// Returns null for every entity type.
		/// </summary>
		public Tuple<string, object> GetModelStructureColumnInfo(EntityType entityType)
		{
			return null;
		}

		public void RemoveEntityType(EntityType currentItemEntityType)
		{
		}
	}
}

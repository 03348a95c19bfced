/*
 * Finds where a given metadata object is referenced and returns the findings as tab-indented text
 * lines for display. SearchDependencies looks at the runtime type of the object. Report views are
 * searched for in editor forms and in Desktop entities. List view settings, entity types and
 * runtime properties are searched for across every express report from the report manager. For
 * entity types and properties, GetUsages walks each report's custom parameter form, document name,
 * parameters and data sources. PrepareTypeDataRecursive then descends through nested type data and
 * catalogs, adding one tab of indentation per level. GetUsages is driven by four delegates, so the
 * type search and the property search share one traversal.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Dependency;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;

namespace Dalritor.ExpressReport.Gui.Administration.ReportPreviewItemCreator
{
    /// <summary>
    /// Holds only injected services and keeps no per-search state, so every search builds a new
    /// helper and reads the report list again.
    /// </summary>
    public class ReportDependencyProvider : IDalritorDependencyProvider
    {
        private readonly IDataStructService _dataStructService;
        private readonly IEditorFormContextFactory _editorFormContextFactory;
        private readonly IEntityManager _entityManager;
        private readonly IReportManager _reportManager;
        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// _designerEntityFormService, _listViewSettingsService and _expressionValidator are used
        /// only to construct EditorFormPageHelper when parameter-form layouts are read.
        /// </summary>
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IDesignerEntityFormService _designerEntityFormService;
        private readonly IExpressionValidator _expressionValidator;

        public ReportDependencyProvider(IDataStructService dataStructService,
            IEditorFormContextFactory editorFormContextFactory,
            IEntityManager entityManager,
            IReportManager reportManager,
            IExpressionParsing expressionParsing,
            IListViewSettingsService listViewSettingsService,
            IDesignerEntityFormService designerEntityFormService,
            IExpressionValidator expressionValidator)
        {
            _dataStructService = dataStructService;
            _editorFormContextFactory = editorFormContextFactory;
            _entityManager = entityManager;
            _reportManager = reportManager;
            _expressionParsing = expressionParsing;
            _listViewSettingsService = listViewSettingsService;
            _designerEntityFormService = designerEntityFormService;
            _expressionValidator = expressionValidator;
        }

        /// <summary>
        /// The type checks run in order, so an object matching several of them is handled by the
        /// first. Unknown kinds get an empty array, and every branch returns a list of display
        /// lines.
        /// </summary>
        public IEnumerable<string> SearchDependencies(IDalritorDependency dependency)
        {
            if (dependency is ReportView)
            {
                return SearchReportView(dependency as ReportView);
            }

            if (dependency is ListViewSettings)
            {
                var dependencies = SearchListViewSettings(dependency as ListViewSettings);
                if (dependencies.Count > 0)
                {
                    // The header is prepended only when at least one report matched, so an empty
                    // search stays empty. GetUsages, by contrast, adds its own header.
                    dependencies.Insert(0, "Отчеты");
                }

                return dependencies;
            }

            if (dependency is EntityType)
            {
                // GetEntityTypeUsages returns one multi-line string that already carries its
                // header, so it is wrapped as a single element. An empty result becomes an empty
                // list.
                var dependencyString = GetEntityTypeUsages(dependency as EntityType);
                if (!string.IsNullOrEmpty(dependencyString))
                {
                    return new[] { dependencyString };
                }

                return new List<string>();
            }

            if (dependency is IRuntimePropertyInfo)
            {
                var dependencyString = GetPropertyUsages(dependency as IRuntimePropertyInfo);
                if (!string.IsNullOrEmpty(dependencyString))
                {
                    return new[] { dependencyString };
                }

                return new List<string>();
            }

            return new string[0];
        }

        /// <summary>
        /// Only reports with a custom WPF parameter form are checked, and each layout view model
        /// reports its own use of the settings. The output has one block per report: the name at
        /// one tab, the form label at one tab, and the usages at two tabs.
        /// </summary>
        private List<string> SearchListViewSettings(ListViewSettings listViewSettings)
        {
            var helper = new EditorFormPageHelper(_designerEntityFormService, _expressionParsing, _listViewSettingsService, _expressionValidator);
            var reportList = _reportManager.GetExpressReports();
            var result = new List<string>();

            foreach (var report in reportList)
            {
                var dependencies = new List<string>();

                if (!string.IsNullOrEmpty(report.CustomParametersFormWpf))
                {
                    var validationResults = new List<ValidationModelResult>();
                    var layoutVms = helper.ReadXML(report.ParametersReportEntityType, report.CustomParametersFormWpf, validationResults);
                    if (validationResults.Any())
                    {
                        // Any validation message means the layout is not trusted for searching,
                        // and the report contributes nothing.
                        continue;
                    }

                    var usageArray = new List<string>();
                    foreach (var layoutVm in layoutVms)
                    {
                        var dependency = layoutVm.GetUsedListViewSettings(listViewSettings);
                        if (!string.IsNullOrEmpty(dependency))
                        {
                            usageArray.Add("\t\t" + dependency);
                        }
                    }

                    if (usageArray.Any())
                    {
                        dependencies.Add($"\t'Форма редактирования'{System.Environment.NewLine}{string.Join(System.Environment.NewLine, usageArray)}");
                    }
                }

                if (dependencies.Any())
                {
                    // For example, report Sales with one usage Grid yields "\tSales", a newline,
                    // the tabbed form label, a newline, then "\t\tGrid".
                    result.Add($"\t{report.Name}{System.Environment.NewLine}{string.Join(System.Environment.NewLine, dependencies)}");
                }
            }

            return result;
        }

        /// <summary>
        /// Collects editor forms whose stored content contains the view's UID as text, and Desktop
        /// entities whose Form property contains that UID. Each group gets its own resource header
        /// line.
        /// </summary>
        private IEnumerable<string> SearchReportView(ReportView reportView)
        {
            var result = new List<string>();

            // The editor-form context is disposed once the captions are collected, before the
            // Desktop query runs.
            using (var editorFormContext = _editorFormContextFactory.CreateContext())
            {
                // получим редакторские формы в которые вложен репортвью
                var editorForms = editorFormContext.FindString(reportView.UID.ToString())
                    .Select(f => _dataStructService.GetModel().GetEntityType(f.EntityTypeId).GetCaption())
                    .Distinct()
                    .ToArray();

                // Distinct collapses duplicates when several matching forms belong to the same
                // entity type, and the header is added only when at least one caption exists.
                if (editorForms.Any())
                {
                    result.Add(Resources.ReportListControl_EditorForms);
                    result.AddRange(editorForms);
                }
            }

            // The match is a case-insensitive substring test of the UID against Form. Only Name is
            // requested to load, and each match is shown through ToString.
            var desktopOptions = new RetrieveOptions(_dataStructService.GetModel().GetEntityType("Desktop"))
            {
                Filter = Expression.ContainsIgnoreCase(Expression.EntityProperty("Form"), Expression.Constant(reportView.UID.ToString())),
            };
            desktopOptions.AddPropertyToLoad("Name");

            var desktops = _entityManager.GetEntities(desktopOptions)
                .Select(e => e.ToString())
                .ToArray();

            if (desktops.Any())
            {
                if (result.Count > 0)
                {
                    // A newline element separates the two sections only when the editor-form
                    // section is non-empty.
                    result.Add(System.Environment.NewLine);
                }

                result.Add(Resources.ReportListControl_Desktops);
                result.AddRange(desktops);
            }

            return result;
        }

        /// <summary>
        /// In a type search, layouts answer through GetUsedType, and an expression matches when its
        /// used types include this type. A type name matches by equality with type.Name. The
        /// property predicate is always false, so sort and property-member checks never report
        /// anything.
        /// </summary>
        public string GetEntityTypeUsages(EntityType type)
        {
            return GetUsages((viewModel, formType) => viewModel.GetUsedType(type, formType, _expressionParsing, _entityManager),
                (expr, context) => expr.GetUsedTypes(context, _entityManager).Contains(type),
                typeName => typeName == type.Name,
                propertyInfo => false);
        }

        /// <summary>
        /// A property matches only when both Name and DeclaringType are equal, so a same-named
        /// property on another type does not count. The type-name predicate is always false, so the
        /// parameter, data-source, catalog and calculated-property type checks never fire.
        /// </summary>
        public string GetPropertyUsages(IRuntimePropertyInfo property)
        {
            return GetUsages((viewModel, formType) => viewModel.GetUsedProperty(property, formType, _expressionParsing, _entityManager),
                (expr, context) => expr.GetUsedProperties(context, _entityManager).Keys.Any(it => it.Name == property.Name && it.DeclaringType == property.DeclaringType),
                typeName => false,
                it => it.Name == property.Name && it.DeclaringType == property.DeclaringType);
        }

        /// <summary>
        /// Returns an empty string when no report matched; otherwise it returns a header line
        /// followed by one block per report. The first delegate checks a layout view model, the
        /// second checks a parsed expression in a context, and the last two check type names and
        /// resolved properties.
        /// </summary>
        private string GetUsages(System.Func<BaseLayoutDesignViewModel, EntityType, string> getDependencyOfLayoutVm, 
            System.Func<Expression, EntityTypeContext, bool> expressionHasDependency,
            System.Predicate<string> entityTypeNameHasDependency,
            System.Predicate<IRuntimePropertyInfo> propertyHasDependency)
        {
            var helper = new EditorFormPageHelper(_designerEntityFormService, _expressionParsing, _listViewSettingsService, _expressionValidator);
            var reportList = _reportManager.GetExpressReports();
            var result = new List<string>();

            // для каждого отчета
            foreach (var report in reportList)
            {
                var dependencies = new List<string>();
                // The document name expression is evaluated against the report's parameter entity
                // type.
                var context = new EntityTypeContext(report.ParametersReportEntityType);

                var documentName = _expressionParsing.Parse(report.DocumentName);

                // кастомная форма параметров
                if (!string.IsNullOrEmpty(report.CustomParametersFormWpf))
                {
                    var validationResults = new List<ValidationModelResult>();
                    var layoutVms = helper.ReadXML(report.ParametersReportEntityType, report.CustomParametersFormWpf, validationResults);
                    if (validationResults.Any())
                    {
                        // A report whose parameter form fails validation is skipped entirely, so
                        // its document name, parameters and data sources are not searched either.
                        continue;
                    }

                    var usageArray = new List<string>();
                    foreach (var layoutVm in layoutVms)
                    {
                        var dependency = getDependencyOfLayoutVm(layoutVm, report.ParametersReportEntityType);
                        if (!string.IsNullOrEmpty(dependency))
                        {
                            usageArray.Add("\t\t" + dependency);
                        }
                    }

                    if (usageArray.Any())
                    {
                        dependencies.Add($"\t'Форма редактирования'{System.Environment.NewLine}{string.Join(System.Environment.NewLine, usageArray)}");
                    }
                }

                if (expressionHasDependency(documentName, context))
                {
                    // Item labels sit at two tabs, directly under the report name line.
                    dependencies.Add("\t\tНазвание документа отчета");
                }

                foreach (var parameter in report.Parameters)
                {
                    var parameterDependencyArray = new List<string>();

                    if (entityTypeNameHasDependency(parameter.TypeName))
                    {
                        parameterDependencyArray.Add("\t\t\tТип параметра");
                    }

                    // Default values are checked in a context created with parameters, where the
                    // report's parameter entity type is both the current type and the parameter
                    // type.
                    var parameterCompareContext = EntityTypeContext.CreateWithParameters(report.ParametersReportEntityType, report.ParametersReportEntityType);
                    var defaultValueExpr = _expressionParsing.Parse(parameter.DefaultValue);
                    if (expressionHasDependency(defaultValueExpr, parameterCompareContext))
                    {
                        parameterDependencyArray.Add("\t\t\tЗначение по умолчанию");
                    }

                    // The filter, child-type and sort checks need an entity type, so they run only
                    // when TypeName resolves in the model.
                    var parameterEntityType = _dataStructService.GetModel().GetEntityType(parameter.TypeName);
                    if (parameterEntityType != null)
                    {
                        // The filter is evaluated with the parameter's own entity type as current,
                        // chained to the report's parameter entity type.
                        var parameterContext = new EntityTypeContext(parameterEntityType, report.ParametersReportEntityType);

                        var filterExpr = _expressionParsing.Parse(parameter.TypeData.Filter);
                        if (expressionHasDependency(filterExpr, parameterContext))
                        {
                            parameterDependencyArray.Add("\t\t\tФильтр");
                        }

                        if (parameter.TypeData.ChildTypes.Any(it => entityTypeNameHasDependency(it.TypeName)))
                        {
                            parameterDependencyArray.Add("\t\t\tДочерний тип");
                        }

                        foreach (var sortProperty in parameter.TypeData.Sort)
                        {
                            // CombinedEntityPropertyInfo resolves the sort PropertyName against
                            // the parameter type into properties. A match on any of them adds one
                            // label per matching sort entry.
                            if (new CombinedEntityPropertyInfo(parameterEntityType, sortProperty.PropertyName).GetProperties().Any(it => propertyHasDependency(it)))
                            {
                                parameterDependencyArray.Add("\t\t\tСортировка параметра");
                            }
                        }

                        if (parameterDependencyArray.Any())
                        {
                            // In a parameter block the name sits at two tabs and its reasons at
                            // three.
                            dependencies.Add($"\t\tПараметр отчета:{parameter.Name}{System.Environment.NewLine}{string.Join(System.Environment.NewLine, parameterDependencyArray)}");
                        }
                    }
                }

                foreach (var dataSource in report.DataSources)
                {
                    var dataSourceDependencyArray = new List<string>();

                    if (entityTypeNameHasDependency(dataSource.TypeName))
                    {
                        dataSourceDependencyArray.Add("\t\t\tТип источника данных");
                    }

                    var dataSourceType = _dataStructService.GetModel().GetEntityType(dataSource.TypeName);
                    if (dataSourceType != null)
                    {
                        // The recursion starts with a three-tab prefix and a null context, so the
                        // top level builds its context from the report parameters.
                        var typeDataDependency = PrepareTypeDataRecursive(dataSource.TypeData, "\t\t\t", report, dataSourceType, null, expressionHasDependency, entityTypeNameHasDependency, propertyHasDependency);
                        if (!string.IsNullOrEmpty(typeDataDependency))
                        {
                            dataSourceDependencyArray.Add(typeDataDependency);
                        }

                        if (dataSourceDependencyArray.Any())
                        {
                            dependencies.Add($"\t\tИсточник данных:{dataSource.Name}{System.Environment.NewLine}{string.Join(System.Environment.NewLine, dataSourceDependencyArray)}");
                        }
                    }
                }

                if (dependencies.Any())
                {
                    result.Add($"\t{report.Name}{System.Environment.NewLine}{string.Join(System.Environment.NewLine, dependencies)}");
                }
            }

            // For example, one report A with a document-name hit produces the header, newline,
            // "\tA", newline, then the two-tab label.
            return !result.Any() ? string.Empty : $"Отчеты{System.Environment.NewLine}{string.Join(System.Environment.NewLine, result)}";
        }

        /// <summary>
        /// Checks a type-data node's filter, child types and sort, then each property and each
        /// catalog, recursing with one extra tab per nesting level. It returns null when nothing
        /// matched, and callers test for that with IsNullOrEmpty.
        /// </summary>
        private string PrepareTypeDataRecursive(ExpressReportTypeData typeData, string prefix, ExpressReport expressReport, 
            EntityType currentType, EntityTypeContext context,
            System.Func<Expression, EntityTypeContext, bool> expressionHasDependency,
            System.Predicate<string> entityTypeNameHasDependency,
            System.Predicate<IRuntimePropertyInfo> propertyHasDependency)
        {
            var dependencies = new List<string>();

            // At the top level (null context), the context carries the report parameters. Nested
            // levels chain currentType onto the context that was passed in.
            var compareContext = context == null ? EntityTypeContext.CreateWithParameters(currentType, expressReport.ParametersReportEntityType) : new EntityTypeContext(currentType, context);

            // фильтр
            var filterExpr = _expressionParsing.Parse(typeData.Filter);
            if (expressionHasDependency(filterExpr, compareContext))
            {
                dependencies.Add($"{prefix}Фильтр");
            }

            // дочерний тип
            if (typeData.ChildTypes.Any(it => entityTypeNameHasDependency(it.TypeName)))
            {
                dependencies.Add($"{prefix}Дочерний тип");
            }

            // сортировка источника
            foreach (var sortProperty in typeData.Sort)
            {
                if (new CombinedEntityPropertyInfo(currentType, sortProperty.PropertyName).GetProperties().Any(it => propertyHasDependency(it)))
                {
                    dependencies.Add($"{prefix}Сортировка источника");
                }
            }

            foreach (var property in typeData.Properties)
            {
                var propertyDependencyArray = new List<string>();

                // свойство
                var metaProperty = currentType.GetProperty(property.Key);
                // property.Key is looked up on currentType. An unresolved key skips only this
                // check, not the calculated-property checks below.
                if (metaProperty != null && propertyHasDependency(metaProperty))
                {
                    propertyDependencyArray.Add($"{prefix}\tСвойство");
                }

                // тип данных
                if ((property as ExpressReportCommonProperty)?.TypeData != null)
                {
                    if (metaProperty != null)
                    {
                        var typeDataDependency = PrepareTypeDataRecursive((property as ExpressReportCommonProperty).TypeData, $"{prefix}\t", expressReport, metaProperty.GetDataType(), context, expressionHasDependency, entityTypeNameHasDependency, propertyHasDependency);
                        if (!string.IsNullOrEmpty(typeDataDependency))
                        {
                            propertyDependencyArray.Add(typeDataDependency);
                        }
                    }
                }

                else if (property is ExpressReportExpressionProperty)
                {
                    // A calculated property is checked on its declared type name and on its
                    // formula. The formula is evaluated in a context that chains currentType onto
                    // the incoming context.
                    var calculationProperty = property as ExpressReportExpressionProperty;

                    // тип свойства
                    if (entityTypeNameHasDependency(property.TypeName))
                    {
                        propertyDependencyArray.Add($"{prefix}\tТип свойства");
                    }

                    // формула свойства
                    var calcTypeCompareContext = new EntityTypeContext(currentType, context);
                    var formulaExpr = _expressionParsing.Parse(calculationProperty.Expression);
                    if (expressionHasDependency(formulaExpr, calcTypeCompareContext))
                    {
                        propertyDependencyArray.Add($"{prefix}\tФормула свойства");
                    }
                }

                if (propertyDependencyArray.Any())
                {
                    // The property block's header sits at the current prefix, and its reasons sit
                    // one tab deeper.
                    dependencies.Add($"{prefix}Свойство:{property.Name}{System.Environment.NewLine}{string.Join(System.Environment.NewLine, propertyDependencyArray)}");
                }
            }

            foreach (var catalog in typeData.Catalogs)
            {
                var catalogDependencyArray = new List<string>();

                // тип каталога
                if (entityTypeNameHasDependency(catalog.TypeName))
                {
                    catalogDependencyArray.Add($"{prefix}\tТип каталога");
                }

                // обратная ссылка
                if (!string.IsNullOrEmpty(catalog.PropertyName))
                {
                    // The back-reference property is looked up on the catalog's type. If either
                    // the type or the property cannot be resolved, the catalog is skipped.
                    var parentType = _dataStructService.GetModel().GetEntityType(catalog.TypeName);
                    var property = parentType?.GetProperty(catalog.PropertyName);
                    if (property == null)
                    {
                        continue;
                    }

                    if (propertyHasDependency(property))
                    {
                        catalogDependencyArray.Add($"{prefix}\tОбратная ссылка каталога");
                    }
                }

                // свойства каталога
                var entityType = _dataStructService.GetModel().GetEntityType(catalog.TypeName);
                if (entityType != null)
                {
                    // Catalog type data recurses with compareContext as the parent, so nested
                    // expressions see this level's type chain.
                    var catalogTypeDependency = PrepareTypeDataRecursive(catalog.TypeData, $"{prefix}\t", expressReport, entityType, compareContext, expressionHasDependency, entityTypeNameHasDependency, propertyHasDependency);
                    if (!string.IsNullOrEmpty(catalogTypeDependency))
                    {
                        catalogDependencyArray.Add(catalogTypeDependency);
                    }

                    if (catalogDependencyArray.Any())
                    {
                        // Catalog blocks are added only inside this branch, that is, when the
                        // catalog type resolves in the model.
                        dependencies.Add($"{prefix}Каталог:{catalog.Name}{System.Environment.NewLine}{string.Join(System.Environment.NewLine, catalogDependencyArray)}");
                    }
                }
            }

            // Returns null rather than an empty string; GetUsages and the recursive callers both
            // accept either.
            return dependencies.Any() ? string.Join(System.Environment.NewLine, dependencies) : null;
        }
    }
}

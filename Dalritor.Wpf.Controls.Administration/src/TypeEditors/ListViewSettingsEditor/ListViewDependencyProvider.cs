/*
 * Answers dependency searches for entity types and runtime properties by scanning the list view
 * settings of every entity type in the data model and reporting where the searched item is still
 * referenced. SearchDependencies picks GetEntityTypeUsages or GetPropertyUsages by the
 * dependency's runtime type. Each of these walks the list views of every entity type and hands
 * each view to a recursive helper that descends through nested detail views. Findings come back as
 * one newline-joined report: a header line, then an entity type caption, a list view caption and
 * the single usages, each level one tab deeper than the last.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Dependency;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    public class ListViewDependencyProvider : IDalritorDependencyProvider
    {
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;

        public ListViewDependencyProvider(IListViewSettingsService listViewSettingsService,
            IDataStructService dataStructService, IEntityManager entityManager)
        {
            _listViewSettingsService = listViewSettingsService;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
        }

        /// <summary>
        /// Returns at most one string, the whole report, when something was found, and otherwise an
        /// empty sequence. Dependencies that are neither an EntityType nor an IRuntimePropertyInfo
        /// yield nothing.
        /// </summary>
        public IEnumerable<string> SearchDependencies(IDalritorDependency dependency)
        {
            if (dependency is EntityType)
            {
                var result = GetEntityTypeUsages(dependency as EntityType);
                if (!string.IsNullOrEmpty(result))
                    return new[] { result };
                return new List<string>();
            }
            else if (dependency is IRuntimePropertyInfo)
            {
                var result = GetPropertyUsages(dependency as IRuntimePropertyInfo);
                if (!string.IsNullOrEmpty(result))
                    return new[] { result };
                return new List<string>();
            }
            return new string[0];
        }

        /// <summary>
        /// Returns null rather than an empty string when no list view refers to the type, and
        /// SearchDependencies turns that into an empty result.
        /// </summary>
        public string GetEntityTypeUsages(EntityType type)
        {
            var result = new List<string>();

            foreach (var entityType in _dataStructService.GetModel().GetEntityTypes())
            {
                // The searched type itself is skipped, so its own list views never count as usages
                // of it; GetPropertyUsages has no such skip.
                if (entityType == type) continue;

                var typeList = new List<string>();

                foreach (var listView in _listViewSettingsService.GetSettings(entityType, true))
                {
                    // Predefined list views are left out; only the other settings returned for the
                    // entity type are inspected.
                    if (listView.IsPredefined) continue;

                    var rootItem = listView.View;
                    var filtredList = InnerGetEntityTypeUsages(rootItem, entityType, type);
                    if (filtredList.Any())
                    {
                        // A list view caption is written only when its view produced findings, and
                        // an entity type caption only when one of its list views did, so the
                        // report never holds empty branches.
                        typeList.Add("\t\t" + listView.Caption);
                        typeList.AddRange(filtredList);
                    }
                }

                if (typeList.Any())
                {
                    result.Add("\t" + entityType.GetCaption());
                    result.AddRange(typeList);
                }
            }
            if (result.Any())
            {
                // The header is inserted at index 0 only after something was collected, so it
                // never appears on its own.
                result.Insert(0, "Списки");
                return string.Join(System.Environment.NewLine, result);
            }
            return null;
        }

        /// <summary>
        /// Collects a line for each calculated property whose result type is the searched type or
        /// whose formula uses it, with the formula resolved against entityType, then recurses into
        /// the detail view. prefix grows by one tab per nesting level, so a finding in the first
        /// detail view starts with four tabs and one in that view's own detail with five.
        /// </summary>
        private List<string> InnerGetEntityTypeUsages(ListView view, EntityType entityType, EntityType type, string prefix = "")
        {
            var result = new List<string>();
            var calcProperties = view.Properties.Where((it) => it.IsCalculated);
            foreach (var calcProperty in calcProperties)
            {
                if (calcProperty.IsCalculated && calcProperty.CalcExpressionResultType == type)
                {
                    result.Add($"{prefix}\t\t\tТипа для вычисляемого свойства '{calcProperty.Header}'");
                }

                if (calcProperty.IsCalculated)
                {
                    var types = calcProperty.CalcExpression.GetUsedTypes(new EntityTypeContext(entityType), _entityManager);
                    if (types.Any(it => it == type))
                    {
                        result.Add($"{prefix}\t\t\tФормула для вычисляемого свойства '{calcProperty.Header}'");
                    }
                }
            }

            // A detail view built on the searched type is reported itself, and is then searched
            // with its own entity type as the context for formulas.
            if (view.DetailView != null)
            {
                if (view.DetailView.EntityType == type)
                {
                    result.Add($"{prefix}\t\t\tТип, выбранный для вложенного грида");
                }

                result.AddRange(InnerGetEntityTypeUsages(view.DetailView, view.DetailView.EntityType, type, prefix + "\t"));
            }
            return result;
        }

        /// <summary>
        /// Same report layout as GetEntityTypeUsages, but the list views of every entity type are
        /// searched, including those of the type that declares the property.
        /// </summary>
        public string GetPropertyUsages(IRuntimePropertyInfo property)
        {
            var result = new List<string>();

            foreach (var entityType in _dataStructService.GetModel().GetEntityTypes())
            {
                var typeList = new List<string>();

                foreach (var listView in _listViewSettingsService.GetSettings(entityType, true))
                {
                    if (listView.IsPredefined) continue;

                    var rootItem = listView.View;
                    var filtredList = InnerGetPropertyUsages(rootItem, property, entityType);
                    if (filtredList.Any())
                    {
                        typeList.Add("\t\t" + listView.Caption);
                        typeList.AddRange(filtredList);
                    }
                }

                if (typeList.Any())
                {
                    result.Add("\t" + entityType.GetCaption());
                    result.AddRange(typeList);
                }
            }
            if (result.Any())
            {
                result.Insert(0, "Списки");
                return string.Join(System.Environment.NewLine, result);
            }
            return null;
        }

        /// <summary>
        /// type must be the entity type the view is built on, because it is used both to check that
        /// a plain column's path resolves and as the context for formulas.
        /// </summary>
        private List<string> InnerGetPropertyUsages(ListView view, IRuntimePropertyInfo property, EntityType type, string prefix = "")
        {
            var result = new List<string>();
            foreach (var calcProperty in view.Properties)
            {
                // Plain columns whose path does not resolve on the type are skipped. For the rest,
                // any property from PropertyInfo.GetProperties() with the same name and declaring
                // type counts as a usage.
                if (!calcProperty.IsCalculated && type.GetProperty(calcProperty.PropertyPathName) != null)
                {
                    if (calcProperty.PropertyInfo.GetProperties().Any(p => p.Name == property.Name && p.DeclaringType == property.DeclaringType))
                    {
                        result.Add($"{prefix}\t\t\tСвойство '{calcProperty.Header}'");
                    }
                }

                if (calcProperty.IsCalculated)
                {
                    // Formula usages are taken from the keys of the used-properties map, and
                    // matching again compares name and declaring type rather than the objects
                    // themselves.
                    var props = calcProperty.CalcExpression.GetUsedProperties(new EntityTypeContext(type), _entityManager).Keys;
                    if (props.Any(p => p.Name == property.Name && p.DeclaringType == property.DeclaringType))
                    {
                        result.Add($"{prefix}\t\t\tФормула для вычисляемого свойства '{calcProperty.Header}'");
                    }
                }
            }

            // The detail view is searched against its own entity type, one tab deeper.
            if (view.DetailView != null)
            {
                result.AddRange(InnerGetPropertyUsages(view.DetailView, property, view.DetailView.EntityType, prefix + "\t"));
            }
            return result;
        }
    }
}

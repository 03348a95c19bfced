/*
 * Searches saved entity editing forms for uses of a list view setting, an entity type or a
 * property, and returns the matches as indented report text. ControlViewModel is a separate small
 * wrapper around one layout element: it exposes the element as Id, its nearest enclosing group as
 * ParentId, and a display name. For each query, EntityFormDependencyProvider loads the latest
 * version of every form whose entity type still exists in the model. It parses each form's XML
 * into layout view models and asks each one for usage text. Forms whose XML produces validation
 * results are skipped without any message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Dependency;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;

namespace Dalritor.Wpf.Controls.TypeEditors.FormEditor
{
    /// <summary>
    /// Wraps one element of a form layout; Id returns the element itself, so the element acts as
    /// its own key.
    /// </summary>
    public class ControlViewModel 
    {
        private readonly FrameworkElement _control;
        
        public ControlViewModel(FrameworkElement control)
        {
            _control = control;
        }

        public FrameworkElement Id => _control;

        public FrameworkElement ParentId
        {
            get
            {
                // Climbs the visual parents until a LayoutGroup is found or the chain ends,
                // skipping plain elements such as item contents.
                var parent = (FrameworkElement)_control.Parent;
                while (parent != null && !(parent is LayoutGroup))
                {
                    parent = parent.Parent as FrameworkElement;
                }

                // A LayoutControl found by the walk is reported as null, so elements placed
                // directly in the root control have no parent group.
                return parent == null || parent is LayoutControl ? null : parent;
            }
        }

        public string Name
        {
            get
            {
                // Groups show their view and header, items show their label, and any other element
                // gets an empty name.
                if (_control is LayoutGroup group)
                    return $"Контейнер - {group.View}:{group.Header}";
                if (_control is LayoutItem item)
                    return $"Элемент:{item.Label}";
                return "";
            }
        }

        public FrameworkElement GetControl()
        {
            return _control;
        }
    }

    /// <summary>
    /// Answers dependency queries by scanning form definitions; the services are only passed on to
    /// the form parser and to the per-level usage checks.
    /// </summary>
    public class EntityFormDependencyProvider : IDalritorDependencyProvider
    {
        private readonly IEditorFormContextFactory _formRepository;
        private readonly IDataStructService _dataStructService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IDesignerEntityFormService _designerEntityFormService;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionValidator _expressionValidator;


        public EntityFormDependencyProvider(IEditorFormContextFactory formRepository,
            IDataStructService dataStructService, IListViewSettingsService listViewSettingsService, 
            IExpressionParsing expressionParsing, IDesignerEntityFormService designerEntityFormService, 
            IEntityManager entityManager, IExpressionValidator expressionValidator
        )
        {
            _formRepository = formRepository;
            _dataStructService = dataStructService;
            _listViewSettingsService = listViewSettingsService;
            _expressionParsing = expressionParsing;
            _designerEntityFormService = designerEntityFormService;
            _entityManager = entityManager;
            _expressionValidator = expressionValidator;
        }

        public IEnumerable<string> SearchDependencies(IDalritorDependency dependency)
        {
            // List view settings give one line per matching form, with a heading inserted first
            // only when at least one form matched. Entity types and properties give a single
            // combined string, or an empty list when nothing is found. Any other dependency kind
            // gives an empty array.
            switch (dependency)
            {
                case ListViewSettings listViewSettings:
                {
                    var items = SearchListViewSettings(listViewSettings);
                    if (items.Count > 0)
                        items.Insert(0, "Формы редактирования");
                    return items;
                }
                case EntityType eType:
                {
                    var items = GetEntityTypeUsages(eType);
                    if (!string.IsNullOrEmpty(items))
                        return new[] { items };
                    return new List<string>();
                }
                case IRuntimePropertyInfo prop:
                {
                    var items = GetPropertyUsages(prop);
                    if (!string.IsNullOrEmpty(items))
                        return new[] { items };
                    return new List<string>();
                }
            }

            return new string[0];
        }


        private List<string> SearchListViewSettings(ListViewSettings listViewSettings)
        {
            var helper = new EditorFormPageHelper(_designerEntityFormService, _expressionParsing, _listViewSettingsService, _expressionValidator);

            Dictionary<EntityType, string> dict;
            using (var context = _formRepository.CreateContext())
            {
                // ToList reads the forms before the context is disposed. Forms whose entity type
                // is missing from the model are dropped. ToDictionary throws if two returned forms
                // map to the same entity type.
                dict = context.GetLastVersions().ToList().Where(form => _dataStructService.GetModel().GetEntityType(form.EntityTypeId) != null)
                    .ToDictionary(form => _dataStructService.GetModel().GetEntityType(form.EntityTypeId), form => form.EditorFormString);
            }

            var errors = new List<string>();
            foreach (var pair in dict)
            {
                var entityType = pair.Key;
                var validationResult = new List<ValidationModelResult>();
                // ReadXML reports problems through validationResult; a form with any entry is
                // skipped entirely, so its usages are not reported.
                var levels = helper.ReadXML(entityType, pair.Value, validationResult);

                if (!validationResult.Any())
                {
                    var levelErrors = new List<string>();
                    foreach (var level in levels)
                    {
                        var error = level.GetUsedListViewSettings(listViewSettings);
                        if (!string.IsNullOrEmpty(error))
                            levelErrors.Add("\t\t" + error);
                    }

                    if (levelErrors.Any())
                        errors.Add($"\t'{entityType.GetCaption()}':{Environment.NewLine}{string.Join(Environment.NewLine, levelErrors)}{Environment.NewLine}");
                }
            }
            return errors;
        }

        /// <summary>
        /// The filter leaves out the form of the queried type itself, so a type is not reported as
        /// using itself.
        /// </summary>
        public string GetEntityTypeUsages(EntityType type)
        {
            return GetUsages((viewModel, formType) => viewModel.GetUsedType(type, formType, _expressionParsing, _entityManager), entityType => entityType != type);
        }

        public string GetPropertyUsages(IRuntimePropertyInfo property)
        {
            // A property is checked in every form, including the form of its own entity type.
            return GetUsages((viewModel, formType) => viewModel.GetUsedProperty(property, formType, _expressionParsing, _entityManager), entityType => true);
        }

        /// <summary>
        /// Shared pipeline for the entity type and property queries. The callback receives one
        /// layout level and the entity type of the form being read. The predicate decides which
        /// forms are read at all.
        /// </summary>
        private string GetUsages(Func<BaseLayoutDesignViewModel, EntityType, string> getDependencyOfLayoutVm, Predicate<EntityType> formTypeFilter)
        {
            var result = "";
            var helper = new EditorFormPageHelper(_designerEntityFormService, _expressionParsing, _listViewSettingsService, _expressionValidator);

            Dictionary<EntityType, string> dict;
            using (var context = _formRepository.CreateContext())
            {
                dict = context.GetLastVersions().ToList().Where(form => _dataStructService.GetModel().GetEntityType(form.EntityTypeId) != null)
                    .ToDictionary(form => _dataStructService.GetModel().GetEntityType(form.EntityTypeId), form => form.EditorFormString);
            }

            var errors = new List<string>();
            foreach (var pair in dict)
            {
                var entityType = pair.Key;
                if (!formTypeFilter.Invoke(entityType))
                    continue;
                var validationResult = new List<ValidationModelResult>();
                var levels = helper.ReadXML(entityType, pair.Value, validationResult);

                if (!validationResult.Any())
                {
                    var levelErrors = new List<string>();
                    foreach (var level in levels)
                    {
                        var error = getDependencyOfLayoutVm(level, entityType);
                        if (!string.IsNullOrEmpty(error))
                            levelErrors.Add("\t\t" + error);
                    }

                    if (levelErrors.Any())
                        errors.Add($"\t'{entityType.GetCaption()}':{Environment.NewLine}{string.Join(Environment.NewLine, levelErrors)}{Environment.NewLine}");
                }
            }

            // Each block already ends in a newline, so the blocks are joined with no separator
            // after the heading. The result stays empty when no form matched.
            if (errors.Any())
            {
                result = $"Формы редактирования: {Environment.NewLine}{string.Join("", errors)}";
                return result;
            }

            return result;
        }
    }
}

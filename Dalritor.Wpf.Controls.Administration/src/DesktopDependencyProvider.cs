/*
 * Finds where a list-view setting, entity type or runtime property is used inside desktop editor
 * forms and reports it as indented text. SearchDependencies picks a search by the dependency's
 * runtime type. The list-view search parses each desktop's form with a helper and asks every
 * layout view model for usages. The type and property searches share GetUsages and pass it a
 * lambda that each layout view model answers. A desktop whose form reports any parse error
 * contributes nothing, and a search with no hits yields an empty result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Dependency;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;
using IExpressionParsing = Dalritor.Core.DataStruct.EntityFilter.IExpressionParsing;


namespace Dalritor.Wpf.Controls {
    public class DesktopDependencyProvider : IDalritorDependencyProvider  {
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IListViewSettingsService _listViewSettingsService;
        /// <summary>
        /// Both IDesignerEntityFormService instances are kept: this one feeds the helper built in
        /// SearchListViewSettings, and _editorFormWpfFactory feeds the helper built in GetUsages.
        /// </summary>
        private readonly IDesignerEntityFormService _designerEntityFormService;
        private readonly IDesignerEntityFormService _editorFormWpfFactory;
        private readonly IDesktopRepository _desktopRepository;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionValidator _expressionValidator;

        public DesktopDependencyProvider(IDataStructService dataStructService, IExpressionParsing expressionParsing, IListViewSettingsService listViewSettingsService, IDesignerEntityFormService designerEntityFormService, IDesignerEntityFormService editorFormWpfFactory, IDesktopRepository desktopRepository, IEntityManager entityManager, IExpressionValidator expressionValidator) {
            _dataStructService = dataStructService;
            _expressionParsing = expressionParsing;
            _listViewSettingsService = listViewSettingsService;
            _designerEntityFormService = designerEntityFormService;
            _editorFormWpfFactory = editorFormWpfFactory;
            _desktopRepository = desktopRepository;
            _entityManager = entityManager;
            _expressionValidator = expressionValidator;
        }


        /// <summary>
        /// The checks run in order (ListViewSettings, EntityType, IRuntimePropertyInfo) and the
        /// first match wins; any other dependency gets an empty array, so the result is never null.
        /// </summary>
        public IEnumerable<string> SearchDependencies(IDalritorDependency dependency) {
            if (dependency is ListViewSettings) {
                var listViewSearch = SearchListViewSettings(dependency as ListViewSettings);
                if (listViewSearch.Count > 0) {
                    // The heading is inserted at index 0 only when some desktop matched, so an
                    // empty search stays empty and callers can test it for emptiness.
                    listViewSearch.Insert(0, "Рабочие столы");
                }
                return listViewSearch;
                
            }
            if (dependency is EntityType) {
                // GetEntityTypeUsages returns one multi-line block or "", so a hit becomes a
                // one-element array and a miss becomes an empty list.
                var entityTypeDependency = GetEntityTypeUsages(dependency as EntityType);
                if (!string.IsNullOrEmpty(entityTypeDependency))
                    return new[] { entityTypeDependency };
                return new List<string>();
            }
            if (dependency is IRuntimePropertyInfo) {
                var entityTypeDependency = GetPropertyUsages(dependency as IRuntimePropertyInfo);
                if (!string.IsNullOrEmpty(entityTypeDependency))
                    return new[] { entityTypeDependency };
                return new List<string>();
            }
            return new string[0];
        }

        /// <summary>
        /// Each desktop with a non-empty form string is parsed against the desktop's own
        /// EntityType; hits are nested as desktop name, then the form heading, then the usage
        /// lines, e.g. "\tD1", "\t'Форма редактирования'", "\t\t&lt;usage&gt;".
        /// </summary>
        private List<string> SearchListViewSettings(ListViewSettings listViewSettings) {
            var editorFormHelper = new EditorFormPageHelper(_designerEntityFormService, _expressionParsing, _listViewSettingsService, _expressionValidator);
            var desktops = _desktopRepository.GetDesktops();
            var stringBuilder = new List<string>();
            foreach (var desktopEntity in desktops) {
                var desktopSearchCollection = new List<string>();
                if (!string.IsNullOrEmpty(desktopEntity.Form)) {
                    var errors = new List<ValidationModelResult>();
                    var form = editorFormHelper.ReadXML(desktopEntity.EntityType, desktopEntity.Form, errors);
                    // Any error from ReadXML skips the whole desktop, so a broken form never
                    // yields partial hits.
                    if (errors.Any())
                        continue;
                    var dependency = new List<string>();
                    foreach (var baseLayoutDesignViewModel in form) {
                        var str = baseLayoutDesignViewModel.GetUsedListViewSettings(listViewSettings);
                        if (!string.IsNullOrEmpty(str)) {
                            // The double tab indents each usage below the single-tabbed form and
                            // desktop headings.
                            dependency.Add("\t\t" + str);
                        }
                    }
                    if (dependency.Any()) {
                        desktopSearchCollection.Add($"\t'Форма редактирования'{System.Environment.NewLine}{string.Join(System.Environment.NewLine, dependency)}");
                    }
                }

                if (desktopSearchCollection.Any()) {
                    stringBuilder.Add($"\t{desktopEntity.Name}{System.Environment.NewLine}{string.Join(System.Environment.NewLine, desktopSearchCollection)}");
                }
            }
            return stringBuilder;
        }


        public string GetEntityTypeUsages(EntityType type) {
            // The lambda captures type, so GetUsages stays the same for types and properties and
            // only the question put to each view model differs.
            return GetUsages((viewModel, formType) => viewModel.GetUsedType(type, formType, _expressionParsing, _entityManager));
        }

        public string GetPropertyUsages(IRuntimePropertyInfo property) {
            return GetUsages((viewModel, formType) => viewModel.GetUsedProperty(property, formType, _expressionParsing, _entityManager));
        }

        /// <summary>
        /// Every desktop form is parsed against the DesktopEntity entity type taken from the
        /// current model rather than each desktop's own type, and the delegate is called once per
        /// layout view model. Empty answers are dropped, and "" is returned when no desktop has a
        /// hit.
        /// </summary>
        private string GetUsages(Func<BaseLayoutDesignViewModel, EntityType,   string> getDependencyOfLayoutVm) {
            var editorFormHelper = new EditorFormPageHelper(_editorFormWpfFactory, _expressionParsing, _listViewSettingsService, _expressionValidator);
            var desktops = _desktopRepository.GetDesktops();
            var desktopEntityType = BaseDalritorModelEntity.GetEntityType<DesktopEntity>(_dataStructService.GetModel());
            var stringBuilder = new List<string>();
            foreach (var desktopEntity in desktops) {

                var errors = new List<ValidationModelResult>();
                IEnumerable<BaseLayoutDesignViewModel> form = editorFormHelper.ReadXML(desktopEntityType, desktopEntity.Form, errors);

                if (errors.Any())
                    continue;

                var dependency = new List<string>();
                foreach (var baseLayoutDesignViewModel in form) {
                    var str = getDependencyOfLayoutVm.Invoke(baseLayoutDesignViewModel, desktopEntityType);
                    if (!string.IsNullOrEmpty(str)) {
                        dependency.Add("\t\t" + str);
                    }
                }
                if (dependency.Any()) {
                    // Each desktop block ends with a newline, which keeps blocks apart when they
                    // are joined with "" below. For example, desktops A and B with hits x and y
                    // give "Рабочие столы: \n\t'A':\n\t\tx\n\t'B':\n\t\ty\n".
                    stringBuilder.Add($"\t'{desktopEntity.Name}':{System.Environment.NewLine}{string.Join(System.Environment.NewLine, dependency)}{System.Environment.NewLine}");
                }
            }
            if (stringBuilder.Any()) {
                return $"Рабочие столы: {System.Environment.NewLine}{string.Join("", stringBuilder)}";
            }
            return "";
        }
    }
}

/*
 * Adds an edit-form page to the entity type editor, guarded by EditFormDesignerSO.
 * GetEditorWithViewModel builds a form editor control and its view model. Validate loads the
 * latest stored form versions keyed by entity type, then checks each derived, non-simple type
 * against the form of the nearest type in its base chain that has one. Errors found through an
 * inherited form are downgraded to warnings. RemoveEntityType deletes the type's latest form
 * version, recording the current user and the local time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.TypeEditors;
using Dalritor.Wpf.Controls.TypeEditors.FormEditor;
using IExpressionParsing = Dalritor.Core.DataStruct.EntityFilter.IExpressionParsing;

namespace Dalritor.Wpf.Controls {
    public class EditorFormPage : IEntityTypeEditorPage {
        private readonly IDesignerFormService _editorFormWpfFactory;
        private readonly IExpressionEditorFactory _editorFactory;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IEditorFormContextFactory _formRepository;
        private readonly IDataStructService _dataStructService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly Dalritor.Core.DataStruct.EntityFilter.IExpressionConverter _expressionConverter;
        private readonly IDesignerEntityFormService _designerEntityFormService;
        private readonly ISecurityService _securityService;
        private readonly IExpressionValidator _expressionValidator;

        public int Order { get; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public ImageSource Image { get; set; }

        public EditorFormPage(IDesignerFormService editorFormWpfFactory, IExpressionEditorFactory editorFactory, IUIApplicationService uiApplicationService,
            IExpressionParsing expressionParsing, IEditorFormContextFactory formRepository, IDataStructService dataStructService,
            IListViewSettingsService listViewSettingsService, Dalritor.Core.DataStruct.EntityFilter.IExpressionConverter expressionConverter,
            IDesignerEntityFormService designerEntityFormService, ISecurityService securityService, IExpressionValidator expressionValidator) {
            _editorFormWpfFactory = editorFormWpfFactory;
            _editorFactory = editorFactory;
            _uiApplicationService = uiApplicationService;
            _expressionParsing = expressionParsing;
            _formRepository = formRepository;
            _dataStructService = dataStructService;
            _listViewSettingsService = listViewSettingsService;
            _expressionConverter = expressionConverter;
            _designerEntityFormService = designerEntityFormService;
            _securityService = securityService;
            _expressionValidator = expressionValidator;
        }


        /// <summary>
        /// A new view model is built on each call, and the same instance is set as the control's
        /// View and returned, so the caller holds both halves of one pair.
        /// </summary>
        public Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel> GetEditorWithViewModel(EntityType type, EntityTypeEditorViewModel parentViewModel) {
            var viewModel = new EntityTypeFormEditorViewModel(type, _editorFactory, _editorFormWpfFactory,
                _uiApplicationService,
                _listViewSettingsService, _expressionConverter, _designerEntityFormService);
            return new Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel>(
                new EntityTypeFormEditorControl {View = viewModel}, viewModel);
        }

        public object GetSoid() {
            return SecurityObject.EditFormDesignerSO;
        }

        public IEnumerable<ValidationModelResult> Validate() {
            var errors = new List<ValidationModelResult>();
            var editorFormHelper = new EditorFormPageHelper(_designerEntityFormService, _expressionParsing, _listViewSettingsService, _expressionValidator);
            Dictionary<EntityType, string> entityTypesWithForms;
            // The context is disposed once the dictionary is built; ToList reads all forms before
            // filtering, so no query runs after disposal.
            using (var context = _formRepository.CreateContext()) {
                // Forms whose EntityTypeId is not in the current model are dropped. ToDictionary
                // throws if two forms resolve to the same entity type.
                entityTypesWithForms = context.GetLastVersions()
                    .ToList().Where(form => _dataStructService.GetModel().GetEntityType(form.EntityTypeId) != null)
                    .ToDictionary(
                        form => _dataStructService.GetModel().GetEntityType(form.EntityTypeId),
                        form => form.EditorFormString);
            }

            // Simple entity types and types without a base type are not checked.
            foreach (var type in _dataStructService.GetModel().GetEntityTypes().Where(t => !t.IsSimpleEntityType() && t.BaseEntityType != null)) {
                // The type is passed both as the form owner to try first and as the type being
                // checked, which starts the walk up its base chain.
                errors.AddRange(CheckEntityType(type, type, entityTypesWithForms, editorFormHelper));
            }
            return errors;
        }

        /// <summary>
        /// The method walks up from formType until it finds a type with a stored form, then parses
        /// that form against the original type. For example, if C derives from B and B from A, and
        /// only A has a form, C goes to B, then to A. A's form is checked against C, grouped under
        /// C's caption, and its errors become warnings. If no ancestor has a form, an empty list
        /// comes back.
        /// </summary>
        private List<ValidationModelResult> CheckEntityType(EntityType formType, EntityType type, Dictionary<EntityType, string> entityTypesWithForms, EditorFormPageHelper editorFormHelper) {
            if (entityTypesWithForms.ContainsKey(formType)) {
                var formGroupName = new[] {
                    "Формы редактирования",
                    "Форма типа: " + type.GetCaption()
                };
                var errors = new List<ValidationModelResult>();
                // The form is read against type, not formType, so an inherited form is checked
                // against the descendant's members.
                editorFormHelper.ReadXML(type, entityTypesWithForms[formType], errors);
                errors.ForEach(it => it.ValidationGroupChain = formGroupName.Union(it.ValidationGroupChain));
                errors.ForEach(it => it.Object = type.Name);
                // When the form came from an ancestor, its problems are reported as warnings
                // rather than errors.
                if (formType != type) {
                    errors.ForEach(it => it.Level = ValidationResultLevel.Warning);
                }
                return errors;
            }
            if (formType.BaseEntityType != null) {
                return CheckEntityType(formType.BaseEntityType, type, entityTypesWithForms, editorFormHelper);
            }
            return new List<ValidationModelResult>();
        }

        public bool IsAllowedForType(EntityType type) {
            // Value entity types get no edit-form page.
            return !type.IsValueEntityType();
        }

        public ValidationOnSaveResult ValidateOnSave(out IEnumerable<ValidationModelResult> messages) {
            // Save validation always passes with no messages.
            messages = new ValidationModelResult[0];
            return ValidationOnSaveResult.OK;
        }

        public BarItem EditCommandItem { get; }
        public TreeListColumn ModelStructureColumn { get; }
        public Tuple<string, object> GetModelStructureColumnInfo(EntityType entityType) => null;

        public void RemoveEntityType(EntityType currentItemEntityType) {
            using (var context = _formRepository.CreateContext()) {
                // The model's Tags, the current user name and the local time are passed along with
                // the type Id when the latest form version is deleted.
                context.DeleteLastVersion(currentItemEntityType.Id, _dataStructService.GetModel().Tags, _securityService.GetCurrentUserName(), DateTime.Now);
            }
        }
    }
}

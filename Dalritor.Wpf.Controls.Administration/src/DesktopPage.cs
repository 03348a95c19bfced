/*
 * Adds a desktops page to the entity type editor, guarded by the HomepagesEditorSO security
 * object. The page offers no editor view of its own, applies to every entity type, passes save
 * validation unconditionally and ignores type removal. Its real work is Validate, which parses
 * every stored desktop form and regroups the parse errors under the desktop's name. It also adds a
 * warning for each desktop that has no form.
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
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.TypeEditors;

namespace Dalritor.Wpf.Controls {
    public class DesktopPage : IEntityTypeEditorPage {
        private readonly IDesignerEntityFormService _editorFormWpfFactory;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IDataStructService _dataStructService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IDesktopRepository _desktopRepository;
        private readonly IExpressionValidator _expressionValidator;
        public ImageSource Image { get; set; }

        public int Order { get; } = 100;

        public string Name { get; set; } = "DesktopPage";

        public string DisplayName { get; set; } = "Рабочие столы";

        public DesktopPage(IDesignerEntityFormService editorFormWpfFactory, IExpressionParsing expressionParsing, IDataStructService dataStructService, IListViewSettingsService listViewSettingsService, IDesktopRepository desktopRepository, IExpressionValidator expressionValidator) {
            _editorFormWpfFactory = editorFormWpfFactory;
            _expressionParsing = expressionParsing;
            _dataStructService = dataStructService;
            _listViewSettingsService = listViewSettingsService;
            _desktopRepository = desktopRepository;
            _expressionValidator = expressionValidator;
        }

            /// <summary>
            /// This returns null for every type, so this page supplies no editor control or view
            /// model.
            /// </summary>
            public Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel> GetEditorWithViewModel(EntityType type, EntityTypeEditorViewModel parentViewModel) => null;

        public object GetSoid() {
            return SecurityObject.HomepagesEditorSO;
        }

        /// <summary>
        /// Errors from ReadXML keep their own group chain but are prefixed with the desktop group
        /// and tagged with the desktop UID, so each message can be traced back to its desktop.
        /// </summary>
        public IEnumerable<ValidationModelResult> Validate() {
            var desktopValidationResults = new List<ValidationModelResult>();
             var editorFormHelper = new EditorFormPageHelper(_editorFormWpfFactory, _expressionParsing, _listViewSettingsService, _expressionValidator);
            var desktops = _desktopRepository.GetDesktops();
            var desktopEntityType = BaseDalritorModelEntity.GetEntityType<DesktopEntity>(_dataStructService.GetModel());
            string[] desktopGroupName =
            {
                "Рабочие столы"
            };
            foreach (var desktopEntity in desktops) {
                // Append returns a new sequence and leaves the array unchanged, so each desktop's
                // chain is exactly the shared heading plus its own "Форма: " name.
                var desktopGroupByDesktopName = desktopGroupName.Append("Форма: " + desktopEntity.Name);
                // Only null counts as a missing form here; an empty string still goes through
                // ReadXML.
                if (desktopEntity.Form != null) {
                    var errors = new List<ValidationModelResult>();
                    // The parsed layout is discarded; only the errors filled into the list matter.
                    editorFormHelper.ReadXML(desktopEntityType, desktopEntity.Form, errors);
                    // Union puts the desktop chain in front and drops duplicate entries. For
                    // example, ["Поле"] becomes ["Рабочие столы", "Форма: D1", "Поле"].
                    errors.ForEach(it => it.ValidationGroupChain = desktopGroupByDesktopName.Union(it.ValidationGroupChain));
                    errors.ForEach(it => it.Object = desktopEntity.UID.ToString());
                    desktopValidationResults.AddRange(errors);
                }
                else {
                    desktopValidationResults.Add(new ValidationModelResult(ValidationResultLevel.Warning, "Рабочий стол не содержит описания формы", desktopGroupByDesktopName, desktopEntity.UID.ToString()));
                }
            }
            return desktopValidationResults; 
            
        }

        /// <summary>
        /// Every entity type is accepted.
        /// </summary>
        public bool IsAllowedForType(EntityType type) => true;

        public ValidationOnSaveResult ValidateOnSave(out IEnumerable<ValidationModelResult> messages) {
            messages = new ValidationModelResult[0];
            return ValidationOnSaveResult.OK;
        }

        public BarItem EditCommandItem { get; }

        public TreeListColumn ModelStructureColumn { get; }

        public Tuple<string, object> GetModelStructureColumnInfo(EntityType entityType) => null;

        public void RemoveEntityType(EntityType currentItemEntityType) {
        }
    }

}

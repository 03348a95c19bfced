/*
 * Plugs the trigger editor into the entity type editor as one page. The page receives its services
 * by constructor and hands them on to a new TriggersEditorViewModel each time
 * GetEditorWithViewModel is called, pairing that view model with a TriggersEditor view bound to
 * it. Validation here covers every entity type in the current model and the stored triggers the
 * triggers service returns for each, not just the type open in the editor. The page is offered
 * only for business entity types and is tied to the security object for editing form triggers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Dalritor.Core;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Expressions;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    public class TriggersPage : IEntityTypeEditorPage
    {
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly ITriggersService _triggersService;
        private readonly IDataStructService _dataStructService;
        private readonly Dalritor.Core.DataStruct.EntityFilter.IExpressionConverter _expressionConverter;
        private readonly ITriggerActionFactory _triggerActionFactory;
        private readonly ITriggerFactory _triggerFactory;
        private readonly ITriggerActionsViewModelFactory _triggerActionsViewModelFactory;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ITriggersViewModelFactory _triggersViewModelFactory;
        private readonly IExpressionValidator _expressionValidator;

        public int Order { get; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public ImageSource Image { get; set; }

        public TriggersPage(ISysUserRepository sysUserRepository, IExpressionEditorFactory expressionEditorFactory, ITriggersService triggersService,
            IDataStructService dataStructService, Dalritor.Core.DataStruct.EntityFilter.IExpressionConverter expressionConverter,
            ITriggerActionFactory triggerActionFactory, ITriggerFactory triggerFactory, ITriggerActionsViewModelFactory triggerActionsViewModelFactory,
            IUIApplicationService uiApplicationService, ITriggersViewModelFactory triggersViewModelFactory, IExpressionValidator expressionValidator)
        {
            _sysUserRepository = sysUserRepository;
            _expressionEditorFactory = expressionEditorFactory;
            _triggersService = triggersService;
            _dataStructService = dataStructService;
            _expressionConverter = expressionConverter;
            _triggerActionFactory = triggerActionFactory;
            _triggerFactory = triggerFactory;
            _triggerActionsViewModelFactory = triggerActionsViewModelFactory;
            _uiApplicationService = uiApplicationService;
            _triggersViewModelFactory = triggersViewModelFactory;
            _expressionValidator = expressionValidator;
        }

        public Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel> GetEditorWithViewModel(EntityType type, EntityTypeEditorViewModel parentViewModel)
        {
            // A new view model and view are built on every call; nothing is cached between calls.
            var viewModel = new TriggersEditorViewModel(type, _sysUserRepository, _expressionValidator, _expressionEditorFactory, _triggersService, _expressionConverter, _triggerActionFactory, _triggerFactory, _triggerActionsViewModelFactory, _uiApplicationService, _triggersViewModelFactory);
            // The same view model instance is set as the view's DataContext and returned beside
            // it, so the caller and the view share one object.
            return new Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel>(new TriggersEditor { DataContext = viewModel }, viewModel);
        }

        public object GetSoid()
        {
            // Identifies this page by the security object for editing form triggers.
            return SecurityObject.EditFormTriggersSO;
        }

        public IEnumerable<ValidationModelResult> Validate()
        {
            var result = new List<ValidationModelResult>();
            // Walks every entity type of the model and validates each trigger the service returns
            // for it, gathering all results into one list; an empty list means no findings.
            // ToArray runs each trigger's validation at once instead of leaving a lazy sequence
            // behind.
            foreach (var entityType in _dataStructService.GetModel().GetEntityTypes())
            {
                foreach (var trigger in _triggersService.GetTriggersForType(entityType))
                {
                    var validationResults = trigger.Validate(_expressionValidator).ToArray();
                    result.AddRange(validationResults);
                }
            }
            return result;
        }
        
        public bool IsAllowedForType(EntityType type)
        {
            return type.IsBusinessEntityType();
        }

        public ValidationOnSaveResult ValidateOnSave(out IEnumerable<ValidationModelResult> messages)
        {
            // No save-time checks are made here: messages is always an empty array and the result
            // is always OK.
            messages = new ValidationModelResult[0];
            return ValidationOnSaveResult.OK;
        }

        public BarItem EditCommandItem { get; }
        public TreeListColumn ModelStructureColumn { get; }

        public Tuple<string, object> GetModelStructureColumnInfo(EntityType entityType)
        {
            // Returns null for every entity type.
            return null;
        }

        public void RemoveEntityType(EntityType currentItemEntityType)
        {
            // Removes a type's triggers by saving an empty trigger list for it, together with the
            // current user's name, the model's tags and the local time from DateTime.Now.
            _triggersService.UpdateTriggersForType(currentItemEntityType, new List<ITrigger>(), _sysUserRepository.GetCurrentUser().UserName, _dataStructService.GetModel().Tags, DateTime.Now);
        }
    }
}

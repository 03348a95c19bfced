/*
 * Edits which notification rule a send-notification trigger action uses. The constructor records
 * the action's current rule UID and gathers the selectable rules once. ApplyChanges later turns
 * the chosen UID back into a rule object through the same rules service.
 */
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Actions;
using Dalritor.Notifications.Triggers;
using Dalritor.Wpf.Controls.Helpers;
using Dalritor.Wpf.Controls.TypeEditors.TriggersEditor;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;

namespace Dalritor.Notifications.Controls
{
    public class SendNotificationActionViewModel : ActionViewModel
    {
        private readonly SendNotificationAction _action;
        private readonly INotificationRulesService _notificationRulesService;

        public override ImageSource Icon
        {
            // The image is looked up on every read of Icon.
            get => ImageResourceHelper.GetImage("Image/new_dalritor/Trigger_action_SendNotification_16.png", "Dalritor.Common.Resource").GetFreezed();
        }

        public SendNotificationActionViewModel(SendNotificationAction action, TriggerViewModel triggerViewModel, INotificationRulesService notificationRulesService)
            : base(action, triggerViewModel)
        {
            _action = action;
            _notificationRulesService = notificationRulesService;
            Rule = _action.Rule?.UID;

            // Starts with every rule defined for the trigger's own entity type.
            var availableRules = _notificationRulesService.GetRulesForEntityType(action.Trigger.EntityType);

            //добавляем правила
            var parentEntityType = action.Trigger.EntityType?.BaseEntityType;
            // Walks up the base-type chain. From each ancestor it adds only the rules that apply
            // to all child types, or whose ';'-separated ChildTypes list contains the trigger
            // entity type's exact name. Example: ChildTypes "Order;Invoice" with entity name
            // "Invoice" qualifies, while "invoice" would not.
            while (parentEntityType != null)
            {
                availableRules = availableRules
                    .Concat(_notificationRulesService.GetRulesForEntityType(parentEntityType)
                    .Where(it => it.EnabledForAllChildTypes || it.ChildTypes.Split(';').Contains(action.Trigger.EntityType.Name)));

                parentEntityType = parentEntityType?.BaseEntityType;
            }

            // The query is materialized here, so the list stays fixed for the lifetime of this
            // view model.
            AvailableRules = new ObservableCollection<Notifications.NotificationRule>(availableRules);
        }

        [Browsable(false)]
        public ObservableCollection<Notifications.NotificationRule> AvailableRules { get; }

        private Guid? _rule;
        [Description("Задает правило уведомления.")]
        [DisplayName("Правило")]
        [PropertyGridEditor(TemplateKey = "Rule")]
        public Guid? Rule
        {
            get => _rule;
            set => SetPropertyValue(ref _rule, value, nameof(Rule));
        }

        public override bool HasChanges
        {
            // Uses a nullable comparison, so a null rule on the action and a null selection count
            // as unchanged.
            get => base.HasChanges || !(_action.Rule?.UID == Rule);
        }

        protected override void ApplyChanges(TriggerAction action)
        {
            base.ApplyChanges(action);
            ((SendNotificationAction)action).Rule = Rule.HasValue ? _notificationRulesService.GetRule(Rule.Value) : null;
        }

        public override void UpdateModel()
        {
        }
    }
}

/*
 * Exposes a schedule trigger's cron expression for editing, copying it from the trigger at
 * construction and writing it back when changes are applied. The trigger must be a
 * ScheduleTrigger, or the casts fail.
 */
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Notifications.Triggers;
using Dalritor.Wpf.Controls.TypeEditors.TriggersEditor;
using System.ComponentModel;

namespace Dalritor.Notifications.Controls
{
    public class ScheduleTriggerViewModel : TriggerViewModel
    {
        public ScheduleTriggerViewModel(TriggersEditorViewModel triggersEditorViewModel, ITrigger trigger, string iconName,
            ITriggerActionsViewModelFactory triggerActionsViewModelFactory)
            : base(triggersEditorViewModel, trigger, iconName, triggerActionsViewModelFactory)
        {
            CronExpression = ((ScheduleTrigger)trigger).CronExpression;
        }

        private string _cronExpression;

        [Description("Задает частоту срабатывания триггера в крон-формате.")]
        [DisplayName("Частота срабатывания")]
        public string CronExpression
        {
            get => _cronExpression;
            set => SetPropertyValue(ref _cronExpression, value, nameof(CronExpression));
        }

        protected override void ApplyChangesWithoutActions(ITrigger trigger)
        {
            base.ApplyChangesWithoutActions(trigger);
            ((ScheduleTrigger)trigger).CronExpression = CronExpression;
        }

        public override bool HasChanges
        {
            // Also reports a change when only the cron expression differs. The comparison is
            // ordinal, so null against the empty string set by the clear button counts as a
            // change.
            get => base.HasChanges || this.CronExpression != (Trigger as ScheduleTrigger).CronExpression;
        }
    }
}

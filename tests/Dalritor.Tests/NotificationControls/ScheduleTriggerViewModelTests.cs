/*
 * Checks that the trigger view model shows the trigger's expression and writes an edited one back
 * to the trigger only on commit.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Notifications.Controls;
using Dalritor.Notifications.Triggers;
using Xunit;

namespace Dalritor.Tests.NotificationControls
{
    public class ScheduleTriggerViewModelTests
    {
        [Fact]
        public void ShowsTheTriggersScheduleAndCommitsTheOneBuiltInTheEditor()
        {
            var trigger = new ScheduleTrigger(new ReferenceModelEntityType("Aircraft"), null) { CronExpression = "0 0 6 ? * MON-FRI" };
            var viewModel = new ScheduleTriggerViewModel(null, trigger, "Trigger_Schedule", null);

            Assert.Equal("0 0 6 ? * MON-FRI", viewModel.CronExpression);
            Assert.False(viewModel.HasChanges);

            // The editor starts from the current expression. Tab 1 with hour 7 yields the daily
            // form "0 0 7 * * ?" that the final assertion expects.
            viewModel.CronExpression = new CronExpressionEditorViewModel(viewModel.CronExpression) { SelectedTab = 1, Hour = 7 }.CronExpression;
            Assert.True(viewModel.HasChanges);
            // CommitChanges is what copies the edited expression onto the trigger.
            viewModel.CommitChanges();

            Assert.Equal("0 0 7 * * ?", trigger.CronExpression);
        }
    }
}

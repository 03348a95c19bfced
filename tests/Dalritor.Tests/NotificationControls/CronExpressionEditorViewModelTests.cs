/*
 * Checks that the cron editor view model turns its fields into an expression, validates it and
 * describes it, including an expression that cannot be parsed.
 */
using System.Collections.Generic;
using Dalritor.Notifications.Controls;
using Xunit;

namespace Dalritor.Tests.NotificationControls
{
    public class CronExpressionEditorViewModelTests
    {
        [Fact]
        public void TheWeeklyFieldsGiveAScheduleThatQuartzAcceptsAndThatIsDescribed()
        {
            // The handler is attached after the initializer, so only the Minute change fills the
            // list. The expected expression shows tab 2 as the weekly form with the checked days.
            var viewModel = new CronExpressionEditorViewModel(null) { SelectedTab = 2, Monday = true, Friday = true, Hour = 9 };
            var changed = new List<string>();
            viewModel.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            viewModel.Minute = 30;

            Assert.Equal("0 30 9 ? * MON,FRI", viewModel.CronExpression);
            Assert.True(viewModel.IsValid);
            Assert.Equal("At 09:30, only on Monday and Friday", viewModel.Description);
            Assert.Contains(nameof(CronExpressionEditorViewModel.CronExpression), changed);
            Assert.Contains(nameof(CronExpressionEditorViewModel.Description), changed);
        }

        [Fact]
        public void AScheduleThatQuartzRefusesIsNotValidAndItsDescriptionSaysWhy()
        {
            // Minute 61 is out of range, so the expression is kept as given but marked invalid.
            var viewModel = new CronExpressionEditorViewModel("0 61 * * * ?");

            Assert.Equal("0 61 * * * ?", viewModel.CronExpression);
            Assert.False(viewModel.IsValid);
            Assert.Equal("Minute and Second values must be between 0 and 59", viewModel.Description);

            // A weekly schedule without a day is refused as well.
            viewModel.SelectedTab = 2;
            // Monday is cleared on the weekly tab, leaving no day checked, and the expression is
            // refused.
            viewModel.Monday = false;
            Assert.False(viewModel.IsValid);
        }
    }
}

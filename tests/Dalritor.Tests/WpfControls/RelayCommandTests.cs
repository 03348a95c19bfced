/*
 * Tests that the relay command passes its parameter to the action and asks its condition at each
 * CanExecute call. It also checks that CanExecuteChanged is raised once per OnCanExecuteChanged
 * call.
 */
using System;
using Dalritor.Wpf.Controls.Core;
using Xunit;

namespace Dalritor.Tests.WpfControls
{
    /// <summary>
    /// The command that the view models of the client bind their buttons to.
    /// </summary>
    public class RelayCommandTests
    {
        [Fact]
        public void Execute_RunsTheActionWithTheCommandParameter()
        {
            object received = null;
            var command = new RelayCommand(parameter => received = parameter);

            command.Execute("row 7");

            Assert.Equal("row 7", received);
        }

        [Fact]
        public void CanExecute_AsksTheConditionEachTime_AndTheOwnerTellsWhenItMayHaveChanged()
        {
            var allowed = false;
            var command = new RelayCommand(() => { }, () => allowed);
            var raised = 0;
            command.CanExecuteChanged += (sender, args) => raised++;

            Assert.False(command.CanExecute(null));
            allowed = true;
            // Changing the condition raises nothing by itself; the owner must signal it so that
            // listeners ask again.
            command.OnCanExecuteChanged(EventArgs.Empty);

            Assert.True(command.CanExecute(null));
            Assert.Equal(1, raised);
            // A command built without a condition can execute.
            Assert.True(new RelayCommand(() => { }).CanExecute(null));
        }
    }
}

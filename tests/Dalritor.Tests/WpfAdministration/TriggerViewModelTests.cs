/*
 * Edits the child types of a save trigger on an Equipment type through the editor's
 * semicolon-separated text. It checks HasChanges after committing "Pump;" and again after clearing
 * the text to null.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers;
using Dalritor.Wpf.Controls.TypeEditors.TriggersEditor;
using Xunit;

namespace Dalritor.Tests.WpfAdministration
{
    public class TriggerViewModelTests
    {
        [Fact]
        public void ChildTypesAreComparedAsTheListThatASaveStores()
        {
            var trigger = new SaveTrigger(new ReferenceModelEntityType("Equipment"), null) { UseForChildTypes = new[] { "Pump" } };
            var viewModel = new TriggerViewModel(null, trigger, "Trigger_Save", null);

            // The text ends with a separator after the only child type, Pump, which the trigger
            // already stores.
            viewModel.UseForChildTypes = "Pump;";
            viewModel.CommitChanges();
            Assert.False(viewModel.HasChanges);

            // Null text differs from the committed single-item list, so the editor reports a
            // change.
            viewModel.UseForChildTypes = null;
            Assert.True(viewModel.HasChanges);
        }
    }
}

using System.Collections.Generic;
using Dalritor.Wpf.Controls.Controls.Express;
using Xunit;

namespace Dalritor.Tests.ExpressionEditor
{
    /// <summary>
    /// The WinForms grid of the expression editor's dialogs, over a plain list.
    /// </summary>
    [Collection(WinFormsCollection.Name)]
    public class ExpressGridControlTests
    {
        [Fact]
        public void RemovingNoRowsKeepsTheList()
        {
            VirtualDisplay.EnsureAvailable();
            var grid = new ExpressGridControl<string> { DataSource = new List<string> { "a", "b" } };

            grid.RemoveItems(new int[0], null);

            Assert.Equal(new[] { "a", "b" }, grid.DataSource);
        }
    }
}

/*
 * A command with no UI of its own that, given a grid view model, calls that view model's
 * ExportList method.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.ImportExport
{
    public class ShowGridPreviewCommand : GenericCommandWithoutUI<DalritorCommonGridViewModel>
    {
        public override void Execute(DalritorCommonGridViewModel context)
        {
            context.ExportList();
        }
    }
}

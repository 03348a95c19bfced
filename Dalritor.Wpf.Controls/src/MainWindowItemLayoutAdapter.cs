/*
 * Tells the docking layout which named layout group of MainWindow should receive a
 * MainWindowItemViewModel, based on its DefaultDockStyle. Any other item resolves to null. The
 * nameof references keep the returned names tied to the MainWindow group members, and any other
 * dock style falls through to the final return.
 */
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls
{
    public class MainWindowItemLayoutAdapter: ILayoutAdapter
    {
        public string Resolve(DockLayoutManager owner, object item)
        {
            if (!(item is MainWindowItemViewModel datasetItem))
            {
                return null;
            }
            switch (datasetItem.DefaultDockStyle)
            {
                case Dalritor.Core.Components.DockStyle.Bottom:
                    return nameof(MainWindow.BottomGroup);
                case Dalritor.Core.Components.DockStyle.Left:
                    return nameof(MainWindow.LeftGroup);
                case Dalritor.Core.Components.DockStyle.Right:
                    return nameof(MainWindow.RightGroup);
                case Dalritor.Core.Components.DockStyle.Document:
                    return nameof(MainWindow.DocumentGroup);
            }

            return "";
        }
    }
}

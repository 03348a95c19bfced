/*
 * Code-behind for a DevExpress grid that lists reports, letting users pick reports and groups and
 * act on them. Clicks and group expand or collapse events set the view model's CurrentGroup, and a
 * double-click asks it to edit the current item. The control also supplies a ribbon category for
 * row context menus. Whenever the DataContext changes, it hooks the view model's remove events so
 * that selection survives a removal. Before the removal it saves a visible index, and afterwards
 * it reselects the row now at that index or the one above it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using Dalritor.Wpf.Controls.Ribbon;

namespace Dalritor.ExpressReport.Gui.Administration
{
    public partial class ReportListControl : ICommandsProviderControl
    {
        /// <summary>
        /// Visible index of the first selected row, captured before a removal; it is 0 when nothing
        /// was selected, because of FirstOrDefault.
        /// </summary>
        private int _savedRowVisibleIndex;

        public ReportListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is null when the DataContext is not a ReportListViewModel; the handlers below
        /// assume it is set.
        /// </summary>
        public ReportListViewModel ViewModel => DataContext as ReportListViewModel;

        private void Grid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel.EditCurrentItem();
        }

        private void DataViewBase_OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Only row cells and group rows get the ribbon commands in their context menu.
            if (e.MenuType == GridMenuType.RowCell || e.MenuType == GridMenuType.GroupRow)
            {
                ViewModel.ContextMenuService.CreateContextMenu(e.Customizations, GetRibbonPageCategory());
            }
        }

        public RibbonPageCategory GetRibbonPageCategory()
        {
            // The shared resource is given the current DataContext on every call, so its bindings
            // follow whichever view model is bound.
            var category = (RibbonPageCategory)Resources["RibbonPageCategory"];
            category.DataContext = DataContext;

            return category;
        }

        private void ReportGridControl_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            var hitInfo = ReportGridControl.View.GetRowHandleByMouseEventArgs(e);
            // A group row makes its own value the current group. A data row makes its DisplayGroup
            // the current group, and anything else clears it to null.
            if (ReportGridControl.IsGroupRowHandle(hitInfo))
            {
                ViewModel.CurrentGroup = ReportGridControl.GetGroupRowValue(hitInfo) as string;
            }
            else
            {
                var reportItem = ReportGridControl.GetRow(hitInfo) as ReportView;
                ViewModel.CurrentGroup = reportItem?.DisplayGroup;
            }
        }

        private void ReportGridControl_OnGroupRowExpanded(object sender, RowEventArgs e)
        {
            // Expanding or collapsing a group also makes it the current group.
            ViewModel.CurrentGroup = ReportGridControl.GetGroupRowValue(e.RowHandle) as string;
        }

        private void ReportGridControl_OnGroupRowCollapsed(object sender, RowEventArgs e)
        {
            ViewModel.CurrentGroup = ReportGridControl.GetGroupRowValue(e.RowHandle) as string;
        }

        private void ExpandAll_Click(object sender, ItemClickEventArgs e)
        {
            ReportGridControl.ExpandAllGroups();
        }

        private void CollapseAll_Click(object sender, ItemClickEventArgs e)
        {
            ReportGridControl.CollapseAllGroups();
        }

        private void ReportGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            (((GridControl) sender).View as TableView)?.BestFitColumns();
        }

        private void ReportListControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldModel = e.OldValue as ReportListViewModel;
            var newModel = e.NewValue as ReportListViewModel;
            // Subscriptions move from the old model to the new one, so only the bound model
            // triggers selection restoring.
            if (oldModel != null)
            {
                oldModel.OnBeforeRemove -= ViewModel_OnBeforeRemove;
                oldModel.OnAfterRemove -= ViewModel_OnAfterRemove;
            }

            if (newModel != null)
            {
                newModel.OnBeforeRemove += ViewModel_OnBeforeRemove;
                newModel.OnAfterRemove += ViewModel_OnAfterRemove;
            }
        }

        private void ViewModel_OnBeforeRemove()
        {
            var handles = ReportGridControl.GetSelectedRowHandles();
            // For example, with selected rows at visible indices 3 and 5, index 3 is saved.
            _savedRowVisibleIndex = handles.Select(h => ReportGridControl.GetRowVisibleIndexByHandle(h)).FirstOrDefault();
        }

        private void ViewModel_OnAfterRemove()
        {
            // For example, with five rows where index 4 was removed, index 4 no longer resolves,
            // so index 3 is used instead.
            var handle = ReportGridControl.GetRowHandleByVisibleIndex(_savedRowVisibleIndex);
            if (handle < 0) // wenn das gespeicherte Handle jetzt negativ ist, dann war es der letzte Datensatz => vorherigen nehmen
            {
                handle = ReportGridControl.GetRowHandleByVisibleIndex(_savedRowVisibleIndex - 1);
                if (handle < 0) // gab es keinen vorherigen => keine Daten mehr vorhanden
                {
                    ViewModel.CurrentGroup = null;
                    ViewModel.CurrentItem = null;
                    return;
                }
            }

            // The row is selected through the view model rather than the grid, so the model's
            // state stays in charge.
            ViewModel.SelectItem(ReportGridControl.GetRow(handle) as ReportView);
        }
    }
}

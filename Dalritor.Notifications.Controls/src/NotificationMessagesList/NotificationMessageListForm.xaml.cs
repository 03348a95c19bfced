/*
 * Code-behind for a WPF control listing notification messages, with the view model taken from
 * DataContext. Grid selection changes and row double-clicks are passed to that view model. When
 * the grid swaps its view, the double-click handler moves to the new view.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Ribbon;

namespace Dalritor.Notifications.Controls.NotificationMessagesList
{
    /// <summary>
    ///     NotificationMessageListForm.xaml 的交互逻辑
    /// </summary>
    public partial class NotificationMessageListForm : UserControl, ICommandsProviderControl
    {
        public NotificationMessageListForm()
        {
            InitializeComponent();
        }


        /// <summary>
        /// This is null when DataContext is unset or of another type, so callers use ?.
        /// </summary>
        public NotificationMessageListFormViewModel ViewModel =>
            DataContext as NotificationMessageListFormViewModel;

        public DevExpress.Xpf.Ribbon.RibbonPageCategory GetRibbonPageCategory()
        {
            var ribbonPageCategory = (DevExpress.Xpf.Ribbon.RibbonPageCategory)Resources["InternalEmailListCategory"];
            // Setting DataContext to this control lets the category's bindings reach members such
            // as ViewModel.
            ribbonPageCategory.DataContext = this;
            return ribbonPageCategory;
        }


        private void EntitiesGrid_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            ViewModel?.GridViewModelOnCurrentChanged(sender, e);
        }

        private void EntitiesGrid_OnGridViewChanged(object sender, Dalritor.Wpf.Controls.Grid.GridViewChangedEventArgs e)
        {
            // The handler is unhooked from the old view so it stops firing after a swap. Only
            // TableView and TreeListView get double-click handling.
            if (e.OldView != null)
            {
                if (e.OldView is TableView oldView)
                    oldView.RowDoubleClick -= TableView_OnRowDoubleClick;
                else if (e.OldView is TreeListView oldTreeView) oldTreeView.RowDoubleClick -= TableView_OnRowDoubleClick;
            }

            if (e.NewView != null)
            {
                if (e.NewView is TableView newView)
                    newView.RowDoubleClick += TableView_OnRowDoubleClick;
                else if (e.NewView is TreeListView newTreeView)
                    newTreeView.RowDoubleClick += TableView_OnRowDoubleClick;
            }
        }

        private void TableView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // Does nothing when no view model is set.
            ViewModel?.ViewMessageCommand.Execute(null);
        }
    }
}

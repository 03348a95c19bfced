/*
 * Admin control for roles that takes its view model from DataContext and, whenever the roles
 * grid's DataContext changes, copies the view model's role entity type and list view into that
 * grid's inner entities grid.
 */
namespace Dalritor.Wpf.Controls.AdminConsole
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class RolesAdminControl : UserControl
    {
        public RolesAdminControl()
        {
            this.InitializeComponent();
        }

        public RolesAdminControlViewModel ViewModel
        {
            get { return this.DataContext as RolesAdminControlViewModel; }
        }

        private void RolesGrid_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // ViewModel is null when DataContext is unset or of another type, so the grid is left
            // unchanged then.
            if (this.ViewModel != null)
            {
                RolesGrid.MainEntitiesGridControl.EntityType = this.ViewModel.RoleEntityType;
                RolesGrid.MainEntitiesGridControl.CurrentListView = this.ViewModel.RoleListViewSettings.View;
            }
        }
    }
}

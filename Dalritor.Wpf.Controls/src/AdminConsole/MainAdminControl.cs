/*
 * Administration console built in code as a tab control with users, roles and permissions tabs. A
 * MainAdminControlViewModel set as DataContext drives it: whenever the DataContext changes, the
 * roles and permissions tabs get their parts of that view model and the users tab gets a newly
 * built entities grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    /// <summary>
    /// The administration console: tabs of users, roles and permissions.
    /// </summary>
    public class MainAdminControl : UserControl, ISingletonView
    {
        private readonly TabControl _tabs = new TabControl();
        private readonly ContentControl _usersHost = new ContentControl();
        private readonly RolesAdminControl _rolesControl = new RolesAdminControl();
        private readonly SecurityRightsControl _permissionsControl = new SecurityRightsControl();

        public MainAdminControl()
        {
            _tabs.Items.Add(new TabItem { Header = "Пользователи", Content = _usersHost });
            _tabs.Items.Add(new TabItem { Header = "Роли", Content = _rolesControl });
            _tabs.Items.Add(new TabItem { Header = "Права", Content = _permissionsControl });
            // The binding has no explicit source, so it reads SelectedTabIndex from the inherited
            // DataContext and writes the chosen tab back to it.
            _tabs.SetBinding(Selector.SelectedIndexProperty, new Binding(nameof(MainAdminControlViewModel.SelectedTabIndex)) { Mode = BindingMode.TwoWay });
            Content = _tabs;
            DataContextChanged += OnDataContextChanged;
        }

        public MainAdminControlViewModel ViewModel => DataContext as MainAdminControlViewModel;

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = ViewModel;
            _rolesControl.DataContext = viewModel?.RolesViewModel;
            _permissionsControl.DataContext = viewModel?.PermissionsViewModel;
            var usersViewModel = viewModel?.UsersViewModel;
            // With no console view model, or one without a users view model, the users tab is left
            // empty.
            if (usersViewModel == null)
            {
                _usersHost.Content = null;
                return;
            }
            // A new grid is built on every DataContext change; a null UserListViewSettings leaves
            // CurrentListView null.
            var usersGrid = new EntitiesGrid { DataContext = usersViewModel.UsersGridViewModel };
            usersGrid.MainEntitiesGridControl.EntityType = usersViewModel.UserEntityType;
            usersGrid.MainEntitiesGridControl.CurrentListView = usersViewModel.UserListViewSettings?.View;
            _usersHost.Content = usersGrid;
        }
    }
}

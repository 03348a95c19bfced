using System.Windows.Controls;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    /// <summary>
    /// List of domain users with a check box each; its data context is a DomainUsersListViewModel.
    /// </summary>
    public partial class DomainUsersListControl : UserControl
    {
        public DomainUsersListControl()
        {
            InitializeComponent();
        }
    }
}

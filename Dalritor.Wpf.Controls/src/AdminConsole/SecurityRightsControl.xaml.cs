/*
 * Code-behind that only loads the control's XAML content and adds no logic or state.
 */
namespace Dalritor.Wpf.Controls.AdminConsole
{
    using System.Windows.Controls;

    public partial class SecurityRightsControl : UserControl
    {
        public SecurityRightsControl()
        {
            this.InitializeComponent();
        }
    }
}

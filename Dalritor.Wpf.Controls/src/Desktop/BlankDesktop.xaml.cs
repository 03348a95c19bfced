using System.Windows.Controls;

namespace Dalritor.Wpf.Controls.Desktop
{
    /// <summary>
    /// The home page shown while the user has no desktop: a button that adds one, shown only when
    /// adding is allowed. Its data context is a BlankDesktopViewModel.
    /// </summary>
    public partial class BlankDesktop : UserControl
    {
        public BlankDesktop()
        {
            InitializeComponent();
        }
    }
}

using DevExpress.Xpf.Ribbon;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;

namespace Dalritor.Wpf.Controls.StatusBar
{
    /// <summary>
    /// Interaction logic for DalritorStatusBarControl.xaml
    /// </summary>
    public partial class DalritorStatusBarControl : UserControl
    {
        public DalritorStatusBarControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when the DataContext is missing or is not a DalritorStatusBarViewModel, since the "as"
        /// cast yields null instead of throwing.
        /// </summary>
        public DalritorStatusBarViewModel ViewModel
        {
            get { return DataContext as DalritorStatusBarViewModel; }
        }
        private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Assumes a DalritorStatusBarViewModel DataContext; otherwise this throws
            // NullReferenceException. The command's parameter is always null.
            ViewModel.CopySystemInfoCommand.Execute(null);
        }
    }
}
